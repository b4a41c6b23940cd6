/// <summary>
/// Image kind, either Real or Virtual; Real is the default value.
/// </summary>
public enum ImageType
{
    Real,
    Virtual
}
