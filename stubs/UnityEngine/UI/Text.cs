// Stand-in for the Unity engine: UI Text and a minimal TextGenerator.
// A plain glyph layout: half the font size per character, one quad per character (an empty one for '\n'), lines split only at '\n'.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool alignByGeometry;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public bool updateBounds;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public bool generateOutOfBounds;
    }

    public struct UILineInfo { public int startCharIdx; public int height; public float topY; public float leading; }
    public struct UICharInfo { public Vector2 cursorPos; public float charWidth; }

    public sealed class TextGenerator
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();
        private readonly List<UILineInfo> m_Lines = new List<UILineInfo>();
        private readonly List<UICharInfo> m_Chars = new List<UICharInfo>();

        public TextGenerator() { }
        public TextGenerator(int initialCapacity) { }

        public IList<UIVertex> verts => m_Verts;
        public IList<UILineInfo> lines => m_Lines;
        public IList<UICharInfo> characters => m_Chars;
        public int vertexCount => m_Verts.Count;
        public int characterCount => m_Chars.Count;
        public int characterCountVisible => m_Verts.Count / 4;
        public int lineCount => m_Lines.Count;
        public int fontSizeUsedForBestFit { get; private set; }
        public Rect rectExtents { get; private set; }

        public void Invalidate() { m_Verts.Clear(); m_Lines.Clear(); m_Chars.Clear(); }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
            => TextLayout.Width(str, settings.fontSize, settings.richText);

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
            => TextLayout.Height(str, settings.fontSize, settings.lineSpacing);

        public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context) => Populate(str, settings);

        public bool Populate(string str, TextGenerationSettings settings)
        {
            Invalidate();
            str = str ?? "";
            var r = new Rect(-settings.pivot.x * settings.generationExtents.x, -settings.pivot.y * settings.generationExtents.y,
                             settings.generationExtents.x, settings.generationExtents.y);
            var quads = TextLayout.Quads(str, settings.fontSize, settings.lineSpacing, settings.textAnchor, settings.richText, r, settings.color);
            foreach (var q in quads) m_Verts.AddRange(q);
            float lh = TextLayout.LineHeight(settings.fontSize, settings.lineSpacing);
            var lines = str.Split('\n');
            int start = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                m_Lines.Add(new UILineInfo { startCharIdx = start, height = Mathf.RoundToInt(lh), topY = -i * lh, leading = 0 });
                start += lines[i].Length + 1;
            }
            float adv = TextLayout.Advance(settings.fontSize);
            foreach (var ch in str) m_Chars.Add(new UICharInfo { charWidth = ch == '\n' ? 0 : adv });
            fontSizeUsedForBestFit = settings.fontSize;
            rectExtents = r;
            return true;
        }
    }
}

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

        internal static float Width(string s, int fontSize, bool richText)
        {
            int max = 0;
            foreach (var line in (s ?? "").Split('\n')) max = Math.Max(max, VisibleLength(line.TrimEnd('\r'), richText));
            return max * Advance(fontSize);
        }

        internal static float Height(string s, int fontSize, float lineSpacing)
            => string.IsNullOrEmpty(s) ? LineHeight(fontSize, 1f) : (s.Split('\n').Length) * LineHeight(fontSize, lineSpacing);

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

    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private int m_MinSize = 10;
        [SerializeField] private int m_MaxSize = 40;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_AlignByGeometry;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        [SerializeField] private float m_LineSpacing = 1f;
        [TextArea(3, 10)] [SerializeField] protected string m_Text = string.Empty;

        [NonSerialized] private TextGenerator m_TextCache;
        [NonSerialized] private TextGenerator m_TextCacheForLayout;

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
        public FontStyle fontStyle { get => m_FontStyle; set { if (m_FontStyle == value) return; m_FontStyle = value; SetAllDirty(); } }
        public TextAnchor alignment { get => m_Alignment; set { if (m_Alignment == value) return; m_Alignment = value; SetAllDirty(); } }
        public bool alignByGeometry { get => m_AlignByGeometry; set { m_AlignByGeometry = value; SetVerticesDirty(); } }
        public float lineSpacing { get => m_LineSpacing; set { if (m_LineSpacing == value) return; m_LineSpacing = value; SetAllDirty(); } }
        public bool supportRichText { get => m_RichText; set { if (m_RichText == value) return; m_RichText = value; SetAllDirty(); } }
        public bool resizeTextForBestFit { get => m_BestFit; set { if (m_BestFit == value) return; m_BestFit = value; SetAllDirty(); } }
        public int resizeTextMinSize { get => m_MinSize; set { m_MinSize = value; SetAllDirty(); } }
        public int resizeTextMaxSize { get => m_MaxSize; set { m_MaxSize = value; SetAllDirty(); } }
        public HorizontalWrapMode horizontalOverflow { get => m_HorizontalOverflow; set { if (m_HorizontalOverflow == value) return; m_HorizontalOverflow = value; SetAllDirty(); } }
        public VerticalWrapMode verticalOverflow { get => m_VerticalOverflow; set { if (m_VerticalOverflow == value) return; m_VerticalOverflow = value; SetAllDirty(); } }
        public float pixelsPerUnit => canvas != null ? canvas.scaleFactor : 1f;

        public TextGenerator cachedTextGenerator
        {
            get
            {
                var g = m_TextCache ??= new TextGenerator();
                g.Populate(text, GetGenerationSettings(rectTransform != null ? rectTransform.rect.size : Vector2.zero));
                return g;
            }
        }

        public TextGenerator cachedTextGeneratorForLayout => m_TextCacheForLayout ??= new TextGenerator();

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            font = m_Font, color = color, fontSize = m_FontSize, lineSpacing = m_LineSpacing, richText = m_RichText,
            scaleFactor = pixelsPerUnit, fontStyle = m_FontStyle, textAnchor = m_Alignment, alignByGeometry = m_AlignByGeometry,
            resizeTextForBestFit = m_BestFit, resizeTextMinSize = m_MinSize, resizeTextMaxSize = m_MaxSize,
            verticalOverflow = m_VerticalOverflow, horizontalOverflow = m_HorizontalOverflow, generationExtents = extents,
            pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f), updateBounds = false
        };

        public static Vector2 GetTextAnchorPivot(TextAnchor anchor)
        {
            int h = (int)anchor % 3, v = (int)anchor / 3;
            return new Vector2(h * 0.5f, 1f - v * 0.5f);
        }

        public void FontTextureChanged() => SetAllDirty();

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            foreach (var q in TextLayout.Quads(text, m_FontSize, m_LineSpacing, m_Alignment, m_RichText, GetPixelAdjustedRect(), color))
                toFill.AddUIVertexQuad(q);
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0;
        public virtual float preferredWidth => TextLayout.Width(text, m_FontSize, m_RichText);
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0;
        public virtual float preferredHeight => TextLayout.Height(text, m_FontSize, m_LineSpacing);
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;
    }
}
