/// <summary>
/// Pipe end configuration: open at both ends, or closed and open.
/// </summary>
public enum PipeType
{
    OpenOpen,
    ClosedOpen
}
