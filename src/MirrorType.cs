/// <summary>
/// Mirror shape: straight, curved convex or curved concave.
/// </summary>
public enum MirrorType
{
    Straight,
    CurvedConvex,
    CurvedConcave
}
