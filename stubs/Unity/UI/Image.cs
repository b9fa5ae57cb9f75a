// Part of the headless stand-in for the Unity engine: UnityEngine.UI.Image and RawImage (hold sprite/texture and fill settings; nothing is drawn).
namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Image", 11)]
    public class Image : MaskableGraphic, ILayoutElement, ICanvasRaycastFilter
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }
        public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
        public enum Origin180 { Bottom, Left, Top, Right }
        public enum Origin360 { Bottom, Right, Top, Left }

        [SerializeField] private Sprite m_Sprite;
        [System.NonSerialized] private Sprite m_OverrideSprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private bool m_FillCenter = true;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;
        [SerializeField] private float m_AlphaHitTestMinimumThreshold;

        public Sprite sprite { get => m_Sprite; set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set { if (m_OverrideSprite == value) return; m_OverrideSprite = value; SetAllDirty(); } }
        public Type type { get => m_Type; set { if (m_Type == value) return; m_Type = value; SetVerticesDirty(); } }
        public bool preserveAspect { get => m_PreserveAspect; set { if (m_PreserveAspect == value) return; m_PreserveAspect = value; SetVerticesDirty(); } }
        public bool fillCenter { get => m_FillCenter; set { if (m_FillCenter == value) return; m_FillCenter = value; SetVerticesDirty(); } }
        public FillMethod fillMethod { get => m_FillMethod; set { if (m_FillMethod == value) return; m_FillMethod = value; SetVerticesDirty(); m_FillOrigin = 0; } }
        public float fillAmount { get => m_FillAmount; set { var v = Mathf.Clamp01(value); if (m_FillAmount == v) return; m_FillAmount = v; SetVerticesDirty(); } }
        public bool fillClockwise { get => m_FillClockwise; set { if (m_FillClockwise == value) return; m_FillClockwise = value; SetVerticesDirty(); } }
        public int fillOrigin { get => m_FillOrigin; set { if (m_FillOrigin == value) return; m_FillOrigin = value; SetVerticesDirty(); } }
        public float alphaHitTestMinimumThreshold { get => m_AlphaHitTestMinimumThreshold; set => m_AlphaHitTestMinimumThreshold = value; }
        public bool hasBorder => false;
        public float pixelsPerUnit => 1f;

        public override Texture mainTexture => overrideSprite != null ? overrideSprite.texture : null;

        Vector2 SpriteSize => overrideSprite != null ? overrideSprite.rect.size : Vector2.zero;

        /// <summary>Sizes the RectTransform to the sprite's pixel size.</summary>
        public override void SetNativeSize()
        {
            if (overrideSprite == null || rectTransform == null) return;
            var s = SpriteSize;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = s;
            SetAllDirty();
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0;
        public virtual float preferredWidth => SpriteSize.x;
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0;
        public virtual float preferredHeight => SpriteSize.y;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;

        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
    }

    [AddComponentMenu("UI/Raw Image", 12)]
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get => m_Texture; set { if (m_Texture == value) return; m_Texture = value; SetVerticesDirty(); SetMaterialDirty(); } }
        public Rect uvRect { get => m_UVRect; set { if (m_UVRect == value) return; m_UVRect = value; SetVerticesDirty(); } }
        public override Texture mainTexture => m_Texture;

        /// <summary>Sizes the RectTransform to the texture's pixel size.</summary>
        public override void SetNativeSize()
        {
            if (m_Texture == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(m_Texture.width * uvRect.width, m_Texture.height * uvRect.height);
        }
    }
}
