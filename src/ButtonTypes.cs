/// <summary>
/// Button roles: not defined, previous or next, with NotDefined as default.
/// </summary>
public enum ButtonTypes
{
    NotDefined,
    Previous,
    Next
}
