/// <summary>
/// Five material kinds from Flesh to Aluminum, Flesh as default.
/// </summary>
public enum ObjectType
{
    Flesh,
    Bone,
    Metal,
    Lead,
    Aluminum
}
