/// <summary>
/// Lens kind, either Concave or Convex; Concave is the default value.
/// </summary>
public enum LensType
{
    Concave,
    Convex
}
