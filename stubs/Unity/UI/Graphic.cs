// Part of the headless stand-in for the Unity engine: UnityEngine.UI.Graphic and MaskableGraphic (state only; the "mesh" is a list of vertices built for mesh effects, nothing is drawn).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }
    public interface IMaterialModifier { Material GetModifiedMaterial(Material baseMaterial); }
    public interface IMaskable { void RecalculateMasking(); }
    public interface IClippable
    {
        GameObject gameObject { get; }
        void RecalculateClipping();
        RectTransform rectTransform { get; }
        void Cull(Rect clipRect, bool validRect);
        void SetClipRect(Rect value, bool validRect);
    }
    public interface IClipper { void PerformClipping(); }
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [ExecuteInEditMode]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        static Material s_DefaultUI;
        public static Material defaultGraphicMaterial => s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" });

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        [System.NonSerialized] private bool m_VertsDirty, m_MaterialDirty;
        [System.NonSerialized] private UnityAction m_OnDirtyLayout, m_OnDirtyVertices, m_OnDirtyMaterial;
        [System.NonSerialized] private List<UIVertex> m_LastVertices;

        public virtual Color color { get => m_Color; set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public int depth => -1;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();

        public virtual Material defaultMaterial => defaultGraphicMaterial;
        public virtual Material material
        {
            get => m_Material != null ? m_Material : defaultMaterial;
            set { if (m_Material == value) return; m_Material = value; SetMaterialDirty(); }
        }
        public virtual Material materialForRendering
        {
            get
            {
                var m = material;
                foreach (var c in GetComponents<Component>())
                    if (c is IMaterialModifier mod && (!(c is Behaviour b) || b.isActiveAndEnabled)) m = mod.GetModifiedMaterial(m);
                return m;
            }
        }
        public virtual Texture mainTexture => null;

        /// <summary>The vertices of the last graphic rebuild after mesh effects ran (headless only; nothing renders them).</summary>
        public IList<UIVertex> lastVertices => m_LastVertices ?? (m_LastVertices = new List<UIVertex>());

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }

        public virtual void SetLayoutDirty()
        {
            if (!IsActive()) return;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            m_OnDirtyLayout?.Invoke();
        }

        public virtual void SetVerticesDirty()
        {
            if (!IsActive()) return;
            m_VertsDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
            m_OnDirtyVertices?.Invoke();
        }

        public virtual void SetMaterialDirty()
        {
            if (!IsActive()) return;
            m_MaterialDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
            m_OnDirtyMaterial?.Invoke();
        }

        public void RegisterDirtyLayoutCallback(UnityAction action) => m_OnDirtyLayout += action;
        public void UnregisterDirtyLayoutCallback(UnityAction action) => m_OnDirtyLayout -= action;
        public void RegisterDirtyVerticesCallback(UnityAction action) => m_OnDirtyVertices += action;
        public void UnregisterDirtyVerticesCallback(UnityAction action) => m_OnDirtyVertices -= action;
        public void RegisterDirtyMaterialCallback(UnityAction action) => m_OnDirtyMaterial += action;
        public void UnregisterDirtyMaterialCallback(UnityAction action) => m_OnDirtyMaterial -= action;

        protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }
        protected override void OnDisable()
        {
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }
        protected override void OnRectTransformDimensionsChange() { if (gameObject.activeInHierarchy) { SetVerticesDirty(); SetLayoutDirty(); } }
        protected override void OnDidApplyAnimationProperties() => SetAllDirty();

        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender) return;
            if (m_VertsDirty) { UpdateGeometry(); m_VertsDirty = false; }
            if (m_MaterialDirty) { UpdateMaterial(); m_MaterialDirty = false; }
        }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        /// <summary>Builds the vertex list and lets mesh effects (IMeshModifier components such as BaseMeshEffect) modify it.</summary>
        protected virtual void UpdateGeometry()
        {
            using (var vh = new VertexHelper())
            {
                if (rectTransform != null && rectTransform.rect.width >= 0 && rectTransform.rect.height >= 0) OnPopulateMesh(vh);
                foreach (var c in GetComponents<Component>())
                    if (c is IMeshModifier mod && (!(c is Behaviour b) || b.isActiveAndEnabled)) mod.ModifyMesh(vh);
                var list = (List<UIVertex>)lastVertices;
                list.Clear();
                for (int i = 0; i < vh.currentVertCount; i++) { var v = new UIVertex(); vh.PopulateUIVertex(ref v, i); list.Add(v); }
            }
        }
        protected virtual void UpdateMaterial() { }

        /// <summary>One quad over the rect, in this graphic's color.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var r = rectTransform.rect;
            Color32 c = color;
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public virtual void SetNativeSize() { }
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) => isActiveAndEnabled && raycastTarget;
        public Rect GetPixelAdjustedRect() => rectTransform != null ? rectTransform.rect : default;
        public Vector2 PixelAdjustPoint(Vector2 point) => point;

        // Cross-fades only tint the renderer in Unity (Graphic.color is untouched); headless, nothing is drawn.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB) { }
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
    }

    public abstract class MaskableGraphic : Graphic, IClippable, IMaskable, IMaterialModifier
    {
        [System.Serializable] public class CullStateChangedEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_Maskable = true;
        [SerializeField] private CullStateChangedEvent m_OnCullStateChanged = new CullStateChangedEvent();

        public bool maskable { get => m_Maskable; set { if (m_Maskable == value) return; m_Maskable = value; SetMaterialDirty(); } }
        public CullStateChangedEvent onCullStateChanged { get => m_OnCullStateChanged; set => m_OnCullStateChanged = value; }

        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
        public virtual void Cull(Rect clipRect, bool validRect) { }
        public virtual void SetClipRect(Rect clipRect, bool validRect) { }
        public virtual void RecalculateClipping() { }
        public virtual void RecalculateMasking() { SetMaterialDirty(); }
    }
}
