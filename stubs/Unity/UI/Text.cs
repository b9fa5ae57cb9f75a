// Part of the headless stand-in for the Unity engine: UnityEngine.UI.Text (holds the string and style; sizes are estimated from the characters, no font rendering).
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Text", 10)]
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private int m_MinSize = 10, m_MaxSize = 40;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        [SerializeField] private bool m_AlignByGeometry;

        public virtual string text
        {
            get => m_Text;
            set
            {
                if (string.IsNullOrEmpty(value)) { if (string.IsNullOrEmpty(m_Text)) return; m_Text = ""; }
                else if (m_Text == value) return;
                else m_Text = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public Font font { get => m_Font; set { if (m_Font == value) return; m_Font = value; SetAllDirty(); } }
        public int fontSize { get => m_FontSize; set => Set(ref m_FontSize, value); }
        public FontStyle fontStyle { get => m_FontStyle; set => Set(ref m_FontStyle, value); }
        public TextAnchor alignment { get => m_Alignment; set => Set(ref m_Alignment, value); }
        public bool supportRichText { get => m_RichText; set => Set(ref m_RichText, value); }
        public float lineSpacing { get => m_LineSpacing; set => Set(ref m_LineSpacing, value); }
        public bool resizeTextForBestFit { get => m_BestFit; set => Set(ref m_BestFit, value); }
        public int resizeTextMinSize { get => m_MinSize; set => Set(ref m_MinSize, value); }
        public int resizeTextMaxSize { get => m_MaxSize; set => Set(ref m_MaxSize, value); }
        public HorizontalWrapMode horizontalOverflow { get => m_HorizontalOverflow; set => Set(ref m_HorizontalOverflow, value); }
        public VerticalWrapMode verticalOverflow { get => m_VerticalOverflow; set => Set(ref m_VerticalOverflow, value); }
        public bool alignByGeometry { get => m_AlignByGeometry; set => Set(ref m_AlignByGeometry, value); }
        public float pixelsPerUnit => 1f;

        void Set<T>(ref T field, T value)
        {
            if (Equals(field, value)) return;
            field = value;
            SetVerticesDirty();
            SetLayoutDirty();
        }

        /// <summary>The text as shown: rich-text tags removed when supportRichText is on.</summary>
        public string visibleText => m_RichText ? Regex.Replace(m_Text ?? "", @"</?(b|i|size|color|material|quad)(=[^>]*)?>", "") : m_Text ?? "";

        // Estimated glyph advance: CJK and other wide characters take a full em, the rest about half.
        float CharWidth(char c) => (c >= 0x1100 && (c <= 0x115F || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3) || (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFF00 && c <= 0xFF60))) ? m_FontSize : m_FontSize * 0.55f;
        float LineHeight => m_FontSize * 1.15f * m_LineSpacing;

        float LineWidth(string line) { float w = 0; foreach (var c in line) w += CharWidth(c); return w; }

        int WrappedLineCount(string line, float width)
        {
            if (width <= 0 || m_HorizontalOverflow == HorizontalWrapMode.Overflow) return 1;
            int lines = 1; float x = 0;
            foreach (var c in line)
            {
                float cw = CharWidth(c);
                if (x + cw > width && x > 0) { lines++; x = 0; }
                x += cw;
            }
            return lines;
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0;
        public virtual float preferredWidth
        {
            get { float w = 0; foreach (var line in visibleText.Split('\n')) w = Mathf.Max(w, LineWidth(line)); return w; }
        }
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0;
        public virtual float preferredHeight
        {
            get
            {
                float width = rectTransform != null ? rectTransform.rect.width : 0;
                int lines = 0;
                foreach (var line in visibleText.Split('\n')) lines += WrappedLineCount(line, width);
                return lines * LineHeight;
            }
        }
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;

        public override Texture mainTexture => null;

        /// <summary>One quad per character (newlines included, as Unity's text generator of this era did), laid out left to right.</summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            Color32 c = color;
            float x = 0, y = 0;
            foreach (var ch in m_Text ?? "")
            {
                float w = CharWidth(ch);
                int i = toFill.currentVertCount;
                toFill.AddVert(new Vector3(x, y), c, Vector2.zero);
                toFill.AddVert(new Vector3(x + w, y), c, Vector2.zero);
                toFill.AddVert(new Vector3(x + w, y - m_FontSize), c, Vector2.zero);
                toFill.AddVert(new Vector3(x, y - m_FontSize), c, Vector2.zero);
                toFill.AddTriangle(i, i + 1, i + 2);
                toFill.AddTriangle(i + 2, i + 3, i);
                if (ch == '\n') { x = 0; y -= LineHeight; } else x += w;
            }
        }
    }
}
