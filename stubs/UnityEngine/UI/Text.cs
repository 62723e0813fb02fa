// Stand-in for the Unity engine: UI Text.
// A plain glyph layout: half the font size per character, one quad per character (an empty one for '\n'), lines split only at '\n'.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    // The estimated metrics: a character advances half the font size, a line is 1.15 font sizes high.
    internal static class TextLayout
    {
        internal static float Advance(int fontSize) => fontSize * 0.5f;
        internal static float LineHeight(int fontSize, float lineSpacing) => fontSize * 1.15f * (lineSpacing <= 0 ? 1f : lineSpacing);

        // Rich-text tags take no room: a mask of the characters that are part of a tag.
        internal static bool[] TagMask(string s, bool richText)
        {
            var mask = new bool[s.Length];
            if (!richText) return mask;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '<') continue;
                int end = s.IndexOf('>', i);
                if (end < 0) break;
                var tag = s.Substring(i + 1, end - i - 1).TrimStart('/');
                int eq = tag.IndexOf('=');
                var tname = (eq >= 0 ? tag.Substring(0, eq) : tag).ToLowerInvariant();
                if (tname != "b" && tname != "i" && tname != "size" && tname != "color" && tname != "material" && tname != "quad") continue;
                for (int k = i; k <= end; k++) mask[k] = true;
                i = end;
            }
            return mask;
        }

        internal static int VisibleLength(string line, bool richText)
        {
            var mask = TagMask(line, richText);
            int n = 0;
            foreach (var m in mask) if (!m) n++;
            return n;
        }

        // One quad (top-left, top-right, bottom-right, bottom-left) per character except line breaks, laid out left to
        // right from the start that the alignment gives each line; tag characters get empty quads.
        internal static List<UIVertex[]> Quads(string s, int fontSize, float lineSpacing, TextAnchor anchor, bool richText, Rect r, Color32 color)
        {
            var quads = new List<UIVertex[]>();
            var lines = s.Split('\n');
            float adv = Advance(fontSize), lh = LineHeight(fontSize, lineSpacing);
            float total = lines.Length * lh;
            int h = (int)anchor % 3, v = (int)anchor / 3;   // h: left, center, right; v: upper, middle, lower
            float top = v == 0 ? r.yMax : v == 1 ? r.center.y + total / 2f : r.yMin + total;
            for (int li = 0; li < lines.Length; li++)
            {
                var line = lines[li];
                var mask = TagMask(line, richText);
                float w = VisibleLength(line.TrimEnd('\r'), richText) * adv;
                float x = h == 0 ? r.xMin : h == 1 ? r.center.x - w / 2f : r.xMax - w;
                float yTop = top - li * lh, yBottom = yTop - lh;
                for (int i = 0; i < line.Length; i++)
                {
                    if (line[i] == '\r') continue;
                    float gw = mask[i] ? 0f : adv;
                    var q = new UIVertex[4];
                    q[0] = Vert(new Vector3(x, yTop), color, new Vector2(0f, 1f));
                    q[1] = Vert(new Vector3(x + gw, yTop), color, new Vector2(1f, 1f));
                    q[2] = Vert(new Vector3(x + gw, yBottom), color, new Vector2(1f, 0f));
                    q[3] = Vert(new Vector3(x, yBottom), color, new Vector2(0f, 0f));
                    quads.Add(q);
                    x += gw;
                }
                // The line break itself is an empty quad in the vertex stream, as the engine emits it.
                if (li < lines.Length - 1)
                {
                    var nl = new UIVertex[4];
                    for (int k = 0; k < 4; k++) nl[k] = Vert(new Vector3(x, yBottom), color, Vector2.zero);
                    quads.Add(nl);
                }
            }
            return quads;
        }

        private static UIVertex Vert(Vector3 p, Color32 c, Vector2 uv)
        {
            var v = UIVertex.simpleVert;
            v.position = p;
            v.color = c;
            v.uv0 = uv;
            return v;
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private float m_LineSpacing = 1f;
        [TextArea(3, 10)] [SerializeField] protected string m_Text = string.Empty;

        protected Text() { useLegacyMeshGeneration = false; }

        public virtual string text
        {
            get => m_Text ?? string.Empty;
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text)) return;
                    m_Text = string.Empty;
                    SetVerticesDirty();
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public Font font
        {
            get => m_Font;
            set { if (ReferenceEquals(m_Font, value)) return; m_Font = value; SetAllDirty(); }
        }

        public int fontSize { get => m_FontSize; set { if (m_FontSize == value) return; m_FontSize = value; SetAllDirty(); } }
        public TextAnchor alignment { get => m_Alignment; set { if (m_Alignment == value) return; m_Alignment = value; SetAllDirty(); } }
        public float lineSpacing { get => m_LineSpacing; set { if (m_LineSpacing == value) return; m_LineSpacing = value; SetAllDirty(); } }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            foreach (var q in TextLayout.Quads(text, m_FontSize, m_LineSpacing, m_Alignment, m_RichText, GetPixelAdjustedRect(), color))
                toFill.AddUIVertexQuad(q);
        }
    }
}
