// Part of the headless stand-in for the Unity engine: UnityEngine.UI auto-layout (layout interfaces, LayoutUtility, LayoutRebuilder, ContentSizeFitter). Simple, no rendering.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutGroup : ILayoutController { }
    public interface ILayoutSelfController : ILayoutController { }
    public interface ILayoutIgnorer { bool ignoreLayout { get; } }

    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis) => axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect);
        public static float GetPreferredSize(RectTransform rect, int axis) => axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect);
        public static float GetFlexibleSize(RectTransform rect, int axis) => axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect);

        public static float GetMinWidth(RectTransform rect) => GetLayoutProperty(rect, e => e.minWidth, 0);
        public static float GetPreferredWidth(RectTransform rect) => Mathf.Max(GetMinWidth(rect), GetLayoutProperty(rect, e => e.preferredWidth, 0));
        public static float GetFlexibleWidth(RectTransform rect) => GetLayoutProperty(rect, e => e.flexibleWidth, 0);
        public static float GetMinHeight(RectTransform rect) => GetLayoutProperty(rect, e => e.minHeight, 0);
        public static float GetPreferredHeight(RectTransform rect) => Mathf.Max(GetMinHeight(rect), GetLayoutProperty(rect, e => e.preferredHeight, 0));
        public static float GetFlexibleHeight(RectTransform rect) => GetLayoutProperty(rect, e => e.flexibleHeight, 0);

        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue) =>
            GetLayoutProperty(rect, property, defaultValue, out _);

        /// <summary>Highest-priority enabled layout element wins; among equal priorities the largest value (negative = not set).</summary>
        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue, out ILayoutElement source)
        {
            source = null;
            if (rect == null) return 0;
            float result = defaultValue;
            int priority = int.MinValue;
            foreach (var c in rect.GetComponents<Component>())
            {
                if (!(c is ILayoutElement e) || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
                float v = property(e);
                if (v < 0) continue;
                if (e.layoutPriority > priority) { priority = e.layoutPriority; result = v; source = e; }
                else if (e.layoutPriority == priority && v > result) { result = v; source = e; }
            }
            return result;
        }
    }

    /// <summary>Rebuilds the layout under one root: input sizes children first, then controllers parents first, horizontal then vertical.</summary>
    public class LayoutRebuilder : ICanvasElement
    {
        readonly RectTransform m_Root;
        LayoutRebuilder(RectTransform root) { m_Root = root; }

        public Transform transform => m_Root;
        public bool IsDestroyed() => m_Root == null;
        public void LayoutComplete() { }
        public void GraphicUpdateComplete() { }
        public override bool Equals(object obj) => obj is LayoutRebuilder r && r.m_Root == m_Root;
        public override int GetHashCode() => m_Root != null ? m_Root.GetHashCode() : 0;
        public override string ToString() => "(Layout Rebuilder for) " + m_Root;

        public void Rebuild(CanvasUpdate executing)
        {
            if (executing != CanvasUpdate.Layout || m_Root == null) return;
            Run(m_Root);
        }

        static void Run(RectTransform root)
        {
            CalculateInputs(root, e => e.CalculateLayoutInputHorizontal());
            ApplyControllers(root, c => c.SetLayoutHorizontal());
            CalculateInputs(root, e => e.CalculateLayoutInputVertical());
            ApplyControllers(root, c => c.SetLayoutVertical());
        }

        static bool Enabled(Component c) => !(c is Behaviour b) || b.isActiveAndEnabled;

        static void CalculateInputs(Transform t, Action<ILayoutElement> action)
        {
            if (t == null || !t.gameObject.activeInHierarchy) return;
            // A layout group computes its input from its children, so visit them first.
            for (int i = 0; i < t.childCount; i++) CalculateInputs(t.GetChild(i), action);
            foreach (var c in t.GetComponents<Component>())
                if (c is ILayoutElement e && Enabled(c)) action(e);
        }

        static void ApplyControllers(Transform t, Action<ILayoutController> action)
        {
            if (t == null || !t.gameObject.activeInHierarchy) return;
            var comps = t.GetComponents<Component>();
            // Self-controllers (ContentSizeFitter) size the object before groups place its children.
            foreach (var c in comps) if (c is ILayoutSelfController s && Enabled(c)) action(s);
            foreach (var c in comps) if (c is ILayoutController s && !(c is ILayoutSelfController) && Enabled(c)) action(s);
            for (int i = 0; i < t.childCount; i++) ApplyControllers(t.GetChild(i), action);
        }

        static bool HasEnabled<T>(Transform t) where T : class
        {
            foreach (var c in t.GetComponents<Component>()) if (c is T && Enabled(c)) return true;
            return false;
        }

        /// <summary>Queues a layout rebuild from the outermost layout group above rect (or rect itself if it controls layout).</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null || rect.gameObject == null) return;
            Transform root = null;
            if (HasEnabled<ILayoutController>(rect)) root = rect;
            for (var p = rect.parent; p != null && HasEnabled<ILayoutGroup>(p); p = p.parent) root = p;
            if (root is RectTransform rt && rt.gameObject.activeInHierarchy)
                CanvasUpdateRegistry.TryRegisterCanvasElementForLayoutRebuild(new LayoutRebuilder(rt));
        }

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot != null) Run(layoutRoot);
        }
    }

    [AddComponentMenu("Layout/Content Size Fitter", 141)]
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit { get => m_HorizontalFit; set { if (m_HorizontalFit != value) { m_HorizontalFit = value; SetDirty(); } } }
        public FitMode verticalFit { get => m_VerticalFit; set { if (m_VerticalFit != value) { m_VerticalFit = value; SetDirty(); } } }

        RectTransform rectTransform => transform as RectTransform;

        protected override void OnEnable() { base.OnEnable(); SetDirty(); }
        protected override void OnDisable() { SetDirty(); base.OnDisable(); }
        protected override void OnRectTransformDimensionsChange() => SetDirty();

        void Fit(int axis)
        {
            var mode = axis == 0 ? m_HorizontalFit : m_VerticalFit;
            if (mode == FitMode.Unconstrained || rectTransform == null) return;
            float size = mode == FitMode.MinSize ? LayoutUtility.GetMinSize(rectTransform, axis) : LayoutUtility.GetPreferredSize(rectTransform, axis);
            rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
        }

        public virtual void SetLayoutHorizontal() => Fit(0);
        public virtual void SetLayoutVertical() => Fit(1);

        protected void SetDirty() { if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform); }
    }
}
