// Part of the headless stand-in for the Unity engine: UnityEngine.UI.LayoutGroup, the base the game's InfiniteLayoutGroup builds on (simple layout math).
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;
        protected DrivenRectTransformTracker m_Tracker = new DrivenRectTransformTracker();

        [System.NonSerialized] private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();
        private Vector2 m_TotalMinSize, m_TotalPreferredSize, m_TotalFlexibleSize;

        public RectOffset padding { get => m_Padding; set => SetProperty(ref m_Padding, value); }
        public TextAnchor childAlignment { get => m_ChildAlignment; set => SetProperty(ref m_ChildAlignment, value); }
        protected RectTransform rectTransform => transform as RectTransform;
        protected List<RectTransform> rectChildren => m_RectChildren;

        /// <summary>Collects the active children that take part in the layout; subclasses compute their sizes after calling this.</summary>
        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            var rt = rectTransform;
            if (rt == null) return;
            for (int i = 0; i < rt.childCount; i++)
            {
                if (!(rt.GetChild(i) is RectTransform child) || !child.gameObject.activeInHierarchy) continue;
                bool ignore = false;
                foreach (var c in child.GetComponents<Component>())
                    if (c is ILayoutIgnorer ig && (!(c is Behaviour b) || b.isActiveAndEnabled) && ig.ignoreLayout) ignore = true;
                if (!ignore) m_RectChildren.Add(child);
            }
            m_Tracker.Clear();
        }

        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        public virtual float minWidth => GetTotalMinSize(0);
        public virtual float preferredWidth => GetTotalPreferredSize(0);
        public virtual float flexibleWidth => GetTotalFlexibleSize(0);
        public virtual float minHeight => GetTotalMinSize(1);
        public virtual float preferredHeight => GetTotalPreferredSize(1);
        public virtual float flexibleHeight => GetTotalFlexibleSize(1);
        public virtual int layoutPriority => 0;

        protected float GetTotalMinSize(int axis) => axis == 0 ? m_TotalMinSize.x : m_TotalMinSize.y;
        protected float GetTotalPreferredSize(int axis) => axis == 0 ? m_TotalPreferredSize.x : m_TotalPreferredSize.y;
        protected float GetTotalFlexibleSize(int axis) => axis == 0 ? m_TotalFlexibleSize.x : m_TotalFlexibleSize.y;

        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            if (axis == 0) { m_TotalMinSize.x = totalMin; m_TotalPreferredSize.x = totalPreferred; m_TotalFlexibleSize.x = totalFlexible; }
            else { m_TotalMinSize.y = totalMin; m_TotalPreferredSize.y = totalPreferred; m_TotalFlexibleSize.y = totalFlexible; }
        }

        /// <summary>0 = start, 0.5 = middle, 1 = end of the axis, from childAlignment.</summary>
        protected float GetAlignmentOnAxis(int axis) => axis == 0 ? ((int)m_ChildAlignment % 3) * 0.5f : ((int)m_ChildAlignment / 3) * 0.5f;

        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float required = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
            float available = axis == 0 ? rectTransform.rect.size.x : rectTransform.rect.size.y;
            return (axis == 0 ? padding.left : padding.top) + (available - required) * GetAlignmentOnAxis(axis);
        }

        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos)
        {
            if (rect == null) return;
            m_Tracker.Add(this, rect, DrivenTransformProperties.Anchors | (axis == 0 ? DrivenTransformProperties.AnchoredPositionX : DrivenTransformProperties.AnchoredPositionY));
            float size = axis == 0 ? rect.sizeDelta.x : rect.sizeDelta.y;
            rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
        }

        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null) return;
            m_Tracker.Add(this, rect, DrivenTransformProperties.Anchors | (axis == 0
                ? DrivenTransformProperties.AnchoredPositionX | DrivenTransformProperties.SizeDeltaX
                : DrivenTransformProperties.AnchoredPositionY | DrivenTransformProperties.SizeDeltaY));
            rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
        }

        protected override void OnEnable() { base.OnEnable(); SetDirty(); }
        protected override void OnDisable()
        {
            m_Tracker.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }
        protected override void OnDidApplyAnimationProperties() => SetDirty();
        protected override void OnRectTransformDimensionsChange() { base.OnRectTransformDimensionsChange(); SetDirty(); }
        protected virtual void OnTransformChildrenChanged() => SetDirty();

        protected void SetProperty<T>(ref T currentValue, T newValue)
        {
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue))) return;
            currentValue = newValue;
            SetDirty();
        }

        protected void SetDirty()
        {
            if (!IsActive()) return;
            if (!CanvasUpdateRegistry.IsRebuildingLayout()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            else StartCoroutine(DelayedSetDirty(rectTransform));
        }

        IEnumerator DelayedSetDirty(RectTransform rt)
        {
            yield return null;
            LayoutRebuilder.MarkLayoutForRebuild(rt);
        }
    }
}
