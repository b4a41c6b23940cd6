// Stand-in of Unity's renderers and art assets (sprites, textures): they keep their state and draw nothing,
// for running this project without Unity.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture { }

    /// <summary>Art is a blank placeholder.</summary>
    public sealed class Sprite : Object
    {
        public Texture texture { get; set; }
    }
}
