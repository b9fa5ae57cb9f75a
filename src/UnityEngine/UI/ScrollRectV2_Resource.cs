/*
 * Keeps a scrolling grid of prefab items light by holding objects only for the cells near the
 * view. Those objects sit in a container sized to that window of cells, and cells that scroll away
 * are parked under a hidden container for reuse. Any layout property change calls SetDirty, which
 * queues Rebuild. Rebuild derives the grid counts, bounds and edges, then flags Update to lay out
 * every item again. Drag handlers and ScrollToItem only record cursors, velocity or an alignment
 * request, and Update turns these into a new virtual position each frame according to the movement
 * type. Every move then goes through SetContainerPosition, which picks the cell range, lets
 * RepaintItems recycle items and raise the item and page events, and refreshes the scrollbars.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// This component make scrollable content for the 'ScrollRectV2'.
    /// </summary>
    [AddComponentMenu("UI/Scroll Rect V2 Resource", 33)]
    [SelectionBase]
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRectV2_Resource : UIBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, ICanvasElement
    {
        /// <summary>
        /// Parent of the item objects. In play mode Rebuild sets its pivot, anchors and size so it
        /// spans only the shown window of cells, and containerPositionFromZeroIndex moves it.
        /// IsActive is false while it is unset, so SetDirty and drags do nothing until it is
        /// assigned.
        /// </summary>
        [SerializeField]
        protected RectTransform _itemContainer;
        /// <summary>The container view</summary>
        public RectTransform itemContainer
        {
            get
            {
                return _itemContainer;
            }
            set
            {
                SetProperty(ref _itemContainer, value);
            }
        }

        /// <summary>
        /// Cached prefab reference. The getter fills it from Resources on first use when only
        /// _itemPrefabRecourcePath is set, so a directly assigned prefab takes precedence over the
        /// path.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        protected GameObject _itemPrefabInPlay;
        /// <summary>The item prefab</summary>
        public GameObject itemPrefab
        {
            get
            {
                // Loads at most once: after a successful load the field is non-null and the path
                // is not read again.
                if (_itemPrefabInPlay == null && !string.IsNullOrEmpty(_itemPrefabRecourcePath))
                {
                    _itemPrefabInPlay = Resources.Load<GameObject>(_itemPrefabRecourcePath);
                }
                return _itemPrefabInPlay;
            }
            set
            {
                SetProperty(ref _itemPrefabInPlay, value);
            }
        }
        /// <summary>
        /// Path given to Resources.Load when no prefab is assigned; only the itemPrefab getter
        /// reads it.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        protected string _itemPrefabRecourcePath;

        /// <summary>
        /// Number of items in the grid. Rebuild raises negative values to zero. With zero items no
        /// cells are filled, and in play mode SetContainerPosition hides the prev/next buttons.
        /// </summary>
        [SerializeField]
        protected int _itemCount = 1;
        /// <summary>The total number of item</summary>
        public int itemCount
        {
            get
            {
                return _itemCount;
            }
            // Unlike SetProperty, this assigns and queues a rebuild even when the value is
            // unchanged, and keeps the ScrollPointV2 page count in step with the item count.
            set
            {
                _itemCount = value;
                if (_scrollPoint)
                {
                    _scrollPoint.pageCount = _itemCount;
                }
                SetDirty();
            }
        }

        /// <summary>
        /// Rebuild raises each component to at least zero. itemSize plus spacing gives the step
        /// between neighbouring cells.
        /// </summary>
        [SerializeField]
        protected Vector2 _itemSize = new Vector2(100f, 100f);
        /// <summary>The size of a single item</summary>
        public Vector2 itemSize
        {
            get
            {
                return _itemSize;
            }
            set
            {
                SetProperty(ref _itemSize, value);
            }
        }

        /// <summary>
        /// Shifts which item a cell shows. GetItemIndex adds it to the raw cell index and wraps by
        /// the item count, so with 10 items and an offset of 3, cell index 0 shows item 3 and cell
        /// index 7 shows item 0.
        /// </summary>
        [SerializeField]
        protected int _itemIndexOffset;
        /// <summary>The start index offset of item</summary>
        public int itemIndexOffset
        {
            get
            {
                return _itemIndexOffset;
            }
            set
            {
                SetProperty(ref _itemIndexOffset, value);
            }
        }

        /// <summary>
        /// Gap between neighbouring cells. It is added to itemSize for the cell step, but
        /// subtracted once from each total size because the last cell has no trailing gap.
        /// </summary>
        [SerializeField]
        protected Vector2 _spacing = new Vector2(0f, 0f);
        /// <summary>The space between items</summary>
        public Vector2 spacing
        {
            get
            {
                return _spacing;
            }
            set
            {
                SetProperty(ref _spacing, value);
            }
        }

        /// <summary>
        /// Added to the content size and used as the inset of the first cell from the start-corner
        /// edges. In loop mode on a scrolling axis, spacing replaces it.
        /// </summary>
        [SerializeField]
        protected ScrollRectV2.PaddingStruct _padding = new ScrollRectV2.PaddingStruct(0, 0, 0, 0);
        /// <summary>The distance from the container view edge</summary>
        public ScrollRectV2.PaddingStruct padding
        {
            get
            {
                return _padding;
            }
            set
            {
                SetProperty(ref _padding, value);
            }
        }

        /// <summary>
        /// Picks the container pivot, the edges items are inset from and the sign factors _xFactor
        /// and _yFactor. The position formulas flip through these factors rather than branching on
        /// the corner.
        /// </summary>
        [SerializeField]
        protected ScrollRectV2.Corner _startCorner;
        /// <summary>The first item at the upper left by default</summary>
        public ScrollRectV2.Corner startCorner
        {
            get
            {
                return _startCorner;
            }
            set
            {
                SetProperty(ref _startCorner, value);
            }
        }

        /// <summary>
        /// Sets the numbering order in GetItemIndex: Horizontal numbers along a row across the
        /// columns before the next row, and otherwise a whole column is numbered before the next
        /// column.
        /// </summary>
        [SerializeField]
        protected ScrollRectV2.Axis _arranging = ScrollRectV2.Axis.Vertical;
        /// <summary>The arranging style of items</summary>
        public ScrollRectV2.Axis arranging
        {
            get
            {
                return _arranging;
            }
            set
            {
                SetProperty(ref _arranging, value);
            }
        }

        /// <summary>
        /// With FixedRowCount, constraintCount becomes the row count (the y count) and the column
        /// count is derived from the item count; otherwise the roles swap.
        /// </summary>
        [SerializeField]
        protected ScrollRectV2.ConstraintEnum _constraint = ScrollRectV2.ConstraintEnum.FixedRowCount;
        /// <summary>
        /// Constraint Mode
        /// </summary>
        public ScrollRectV2.ConstraintEnum constraint
        {
            get
            {
                return _constraint;
            }
            set
            {
                SetProperty(ref _constraint, value);
            }
        }

        /// <summary>
        /// Rebuild raises it to at least 1, so the grid-count division never divides by zero.
        /// </summary>
        [SerializeField]
        protected int _constraintCount = 1;
        /// <summary>
        /// Constraint Count
        /// </summary>
        public int constraintCount
        {
            get
            {
                return _constraintCount;
            }
            set
            {
                SetProperty(ref _constraintCount, value);
            }
        }

        /// <summary>
        /// When the shown content is smaller than the view on an axis, Rebuild stretches the
        /// container to the view and insets the first cell by half the leftover space. Loop mode on
        /// a scrolling axis takes precedence over centering.
        /// </summary>
        [SerializeField]
        protected ScrollRectV2.AxisSturct _centering = new ScrollRectV2.AxisSturct(false, false);
        /// <summary>
        /// Centering
        /// </summary>
        public ScrollRectV2.AxisSturct centering
        {
            get
            {
                return _centering;
            }
            set
            {
                SetProperty<ScrollRectV2.AxisSturct>(ref _centering, value);
            }
        }

        /// <summary>
        /// Axes with scrolling off keep their current position in SetContainerPosition, whatever
        /// the drag or animation asks for. Loop wrapping of cell indices also applies only to
        /// scrolling axes.
        /// </summary>
        [SerializeField]
        protected ScrollRectV2.AxisSturct _scrolling = new ScrollRectV2.AxisSturct(true, true);
        /// <summary>
        /// Scrolling
        /// </summary>
        public ScrollRectV2.AxisSturct scrolling
        {
            get
            {
                return _scrolling;
            }
            set
            {
               SetProperty<ScrollRectV2.AxisSturct>(ref _scrolling, value);
            }
        }

        /// <summary>
        /// Chooses how Update moves the container after a drag and whether CalculateAlignPos
        /// clamps. Loop and PageLoop turn on loop mode in Rebuild; this setter does not call
        /// SetDirty, so loop mode is only recomputed at the next rebuild.
        /// </summary>
        [SerializeField]
        protected ScrollRectV2.Movement _movementType = ScrollRectV2.Movement.Elastic;
        /// <summary>
        ///  The different mode and behavior
        /// </summary>
        public ScrollRectV2.Movement movementType
        {
            get
            {
                return _movementType;
            }
            set
            {
                _movementType = value;
            }
        }

        /// <summary>
        /// Tuning values read by Update and OnDrag. acceleration scales drag velocity, deceleration
        /// is the per-frame velocity multiple, rebound is the SmoothDamp time, scrollTo and flip
        /// scale the Lerp steps, and flipStartVelocity is the speed below which paging snaps to a
        /// cell.
        /// </summary>
        [SerializeField]
        protected ScrollRectV2.SpeedStruct _speed = new ScrollRectV2.SpeedStruct(1.5f, 0.92f, .1f, 10f, 30f);
        /// <summary>
        /// The speed of different scrolling animations
        /// </summary>
        public ScrollRectV2.SpeedStruct speed
        {
            get
            {
                return _speed;
            }
            set
            {
                _speed = value;
            }
        }

        /// <summary>
        /// This class only writes the bar's value and size, in UpdateScrollbars after each move.
        /// </summary>
        [SerializeField]
        private Scrollbar _horizontalScrollbar;
        public Scrollbar horizontalScrollbar
        {
            get
            {
                return _horizontalScrollbar;
            }
            set
            {
                _horizontalScrollbar = value;
            }
        }

        /// <summary>
        /// Written by UpdateScrollbars like the horizontal bar, but from the y bounds and
        /// _upperMode.
        /// </summary>
        [SerializeField]
        private Scrollbar _verticalScrollbar;
        public Scrollbar verticalScrollbar
        {
            get
            {
                return _verticalScrollbar;
            }
            set
            {
                _verticalScrollbar = value;
            }
        }

        /// <summary>
        /// Page indicator kept in sync with the view. Its page count follows itemCount, and its
        /// current page follows OnPageIndexChanged through OnPageIndexChangedToScrollPointV2.
        /// </summary>
        [SerializeField]
        private ScrollPointV2 _scrollPoint;
        public ScrollPointV2 scrollPoint
        {
            get
            {
                return _scrollPoint;
            }
            set
            {
                // The listener is removed before the indicator is replaced and added back only for
                // a non-null one. The new indicator is given the current count and page at once.
                if (_scrollPoint)
                {
                    _onPageIndexChanged.RemoveListener(OnPageIndexChangedToScrollPointV2);
                }
                _scrollPoint = value;
                if (_scrollPoint)
                {
                    _scrollPoint.pageCount = _itemCount;
                    _scrollPoint.currentPage = currentPageIndex;
                    _onPageIndexChanged.AddListener(OnPageIndexChangedToScrollPointV2);
                }
            }
        }

        /// <summary>
        /// Clicking calls ScrollToPrevItem. Visibility is set on assignment, in OnEnable and in
        /// RepaintItems, and the button is hidden on the first page unless loop mode is on.
        /// </summary>
        [SerializeField]
        private Button _scrollPrevButton;
        public Button ScrollPrevButton
        {
            get
            {
                return _scrollPrevButton;
            }
            set
            {
                if (_scrollPrevButton)
                {
                    _scrollPrevButton.onClick.RemoveListener(ScrollToPrevItem);
                }
                _scrollPrevButton = value;
                if (_scrollPrevButton)
                {
                    _scrollPrevButton.onClick.AddListener(ScrollToPrevItem);
                    _scrollPrevButton.gameObject.SetActive(_loopMode || currentPageIndex > 0);
                }
            }
        }

        /// <summary>
        /// Counterpart of the previous button: it calls ScrollToNextItem and is hidden on the last
        /// page (index itemCount - 1) unless loop mode is on.
        /// </summary>
        [SerializeField]
        private Button _scrollNextButton;
        public Button ScrollNextButton
        {
            get
            {
                return _scrollNextButton;
            }
            set
            {
                if (_scrollNextButton)
                {
                    _scrollNextButton.onClick.RemoveListener(ScrollToNextItem);
                }
                _scrollNextButton = value;
                if (_scrollNextButton)
                {
                    _scrollNextButton.onClick.AddListener(ScrollToNextItem);
                    _scrollNextButton.gameObject.SetActive(_loopMode || currentPageIndex < _itemCount - 1);
                }
            }
        }

        /// <summary>
        /// Raised by RepaintItems with the item index and the object each time an object is placed
        /// in a cell, whether newly instantiated or reused from the hidden container. Listeners
        /// fill the object with that item's content here.
        /// </summary>
        [SerializeField]
        private ScrollRectV2.OnItemIndexChangedEvent _onItemIndexChanged = new ScrollRectV2.OnItemIndexChangedEvent();
        /// <summary>
        /// Call when item index changed.
        /// </summary>
        public ScrollRectV2.OnItemIndexChangedEvent OnItemIndexChanged
        {
            get
            {
                return _onItemIndexChanged;
            }
            set
            {
                _onItemIndexChanged = value;
            }
        }

        /// <summary>
        /// Raised with the current page index and its object when the page changes and on every
        /// forced repaint. The object is null when no item sits in the page cell.
        /// </summary>
        [SerializeField]
        private ScrollRectV2.OnItemIndexChangedEvent _onPageIndexChanged = new ScrollRectV2.OnItemIndexChangedEvent();
        /// <summary>
        /// Call when page(Center) index changed.
        /// </summary>
        public ScrollRectV2.OnItemIndexChangedEvent OnPageIndexChanged
        {
            get
            {
                return _onPageIndexChanged;
            }
            set
            {
                _onPageIndexChanged = value;
            }
        }

        /// <summary>
        /// Raised with the overshoot vector when an elastic scroll first goes past a bound. It
        /// fires only once per scroll, because _onExceedFlag is reset only when scrolling stops.
        /// </summary>
        [SerializeField]
        private ScrollRectV2.OnExceedBoundsEvent _onExceedBoundsAndRebound = new ScrollRectV2.OnExceedBoundsEvent();
        /// <summary>
        /// Call when container view pull over bounds and rebound
        /// </summary>
        public ScrollRectV2.OnExceedBoundsEvent OnExceedBoundsAndRebound
        {
            get
            {
                return _onExceedBoundsAndRebound;
            }
            set
            {
                _onExceedBoundsAndRebound = value;
            }
        }

        /// <summary>
        /// Raised with each object moved to the hidden container, so listeners can release its
        /// content. Update does not raise it when it clears items for a rebuild.
        /// </summary>
        [SerializeField]
        private ScrollRectV2.OnItemHiddenEvent _onItemHidden = new ScrollRectV2.OnItemHiddenEvent();
        /// <summary>
        /// Call when item hidden.
        /// </summary>
        public ScrollRectV2.OnItemHiddenEvent OnItemHidden
        {
            get
            {
                return _onItemHidden;
            }
            set
            {
                _onItemHidden = value;
            }
        }
        /// <summary>
        /// Return true if the user is actively scrolling
        /// </summary>
        public bool isDragging { get { return _isDragging; } }

        /// <summary>
        /// Return true if the container is scrolling to an alignment position by call API "ScrollToItem()".
        /// </summary>
        public bool isScrolling { get { return _isScrolling; } }

        // Internal
        private DrivenRectTransformTracker  _tracker;
        /// <summary>
        /// Absolute size of this RectTransform, refreshed in Rebuild.
        /// </summary>
        private Vector2                     _viewSize                   = Vector2.zero;
        /// <summary>
        /// Size the whole grid would need, padding included. The real container spans only the
        /// shown cells.
        /// </summary>
        private Vector2                     _containerTotalSize         = Vector2.zero;
        /// <summary>
        /// Column and row counts of the whole grid, stored as floats, from Rebuild.
        /// </summary>
        private Vector2                     _itemAxisTotalCount         = Vector2.zero;
        /// <summary>
        /// Cells per axis kept alive: as many as fit in the view plus two spare, capped at the grid
        /// size unless the axis loops.
        /// </summary>
        private Vector2                     _itemAxisShowCount          = Vector2.zero;
        /// <summary>
        /// First and last cell (column, row) currently laid out. RepaintItems compares them with
        /// the new range to decide what to recycle.
        /// </summary>
        private Vector2                     _itemStartIndex             = Vector2.zero;
        private Vector2                     _itemEndIndex               = Vector2.zero;
        /// <summary>
        /// Container edges the items are inset from, x edge first, chosen by the start corner.
        /// </summary>
        private RectTransform.Edge[]        _itemEdge                   = new RectTransform.Edge[] { RectTransform.Edge.Left, RectTransform.Edge.Top };
        /// <summary>
        /// Inset of the first shown cell: the corner padding, spacing in loop mode, or a centering
        /// offset.
        /// </summary>
        private Vector2                     _itemEdgePadding            = Vector2.zero;
        /// <summary>
        /// Step between neighbouring cells: itemSize plus spacing.
        /// </summary>
        private Vector2                     _itemTotalSize              = Vector2.zero;

        /// <summary>
        /// Cursor at drag start and at the previous drag event. The first gives the drag offset,
        /// the second the per-event velocity.
        /// </summary>
        private Vector2                     _dragStartCursor            = Vector2.zero;
        private Vector2                     _dragLastCursor             = Vector2.zero;
        /// <summary>
        /// Virtual container position at drag start.
        /// </summary>
        private Vector2                     _containerDragStartPosition = Vector2.zero;
        /// <summary>
        /// Per-axis upper and lower limits of the virtual position. On either axis, a value above
        /// _containerLeftBounds or below _containerRightBounds counts as out of bounds, whatever
        /// the corner.
        /// </summary>
        private Vector2                     _containerLeftBounds        = Vector2.zero;
        private Vector2                     _containerRightBounds       = Vector2.zero;
        /// <summary>
        /// +1 or -1 per axis, from the start corner. Positions are multiplied by these so one
        /// formula serves every corner.
        /// </summary>
        private int                         _xFactor                    = 1;
        private int                         _yFactor                    = 1;

        /// <summary>
        /// Makes the first play-mode Rebuild anchor the container with
        /// SetInsetAndSizeFromParentEdge. Later rebuilds change only anchors and size, so the
        /// scroll position is kept.
        /// </summary>
        private bool                        _isFirstRebuild             = true;
        /// <summary>
        /// True when the start corner is on the left or top side. UpdateScrollbars uses these to
        /// flip the scrollbar values.
        /// </summary>
        private bool                        _leftMode                   = true;
        private bool                        _upperMode                  = true;
        /// <summary>
        /// Velocity in position units per frame. Drags set it and CalculateVelocity decays it.
        /// </summary>
        private Vector2                     _velocity                   = Vector2.zero;
        private bool                        _isDragging;
        private bool                        _isScrolling;
        /// <summary>
        /// Set on the first Update of a drag, so drag velocity starts decaying only from the second
        /// frame.
        /// </summary>
        private bool                        _isDraggingAndDecreasing;
        /// <summary>
        /// Set by Rebuild so that the next Update clears all items and lays them out again at the
        /// current position.
        /// </summary>
        private bool                        _rebuildFlag;
        /// <summary>
        /// Makes sure OnExceedBoundsAndRebound fires at most once per scroll.
        /// </summary>
        private bool                        _onExceedFlag;
        /// <summary>
        /// True for Loop and PageLoop. In that mode start cells are not clamped to the grid and
        /// item indices wrap.
        /// </summary>
        private bool                        _loopMode;
        /// <summary>
        /// Pending ScrollToItem request; null when no alignment is running.
        /// </summary>
        private ScrollRectV2.AlignStruct    _alignParam;

        /// <summary>
        /// Maps a cell (column, row) to its shown object. Only cells in the current range that hold
        /// a valid item have an entry.
        /// </summary>
        private Dictionary<Vector2, GameObject>     _indexToItems       = new Dictionary<Vector2, GameObject>();
        private Transform                           _hiddenContainer;

        // Page index. The largest element is the X and the smallest is the Y.
        private Vector2                             _currentPageIndex   = new Vector2(float.MaxValue, float.MinValue);

        /// <summary>
        /// Parking place for recycled items, created on first use as a new root GameObject and
        /// destroyed in OnDestroy. RepaintItems takes its first child before instantiating the
        /// prefab again.
        /// </summary>
        public Transform hiddenContainer
        {
            get
            {
                if (_hiddenContainer == null)
                {
                    GameObject go = new GameObject();
                    go.name = name + "HiddenItemContainer";
                    _hiddenContainer = go.transform;
                }
                return _hiddenContainer;
            }
        }

        /// <summary>
        /// Virtual scroll position, as if the container started at cell 0. The real container is
        /// shifted by the start index, and this property adds or removes that shift. Example: start
        /// column 3, step 110, xFactor 1 and an anchored x of -20 give a virtual x of -350; setting
        /// -350 writes back -20.
        /// </summary>
        private Vector2 containerPositionFromZeroIndex
        {
            get
            {
                Vector2 ret = _itemContainer.anchoredPosition;
                ret.x -= _xFactor * (_itemStartIndex.x * _itemTotalSize.x);
                ret.y += _yFactor * (_itemStartIndex.y * _itemTotalSize.y);
                return ret;
            }
            set
            {
                Vector2 ret = value;
                ret.x += _xFactor * (_itemStartIndex.x * _itemTotalSize.x);
                ret.y -= _yFactor * (_itemStartIndex.y * _itemTotalSize.y);
                _itemContainer.anchoredPosition = ret;
            }
        }

        /// <summary>
        /// Item index of the current page cell. Outside loop mode, a cell beyond the grid is
        /// clamped to the first or last item before the offset is applied: with 10 items and offset
        /// 3, a raw 12 becomes 9 and then (9 + 3) % 10 = 2.
        /// </summary>
        public int currentPageIndex
        {
            get
            {
                int ret = GetItemIndex((int)_currentPageIndex.x, (int)_currentPageIndex.y, true);
                if (_itemCount > 0)
                {
                    if (ret >= _itemCount || ret < 0)
                    {
                        if (ret >= _itemCount)
                            ret = _itemCount - 1;
                        else
                            ret = 0;

                        ret = (ret + _itemIndexOffset) % _itemCount;
                        if (ret < 0)
                            ret += _itemCount;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Object in the current page cell, or null when that cell holds no item.
        /// </summary>
        public GameObject currentPageObject
        {
            get
            {
                GameObject ret;
                _indexToItems.TryGetValue(_currentPageIndex, out ret);
                return ret;
            }
        }

        /// <summary>
        /// Subscribes the page indicator and the buttons (OnDisable undoes this) and queues a
        /// rebuild. Outside play mode the buttons are always shown so they can be edited.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            if (_scrollPoint)
            {
                _scrollPoint.pageCount = _itemCount;
                _onPageIndexChanged.AddListener(OnPageIndexChangedToScrollPointV2);
            }
            if (_scrollNextButton)
            {
                _scrollNextButton.onClick.AddListener(ScrollToNextItem);
                // Editor
                _scrollNextButton.gameObject.SetActive(!Application.isPlaying || _loopMode || currentPageIndex < _itemCount);
            }
            if (_scrollPrevButton)
            {
                _scrollPrevButton.onClick.AddListener(ScrollToPrevItem);
                // Editor
                _scrollPrevButton.gameObject.SetActive(!Application.isPlaying || _loopMode || currentPageIndex > 0);
            }

            SetDirty();
        }

        /// <summary>
        /// Reverses OnEnable. It stops pending rebuilds, parks every item in play mode while
        /// raising OnItemHidden, unsubscribes, and drops drag, alignment and inertia state.
        /// </summary>
        protected override void OnDisable()
        {
Debug.Log("OnDisable");
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);

            if (Application.isPlaying)
            {
                this.RemoveAllChindren(true);
            }

            if (_scrollPoint)
            {
                _onPageIndexChanged.RemoveListener(OnPageIndexChangedToScrollPointV2);
            }
            if (_scrollPrevButton)
            {
                _scrollPrevButton.onClick.RemoveListener(ScrollToPrevItem);
            }
            if (_scrollNextButton)
            {
                _scrollNextButton.onClick.RemoveListener(ScrollToNextItem);
            }

            _isDragging = false;
            _alignParam = null;
            _velocity = Vector2.zero;

            base.OnDisable();
        }

        /// <summary>
        /// Moves each child of the container under the hidden container, optionally raising
        /// OnItemHidden for each, then empties the cell map. Children stay in place while the
        /// hidden container has not been created yet.
        /// </summary>
        private void RemoveAllChindren(bool fireEvent)
        {
            while (_itemContainer.childCount > 0 && _hiddenContainer != null)
            {
                Transform child = _itemContainer.GetChild(0);
                child.SetParent(_hiddenContainer);
                if (fireEvent)
                {
                    _onItemHidden.Invoke(child.gameObject);
                }
            }
            _indexToItems.Clear();
        }

        /// <summary>
        /// The hidden container is a separate root object, so destroying it here also removes the
        /// items parked in it.
        /// </summary>
        protected override void OnDestroy()
        {
            if ((_hiddenContainer != null)){ Destroy (_hiddenContainer.gameObject); }
            base.OnDestroy();
        }

        protected override void OnDidApplyAnimationProperties()
        {
            SetDirty();
        }

        /// <summary>
        /// Queues a rebuild on a size change only when the parent has no ILayoutGroup component.
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();

            Transform parent = transform.parent;
            if (parent == null || parent.GetComponent(typeof(ILayoutGroup)) == null)
            {
                SetDirty();
            }
        }

        /// <summary>
        /// Registers Rebuild with the canvas registry and forces a canvas update so it runs right
        /// away. It is skipped while inactive or while a layout rebuild is in progress, so it does
        /// not re-register from inside a rebuild.
        /// </summary>
        protected void SetDirty()
        {
            if (!IsActive() || CanvasUpdateRegistry.IsRebuildingLayout())
                return;
            CanvasUpdateRegistry.RegisterCanvasElementForLayoutRebuild(this);

            Canvas.ForceUpdateCanvases();
        }

        /// <summary>
        /// Also requires a container, so nothing is laid out or dragged until one is assigned.
        /// </summary>
        public override bool IsActive()
        {
            return (base.IsActive() && _itemContainer != null);
        }

        /// <summary>
        /// Clears inertia only. An elastic rebound already running still pulls back to the bound,
        /// because SmoothDamp moves even at zero velocity.
        /// </summary>
        public virtual void StopMovement()
        {
            _velocity = Vector2.zero;
        }

        #region ------------------ Drag Events handler
        /// <summary>
        /// Only the left button starts a drag. Records the cursor and the virtual position as the
        /// drag origin and cancels any alignment and inertia, so the drag takes over.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive())
                return;

            _dragStartCursor = _dragLastCursor = eventData.position;
            _containerDragStartPosition = containerPositionFromZeroIndex;
            _isDragging = true;

            _isDraggingAndDecreasing = false;
            _isScrolling = false;
            _alignParam = null;
        }

        /// <summary>
        /// Hands control to Update. With _isScrolling set, the last drag velocity becomes inertia
        /// handled by the movement type.
        /// </summary>
        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (!_isDragging || eventData.button != PointerEventData.InputButton.Left)
                return;

            _isDragging = false;
            _isScrolling = true;
        }

        /// <summary>
        /// The position follows the total cursor offset since drag start rather than a sum of
        /// deltas, so no drift builds up. The screen-pixel offset is added to the position without
        /// scaling. Clamped types stop at the bounds during the drag; the other types can be pulled
        /// past them.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!_isDragging || eventData.button != PointerEventData.InputButton.Left || !IsActive())
                return;

            Vector2 cursor = eventData.position;
            Vector2 drag = cursor - _dragStartCursor;
            Vector2 newPos = _containerDragStartPosition + drag;

            switch (_movementType)
            {
                case ScrollRectV2.Movement.Clamped:
                case ScrollRectV2.Movement.PageClamped:
                    newPos = CalculateClampedBounds(newPos);
                    break;
            }

            // Passing the current virtual position lets moves under the threshold be ignored.
            SetContainerPosition(containerPositionFromZeroIndex, newPos, false);

            // Per-event cursor delta scaled by acceleration. The last value before release becomes
            // the inertia.
            _velocity = (cursor - _dragLastCursor) * _speed.acceleration;
            _dragLastCursor = cursor;
        }

        /// <summary>
        /// Returns how far each axis lies past its bound: positive above _containerLeftBounds,
        /// negative below _containerRightBounds, zero inside. Example: a lower bound of -130 and an
        /// x of -180 give -50.
        /// </summary>
        private Vector2 CalculateOffsetOverBounds(Vector2 newPos)
        {
            Vector2 ret = Vector2.zero;
            if (newPos.x > _containerLeftBounds.x)
            {
                ret.x = newPos.x - _containerLeftBounds.x;
            }
            else if (newPos.x < _containerRightBounds.x)
            {
                ret.x = newPos.x - _containerRightBounds.x;
            }

            if (newPos.y > _containerLeftBounds.y)
            {
                ret.y = newPos.y - _containerLeftBounds.y;
            }
            else if (newPos.y < _containerRightBounds.y)
            {
                ret.y = newPos.y - _containerRightBounds.y;
            }
            return ret;
        }

        /// <summary>
        /// Clamps each axis into [_containerRightBounds, _containerLeftBounds]. With bounds 0 and
        /// -130, an x of 40 becomes 0.
        /// </summary>
        private Vector2 CalculateClampedBounds(Vector2 newPos)
        {
            if (newPos.x > _containerLeftBounds.x)
            {
                newPos.x = _containerLeftBounds.x;
            }
            else if (newPos.x < _containerRightBounds.x)
            {
                newPos.x = _containerRightBounds.x;
            }

            if (newPos.y > _containerLeftBounds.y)
            {
                newPos.y = _containerLeftBounds.y;
            }
            else if (newPos.y < _containerRightBounds.y)
            {
                newPos.y = _containerRightBounds.y;
            }
            return newPos;
        }
        #endregion

        #region ------------------ Scroll control
        /// <summary>
        /// Only records the request; the next Update turns it into a position with
        /// CalculateAlignPos. It is ignored during a drag, and a later call replaces an unfinished
        /// one. Outside loop mode the index wraps by the item count, so with 10 items and offset 0,
        /// index 10 aligns item 0.
        /// </summary>
        public void ScrollToItem(int itemIndex, bool animation = false)
        {
            if (_isDragging)
                return;

            _alignParam = new ScrollRectV2.AlignStruct();
            _alignParam.targetIndex = itemIndex;
            _alignParam.animation = animation;
        }

        /// <summary>
        /// Pass through method to communicate with ScrollPointV2
        /// </summary>
        private void OnPageIndexChangedToScrollPointV2(int index, GameObject go)
        {
            _scrollPoint.currentPage = index;
        }

        /// <summary>
        /// Coroutine version of ScrollToItem, the align animation will be force on.
        /// Return an IEnumerator for yielding when you need.
        /// </summary>
        public IEnumerator ScrollToItemAndWaitForCompletion(int itemIndex)
        {
            // The loop ends when _alignParam becomes null. That happens when the animation
            // settles, when a drag begins, or at once if the request was ignored during a drag.
            ScrollToItem(itemIndex, true);
            while (_alignParam != null)
            {
                yield return null;
            }
        }

        public void ScrollToNextItem()
        {
            // Outside loop mode RepaintItems hides this button on the last page. If it is called
            // there anyway, the index wraps to the first item.
            ScrollToItem(currentPageIndex + 1, true);
        }

        public void ScrollToPrevItem()
        {
            ScrollToItem(currentPageIndex - 1, true);
        }

        /// <summary>
        /// Central move routine. With no forced update, it does nothing and returns false when
        /// neither axis moves more than 0.005; Update uses that false to end animations. Otherwise
        /// it locks non-scrolling axes, derives the range of live cells, repaints items, stores the
        /// position and refreshes the scrollbars.
        /// </summary>
        private bool SetContainerPosition(Vector2 currentPos, Vector2 newPos, bool forceUpdate)
        {
            bool change = forceUpdate;
            if (!change)
            {
                change = Mathf.Abs(newPos.x - currentPos.x) > .005f ||
                         Mathf.Abs(newPos.y - currentPos.y) > .005f;
            }
            if (change)
            {
                if (!_scrolling.horizontal)
                    newPos.x = currentPos.x;
                if (!_scrolling.vertical)
                    newPos.y = currentPos.y;

                // The page is the cell nearest the view's start edge. With edge padding 0, step
                // 110, xFactor 1 and an x of -350, it is round(3.18) = 3.
                if (_itemCount > 0)
                {
                    // If the range are exceed, it cause infinity loop easily.
                    Vector2 pageIndex = new Vector2(
                        Mathf.Round(_xFactor * (_itemEdgePadding.x - newPos.x) / _itemTotalSize.x),
                        Mathf.Round(_yFactor * (newPos.y - _itemEdgePadding.y) / _itemTotalSize.y)
                    );
                    // Starting one cell before the page keeps a spare cell on the leading side.
                    // Loop mode leaves the start unclamped, so indices can go negative or past the
                    // grid and GetItemIndex wraps them.
                    Vector2 startIndex = pageIndex - Vector2.one;
                    if (!_scrolling.horizontal || !_loopMode)
                    {
                        startIndex.x = Mathf.Clamp(startIndex.x, 0, _itemAxisTotalCount.x - 1);
                    }
                    if (!_scrolling.vertical || !_loopMode)
                    {
                        startIndex.y = Mathf.Clamp(startIndex.y, 0, _itemAxisTotalCount.y - 1);
                    }
                    Vector2 endIndex = startIndex + _itemAxisShowCount - Vector2.one;

                    if (!_loopMode)
                    {
                        // Prevent the item from being cut off on the last screen.
                        endIndex.x = Mathf.Clamp(endIndex.x, 0, _itemAxisTotalCount.x - 1);
                        endIndex.y = Mathf.Clamp(endIndex.y, 0, _itemAxisTotalCount.y - 1);

                        // Near the end, the start slides back so a full window of cells stays
                        // filled. Example: 4 columns, 5 shown, start 2: the end 6 clamps to 3, and
                        // the start becomes 3 - 5 + 1 = -1, which clamps to 0.
                        if (endIndex.x >= _itemAxisTotalCount.x - 1)
                        {
                            startIndex.x = endIndex.x - _itemAxisShowCount.x + 1;
                            startIndex.x = Mathf.Clamp(startIndex.x, 0, _itemAxisTotalCount.x - 1);
                        }
                        if (endIndex.y == _itemAxisTotalCount.y - 1)
                        {
                            startIndex.y = endIndex.y - _itemAxisShowCount.y + 1;
                            startIndex.y = Mathf.Clamp(startIndex.y, 0, _itemAxisTotalCount.y - 1);
                        }
                    }

                    RepaintItems(pageIndex, startIndex, endIndex, forceUpdate);
                }
                else
                {
                    // With no items, the buttons are hidden in play mode but stay visible in the
                    // editor.
                    if (_scrollPrevButton)
                    {
                        _scrollPrevButton.gameObject.SetActive(!Application.isPlaying);
                    }
                    if (_scrollNextButton)
                    {
                        _scrollNextButton.gameObject.SetActive(!Application.isPlaying);
                    }
                }

                // Set after RepaintItems has updated _itemStartIndex, so the container shift
                // matches the new cell range.
                containerPositionFromZeroIndex = newPos;
                UpdateScrollbars(newPos);
            }
            return change;
        }

        /// <summary>
        /// Records the new page and recycles objects from cells that leave the range. It fills
        /// entering cells from the hidden container or the prefab, and insets every cell again
        /// relative to the new start. With forceUpdate, every object is recycled and refilled. It
        /// then refreshes the buttons and raises OnPageIndexChanged if the page moved.
        /// </summary>
        private void RepaintItems(Vector2 pageIndex, Vector2 startIndex, Vector2 endIndex, bool forceUpdate)
        {
            // Read before _currentPageIndex changes, so it reflects the previous page.
            int oldPageIndex = currentPageIndex;
            _currentPageIndex = pageIndex;

            if (forceUpdate || startIndex != _itemStartIndex || endIndex != _itemEndIndex)
            {
                // Remove prev item
                for (int iLoop1X = (int)_itemStartIndex.x; iLoop1X <= _itemEndIndex.x; iLoop1X++)
                {
                    for (int iLoop1Y = (int)_itemStartIndex.y; iLoop1Y <= _itemEndIndex.y; iLoop1Y++)
                    {
                        // Only cells outside the new range are hidden, so an object keeps its item
                        // while its cell stays in range.
                        if (forceUpdate || iLoop1X < startIndex.x || iLoop1X > endIndex.x || iLoop1Y < startIndex.y || iLoop1Y > endIndex.y)
                        {
                            Vector2 itemIndex1 = new Vector2(iLoop1X, iLoop1Y);
                            if (_indexToItems.ContainsKey(itemIndex1))
                            {
                                GameObject removeObj = _indexToItems[itemIndex1];
                                removeObj.transform.SetParent(hiddenContainer);
                                _onItemHidden.Invoke(removeObj);
                                _indexToItems.Remove(itemIndex1);
                            }
                        }
                    }
                }

                // Must be updated before the container position is set, because
                // containerPositionFromZeroIndex converts with _itemStartIndex.
                _itemStartIndex = startIndex;
                _itemEndIndex = endIndex;

                // Setup item
                for (int iLoop2X = (int)startIndex.x; iLoop2X <= endIndex.x; iLoop2X++)
                {
                    for (int iLoop2Y = (int)startIndex.y; iLoop2Y <= endIndex.y; iLoop2Y++)
                    {
                        // Absolutely index
                        int index = GetItemIndex(iLoop2X, iLoop2Y, true);
                        // Outside loop mode, a cell past the item count (a partly filled last row
                        // or column) gets no object.
                        if (index >= _itemCount || index < 0)
                            continue;

                        Vector2 itemIndex2 = new Vector2(iLoop2X, iLoop2Y);
                        if (forceUpdate || !_indexToItems.ContainsKey(itemIndex2))
                        {
                            GameObject go;
                            // Parked objects are reused before new ones are instantiated, so the
                            // object count stays near the window size.
                            if (hiddenContainer.childCount > 0)
                                go = hiddenContainer.GetChild(0).gameObject;
                            else
                                go = Instantiate(itemPrefab);

                            go.name = string.Format("item [{0}]", index);
                            go.transform.SetParent(itemContainer, false);

                            _indexToItems.Add(itemIndex2, go);

                            // Listeners fill the object here; until then a reused object still
                            // shows its previous content.
                            _onItemIndexChanged.Invoke(index, go);
                        }

                        // Every cell in range is inset again, not only new ones, because insets
                        // are measured from the start cell, which may have moved. Example: left
                        // edge, padding 0, step 110, start 2: cell 4 is inset 220.
                        RectTransform tmpRectTransform = _indexToItems[itemIndex2].transform as RectTransform;
                        tmpRectTransform.localScale = Vector2.one;
                        // Reset the z of the local position
                        tmpRectTransform.localPosition = new Vector3(tmpRectTransform.localPosition.x, tmpRectTransform.localPosition.y, 0);
                        tmpRectTransform.SetInsetAndSizeFromParentEdge(_itemEdge[0], _itemEdgePadding.x + (iLoop2X - startIndex.x) * _itemTotalSize.x, _itemSize.x);
                        tmpRectTransform.SetInsetAndSizeFromParentEdge(_itemEdge[1], _itemEdgePadding.y + (iLoop2Y - startIndex.y) * _itemTotalSize.y, _itemSize.y);
                    }
                }
            }

            int newPageIndex = currentPageIndex;
            // Forced repaints always report the page, so after a rebuild the listeners and buttons
            // are in sync again.
            if (forceUpdate || newPageIndex != oldPageIndex)
            {
                if (_scrollPrevButton)
                {
                    _scrollPrevButton.gameObject.SetActive(_loopMode || newPageIndex > 0);
                }
                if (_scrollNextButton)
                {
                    _scrollNextButton.gameObject.SetActive(_loopMode || newPageIndex < _itemCount - 1);
                }
                _onPageIndexChanged.Invoke(newPageIndex, currentPageObject);
            }
        }

        /// <summary>
        /// Drives all motion, in this order: drag-velocity decay, a pending rebuild, a ScrollToItem
        /// alignment, then inertia by movement type. A pending alignment zeroes velocity and clears
        /// _isScrolling, so it replaces inertia.
        /// </summary>
        protected virtual void Update()
        {
            if (!_itemContainer)
            {
                return;
            }

            // Add '_isDraggingAndDecreasing' to avoid the bounds mathematical error.
            if (_isDragging && _velocity != Vector2.zero)
            {
                // Reset velocity
                if (_isDraggingAndDecreasing)
                {
                    // While the pointer is held still OnDrag is not called, so velocity decays by
                    // 0.6 per frame and a release after a pause carries little inertia.
                    CalculateVelocity(.6f);
                }
                _isDraggingAndDecreasing = true;
            }

            // After Rebuild changes the grid, this clears every item without raising OnItemHidden
            // and forces a full repaint at the unchanged virtual position.
            if (_rebuildFlag)
            {
                _rebuildFlag = false;
                RemoveAllChindren(false);
                Vector2 posCache = containerPositionFromZeroIndex;
                SetContainerPosition(posCache, posCache, true);
            }

            // This will stop the scrolling if users click the scrolling render when container moving. 
            if (_alignParam != null)
            {
                // The target is computed once, on the first frame after the request, from the
                // layout at that time.
                if (!_alignParam.isCalculated)
                {
                    CalculateAlignPos();
                }
                Vector2 currentPos = containerPositionFromZeroIndex;
                if (_alignParam.animation)
                {
                    // Each frame moves deltaTime × scrollTo of the remaining distance. When a step
                    // moves less than 0.005, SetContainerPosition returns false and the alignment
                    // ends.
                    Vector2 newPos = Vector2.Lerp(currentPos, _alignParam.alignPos, Time.deltaTime * _speed.scrollTo);
                    if (!SetContainerPosition(currentPos, newPos, false))
                        _alignParam = null;
                }
                else
                {
                    SetContainerPosition(currentPos, _alignParam.alignPos, false);
                    _alignParam = null;
                }
                _isScrolling = false;
                _velocity = Vector2.zero;
            }

            if (_isScrolling)
            {
                Vector2 currentPos = containerPositionFromZeroIndex;
                Vector2 newPos = currentPos;
                switch (_movementType)
                {
                    case ScrollRectV2.Movement.Clamped:
                        newPos += _velocity;
                        newPos = CalculateClampedBounds(newPos);
                        CalculateVelocity(_speed.deceleration);
                        break;

                    case ScrollRectV2.Movement.Elastic:
                        // Per axis: past a bound, SmoothDamp pulls the position back toward the
                        // bound over the rebound time in unscaled time, and its output velocity
                        // replaces that axis velocity. Inside the bounds, the axis coasts and
                        // decays.
                        Vector2 offset = CalculateOffsetOverBounds(newPos);
                        for (int iLoop = 0; iLoop < 2; iLoop++)
                        {
                            if (offset[iLoop] != 0)
                            {
                                // Exceed flag
                                if (_onExceedFlag == false)
                                {
                                    // Fires once per scroll, with the overshoot on both axes at
                                    // this frame.
                                    _onExceedFlag = true;
                                    _onExceedBoundsAndRebound.Invoke(offset);
                                }

                                float tmpVelocity = _velocity[iLoop];
                                newPos[iLoop] = Mathf.SmoothDamp(newPos[iLoop], newPos[iLoop] - offset[iLoop], ref tmpVelocity, _speed.rebound, Mathf.Infinity, Time.unscaledDeltaTime);
                                _velocity[iLoop] = tmpVelocity;
                            }
                            else
                            {
                                newPos[iLoop] += _velocity[iLoop];
                                CalculateVelocity(_speed.deceleration, iLoop);
                            }
                        }
                        break;

                    case ScrollRectV2.Movement.Loop:
                        // No bounds apply. The container coasts freely, and GetItemIndex wraps the
                        // cells.
                        if (_velocity != Vector2.zero)
                        {
                            newPos += _velocity;
                            CalculateVelocity(_speed.deceleration);
                        }
                        break;

                    case ScrollRectV2.Movement.PageClamped:
                        // Above the threshold the container coasts; below it, the container eases
                        // toward the nearest cell boundary. This check uses the squared velocity
                        // magnitude.
                        if (_velocity.sqrMagnitude < _speed.flipStartVelocity)
                        {
                            Vector2 nearestPos = CalculateNearestPageBounds(newPos);
                            newPos = Vector2.Lerp(newPos, nearestPos, Time.deltaTime * _speed.flip);
                        }
                        else
                        {
                            newPos += _velocity;
                        }
                        newPos = CalculateClampedBounds(newPos);
                        CalculateVelocity(_speed.deceleration);
                        break;

                    case ScrollRectV2.Movement.PageElastic:
                        Vector2 offset_2 = CalculateOffsetOverBounds(newPos);
                        for (int iLoop = 0; iLoop < 2; iLoop++)
                        {
                            if (offset_2[iLoop] != 0)
                            {
                                // Exceed flag
                                if (_onExceedFlag == false)
                                {
                                    _onExceedFlag = true;
                                    _onExceedBoundsAndRebound.Invoke(offset_2);
                                }

                                float tmpVelocity = _velocity[iLoop];
                                newPos[iLoop] = Mathf.SmoothDamp(newPos[iLoop], newPos[iLoop] - offset_2[iLoop], ref tmpVelocity, _speed.rebound, Mathf.Infinity, Time.unscaledDeltaTime);
                                _velocity[iLoop] = tmpVelocity;
                            }
                            else
                            {
                                // Like Elastic, but an axis inside the bounds that is slower than
                                // flipStartVelocity eases toward the nearest cell.
                                if (Mathf.Abs(_velocity[iLoop]) < _speed.flipStartVelocity)
                                {
                                    Vector2 nearestPos = CalculateNearestPageBounds(newPos);
                                    newPos[iLoop] = Mathf.Lerp(newPos[iLoop], nearestPos[iLoop], Time.deltaTime * _speed.flip);
                                }
                                else
                                {
                                    newPos[iLoop] += _velocity[iLoop];
                                }
                                CalculateVelocity(_speed.deceleration, iLoop);
                            }
                        }
                        break;

                    case ScrollRectV2.Movement.PageLoop:
                        if (_velocity.sqrMagnitude < _speed.flipStartVelocity)
                        {
                            Vector2 nearestPos = CalculateNearestPageBounds(newPos);
                            newPos = Vector2.Lerp(newPos, nearestPos, Time.deltaTime * _speed.flip);
                        }
                        else
                        {
                            newPos += _velocity;
                        }
                        CalculateVelocity(_speed.deceleration);
                        break;
                }

                // Scrolling ends on the first frame that moves less than 0.005 on both axes, and
                // the exceed flag is re-armed for the next scroll.
                if (!SetContainerPosition(currentPos, newPos, false))
                {
                    _onExceedFlag = false;
                    _isScrolling = false;
                    _velocity = Vector2.zero;
                }
            }
        }

        /// <summary>
        /// Turns _alignParam.targetIndex into the virtual position that puts that item's cell at
        /// the start corner. For non-loop types the result is clamped to the bounds, and it stays
        /// fixed while the animation runs.
        /// </summary>
        private void CalculateAlignPos()
        {
            // Find the point in the axis closest to the current page(Want least travel distance).
            float index = _alignParam.targetIndex;
            Vector2 targetPage = Vector2.zero;

            if (_loopMode)
            {
                index %= _itemCount;

                int currentIndex = GetItemIndex((int)_currentPageIndex.x, (int)_currentPageIndex.y, false);
                // Loop mode: the distance in item steps from the current page to the target's copy
                // in the current cycle and in the next. Example: 10 items, current 23, target 5
                // give 5 + 20 - 23 = 2 and 5 + 30 - 23 = 12.
                float prevAxisInnerIndex = index + Mathf.FloorToInt((float)currentIndex / _itemCount) * _itemCount - currentIndex;
                float nextAxisInnerIndex = index + Mathf.CeilToInt((float)currentIndex / _itemCount) * _itemCount - currentIndex;
                Vector2 prevAxisIndex = Vector2.zero;
                Vector2 nextAxisIndex = Vector2.zero;
                if (_arranging == ScrollRectV2.Axis.Horizontal)
                {
                    prevAxisIndex.x = prevAxisInnerIndex % _itemAxisTotalCount.x;
                    prevAxisIndex.y = Mathf.CeilToInt(prevAxisInnerIndex / _itemAxisTotalCount.x);
                    nextAxisIndex.x = nextAxisInnerIndex % _itemAxisTotalCount.x;
                    nextAxisIndex.y = Mathf.FloorToInt(nextAxisInnerIndex / _itemAxisTotalCount.x);
                }
                else
                {
                    prevAxisIndex.x = Mathf.CeilToInt(prevAxisInnerIndex / _itemAxisTotalCount.y);
                    prevAxisIndex.y = prevAxisInnerIndex % _itemAxisTotalCount.y;
                    nextAxisIndex.x = Mathf.FloorToInt(nextAxisInnerIndex / _itemAxisTotalCount.y);
                    nextAxisIndex.y = nextAxisInnerIndex % _itemAxisTotalCount.y;
                }
                // The copy with the shorter cell offset wins. On a tie, the direction depends on
                // the start corner and the scrolling axes.
                float length1 = prevAxisIndex.magnitude;
                float length2 = nextAxisIndex.magnitude;

                if (length1 < length2)
                {
                    targetPage = _currentPageIndex + prevAxisIndex;
                }
                else if (length2 < length1)
                {
                    targetPage = _currentPageIndex + nextAxisIndex;
                }
                else
                {
                    if (_scrolling.horizontal && (_startCorner == ScrollRectV2.Corner.UpperLeft || _startCorner == ScrollRectV2.Corner.LowerLeft) ||
                        _scrolling.vertical && (_startCorner == ScrollRectV2.Corner.UpperLeft || _startCorner == ScrollRectV2.Corner.UpperRight))
                        targetPage = _currentPageIndex + nextAxisIndex;
                    else
                        targetPage = _currentPageIndex + prevAxisIndex;
                }
            }
            else
            {
                // Outside loop mode the offset is removed and the index wrapped into [0,
                // itemCount), then split into column and row. Example: Horizontal arranging with 4
                // columns and item 7 give column 3, row 1.
                index -= _itemIndexOffset;
                index %= _itemCount;
                if (index < 0)
                    index += _itemCount;

                if (_arranging == ScrollRectV2.Axis.Horizontal)
                {
                    targetPage.x = index % _itemAxisTotalCount.x;
                    targetPage.y = Mathf.FloorToInt(index / _itemAxisTotalCount.x);
                }
                else
                {
                    targetPage.x = Mathf.FloorToInt(index / _itemAxisTotalCount.y);
                    targetPage.y = index % _itemAxisTotalCount.y;
                }
            }

            // Maps the cell to a position: x is -xFactor × column × step and y is yFactor × row ×
            // step. Column 3, row 1, step 110 and an upper-left corner give (-330, 110).
            _alignParam.alignPos = new Vector2(
                -_xFactor * targetPage.x * _itemTotalSize.x,
                _yFactor * targetPage.y * _itemTotalSize.y
            );

            // Clamped bounds.
            switch (_movementType)
            {
                // Clamping stops the last cells from being pulled to the start edge past the end
                // of the content.
                case ScrollRectV2.Movement.Clamped:
                case ScrollRectV2.Movement.Elastic:
                case ScrollRectV2.Movement.PageClamped:
                case ScrollRectV2.Movement.PageElastic:
                    _alignParam.alignPos = CalculateClampedBounds(_alignParam.alignPos);
                    break;
            }

            _alignParam.isCalculated = true;
        }

        /// <summary>
        /// Multiplies one axis, or both when axis is negative, and snaps values under 0.1 to zero
        /// so the decay ends. Example: a multiple of 0.9 takes a velocity of 10 below 0.1 in 44
        /// frames.
        /// </summary>
        private void CalculateVelocity(float multiple, int axis = -1)
        {
            if (axis >= 0)
            {
                _velocity[axis] *= multiple;
                if (Mathf.Abs(_velocity[axis]) < 0.1f)
                    _velocity[axis] = 0;
            }
            else
            {
                axis = 0;
                for (; axis < 2; axis++)
                {
                    _velocity[axis] *= multiple;
                    if (Mathf.Abs(_velocity[axis]) < 0.1f) _velocity[axis] = 0;
                }
            }
        }

        /// <summary>
        /// Maps the virtual position to scrollbar value and size per axis. Inside the bounds, value
        /// is the fraction between the bounds, flipped for right or bottom corners, and size is
        /// view over content. Bounds 0 and -130, view 300, content 430 and x -65 give 0.5 and about
        /// 0.70. Past a bound, value pins to that end and size shrinks with the overshoot: 300 /
        /// (430 + 50) = 0.625.
        /// </summary>
        private void UpdateScrollbars(Vector2 containerPos)
        {
            if (_horizontalScrollbar)
            {
                if (containerPos.x > _containerLeftBounds.x)
                {
                    _horizontalScrollbar.value = _leftMode ? 0 : 1;
                    if (_containerTotalSize.x <= _viewSize.x)
                    {
                        _horizontalScrollbar.size = Mathf.Clamp01(_viewSize.x / (_viewSize.x + Mathf.Abs(containerPos.x - _containerLeftBounds.x)));
                    }
                    else
                    {
                        _horizontalScrollbar.size = Mathf.Clamp01(_viewSize.x / (_containerTotalSize.x + Mathf.Abs(containerPos.x - _containerLeftBounds.x)));
                    }
                }
                else if (containerPos.x < _containerRightBounds.x)
                {
                    _horizontalScrollbar.value = _leftMode ? 1 : 0;
                    if (_containerTotalSize.x <= _viewSize.x)
                    {
                        _horizontalScrollbar.size = Mathf.Clamp01(_viewSize.x / (_viewSize.x + Mathf.Abs(containerPos.x - _containerRightBounds.x)));
                    }
                    else
                    {
                        _horizontalScrollbar.size = Mathf.Clamp01(_viewSize.x / (_containerTotalSize.x + Mathf.Abs(containerPos.x - _containerRightBounds.x)));
                    }
                }
                else
                {
                    // Content that fits in the view shows a full bar.
                    if (_containerTotalSize.x <= _viewSize.x)
                    {
                        _horizontalScrollbar.value = 1;
                        _horizontalScrollbar.size = 1;
                    }
                    else
                    {
                        float tmpValue = Mathf.Clamp01((containerPos.x - _containerLeftBounds.x) / (_containerRightBounds.x - _containerLeftBounds.x));
                        _horizontalScrollbar.value = _leftMode ? tmpValue : 1 - tmpValue;
                        _horizontalScrollbar.size = Mathf.Clamp01(_viewSize.x / _containerTotalSize.x);
                    }
                }
            }
            if (_verticalScrollbar)
            {
                if (containerPos.y > _containerLeftBounds.y)
                {
                    _verticalScrollbar.value = _upperMode ? 1 : 0;
                    if (_containerTotalSize.y <= _viewSize.y)
                    {
                        _verticalScrollbar.size = Mathf.Clamp01(_viewSize.y / (_viewSize.y + Mathf.Abs(containerPos.y - _containerLeftBounds.y)));
                    }
                    else
                    {
                        _verticalScrollbar.size = Mathf.Clamp01(_viewSize.y / (_containerTotalSize.y + Mathf.Abs(containerPos.y - _containerLeftBounds.y)));
                    }
                }
                else if (containerPos.y < _containerRightBounds.y)
                {
                    _verticalScrollbar.value = _upperMode ? 0 : 1;
                    if (_containerTotalSize.y <= _viewSize.y)
                    {
                        _verticalScrollbar.size = Mathf.Clamp01(_viewSize.y / (_viewSize.y + Mathf.Abs(containerPos.y - _containerRightBounds.y)));
                    }
                    else
                    {
                        _verticalScrollbar.size = Mathf.Clamp01(_viewSize.y / (_containerTotalSize.y + Mathf.Abs(containerPos.y - _containerRightBounds.y)));
                    }
                }
                else
                {
                    if (_containerTotalSize.y <= _viewSize.y)
                    {
                        _verticalScrollbar.value = 1;
                        _verticalScrollbar.size = 1;
                    }
                    else
                    {
                        float tmpValue = Mathf.Clamp01((containerPos.y - _containerRightBounds.y) / (_containerLeftBounds.y - _containerRightBounds.y));
                        _verticalScrollbar.value = _upperMode ? tmpValue : 1 - tmpValue;
                        _verticalScrollbar.size = Mathf.Clamp01(_viewSize.y / _containerTotalSize.y);
                    }
                }
            }
        }

        /// <summary>
        /// Called by the canvas registry after SetDirty; only the PostLayout pass acts, when the
        /// view's rect is final. It clamps the settings and derives grid counts, sizes, bounds,
        /// corner factors and edge insets. In play mode it also resizes the container and sets
        /// _rebuildFlag so Update lays items out again.
        /// </summary>
        public virtual void Rebuild(CanvasUpdate executing)
        {
            if (executing != CanvasUpdate.PostLayout)
                return;

            // Restrict the item total count
            _itemCount = Mathf.Max(0, _itemCount);
            _itemSize.x = Mathf.Max(0, _itemSize.x);
            _itemSize.y = Mathf.Max(0, _itemSize.y);
            _constraintCount = Mathf.Max(1, _constraintCount);

            _tracker.Clear();

            if (_itemContainer)
            {
                // The 0.001 keeps exact divisions from rounding up: 9 items in 3 give ceil(2.999)
                // = 3, and 10 give ceil(3.332) = 4.
                int oneAxisCount = Mathf.CeilToInt((float)_itemCount / _constraintCount - 0.001f);
                // A short grid never has more rows (or columns) than items.
                int constraintCountOrItemCount = Mathf.Min(_constraintCount, _itemCount);
                _itemAxisTotalCount = (_constraint == ScrollRectV2.ConstraintEnum.FixedRowCount ? new Vector2(oneAxisCount, constraintCountOrItemCount) : new Vector2(constraintCountOrItemCount, oneAxisCount));

                // Total size = ItemSize + Spacing
                _itemTotalSize = _itemSize + _spacing;

                // View size
                _viewSize = (transform as RectTransform).rect.size;
                _viewSize.x = Mathf.Abs(_viewSize.x);
                _viewSize.y = Mathf.Abs(_viewSize.y);

                _loopMode = (_movementType == ScrollRectV2.Movement.Loop || _movementType == ScrollRectV2.Movement.PageLoop);

                // show axis size
                _itemAxisShowCount = new Vector2(Mathf.Ceil(_viewSize.x / (_itemTotalSize.x)) + 2f, Mathf.Ceil(_viewSize.y / (_itemTotalSize.y)) + 2f);
                // Example: a view width of 300 and a step of 110 give ceil(2.73) + 2 = 5 cells.
                // The count is capped at the column count unless the axis loops, because looping
                // needs cells beyond the grid.
                if (!_loopMode || !_scrolling.horizontal)
                {
                    if (_itemAxisShowCount.x > _itemAxisTotalCount.x)
                        _itemAxisShowCount.x = _itemAxisTotalCount.x;
                }
                if (!_loopMode || !_scrolling.vertical)
                {
                    if (_itemAxisShowCount.y > _itemAxisTotalCount.y)
                        _itemAxisShowCount.y = _itemAxisTotalCount.y;
                }

                // Container size
                _containerTotalSize = new Vector2(_itemTotalSize.x * _itemAxisTotalCount.x - _spacing.x + _padding.horizontal, _itemTotalSize.y * _itemAxisTotalCount.y - _spacing.y + _padding.vertical);
                // Content smaller than the view is treated as view-sized, so the scroll range on
                // that axis shrinks to zero.
                Vector2 containerLimitSize = _containerTotalSize;
                if (_containerTotalSize.x < _viewSize.x)
                    containerLimitSize.x = _viewSize.x;
                if (_containerTotalSize.y < _viewSize.y)
                    containerLimitSize.y = _viewSize.y;

                // For left corners, x runs from 0 down to -(content - view): content 430 and view
                // 300 give [-130, 0]. Right corners mirror this to [0, 130].
                if (_startCorner == ScrollRectV2.Corner.UpperLeft || _startCorner == ScrollRectV2.Corner.LowerLeft)
                {
                    _xFactor = 1;
                    _leftMode = true;
                    _containerLeftBounds.x = 0;
                    _containerRightBounds.x = -(containerLimitSize.x - _viewSize.x);
                }
                else
                {
                    _xFactor = -1;
                    _leftMode = false;
                    _containerLeftBounds.x = containerLimitSize.x - _viewSize.x;
                    _containerRightBounds.x = 0;
                }

                // For top corners, y runs up from 0 to content - view; for bottom corners it runs
                // down from 0.
                if (_startCorner == ScrollRectV2.Corner.UpperLeft || _startCorner == ScrollRectV2.Corner.UpperRight)
                {
                    _yFactor = 1;
                    _upperMode = true;
                    _containerLeftBounds.y = containerLimitSize.y - _viewSize.y;
                    _containerRightBounds.y = 0;
                }
                else
                {
                    _yFactor = -1;
                    _upperMode = false;
                    _containerLeftBounds.y = 0;
                    _containerRightBounds.y = -(containerLimitSize.y - _viewSize.y);
                }

                // Item's position and spacing
                Vector2 startCornerPivot = new Vector2(0f, 1f);
                RectTransform.Edge[] edge = new RectTransform.Edge[] { RectTransform.Edge.Left, RectTransform.Edge.Top };
                Vector2 edgePadding = new Vector2(_padding.left, _padding.top);
                switch (_startCorner)
                {
                    case ScrollRectV2.Corner.UpperRight:
                        startCornerPivot = new Vector2(1f, 1f);
                        edge = new RectTransform.Edge[] { RectTransform.Edge.Right, RectTransform.Edge.Top };
                        edgePadding = new Vector2(_padding.right, _padding.top);
                        break;
                    case ScrollRectV2.Corner.LowerLeft:
                        startCornerPivot = new Vector2(0f, 0f);
                        edge = new RectTransform.Edge[] { RectTransform.Edge.Left, RectTransform.Edge.Bottom };
                        edgePadding = new Vector2(_padding.left, _padding.bottom);
                        break;
                    case ScrollRectV2.Corner.LowerRight:
                        startCornerPivot = new Vector2(1f, 0f);
                        edge = new RectTransform.Edge[] { RectTransform.Edge.Right, RectTransform.Edge.Bottom };
                        edgePadding = new Vector2(_padding.right, _padding.bottom);
                        break;
                    default:
                        break;
                }
                _itemEdge = edge;
                _itemEdgePadding = edgePadding;

                // Container size
                Vector2 containerSize = new Vector2(_itemAxisShowCount.x * _itemTotalSize.x - _spacing.x + _padding.horizontal, _itemAxisShowCount.y * _itemTotalSize.y - _spacing.y + _padding.vertical);
                // Looping axes drop padding: the container spans the shown cells plus one spacing,
                // and cells are inset by spacing.
                if (_loopMode && _scrolling.horizontal)
                {
                    containerSize.x = _itemAxisShowCount.x * _itemTotalSize.x + _spacing.x;
                    _itemEdgePadding.x = _spacing.x;
                }
                else if (_centering.horizontal && containerSize.x < _viewSize.x)
                {
                    // The centering offset uses the whole content size: a view of 500 and content
                    // of 320 give an inset of 90.
                    containerSize.x = _viewSize.x;
                    _itemEdgePadding.x = (_viewSize.x - _containerTotalSize.x) * 0.5f;
                }
                if (_loopMode && _scrolling.vertical)
                {
                    containerSize.y = _itemAxisShowCount.y * _itemTotalSize.y + _spacing.y;
                    _itemEdgePadding.y = _spacing.y;
                }
                else if (_centering.vertical && containerSize.y < _viewSize.y)
                {
                    containerSize.y = _viewSize.y;
                    _itemEdgePadding.y = (_viewSize.y - _containerTotalSize.y) * 0.5f;
                }

                // The container is moved and resized only in play mode; in the editor only the
                // derived values change.
                if (Application.isPlaying)
                {
                    _itemContainer.pivot = startCornerPivot;
                    _itemContainer.localScale = Vector3.one;

                    if (_isFirstRebuild)
                    {
                        _itemContainer.SetInsetAndSizeFromParentEdge(edge[0], 0, containerSize.x);
                        _itemContainer.SetInsetAndSizeFromParentEdge(edge[1], 0, containerSize.y);
                    }
                    else
                    {
                        // Later rebuilds keep anchoredPosition, so the scroll position survives a
                        // resize.
                        _itemContainer.anchorMin = _itemContainer.anchorMax = startCornerPivot;
                        _itemContainer.sizeDelta = containerSize;
                    }
                    // Starting a scroll pass lets Update bring the position back into the new
                    // bounds under the movement type.
                    _isScrolling = true;
                    _rebuildFlag = true;
                }
                _isFirstRebuild = false;
            }
        }

        /// <summary>
        /// Converts a cell to an item index. Horizontal arranging numbers along x first (y ×
        /// columns + x), otherwise along y (x × rows + y); with 3 rows, cell (2, 1) gives 7. With
        /// absolute set, looping or in-range indices get the offset and wrap into [0, itemCount),
        /// so offset 3 turns 7 into 0. Non-looping out-of-range indices come back raw for callers
        /// to detect. Without absolute, the offset is added without wrapping.
        /// </summary>
        private int GetItemIndex(int x, int y, bool absolute)
        {
            int index = 0;
            if (_itemCount > 0)
            {
                if (_arranging == ScrollRectV2.Axis.Horizontal)
                    index = y * (int)_itemAxisTotalCount.x + x;
                else
                    index = x * (int)_itemAxisTotalCount.y + y;

                if (absolute)
                {
                    if ((_loopMode || !(index >= _itemCount || index < 0)))
                    {
                        index = (index + _itemIndexOffset) % _itemCount;
                        if (index < 0)
                            index += _itemCount;
                    }
                }
                else
                {
                    index += _itemIndexOffset;
                }
            }
            return index;
        }

        private static float RubberDelta(float overStretching, float viewSize)
        {
            return (1 - (1 / ((Mathf.Abs(overStretching) * 0.55f / viewSize) + 1))) * viewSize * Mathf.Sign(overStretching);
        }

        /// <summary>
        /// Snaps a position to the nearest cell boundary per axis, with ties going to the lower
        /// index. Example: step 110, edge padding 0 and x of -350 give 350/110 - 1 = 2.18, which
        /// rounds to 2 and maps back to -(2 + 1) × 110 = -330.
        /// </summary>
        private Vector2 CalculateNearestPageBounds(Vector2 newPos)
        {
            // Calculate the position of the container in the index layer
            Vector2 pageIndex = Vector2.zero;
            pageIndex.x = _xFactor * (_itemEdgePadding.x - newPos.x) / _itemTotalSize.x - 1f;
            pageIndex.y = _yFactor * (newPos.y - _itemEdgePadding.y) / _itemTotalSize.y - 1f;

            Vector2 nearestIndex1 = new Vector2(Mathf.Floor(pageIndex.x), Mathf.Floor(pageIndex.y));
            Vector2 nearestIndex2 = new Vector2(Mathf.Ceil(pageIndex.x), Mathf.Ceil(pageIndex.y));
            Vector2 nearestIndex = pageIndex;
            if (nearestIndex2.x - pageIndex.x < pageIndex.x - nearestIndex1.x)
                nearestIndex.x = nearestIndex2.x;
            else
                nearestIndex.x = nearestIndex1.x;

            if (nearestIndex2.y - pageIndex.y < pageIndex.y - nearestIndex1.y)
                nearestIndex.y = nearestIndex2.y;
            else
                nearestIndex.y = nearestIndex1.y;

            newPos.x = -_xFactor * (nearestIndex.x + 1f) * _itemTotalSize.x;
            newPos.y = _yFactor * (nearestIndex.y + 1f) * _itemTotalSize.y;
            return newPos;
        }

        /// <summary>
        /// Assigns and queues a rebuild only when the value changes, so repeated assignments of the
        /// same value cost nothing.
        /// </summary>
        protected void SetProperty<T>(ref T currentValue, T newValue)
        {
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
                return;

            currentValue = newValue;
            SetDirty();
        }

        /// <summary>
        /// Required by ICanvasElement; nothing needs doing after layout or graphic updates.
        /// </summary>
        public void LayoutComplete() { }

        public void GraphicUpdateComplete() { }

        /// <summary>
        /// Explicit ICanvasElement member that gives the registry this component's transform.
        /// </summary>
        Transform ICanvasElement.transform
        {
            get { return transform; }
        }

        bool ICanvasElement.IsDestroyed()
        {
            // Calls base.IsDestroyed().
            return IsDestroyed();
        }
        #endregion
    }
}
