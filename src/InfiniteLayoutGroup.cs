/*
 * Lays out equally sized grid cells for an item count while keeping child instances only for cells
 * that overlap the enclosing ScrollRect's viewport. The CalculateLayoutInput methods report the
 * full grid size for the required ContentSizeFitter. SetLayoutVertical runs on layout rebuilds
 * and, in play mode, on each scroll change. It finds the visible cell window, releases children
 * that left it into a queue, and gives queued or new instances to newly visible cell indices,
 * recording each in _childMap, _indexMap and _updateParams. Update then raises OnChildIndexChanged
 * for those children, and ForceUpdate clears this state so every visible cell is reassigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 層級不需為子項目 ScrollRect 的 Content
// 重複利用子項目 Instance
// 依子項目大小必須 <= ContentSizeFitter
[RequireComponent(typeof(ContentSizeFitter))]
public class InfiniteLayoutGroup : LayoutGroup
{
    public enum Corner
    {
        UpperLeft = 0,
        UpperRight,
        LowerLeft,
        LowerRight
    }

    public enum Axis
    {
        Horizontal = 0,
        Vertical
    }

    public enum ConstraintEnum
    {
        FixedColumnCount = 0,
        FixedRowCount
    }

    [System.Serializable]
    public class OnChildIndexChangedEvent : UnityEvent<int, GameObject> { }
    /// <summary>
    /// When set, the reported size is raised to at least the parent's rect size, and
    /// SetLayoutVertical places the grid inside that larger rect according to childAlignment.
    /// </summary>
    [HeavyDutyInspector.Comment("容器大小不小於父容器")] public bool MinSizeAsParent = false;
    [SerializeField] [HeavyDutyInspector.Comment("子項目大小")] protected Vector2 _childSize = new Vector2(100, 100);
    [HeavyDutyInspector.Comment("子項目Prefab")] public GameObject ChildPerfab = null;
    [SerializeField] [HeavyDutyInspector.Comment("子項目數量")] protected int _childCount = 1;
    [SerializeField] [HeavyDutyInspector.Comment("子項目間距")] protected Vector2 _spacing = Vector2.zero;
    [SerializeField] [HeavyDutyInspector.Comment("約束行或列的數量")] protected ConstraintEnum _constraint = ConstraintEnum.FixedRowCount;
    [SerializeField] [HeavyDutyInspector.Comment("約束數量")] protected int _constraintCount = 1;
    [SerializeField] [HeavyDutyInspector.Comment("子項目排列起始位置")] protected Corner _startCorner = Corner.UpperLeft;
    [SerializeField] [HeavyDutyInspector.Comment("子項目排列方向")] protected Axis _startAxis = Axis.Horizontal;
    /// <summary>
    /// Raised from Update with the item index and the child GameObject after the child has been
    /// assigned to a cell.
    /// </summary>
    [HeavyDutyInspector.Comment("子項目的Index變更事件")] public OnChildIndexChangedEvent OnChildIndexChanged = new OnChildIndexChangedEvent();
    /// <summary>
    /// When set, newly assigned children are positioned, and new instances parented, only in Update
    /// after OnChildIndexChanged has run.
    /// </summary>
    [HeavyDutyInspector.Comment("是否在更新完資料後才顯示子項目")] public bool ShowAfterUpdateData = true;

    private UnityEngine.UI.ScrollRect scrollRect
    {
        get
        {
            if (_scrollRect == null)
            {
                // GetComponentInParent also checks this GameObject; a null result is searched
                // again on the next access.
                _scrollRect = GetComponentInParent<UnityEngine.UI.ScrollRect>();
            }
            return _scrollRect;
        }
    }

    private RectTransform parentRect
    {
        get
        {
            if (_parentRect == null)
            {
                // Read only when MinSizeAsParent is set.
                _parentRect = transform.parent as RectTransform;
            }
            return _parentRect;
        }
    }

    private UnityEngine.UI.ScrollRect _scrollRect = null;
    private RectTransform _parentRect = null;

    /// <summary>
    /// Set whenever _updateParams holds entries for Update to process.
    /// </summary>
    private bool _hasEvent = false;
    /// <summary>
    /// These two maps hold the same pairs in both directions; every add or remove in
    /// SetLayoutVertical touches both so they stay inverse of each other.
    /// </summary>
    private Dictionary<RectTransform, int> _indexMap = new Dictionary<RectTransform, int>(); // { 實體物件, index }
    private Dictionary<int, RectTransform> _childMap = new Dictionary<int, RectTransform>();    // { index, 實體物件 }
    /// <summary>
    /// Children released during the current pass; before SetLayoutVertical returns, each is either
    /// reused for a cell or parked off the grid.
    /// </summary>
    private Queue<RectTransform> _outChildren = new Queue<RectTransform>();
    /// <summary>
    /// Visible window of the last play-mode pass as first column, first row, column count and row
    /// count; int.MinValue can never match a computed window, so the next pass doesn't skip.
    /// </summary>
    private int _lastShowX = int.MinValue;
    private int _lastShowY = int.MinValue;
    private int _lastShowW = int.MinValue;
    private int _lastShowH = int.MinValue;

    public Vector2 ChildSize
    {
        get
        {
            return _childSize;
        }
        set
        {
            // ForceUpdate runs before the value is stored, so even setting the same value drops
            // all cell assignments and dirties the layout.
            ForceUpdate();
            SetProperty(ref _childSize, value);
        }
    }

    public ConstraintEnum Constraint
    {
        get
        {
            return _constraint;
        }
        set
        {
            ForceUpdate();
            SetProperty(ref _constraint, value);
        }
    }

    public int ConstraintCount
    {
        get
        {
            // Unity's Clamp tests the minimum first, so a stored 0 or negative count reads as 1
            // and larger values pass unchanged.
            return Mathf.Clamp(_constraintCount, 1, _constraintCount);
        }
        set
        {
            ForceUpdate();
            SetProperty(ref _constraintCount, value);
        }
    }

    public int ChildCount
    {
        get
        {
            // A negative stored count reads as 0.
            return Mathf.Clamp(_childCount, 0, _childCount);
        }
        set
        {
            ForceUpdate();
            SetProperty(ref _childCount, value);
        }
    }

    public Vector2 Spacing
    {
        get
        {
            return _spacing;
        }
        set
        {
            ForceUpdate();
            SetProperty(ref _spacing, value);
        }
    }

    public Axis StartAxis
    {
        get
        {
            return this._startAxis;
        }
        set
        {
            ForceUpdate();
            SetProperty(ref _startAxis, value);
        }
    }

    public Corner StartCorner
    {
        get
        {
            return this._startCorner;
        }
        set
        {
            ForceUpdate();
            SetProperty(ref _startCorner, value);
        }
    }

    protected override void OnEnable()
    {
        // Runs before base.OnEnable so the layout dirtied on enable starts from empty maps and no
        // cached window.
        ForceUpdate();

        base.OnEnable();
        if (Application.isPlaying && scrollRect)
        {
            // Subscribed only in play mode; OnDisable removes the same listener.
            scrollRect.onValueChanged.AddListener(OnScrollRectValueChanged);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (Application.isPlaying && scrollRect)
        {
            scrollRect.onValueChanged.RemoveListener(OnScrollRectValueChanged);
        }
    }

    private void OnScrollRectValueChanged(Vector2 value)
    {
        // Recomputes the visible window on each scroll instead of waiting for a layout rebuild;
        // the cached window makes scrolls that show the same cells return early.
        SetLayoutVertical();
    }

    public override void CalculateLayoutInputHorizontal()
    {
        if (!Application.isPlaying)
        {
            // In edit mode the driven-property tracker is cleared here and refilled per child in
            // SetLayoutVertical.
            m_Tracker.Clear();
        }

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // Width is column count times cell pitch, minus one trailing spacing, plus padding: 3
        // columns of 100 with spacing 10 and no padding give 3*110-10 = 320.
        int horizontalCount = 0;
        switch (_constraint)
        {
            case ConstraintEnum.FixedColumnCount:
                horizontalCount = Mathf.Min(ConstraintCount, ChildCount);
                break;
            case ConstraintEnum.FixedRowCount:
                // Rounds up to whole columns, e.g. 10 items in 3 rows gives 4; subtracting 0.001
                // keeps an exact quotient such as 9/3 from rounding up to 4.
                horizontalCount = Mathf.CeilToInt(ChildCount / (float)ConstraintCount - 0.001f);
                break;
        }

        // Key
        float totalWidth = (padding.horizontal + (ChildSize.x + Spacing.x) * horizontalCount) - Spacing.x;
        if (MinSizeAsParent)
        {
            float parentFinalWidth = Mathf.Abs(parentRect.rect.width);
            // Content 大小須不小於父容器
            if (totalWidth < parentFinalWidth)
            {
                totalWidth = parentFinalWidth;
            }
        }
        // Min and preferred are both the full width and flexible is -1, so the ContentSizeFitter
        // applies exactly this width.
        SetLayoutInputForAxis(totalWidth, totalWidth, -1, 0);
    }

    public override void CalculateLayoutInputVertical()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        int verticalCount = 0;
        switch (_constraint)
        {
            case ConstraintEnum.FixedColumnCount:
                // Same rounding as the horizontal pass with rows and columns swapped.
                verticalCount = Mathf.CeilToInt(ChildCount / (float)ConstraintCount - 0.001f);
                break;
            case ConstraintEnum.FixedRowCount:
                verticalCount = Mathf.Min(ConstraintCount, ChildCount);
                break;
        }

        // Key
        float totalHeight = (padding.vertical + (ChildSize.y + Spacing.y) * verticalCount) - Spacing.y;
        if (MinSizeAsParent)
        {
            float parentFinalHeight = Mathf.Abs(parentRect.rect.height);
            // Content 大小須不小於父容器
            if (totalHeight < parentFinalHeight)
            {
                totalHeight = parentFinalHeight;
            }
        }
        SetLayoutInputForAxis(totalHeight, totalHeight, -1, 1);

    }

    public void ForceUpdate()
    {
        // Drops pending events and all cell assignments; on the next pass every child counts as
        // unmapped, goes through the release queue, is reassigned and raises OnChildIndexChanged
        // again.
        _hasEvent = false;
        _updateParams.Clear();
        _childMap.Clear();
        _indexMap.Clear();
        // Resetting the cached window defeats the unchanged-window early return in
        // SetLayoutVertical.
        _lastShowX = int.MinValue;
        _lastShowY = int.MinValue;
        _lastShowW = int.MinValue;
        _lastShowH = int.MinValue;

        SetDirty();
    }

    private void Update()
    {
        if (_hasEvent)
        {
            for (int i = 0, count = _updateParams.Count; i < count; ++i)
            {
                UpdateParamStruct param = _updateParams[i];
                RectTransform child = param.Child;
                int index;
                // The index is read from _indexMap now, so the event reports the child's current
                // cell; entries for children released again in the meantime are skipped.
                if (child != null && _indexMap.TryGetValue(child, out index))
                {
                    OnChildIndexChanged.Invoke(index, child.gameObject);
                    if (ShowAfterUpdateData)
                    {
                        // The child moves to its cell only after the handler has filled it, so it
                        // never shows at the new cell with its previous item's content.
                        if (param.IsNewInstance) { child.SetParent(rectTransform, false); } // 延後位置設定到產生子項目後才setParent
                        child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, param.ShowPos.x, ChildSize.x);
                        child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, param.ShowPos.y, ChildSize.y);
                    }
                }
            }
            _updateParams.Clear();
            _hasEvent = false;
        }
    }

    /// <summary>
    /// Both axes are placed in SetLayoutVertical, which the layout system calls after this method.
    /// </summary>
    public override void SetLayoutHorizontal()
    {
        // NOP
    }

    public override void SetLayoutVertical()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        int horizontalCount = 0;
        int verticalCount = 0;
        // With no items both counts stay 0, which also avoids dividing by zero below.
        if (ChildCount > 0)
        {
            switch (_constraint)
            {
                case ConstraintEnum.FixedColumnCount:
                    horizontalCount = Mathf.Min(ConstraintCount, ChildCount);
                    // e.g. 10 items with 3 fixed columns give 3 columns and 4 rows.
                    verticalCount = Mathf.CeilToInt(ChildCount / (float)horizontalCount - 0.001f);
                    break;
                case ConstraintEnum.FixedRowCount:
                    verticalCount = Mathf.Min(ConstraintCount, ChildCount);
                    horizontalCount = Mathf.CeilToInt(ChildCount / (float)verticalCount - 0.001f);
                    break;
            }
        }

        // Unless the viewport is measured below, this stays a zero-size rect at float.MinValue, so
        // the release check treats every child as outside it.
        Rect scrollRectRectTransform = new Rect(float.MinValue, float.MinValue, 0, 0);
        Rect contentRectTransform = GetWorldRect(rectTransform);

        // Cell pitch: one child plus one spacing step.
        float cellSizeX = (ChildSize.x + Spacing.x);
        float cellSizeY = (ChildSize.y + Spacing.y);

        // Key
        // 根據容器對齊去計算Start Offset值
        float startOffsetX = 0f;
        float startOffsetY = 0f;
        if (MinSizeAsParent)
        {
            float totalWidth = (padding.horizontal + cellSizeX * horizontalCount) - Spacing.x;
            float totalHeight = (padding.vertical + cellSizeY * verticalCount) - Spacing.y;
            float finalWidth = Mathf.Abs(contentRectTransform.width);
            float finalHeight = Mathf.Abs(contentRectTransform.height);
            // childAlignment is a TextAnchor: its value % 3 picks left, center or right (0, 0.5 or
            // 1 of the spare width) and its value / 3 picks upper, middle or lower; MiddleCenter
            // (4) offsets by half of each. Y is subtracted because the grid grows downward in
            // world space.
            startOffsetX = contentRectTransform.x + (finalWidth - totalWidth) * ((int)childAlignment % 3 * 0.5f) + padding.left;
            startOffsetY = contentRectTransform.y - (finalHeight - totalHeight) * ((int)childAlignment / 3 * 0.5f) - padding.top;
        }
        else
        {
            startOffsetX = contentRectTransform.x + padding.left;
            startOffsetY = contentRectTransform.y - padding.top;
        }

        int getShowStartX = -1;
        int getShowStartY = -1;
        int showWCount = 0;
        int showHCount = 0;
        // Outside play mode or without a ScrollRect every cell counts as visible.
        if (!Application.isPlaying || scrollRect == null)
        {
            getShowStartX = 0;
            getShowStartY = 0;
            showWCount = horizontalCount;
            showHCount = verticalCount;
        }
        else
        {
            scrollRectRectTransform = GetWorldRect(scrollRect.GetComponent<RectTransform>());

            // 擴張 ChildSize * 20%，讓進出畫面的物件可以更早進出
            float offsetX = ChildSize.x * 0.2f;
            float offsetY = ChildSize.y * 0.2f;
            // Heights in these rects are negative, so subtracting grows the rect; a 100-unit child
            // widens the window by 20 units on every side.
            scrollRectRectTransform.x -= offsetX;
            scrollRectRectTransform.y += offsetY;
            scrollRectRectTransform.width += offsetX * 2f;
            scrollRectRectTransform.height -= offsetY * 2f;

            // 計算起點列
            for (int y = 0; y < verticalCount; y++)
            {
                for (int x = 0; x < horizontalCount; x++)
                {
                    float posX = startOffsetX + cellSizeX * x;
                    float posY = startOffsetY - cellSizeY * y;

                    // allowInverse lets Overlaps normalize the negative heights used by
                    // GetWorldRect and by this cell rect.
                    if (scrollRectRectTransform.Overlaps(new Rect(posX, posY, ChildSize.x, -ChildSize.y), true))
                    {
                        if (getShowStartX == -1)
                        {
                            getShowStartX = x;
                            getShowStartY = y;
                        }
                        showWCount++;
                    }
                }
                if (showWCount > 0)
                {
                    showHCount++;
                    break;
                }
            }
            // 往下算可顯示的高度
            if (showHCount > 0)
            {
                // Rows below are tested only in the start column, and counting stops at the first
                // row out of view.
                float posX = startOffsetX + cellSizeX * getShowStartX;
                for (int indexY = getShowStartY + 1; indexY < verticalCount; indexY++)
                {
                    float posY = startOffsetY - cellSizeY * indexY;
                    if (scrollRectRectTransform.Overlaps(new Rect(posX, posY, ChildSize.x, -ChildSize.y), true))
                    {
                        showHCount++;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // 假如計算完兩者皆相同，則不用更新了
            if (_lastShowX == getShowStartX && _lastShowY == getShowStartY && _lastShowW == showWCount && _lastShowH == showHCount)
            {
                return;
            }

            _lastShowX = getShowStartX;
            _lastShowY = getShowStartY;
            _lastShowW = showWCount;
            _lastShowH = showHCount;
        }

        // Key
        _outChildren.Clear();
        // A child is released if its sibling index is past the item count, it has no cell, or it
        // no longer overlaps the widened viewport; released children lose both map entries and are
        // queued for reuse.
        for (int child = 0, childCount = rectTransform.childCount; child < childCount; ++child)
        {
            RectTransform item = rectTransform.GetChild(child) as RectTransform;
            if (!Application.isPlaying)
            {
                // Marks the properties this group sets so the Inspector shows them as driven in
                // edit mode.
                m_Tracker.Add(this, item, DrivenTransformProperties.AnchoredPosition | DrivenTransformProperties.Anchors | DrivenTransformProperties.SizeDelta);
            }

            // 超出子項目數量、尚未被使用或不在畫面可見範圍的child放入容器
            if (child >= ChildCount || !_indexMap.ContainsKey(item) || !scrollRectRectTransform.Overlaps(GetWorldRect(item), true))
            {
                if (_indexMap.ContainsKey(item))
                {
                    int index = _indexMap[item];
                    _indexMap.Remove(item);
                    _childMap.Remove(index);
                }
                _outChildren.Enqueue(item);
            }
        }

        if (showWCount > 0 && showHCount > 0)
        {
            int cellIndex = 0;
            // Counts become exclusive end bounds: a start column of 2 with 3 visible gives columns
            // 2 to 4.
            showWCount += getShowStartX;
            showHCount += getShowStartY;

            // 讓可以看到的Child更新位置和複用物件
            for (int y = getShowStartY; y < showHCount; y++)
            {
                for (int x = getShowStartX; x < showWCount; x++)
                {
                    cellIndex = GetChildIndex(x, y, horizontalCount, verticalCount);
                    // Skips the empty cells of a partly filled grid, e.g. indices 10 and 11 when
                    // 10 items fill 3 columns by 4 rows from the upper left, horizontally.
                    if (cellIndex >= _childCount)//索引超過數量
                    {
                        continue;
                    }

                    // Converts the cell's world top-left to local space; y is negated so the
                    // downward offset becomes a positive inset from the top edge.
                    Vector3 pos = rectTransform.InverseTransformPoint(startOffsetX + cellSizeX * x, startOffsetY - cellSizeY * y, 0);
                    pos.y = -pos.y;

                    // Key
                    RectTransform child = null;
                    if (!_childMap.ContainsKey(cellIndex))
                    {
                        bool isNewInstance = false;
                        if (_outChildren.Count > 0)
                        {
                            child = _outChildren.Dequeue(); // child尚未更新, 由容器裡拿出重新更新
                        }
                        else if (Application.isPlaying && ChildPerfab != null)
                        {
                            // New instances get top-left anchors to match the left and top insets
                            // used to place them.
                            child = GameObject.Instantiate(ChildPerfab).GetComponent<RectTransform>(); // 容器沒東西, 產生新的child
                            child.anchorMin = Vector2.up;
                            child.anchorMax = Vector2.up;
                            isNewInstance = true;
                        }

                        if (child != null)
                        {
                            _childMap[cellIndex] = child;
                            _indexMap[child] = cellIndex;

                            if (Application.isPlaying)
                            {
                                _hasEvent = true;
                                // Queued for Update, which raises OnChildIndexChanged for this
                                // child.
                                _updateParams.Add(new UpdateParamStruct
                                {
                                    Child = child,
                                    ShowPos = pos,
                                    IsNewInstance = isNewInstance,
                                });
                                if (!ShowAfterUpdateData)
                                {
                                    // Without ShowAfterUpdateData the child is placed at once and
                                    // its content refreshed later in Update.
                                    if (isNewInstance) { child.SetParent(rectTransform, false); } // 延後位置設定到產生子項目後才setParent
                                    child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, pos.x, ChildSize.x);
                                    child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, pos.y, ChildSize.y);
                                }
                            }
                        }
                    }
                    else // 已被更新過
                    {
                        // A cell that already has a child keeps it and is only re-placed, without
                        // raising the event again.
                        child = _childMap[cellIndex];
                        child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, pos.x, ChildSize.x);
                        child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, pos.y, ChildSize.y);
                    }
                }
            }
        }

        // 將還沒被使用的child移到看不到的地方
        if (_outChildren.Count > 0)
        {
            // Leftover children are parked one cell apart starting 1000 cells beyond the grid, so
            // their instances stay available for reuse.
            int invisibleStartX = verticalCount + INVISIBLE_OFFSET;
            float invisibleStartY = startOffsetY - cellSizeY * (horizontalCount + INVISIBLE_OFFSET);
            for (int i = 0, count = _outChildren.Count; i < count; ++i)
            {
                Vector3 pos = rectTransform.InverseTransformPoint(startOffsetX + cellSizeX * (invisibleStartX + i), invisibleStartY, 0);
                pos.y = -pos.y;

                RectTransform child = _outChildren.Dequeue();
                SetChildAlongAxis(child, (int)Axis.Horizontal, pos.x, ChildSize.x);
                SetChildAlongAxis(child, (int)Axis.Vertical, pos.y, ChildSize.y);
            }
        }
    }

    // Key
    private int GetChildIndex(int x, int y, int horizontalCount, int verticalCount)
    {
        int childIndex = 0;

        // Maps a grid cell to an item index: the start corner mirrors x and/or y, and the start
        // axis picks row-major (Horizontal) or column-major (Vertical) order. E.g. UpperRight,
        // Horizontal, 3 columns: cell (0,1) is 1*3+(3-0-1) = 5; UpperLeft, Vertical, 4 rows: cell
        // (1,2) is 1*4+2 = 6.
        switch (_startCorner)
        {
            case Corner.UpperLeft:
                if (_startAxis == Axis.Horizontal)
                    childIndex = y * horizontalCount + x;
                else
                    childIndex = x * verticalCount + y;
                break;
            case Corner.UpperRight:
                if (_startAxis == Axis.Horizontal)
                    childIndex = y * horizontalCount + (horizontalCount - x - 1);
                else
                    childIndex = (horizontalCount - x - 1) * verticalCount + y;
                break;
            case Corner.LowerLeft:
                if (_startAxis == Axis.Horizontal)
                    childIndex = (verticalCount - y - 1) * horizontalCount + x;
                else
                    childIndex = x * verticalCount + (verticalCount - y - 1);
                break;
            case Corner.LowerRight:
                if (_startAxis == Axis.Horizontal)
                    childIndex = (verticalCount - y - 1) * horizontalCount + (horizontalCount - x - 1);
                else
                    childIndex = (horizontalCount - x - 1) * verticalCount + (verticalCount - y - 1);
                break;
        }

        return childIndex;
    }

    // Key
    // 以RectTransform左上角為0,0點 (跟Vector3.zero不一樣)轉換計算到世界座標Rect
    private Rect GetWorldRect(RectTransform rectTransform)
    {
        Rect rect = rectTransform.rect;

        // The local corner (xMin, yMax) is mapped to world space and used as the origin; the
        // height is negated so the rect extends downward, while width and height stay in local
        // units.
        Vector3 topLeft = rectTransform.TransformPoint(rect.x, rect.yMax, 0);

        rect.x = topLeft.x;
        rect.y = topLeft.y;
        rect.height = -rect.height;

        return rect;
    }

    /// <summary>
    /// Distance in cells beyond the grid at which released children are parked.
    /// </summary>
    private static readonly int INVISIBLE_OFFSET = 1000;
    /// <summary>
    /// One pending OnChildIndexChanged call: the child, its left and top insets, and whether it
    /// still has to be parented.
    /// </summary>
    private class UpdateParamStruct
    {
        public RectTransform Child;
        public Vector3 ShowPos;
        public bool IsNewInstance;
    }
    /// <summary>
    /// Filled by SetLayoutVertical and drained once per frame by Update.
    /// </summary>
    private List<UpdateParamStruct> _updateParams = new List<UpdateParamStruct>();
}
