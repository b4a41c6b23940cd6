/// <summary>
/// Three named choices, One, Two and Three, with default values.
/// </summary>
public enum AltitudeEffect
{
    One,
    Two,
    Three
}
