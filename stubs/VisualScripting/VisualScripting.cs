// Stand-in of Unity's Visual Scripting package, for running this project without it.
namespace Unity.VisualScripting
{
    /// <summary>Only here so that `using Unity.VisualScripting;` compiles; src names no Visual Scripting type.</summary>
    internal static class Placeholder { }
}
