/// <summary>
/// Three choices of target material, with Tungsten as the default.
/// </summary>
public enum TargetMaterial
{
    Tungsten,
    Copper,
    Molybdenum
}
