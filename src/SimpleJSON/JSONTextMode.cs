/*
 * Text output style for JSON: Compact or Indent, Compact as default.
 */
namespace SimpleJSON
{
    public enum JSONTextMode
    {
        Compact,
        Indent
    }
}
