// Stand-in of TextMeshPro's text components (TMP_Text, TextMeshProUGUI, TextMeshPro), for running this project without it.
// They keep their state and draw nothing; the text info is laid out with fixed-width characters.
using System;
using System.Text.RegularExpressions;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { Center, Right }
    public enum TextWrappingModes { NoWrap, Normal }

    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int vertexIndex;
        public int materialReferenceIndex;
    }

    /// <summary>The geometry of one material's characters (one material here: index 0).</summary>
    public struct TMP_MeshInfo
    {
        /// <summary>The mesh the text shows: layout puts the arrays into it; edited arrays reach it when assigned back.</summary>
        public Mesh mesh;
        public Vector3[] vertices;
        public Color32[] colors32;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = { new TMP_MeshInfo { vertices = new Vector3[0], colors32 = new Color32[0] } };
    }

    public abstract class TMP_Text : MaskableGraphic, User.IVisibleText
    {
        [SerializeField] string m_text = "";
        [SerializeField] float m_fontSize = 36f;
        [SerializeField] TextAlignmentOptions m_textAlignment;
        [SerializeField] TextWrappingModes m_TextWrappingMode = TextWrappingModes.Normal;
        [NonSerialized] TMP_TextInfo info;
        [NonSerialized] bool dirty = true;
        [NonSerialized] Mesh mesh;

        public virtual string text
        {
            get => m_text;
            set { value ??= ""; if (m_text == value) return; m_text = value; dirty = true; Player.Text(this, value); }
        }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public override Color color { get => base.color; set { base.color = value; dirty = true; } }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public TextWrappingModes textWrappingMode { get => m_TextWrappingMode; set => m_TextWrappingMode = value; }

        bool Wraps => m_TextWrappingMode == TextWrappingModes.Normal;
        float CharWidth => 0.5f * m_fontSize;
        float LineHeight => 1.2f * m_fontSize;

        /// <summary>The characters shown: the text without its rich-text tags (b, color=#f00, /size and the like).</summary>
        static string Parsed(string s) => Regex.Replace(s, @"</?[A-Za-z#][^<>]*>", "");

        /// <summary>The text info as of the last layout; a changed text is laid out again when read.</summary>
        public TMP_TextInfo textInfo { get { if (dirty || info == null) ForceMeshUpdate(); return info; } }

        /// <summary>Lays the text out now: one quad of four vertices per visible character, in the text's colour.</summary>
        public void ForceMeshUpdate()
        {
            dirty = false;
            info ??= new TMP_TextInfo();
            var s = Parsed(m_text);
            var rt = rectTransform;
            var at = Layout(s, Wraps && rt != null ? rt.rect.width : float.PositiveInfinity, out _, out _);
            var col = color;
            var c32 = new Color32(Byte(col.r), Byte(col.g), Byte(col.b), Byte(col.a));
            var verts = new Vector3[4 * s.Length];
            var cols = new Color32[4 * s.Length];
            var chars = new TMP_CharacterInfo[s.Length];
            int v = 0;
            for (int i = 0; i < s.Length; i++)
            {
                bool visible = !char.IsWhiteSpace(s[i]);
                chars[i] = new TMP_CharacterInfo { isVisible = visible, vertexIndex = v };
                if (!visible) continue;
                float x = at[i].x, top = -at[i].line * LineHeight, bottom = top - m_fontSize;
                verts[v] = new Vector3(x, bottom, 0); verts[v + 1] = new Vector3(x, top, 0);
                verts[v + 2] = new Vector3(x + CharWidth, top, 0); verts[v + 3] = new Vector3(x + CharWidth, bottom, 0);
                for (int j = 0; j < 4; j++) cols[v + j] = c32;
                v += 4;
            }
            info.characterCount = s.Length;
            info.characterInfo = chars;
            mesh ??= new Mesh();
            mesh.vertices = verts;
            mesh.colors32 = cols;
            info.meshInfo = new[] { new TMP_MeshInfo { mesh = mesh, vertices = verts, colors32 = cols } };
        }

        /// <summary>Shows the given mesh as the geometry of that material index; nothing is drawn, the mesh keeps the data.</summary>
        public void UpdateGeometry(Mesh mesh, int index) { }

        static byte Byte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);

        /// <summary>The size the text would take: characters half the font size wide, lines 1.2 times it tall, words wrapped at the width.</summary>
        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            var s = Parsed(text ?? "");
            Layout(s, Wraps ? width : float.PositiveInfinity, out int lines, out float widest);
            return new Vector2(widest, lines * LineHeight);
        }

        /// <summary>Where each character goes (x, line); a word that passes the width moves to the next line, a longer one breaks.</summary>
        (float x, int line)[] Layout(string s, float maxWidth, out int lines, out float widest)
        {
            var at = new (float x, int line)[s.Length];
            float cw = CharWidth, x = 0f;
            int line = 0, lineStart = 0, wordStart = 0;
            widest = 0f;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\n') { at[i] = (x, line); line++; x = 0f; lineStart = wordStart = i + 1; continue; }
                if (char.IsWhiteSpace(c)) { at[i] = (x, line); x += cw; wordStart = i + 1; continue; }
                if (x > 0f && x + cw > maxWidth + 1e-4f)
                {
                    line++; x = 0f;
                    if (wordStart > lineStart) for (int j = wordStart; j < i; j++) { at[j] = (x, line); x += cw; }
                    else wordStart = i;
                    lineStart = wordStart;
                }
                at[i] = (x, line);
                x += cw;
            }
            for (int i = 0; i < s.Length; i++) if (!char.IsWhiteSpace(s[i])) widest = Math.Max(widest, at[i].x + cw);
            lines = s.Length == 0 ? 0 : line + 1;
            return at;
        }

        bool User.IVisibleText.Visible => isActiveAndEnabled;
        string User.IVisibleText.Shown => m_text;
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>The 3D text, drawn in the world rather than on a canvas.</summary>
    public class TextMeshPro : TMP_Text { }
}
