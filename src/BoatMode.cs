/// <summary>
/// Five mutually exclusive modes, from free movement to minimum distance or time.
/// </summary>
public enum BoatMode
{
    Free,
    WithCurrent,
    AgainstCurrent,
    MinimumDistance,
    MinimumTime
}
