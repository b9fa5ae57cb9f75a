/*
 * A virtualised grid scroll view: only the cells near the viewport hold GameObjects, and items
 * that leave that window are parked under a separate pool object and reused. Rebuild runs at
 * PostLayout after SetDirty and derives the grid counts, bounds and container size from the
 * serialized settings, then in play mode flags a refill. Update consumes that flag, any pending
 * ScrollToItem request and the drag inertia, and each of these ends in SetContainerPosition. That
 * method works out the visible cell window, lets RepaintItems hide, reuse or create items and fire
 * the item and page events, then stores the position and syncs the scrollbars. Positions are kept
 * as if the container began at cell zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Scroll view component that lays a grid of itemCount cells out from a chosen corner but keeps
    /// only the cells near the viewport instantiated. It takes pointer drags through the
    /// EventSystem drag handlers and is rebuilt as a canvas element.
    /// </summary>
    [AddComponentMenu("UI/Scroll Rect V2", 33), SelectionBase, ExecuteInEditMode, RequireComponent(typeof(RectTransform))]
    public class ScrollRectV2 : UIBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, ICanvasElement
    {
        /// <summary>
        /// Raised by RepaintItems with the absolute item index and the GameObject each time a cell
        /// is given an item. The same type also carries page changes, where the object is the
        /// current page's item and can be null.
        /// </summary>
        [Serializable]
        public class OnItemIndexChangedEvent : UnityEvent<int, GameObject> { }

        /// <summary>
        /// Carries the signed overshoot on each axis when an elastic scroll first leaves its
        /// bounds.
        /// </summary>
        [Serializable]
        public class OnExceedBoundsEvent : UnityEvent<Vector2> { }

        /// <summary>
        /// Raised with each item as it is moved into the hidden pool container.
        /// </summary>
        [Serializable]
        public class OnItemHiddenEvent : UnityEvent<GameObject> { }

        [Serializable]
        public class OnDragStartEvent : UnityEvent { }

        [Serializable]
        public class OnDragEndEvent : UnityEvent { }

        /// <summary>
        /// Chooses how a linear item index maps to grid cells in GetItemIndex. Horizontal numbers
        /// cells along x first (index = y * columns + x), and Vertical numbers them along y first.
        /// </summary>
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        /// <summary>
        /// With FixedRowCount, constraintCount sets the number of rows (grid y) and the number of
        /// columns grows with itemCount. FixedColumnCount swaps the two.
        /// </summary>
        public enum ConstraintEnum
        {
            FixedColumnCount,
            FixedRowCount
        }

        /// <summary>
        /// Corner where cell (0,0) sits. It picks the container pivot, the edges that items are
        /// inset from, and the signs _xFactor and _yFactor that appear in every position formula.
        /// </summary>
        public enum Corner
        {
            UpperLeft,
            UpperRight,
            LowerLeft,
            LowerRight
        }

        /// <summary>
        /// Loop and PageLoop turn on _loopMode, which gives unbounded positions and wrapping
        /// indices. The Page variants snap to the nearest cell once inertia drops below
        /// flipStartVelocity. Clamped variants never leave the bounds; Elastic variants may
        /// overshoot during a drag and spring back afterwards.
        /// </summary>
        public enum Movement
        {
            Clamped,
            Elastic,
            Loop,
            PageClamped,
            PageElastic,
            PageLoop
        }

        /// <summary>
        /// Tuning values read by OnDrag and Update.
        /// </summary>
        [Serializable]
        public struct SpeedStruct
        {
            //velocity = mouse delta position * acceleration
            public float acceleration;
            //velocity = velocity * deceleration
            public float deceleration;
            //smooth damp SmoothDamp(container position, current pos - overstretching, reference velocity, smoothTime, maxSpeed)
            public float rebound;
            /// <summary>
            /// Lerp rate, multiplied by deltaTime, that the Page movement types use to pull the
            /// position to the nearest cell boundary.
            /// </summary>
            public float flip;
            //lerp(container position, current pos, scroll to speed * deltaTime)
            public float scrollTo;
            /// <summary>
            /// Speed below which the Page movement types stop coasting and start snapping.
            /// PageClamped and PageLoop compare it with the squared velocity, and PageElastic
            /// compares it with each axis' absolute velocity. Only the constructor sets it, as a
            /// fifth of flip, so changing flip afterwards leaves it unchanged.
            /// </summary>
            [NonSerialized]
            public float flipStartVelocity;

            public SpeedStruct(float acceleration, float deceleration, float rebound, float flip, float scrollTo)
            {
                this.acceleration = acceleration;
                this.deceleration = deceleration;
                this.rebound = rebound;
                this.flip = flip;
                this.scrollTo = scrollTo;
                this.flipStartVelocity = flip * 0.2f;
            }
        }

        /// <summary>
        /// Pair of per-axis switches, used both for which axes may scroll and for which axes are
        /// centred when the content is smaller than the view.
        /// </summary>
        [Serializable]
        public struct AxisSturct
        {
            public bool horizontal;
            public bool vertical;

            public AxisSturct(bool horizontal, bool vertical)
            {
                this.horizontal = horizontal;
                this.vertical = vertical;
            }
        }

        /// <summary>
        /// Space between the container edges and the outer cells. The horizontal and vertical
        /// properties give the summed pairs used in the size formulas.
        /// </summary>
        [Serializable]
        public struct PaddingStruct
        {
            public float left;
            public float right;
            public float top;
            public float bottom;

            public PaddingStruct(float left, float right, float top, float bottom)
            {
                this.left = left;
                this.right = right;
                this.top = top;
                this.bottom = bottom;
            }

            public float horizontal { get { return left + right; } }
            public float vertical { get { return top + bottom; } }
        }

        /// <summary>
        /// Pending ScrollToItem request. Because it is a class, _alignParam can be null when
        /// nothing is pending. On the request's first Update, CalculateAlignPos fills alignPos and
        /// sets isCalculated.
        /// </summary>
        public class AlignStruct
        {
            public Vector2 alignPos = Vector2.zero;
            public float targetIndex;
            public bool isCalculated;
            public bool animation;
        }

        /// <summary>
        /// RectTransform that holds the live items. It is sized to the visible window rather than
        /// the full content, and IsActive reports false while it is unset.
        /// </summary>
        [SerializeField]
        protected RectTransform _itemContainer;
        public RectTransform itemContainer {
            get { return _itemContainer; }
            set { SetProperty(ref _itemContainer, value); }
        }

        /// <summary>
        /// Template instantiated when the pool has no spare item. In the editor, if the prefab sits
        /// under the container, it is laid out as a preview of cell (0,0).
        /// </summary>
        [SerializeField]
        protected GameObject _itemPrefab;
        public GameObject itemPrefab {
            get { return _itemPrefab; }
            set { SetProperty(ref _itemPrefab, value); }
        }

        [SerializeField]
        [HideInInspector]
        protected string _itemPrefabRecourcePath;

        [SerializeField]
        protected int _itemCount = 1;
        /// <summary>
        /// Unlike the setters built on SetProperty, this one always marks the layout dirty, even
        /// when the value is unchanged. It also pushes the count to the attached scroll point.
        /// </summary>
        public int itemCount {
            get { return _itemCount; }
            set {
                _itemCount = value;

                if (scrollPoint)
                {
                    scrollPoint.pageCount = _itemCount;
                }

                SetDirty();
            }
        }

        [SerializeField]
        protected Vector2 _itemSize = new Vector2(100f, 100f);
        /// <summary>
        /// Cell size without spacing. Rebuild clamps negative components to zero.
        /// </summary>
        public Vector2 itemSize { 
            get { return _itemSize; }
            set { SetProperty(ref _itemSize, value); }
        }

        [SerializeField]
        protected int _itemIndexOffset = 0;
        /// <summary>
        /// Shifts which item each cell shows: cell n displays item (n + offset) modulo itemCount.
        /// For example, with 5 items and an offset of 2, cell 0 shows item 2.
        /// </summary>
        public int itemIndexOffset {
            get { return _itemIndexOffset; }
            set { SetProperty(ref _itemIndexOffset, value); }
        }

        [SerializeField]
        protected Vector2 _spacing = new Vector2(0f, 0f);
        /// <summary>
        /// Gap between cells. It is added to itemSize to form the cell pitch _itemTotalSize, and
        /// subtracted once from the content size because the last cell has no trailing gap.
        /// </summary>
        public Vector2 spacing
        {
            get { return _spacing; }
            set { SetProperty(ref _spacing, value); }
        }

        [SerializeField]
        protected PaddingStruct _padding = new PaddingStruct(0, 0, 0, 0);
        public PaddingStruct padding
        {
            get { return _padding; }
            set { SetProperty(ref _padding, value); }
        }

        [SerializeField]
        protected Corner _startCorner = Corner.UpperLeft;
        public Corner startCorner
        {
            get { return _startCorner; }
            set { SetProperty(ref _startCorner, value); }
        }

        [SerializeField]
        protected Axis _arranging = Axis.Vertical;
        public Axis arranging
        {
            get { return _arranging; }
            set { SetProperty(ref _arranging, value); }
        }

        [SerializeField]
        protected ConstraintEnum _constraint = ConstraintEnum.FixedRowCount;
        public ConstraintEnum constraint
        {
            get { return _constraint; }
            set { SetProperty(ref _constraint, value); }
        }

        [SerializeField]
        protected int _constraintCount = 1;
        /// <summary>
        /// Number of rows or columns fixed by constraint. Rebuild raises it to at least 1.
        /// </summary>
        public int constraintCount
        {
            get { return _constraintCount; }
            set { SetProperty(ref _constraintCount, value); }
        }

        [SerializeField]
        protected AxisSturct _centering = new AxisSturct(false, false);
        /// <summary>
        /// On an axis that is not looping, when the visible window is smaller than the view,
        /// Rebuild stretches the container to the view and insets the items by half of the spare
        /// space.
        /// </summary>
        public AxisSturct centering
        {
            get { return _centering; }
            set { SetProperty(ref _centering, value); }
        }

        [SerializeField]
        protected AxisSturct _scrolling = new AxisSturct(true, true);
        /// <summary>
        /// Axes the user may move. SetContainerPosition keeps the current coordinate on a disabled
        /// axis, and looping applies only to enabled axes.
        /// </summary>
        public AxisSturct scrolling
        {
            get { return _scrolling; }
            set { SetProperty(ref _scrolling, value); }
        }

        [SerializeField]
        protected Movement _movementType = Movement.Elastic;
        /// <summary>
        /// Does not mark the layout dirty. _loopMode and the sizes Rebuild derives from it keep the
        /// previous mode's values until something else triggers a rebuild, while Update switches
        /// its inertia branch at once.
        /// </summary>
        public Movement movementType
        {
            get { return _movementType; }
            set { _movementType = value; }
        }

        /// <summary>
        /// The defaults give flipStartVelocity = 10 * 0.2 = 2.
        /// </summary>
        [SerializeField]
        protected SpeedStruct _speed = new SpeedStruct(1.5f, 0.92f, 0.1f, 10f, 30f);
        public SpeedStruct speed
        {
            get { return _speed; }
            set { _speed = value; }
        }

        [SerializeField]
        private Scrollbar _horizontalScrollbar;

        /// <summary>
        /// UpdateScrollbars writes this bar's value and size, but no listener reads the bar back,
        /// so it only displays the position.
        /// </summary>
        public Scrollbar horizontalScrollbar
        {
            get { return _horizontalScrollbar; }
            set
            {
                _horizontalScrollbar = value;
            }
        }

        [SerializeField]
        private Scrollbar _verticalScrollbar;

        /// <summary>
        /// OnEnable subscribes scrollBarToPos only when this bar is interactable. A bar assigned
        /// here while the component is enabled is therefore updated by the view but does not move
        /// it until the component is re-enabled.
        /// </summary>
        public Scrollbar verticalScrollbar
        {
            get { return _verticalScrollbar; }
            set
            {
                _verticalScrollbar = value;
            }
        }

        [SerializeField]
        private ScrollPointV2 _scrollPoint;

        /// <summary>
        /// Moves the page-changed subscription from the old indicator to the new one, then seeds
        /// the new one with the page count and the current page.
        /// </summary>
        public ScrollPointV2 scrollPoint
        {
            get { return _scrollPoint; }
            set
            {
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

        [SerializeField]
        private Button _scrollPrevButton;

        /// <summary>
        /// Rebinds the click handler. The button is shown only when looping is on or a previous
        /// page exists.
        /// </summary>
        public Button scrollPrevButton
        {
            get { return _scrollPrevButton; }
            set
            {
                if (_scrollPrevButton) { _scrollPrevButton.onClick.RemoveListener(ScrollToPrevItem); }

                _scrollPrevButton = value;

                if (_scrollPrevButton)
                {
                    _scrollPrevButton.onClick.AddListener(ScrollToPrevItem);
                    _scrollPrevButton.gameObject.SetActive(_loopMode || currentPageIndex > 0);
                }
            }
        }

        [SerializeField]
        private Button _scrollNextButton;

        /// <summary>
        /// Rebinds the click handler. The button is shown only when looping is on or the current
        /// page is before the last one, at index itemCount - 1.
        /// </summary>
        public Button scrollNextButton
        {
            get { return _scrollNextButton; }
            set
            {
                if (_scrollNextButton) { _scrollNextButton.onClick.RemoveListener(ScrollToNextItem); }

                _scrollNextButton = value;

                if (_scrollNextButton)
                {
                    _scrollNextButton.onClick.AddListener(ScrollToNextItem);
                    _scrollNextButton.gameObject.SetActive(_loopMode || currentPageIndex < _itemCount - 1);
                }
            }
        }

        [SerializeField]
        private OnItemIndexChangedEvent _onItemIndexChanged = new OnItemIndexChangedEvent();
        public OnItemIndexChangedEvent OnItemIndexChanged {
            get { return _onItemIndexChanged; }
            set { _onItemIndexChanged = value; }
        }

        [SerializeField]
        private OnItemIndexChangedEvent _onPageIndexChanged = new OnItemIndexChangedEvent();
        /// <summary>
        /// RepaintItems fires this when the page under the view changes or on a forced repaint. The
        /// scroll point subscription hangs off this event.
        /// </summary>
        public OnItemIndexChangedEvent OnPageIndexChanged
        {
            get { return _onPageIndexChanged; }
            set { _onPageIndexChanged = value; }
        }

        [SerializeField]
        private OnExceedBoundsEvent _onExceedBoundsAndRebound = new OnExceedBoundsEvent();
        public OnExceedBoundsEvent OnExceedBoundsAndRebound
        {
            get { return _onExceedBoundsAndRebound; }
            set { _onExceedBoundsAndRebound = value; }
        }

        [SerializeField]
        private OnItemHiddenEvent _onItemHidden = new OnItemHiddenEvent();
        public OnItemHiddenEvent OnItemHidden
        {
            get { return _onItemHidden; }
            set { _onItemHidden = value; }
        }

        [SerializeField]
        private OnDragStartEvent _onDragStart = new OnDragStartEvent();
        public OnDragStartEvent OnDragStart {
            get { return _onDragStart; }
            set { _onDragStart = value; }
        }

        [SerializeField]
        private OnDragEndEvent _onDragEnd = new OnDragEndEvent();
        public OnDragEndEvent OnDragEnd
        {
            get { return _onDragEnd; }
            set { _onDragEnd = value; }
        }

        /// <summary>
        /// Absolute size of this RectTransform, sampled in Rebuild.
        /// </summary>
        private Vector2 _viewSize = Vector2.zero;
        /// <summary>
        /// Size the full grid would need, including padding, even though the container itself is
        /// only as large as the visible window.
        /// </summary>
        private Vector2 _containerTotalSize = Vector2.zero;
        /// <summary>
        /// Grid dimensions in cells: x is the column count and y the row count.
        /// </summary>
        private Vector2 _itemAxisTotalCount = Vector2.zero;
        /// <summary>
        /// Cells per axis kept instantiated: the cells that fit the view plus two spares, capped to
        /// the grid size on bounded or non-scrolling axes.
        /// </summary>
        private Vector2 _itemAxisShowCount = Vector2.zero;
        /// <summary>
        /// Inclusive cell range currently instantiated, together with _itemEndIndex. The start cell
        /// also offsets the container in containerPositionFromZeroIndex.
        /// </summary>
        private Vector2 _itemStartIndex = Vector2.zero;
        private Vector2 _itemEndIndex = Vector2.zero;
        /// <summary>
        /// Parent edges, horizontal then vertical, that item insets are measured from; they match
        /// startCorner.
        /// </summary>
        private RectTransform.Edge[] _itemEdge = new RectTransform.Edge[] { RectTransform.Edge.Left, RectTransform.Edge.Top };
        /// <summary>
        /// Inset of the first cell from those edges. It is the padding, half the spare space when
        /// centred, or one spacing on a looping axis.
        /// </summary>
        private Vector2 _itemEdgePadding = Vector2.zero;

        /// <summary>
        /// Cell pitch, itemSize plus spacing. It is the divisor used when turning positions into
        /// cell indices.
        /// </summary>
        private Vector2 _itemTotalSize = Vector2.zero;
        /// <summary>
        /// Marks the container and the preview prefab as driven in the editor. It is cleared at the
        /// start of each Rebuild.
        /// </summary>
        private DrivenRectTransformTracker _tracker;
        /// <summary>
        /// Inertia added to the logical position each frame while scrolling. A drag sets it from
        /// the last cursor delta times acceleration.
        /// </summary>
        private Vector2 _velocity;
        /// <summary>
        /// Drag anchors. The cursor and the logical position at drag start give the absolute drag
        /// position, and the last cursor gives the per-event delta used for velocity.
        /// </summary>
        private Vector2 _dragStartCursor = Vector2.zero;
        private Vector2 _dragLastCursor = Vector2.zero;
        private Vector2 _containerDragStartPosition = Vector2.zero;
        /// <summary>
        /// Largest allowed logical position on each axis; _containerRightBounds holds the smallest.
        /// The gap between them is how far the content exceeds the view, or zero when it does not.
        /// </summary>
        private Vector2 _containerLeftBounds = Vector2.zero;
        private Vector2 _containerRightBounds = Vector2.zero;
        private bool _isDragging;
        private bool _isScrolling;
        /// <summary>
        /// +1 when cells grow rightwards from a left corner and -1 from a right corner; _yFactor is
        /// +1 for upper corners. Multiplying by these signs lets one formula serve all four
        /// corners.
        /// </summary>
        private int _xFactor = 1;
        private int _yFactor = 1;
        /// <summary>
        /// These flags pick which end of each scrollbar the start corner maps to.
        /// </summary>
        private bool _leftMode = true;
        private bool _upperMode = true;
        /// <summary>
        /// Pending scroll-to request, consumed by Update. Null means no request, and that is the
        /// state ScrollToItemAndWaitForCompletion waits for.
        /// </summary>
        private AlignStruct _alignParam;
        /// <summary>
        /// Stays false until the first Update of a drag that has velocity, so that frame keeps its
        /// velocity. Later frames decay it by 0.6, so a drag that pauses before release leaves
        /// little inertia.
        /// </summary>
        private bool _isDraggingAndDecreasing;
        /// <summary>
        /// Set by a play-mode Rebuild. Update then parks every item and repaints at the current
        /// position.
        /// </summary>
        private bool _rebuildFlag;
        /// <summary>
        /// Makes OnExceedBoundsAndRebound fire once per scroll. It is reset when the scroll
        /// settles.
        /// </summary>
        private bool _onExceedFlag;
        private bool _loopMode;
        /// <summary>
        /// The first play-mode Rebuild anchors and sizes the container from its start edges. Later
        /// rebuilds only resize it, so the scroll position survives.
        /// </summary>
        private bool _isFirstRebuild = true;
        /// <summary>
        /// Pool parent for recycled items. It is created on first use by hiddenContainer and
        /// destroyed in OnDestroy.
        /// </summary>
        private Transform _hiddenContainer;

        /// <summary>
        /// Live items keyed by grid cell (x, y). In loop mode the keys can be negative or lie past
        /// the grid, because the cells themselves are not wrapped.
        /// </summary>
        private Dictionary<Vector2, GameObject> _indexToItems = new Dictionary<Vector2, GameObject>();
        /// <summary>
        /// Grid cell at the view's start corner, rounded, as computed in SetContainerPosition. It
        /// holds extreme values until the first repaint.
        /// </summary>
        private Vector2 _currentPageIndex = new Vector2(float.MaxValue, float.MinValue);

        public bool isDragging {
            get { return _isDragging; }
        }

        public bool isScrolling {
            get { return _isScrolling; }
        }

        public Transform hiddenContainer
        {
            // Created lazily as a parentless object at the scene root, not under this component.
            // RepaintItems takes reusable items from its first child.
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

        //UpperLeft corner as zero index
        private Vector2 containerPositionFromZeroIndex
        {
            // Converts the container's anchoredPosition, which is relative to the first live cell,
            // into a position as if cell 0 sat at the container's origin. Example: with pitch 110,
            // _xFactor 1 and _itemStartIndex.x 3, an anchored x of -70 gives -70 - 330 = -400.
            get {
                var pos = _itemContainer.anchoredPosition;
                pos.x -= _xFactor * (_itemStartIndex.x * _itemTotalSize.x);
                pos.y += _yFactor * (_itemStartIndex.y * _itemTotalSize.y);
                return pos;
            }
            // Inverse of the getter. It uses the current _itemStartIndex, so it must run after
            // RepaintItems has updated the window, as SetContainerPosition does.
            set {
                var pos = value;
                pos.x += _xFactor * (_itemStartIndex.x * _itemTotalSize.x);
                pos.y -= _yFactor * (_itemStartIndex.y * _itemTotalSize.y);
                _itemContainer.anchoredPosition = pos;
            }
        }

        public int currentPageIndex
        {
            // Absolute item index of the current page cell. GetItemIndex already applies the
            // offset and wraps cells that are looping or in range. A bounded cell that is out of
            // range comes back raw, so it is clamped to the first or last index and then offset.
            // Example: with 5 items, offset 2 and raw 7, it clamps to 4 and gives (4 + 2) % 5 = 1.
            // With no items the result is 0.
            get {
                int absIndex = GetItemIndex((int)_currentPageIndex.x, (int)_currentPageIndex.y, true);
                if (_itemCount > 0)
                {
                    if (absIndex >= _itemCount || absIndex < 0)
                    {
                        if (absIndex >= _itemCount)
                        {
                            absIndex = _itemCount - 1;
                        }
                        else
                        {
                            absIndex = 0;
                        }
                        absIndex = (absIndex + _itemIndexOffset) % _itemCount;
                        if (absIndex < 0)
                        {
                            absIndex += _itemCount;
                        }
                    }
                }
                return absIndex;
            }
        }

        public GameObject currentPageObject {
            get
            {
                GameObject target;
                _indexToItems.TryGetValue(_currentPageIndex, out target);
                return target;
            }
        }

        #region unity event method

        /// <summary>
        /// add listenter event
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            // Only an interactable vertical scrollbar feeds positions back into the view.
            if (_verticalScrollbar && _verticalScrollbar.interactable)
            {
                _verticalScrollbar.onValueChanged.AddListener(scrollBarToPos);
            }

            if (scrollPoint)
            {
                scrollPoint.pageCount = _itemCount;
                _onPageIndexChanged.AddListener(OnPageIndexChangedToScrollPointV2);
            }

            if (_scrollNextButton)
            {
                _scrollNextButton.onClick.AddListener(ScrollToNextItem);
                // Outside play mode the buttons stay visible for editing. In play mode every
                // forced repaint recomputes them.
                _scrollNextButton.gameObject.SetActive(!Application.isPlaying || _loopMode || currentPageIndex < _itemCount);
            }

            if (_scrollPrevButton)
            {
                _scrollPrevButton.onClick.AddListener(ScrollToPrevItem);
                _scrollPrevButton.gameObject.SetActive(!Application.isPlaying || _loopMode || currentPageIndex > 0);
            }

            // Queues a layout rebuild; in play mode that rebuild schedules the item refill in
            // Update.
            SetDirty();
        }

        /// <summary>
        /// clean item
        /// remove listenter event
        /// </summary>
        protected override void OnDisable()
        {
            Debug.Log("OnDisable");

            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);

            // Items are parked in the pool and OnItemHidden fires for each one, so a later enable
            // refills the view from the pool.
            if (Application.isPlaying)
            {
                RemoveAllChindren(true);
            }

            if (_verticalScrollbar && _verticalScrollbar.interactable)
            {
                _verticalScrollbar.onValueChanged.RemoveListener(scrollBarToPos);
            }

            if (scrollPoint)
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

            // Clears the drag, the pending scroll and the inertia so that none of them resumes
            // after re-enabling.
            _isDragging = false;
            _alignParam = null;
            _velocity = Vector2.zero;
            base.OnDisable();
        }

        /// <summary>
        /// Reparenting detaches the child, so GetChild(0) moves to the next child on each pass. The
        /// loop uses the field rather than hiddenContainer, so it never creates the pool; when no
        /// pool exists yet, the children stay where they are and only the map is cleared.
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

        protected override void OnDestroy()
        {
            // The pool lives at the scene root, so destroying this object does not remove it. It
            // is destroyed here together with any parked items.
            if (_hiddenContainer != null)
            {
                Destroy(_hiddenContainer.gameObject);
            }
            base.OnDestroy();
        }

        protected override void OnDidApplyAnimationProperties()
        {
            SetDirty();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();

            var layoutParent = this.transform.parent;
            if (layoutParent == null || layoutParent.GetComponent(typeof(ILayoutGroup)) == null)
            {
                SetDirty();
            }
        }

        protected void SetDirty()
        {
            // Skipped while inactive, which includes having no container, or while a layout
            // rebuild is already running. Otherwise it registers for a layout rebuild and forces
            // the canvas update, so Rebuild runs immediately.
            if (!IsActive() || CanvasUpdateRegistry.IsRebuildingLayout()) { return; }
        
            CanvasUpdateRegistry.RegisterCanvasElementForLayoutRebuild(this);
            Canvas.ForceUpdateCanvases();
        }

        public override bool IsActive()
        {
            return base.IsActive() && _itemContainer != null;
        }

        public virtual void StopMovement()
        {
            // Only zeroes inertia. A pending ScrollToItem and an elastic rebound that is already
            // under way keep running.
            _velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // Only the left button starts a drag. Capturing the logical position lets OnDrag apply
            // the total cursor offset, and clearing _alignParam cancels any scroll-to in progress.
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive()) { return; }

            _dragStartCursor = _dragLastCursor = eventData.position;
            _containerDragStartPosition = containerPositionFromZeroIndex;

            _isDragging = true;
            _isDraggingAndDecreasing = false;
            _isScrolling = false;
            _alignParam = null;

            _onDragStart.Invoke();
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (!_isDragging || eventData.button != PointerEventData.InputButton.Left) { return; }

            // Hands the last drag velocity to the inertia branch of Update through _isScrolling.
            _isDragging = false;
            _isScrolling = true;

            _onDragEnd.Invoke();
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!_isDragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) { return; }

            var curCursor = eventData.position;
            // The position follows the total offset since the drag began, so repeated clamping
            // does not accumulate error. Only the Clamped types clamp here; the Elastic and Loop
            // types are left free.
            var offset = curCursor - _dragStartCursor;
            var newPos = _containerDragStartPosition + offset;

            switch (_movementType)
            {
                case Movement.Clamped:
                case Movement.PageClamped:
                    newPos = CalculateClampedBounds(newPos);
                    break;
            }

            SetContainerPosition(containerPositionFromZeroIndex, newPos, false);

            // Velocity is the latest per-event cursor delta scaled by acceleration. For example, a
            // 12 px move with acceleration 1.5 gives 18 per frame of inertia.
            _velocity = (curCursor - _dragLastCursor) * _speed.acceleration;
            _dragLastCursor = curCursor;
        }

        /// <summary>
        /// Signed distance beyond the allowed range on each axis, zero inside it. With x bounds 0
        /// and -600, a position of 40 gives 40 and -650 gives -50.
        /// </summary>
        private Vector2 CalculateOffsetOverBounds(Vector2 newPos)
        {
            Vector2 overStretching = Vector2.zero;

            if (newPos.x > _containerLeftBounds.x)
            {
                overStretching.x = newPos.x - _containerLeftBounds.x;
            }
            else if (newPos.x < _containerRightBounds.x)
            {
                overStretching.x = newPos.x - _containerRightBounds.x;
            }
            if (newPos.y > _containerLeftBounds.y)
            {
                overStretching.y = newPos.y - _containerLeftBounds.y;
            }
            else if (newPos.y < _containerRightBounds.y)
            {
                overStretching.y = newPos.y - _containerRightBounds.y;
            }
            return overStretching;
        }

        /// <summary>
        /// Same tests as CalculateOffsetOverBounds, but each axis is snapped onto the bound it
        /// violates.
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

        public void ScrollToItem(float itemIndex = 0f, bool animation = false)
        {
            // Ignored during a drag. It only records the request; Update resolves the target
            // position on its next frame and then either jumps or eases there. A new call replaces
            // any pending request.
            if (_isDragging) { return; }

            _alignParam = new AlignStruct();
            _alignParam.targetIndex = itemIndex;
            _alignParam.animation = animation;
        }

        private void OnPageIndexChangedToScrollPointV2(int index, GameObject go)
        {
            // Keeps the linked page indicator on the page that RepaintItems reports.
            _scrollPoint.currentPage = index;
        }

        /// <summary>
        /// Coroutine that yields once per frame until the request is cleared. That happens when an
        /// animated move stops moving, when a drag begins, or when the component is disabled.
        /// </summary>
        public IEnumerator ScrollToItemAndWaitForCompletion(int itemIndex)
        {
            this.ScrollToItem(itemIndex, true);
            while(this._alignParam != null)
            {
                yield return null;
            }
        }

        public void ScrollToNextItem()
        {
            // Targets are absolute item indices. Outside loop mode, CalculateAlignPos wraps them
            // modulo itemCount, so item index itemCount leads to the cell that shows item 0.
            ScrollToItem(currentPageIndex + 1, true);
        }

        public void ScrollToPrevItem()
        {
            ScrollToItem(currentPageIndex - 1, true);
        }

        private bool SetContainerPosition(Vector2 currentPos, Vector2 newPos, bool forceUpdate)
        {
            // Central move routine. It returns whether some axis moved by more than 0.005, or
            // forceUpdate was set; Update uses this to decide that inertia or an animated scroll
            // has settled.
            bool updated = forceUpdate;
            if (!updated)
            {
                updated = Mathf.Abs(newPos.x - currentPos.x) > 0.005f || Mathf.Abs(newPos.y - currentPos.y) > 0.005f;
            }
            if (updated)
            {
                // Axes that may not scroll keep their current coordinate.
                if (!_scrolling.horizontal)
                {
                    newPos.x = currentPos.x;
                }
                if (!_scrolling.vertical)
                {
                    newPos.y = currentPos.y;
                }

                if (_itemCount > 0)
                {
                    // Cell under the view origin, rounded. With padding 0, pitch 110, _xFactor 1
                    // and x = -330, it is cell 3. One spare cell is kept before it.
                    Vector2 curIndex = new Vector2(Mathf.Round(_xFactor * (_itemEdgePadding.x - newPos.x) / _itemTotalSize.x), Mathf.Round(_yFactor * (newPos.y - _itemEdgePadding.y) / _itemTotalSize.y));
                    Vector2 startIndex = curIndex - Vector2.one;
                    // Bounded axes keep the window inside the grid. Looping axes let it run
                    // negative so that GetItemIndex wraps the indices.
                    if (!_scrolling.horizontal || !_loopMode)
                    {
                        startIndex.x = Mathf.Clamp(startIndex.x, 0, _itemAxisTotalCount.x - 1);
                    }
                    if (!_scrolling.vertical || !_loopMode)
                    {
                        startIndex.y = Mathf.Clamp(startIndex.y, 0, _itemAxisTotalCount.y - 1);
                    }
                    Vector2 endIndex = startIndex + _itemAxisShowCount - Vector2.one;
                    // Near the far end the window slides back so it stays full. Example: with 10
                    // columns and 5 shown, cell 9 gives start 8 and end 12; the end clamps to 9
                    // and the start becomes 9 - 5 + 1 = 5.
                    if (!_loopMode)
                    {
                        endIndex.x = Mathf.Clamp(endIndex.x, 0, _itemAxisTotalCount.x - 1);
                        endIndex.y = Mathf.Clamp(endIndex.y, 0, _itemAxisTotalCount.y - 1);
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

                    RepaintItems(curIndex, startIndex, endIndex, forceUpdate);
                }
                else
                {
                    // With no items nothing is laid out, and in play mode both navigation buttons
                    // are hidden.
                    if (_scrollPrevButton)
                    {
                        _scrollPrevButton.gameObject.SetActive(!Application.isPlaying);
                    }
                    if (_scrollNextButton)
                    {
                        _scrollNextButton.gameObject.SetActive(!Application.isPlaying);
                    }
                }

                // Stored after RepaintItems so that the setter offsets by the new start cell.
                containerPositionFromZeroIndex = newPos;

                UpdateScrollbars(newPos);
            }

            return updated;
        }

        private void RepaintItems(Vector2 pageIndex, Vector2 startIndex, Vector2 endIndex, bool forceUpdate)
        {
            // The old page is read before _currentPageIndex changes, so the page events fire only
            // on a real change or a forced repaint.
            int oldPage = currentPageIndex;
            _currentPageIndex = pageIndex;

            if (forceUpdate || startIndex != _itemStartIndex || endIndex != _itemEndIndex)
            {
                // The first pass walks the old window and parks each item outside the new window
                // in the pool, firing OnItemHidden. On a forced repaint it parks all of them.
                for (int i = (int)_itemStartIndex.x; i <= _itemEndIndex.x; i++)
                {
                    for (int j = (int)_itemStartIndex.y; j <= _itemEndIndex.y; j++)
                    {
                        if (forceUpdate || i < startIndex.x || i > endIndex.x || j < startIndex.y || j > endIndex.y)
                        {
                            Vector2 key = new Vector2(i, j);
                            if (_indexToItems.ContainsKey(key))
                            {
                                GameObject temp = _indexToItems[key];
                                temp.transform.SetParent(hiddenContainer);
                                _onItemHidden.Invoke(temp);

                                _indexToItems.Remove(key);
                            }
                        }
                    }
                }

                _itemStartIndex = startIndex;
                _itemEndIndex = endIndex;

                // The second pass fills the new window. Cells whose index has no item, such as the
                // unfilled end of the last row or column, stay empty.
                for (int i = (int)startIndex.x; i <= endIndex.x; i++)
                {
                    for (int j = (int)startIndex.y; j <= endIndex.y; j++)
                    {
                        int itemIndex = GetItemIndex(i, j, true);
                        if (itemIndex >= _itemCount || itemIndex < 0)
                        {
                            continue; // skip invisible item
                        }

                        Vector2 key = new Vector2(i, j);
                        if (forceUpdate || !_indexToItems.ContainsKey(key))
                        {
                            GameObject newItem;

                            // Reuses a pooled item when one exists. The item is handed to
                            // OnItemIndexChanged as it was parked; only its name, parent and
                            // layout change here.
                            if (hiddenContainer.childCount > 0)
                            {
                                newItem = hiddenContainer.GetChild(0).gameObject;
                            }
                            else
                            {
                                newItem = GameObject.Instantiate(_itemPrefab);
                            }

                            newItem.name = string.Format("item [{0}]", itemIndex);
                            // worldPositionStays is false, so the item keeps its local layout
                            // values rather than its world pose.
                            newItem.transform.SetParent(_itemContainer, false);

                            _indexToItems.Add(key, newItem);

                            _onItemIndexChanged.Invoke(itemIndex, newItem);
                        }
                        // Items are positioned relative to the first live cell because the
                        // container itself is shifted by that cell. Example: padding 10, pitch
                        // 110, cell 5 with start 3 is inset 10 + 2 * 110 = 230 from the start
                        // edges. Scale and local z are reset on every pass, for new and existing
                        // items alike.
                        RectTransform itemTrans = (RectTransform)_indexToItems[key].transform;
                        itemTrans.localScale = Vector2.one;
                        itemTrans.localPosition = new Vector3(itemTrans.localPosition.x, itemTrans.localPosition.y, 0);
                        itemTrans.SetInsetAndSizeFromParentEdge(_itemEdge[0], _itemEdgePadding.x + (i - startIndex.x) * _itemTotalSize.x, _itemSize.x);
                        itemTrans.SetInsetAndSizeFromParentEdge(_itemEdge[1], _itemEdgePadding.y + (j - startIndex.y) * _itemTotalSize.y, _itemSize.y);
                    }
                }
            }

            // The button visibility and the page event follow the page read after the repaint.
            int newPage = currentPageIndex;
            if (forceUpdate || newPage != oldPage)
            {
                if (_scrollPrevButton)
                {
                    _scrollPrevButton.gameObject.SetActive(_loopMode || newPage > 0);
                }
                if (_scrollNextButton)
                {
                    _scrollNextButton.gameObject.SetActive(_loopMode || newPage < _itemCount - 1);
                }
                _onPageIndexChanged.Invoke(newPage, currentPageObject);
            }
        }

        /// <summary>
        /// Per-frame driver. In order, it decays the drag velocity, applies a pending rebuild, runs
        /// a scroll-to request, then applies inertia or rebound for the movement type. A scroll-to
        /// request clears inertia and _isScrolling in the same frame, so the two never combine.
        /// </summary>
        protected virtual void Update()
        {
            if (!_itemContainer) { return; }

            if (_isDragging && _velocity != Vector2.zero)
            {
                if (_isDraggingAndDecreasing)
                {
                    CalculateVelocity(0.6f);
                }
                _isDraggingAndDecreasing = true;
            }

            // As a result, item creation and the item events run here in Update rather than inside
            // the canvas layout pass.
            if (_rebuildFlag)
            {
                _rebuildFlag = false;
                // Children are parked without OnItemHidden. The forced repaint that follows then
                // gives every cell an item and fires OnItemIndexChanged for each one.
                RemoveAllChindren(false);
                var pos = containerPositionFromZeroIndex;
                SetContainerPosition(pos, pos, true);
            }

            if (_alignParam != null)
            {
                if (!_alignParam.isCalculated)
                {
                    CalculateAlignPos();
                }

                var curPos = containerPositionFromZeroIndex;

                // Each frame eases by a fraction deltaTime * scrollTo of the remaining distance;
                // at 60 fps a scrollTo of 30 covers half the gap per frame. The request ends once
                // a step moves less than 0.005.
                if (_alignParam.animation)
                {
                    Vector2 newPos = Vector2.Lerp(curPos, _alignParam.alignPos, Time.deltaTime * _speed.scrollTo);
                    if (!SetContainerPosition(curPos, newPos, false))
                    {
                        _alignParam = null;
                    }
                }
                else
                {
                    SetContainerPosition(curPos, _alignParam.alignPos, false);
                    _alignParam = null;
                }

                _isScrolling = false;
                _velocity = Vector2.zero;
            }

            if (_isScrolling)
            {
                Vector2 oldPos = containerPositionFromZeroIndex;

                Vector2 newPos = oldPos;

                switch (_movementType)
                {
                    // Coasts, clamps to the bounds and decays the velocity by deceleration.
                    case Movement.Clamped:
                        newPos += _velocity;
                        newPos = CalculateClampedBounds(newPos);
                        CalculateVelocity(_speed.deceleration);
                        break;
                    case Movement.Elastic:
                        {
                            // Out-of-bounds axes spring back toward the bound with SmoothDamp over
                            // rebound seconds of unscaled time, and its velocity is written back.
                            // In-bounds axes coast and decay.
                            Vector2 overStretching = CalculateOffsetOverBounds(newPos);
                            for (int i = 0; i < 2; i++)
                            {
                                if (overStretching[i] != 0)
                                {
                                    // Only the first overshoot of a scroll is reported.
                                    if (!_onExceedFlag)
                                    {
                                        _onExceedFlag = true;
                                        _onExceedBoundsAndRebound.Invoke(overStretching);
                                    }
                                    float velocity = _velocity[i];
                                    newPos[i] = Mathf.SmoothDamp(newPos[i], newPos[i] - overStretching[i], ref velocity, _speed.rebound, Mathf.Infinity, Time.unscaledDeltaTime);
                                    _velocity[i] = velocity;
                                }
                                else
                                {
                                    newPos[i] += _velocity[i];
                                    CalculateVelocity(_speed.deceleration, i);
                                }
                            }
                        }
                        break;
                    case Movement.Loop:
                        {
                            // Unbounded: it only coasts and decays. The position is never wrapped;
                            // only the cell indices derived from it are.
                            if (_velocity != Vector2.zero)
                            {
                                newPos += _velocity;
                                CalculateVelocity(_speed.deceleration);
                            }
                        }
                        break;
                    case Movement.PageClamped:
                        {
                            // Coasts while fast. Once the squared speed falls below
                            // flipStartVelocity, it eases toward the nearest cell boundary. The
                            // velocity keeps decaying either way, and the result is clamped.
                            Vector2 pageBounds;
                            if (_velocity.sqrMagnitude < _speed.flipStartVelocity)
                            {
                                pageBounds = CalculateNearestPageBounds(newPos);
                                newPos = Vector2.Lerp(newPos, pageBounds, Time.deltaTime * _speed.flip);
                            }
                            else
                            {
                                newPos += _velocity;
                            }
                            newPos = CalculateClampedBounds(newPos);
                            CalculateVelocity(_speed.deceleration);
                        }
                        break;
                    case Movement.PageElastic:
                        {
                            // Like Elastic, except that an in-bounds axis whose own speed is below
                            // flipStartVelocity eases to the nearest cell boundary instead of
                            // coasting.
                            Vector2 overStretching = CalculateOffsetOverBounds(newPos);
                            for (int i = 0; i < 2; i++)
                            {
                                if (overStretching[i] != 0)
                                {
                                    if (!_onExceedFlag)
                                    {
                                        _onExceedFlag = true;
                                        _onExceedBoundsAndRebound.Invoke(overStretching);
                                    }
                                    float velocity = _velocity[i];
                                    newPos[i] = Mathf.SmoothDamp(newPos[i], newPos[i] - overStretching[i], ref velocity, _speed.rebound, Mathf.Infinity, Time.unscaledDeltaTime);
                                    _velocity[i] = velocity;
                                }
                                else
                                {
                                    if (Mathf.Abs(_velocity[i]) < _speed.flipStartVelocity)
                                    {
                                        var pageBounds = CalculateNearestPageBounds(newPos);
                                        newPos[i] = Mathf.Lerp(newPos[i], pageBounds[i], Time.deltaTime * _speed.flip);
                                    }
                                    else
                                    {
                                        newPos[i] += _velocity[i];
                                    }
                                    CalculateVelocity(_speed.deceleration, i);
                                }
                            }
                        }
                        break;
                    case Movement.PageLoop:
                        {
                            // Same as PageClamped but without the clamp.
                            Vector2 pageBounds;
                            if (_velocity.sqrMagnitude < _speed.flipStartVelocity)
                            {
                                pageBounds = CalculateNearestPageBounds(newPos);
                                newPos = Vector2.Lerp(newPos, pageBounds, Time.deltaTime * _speed.flip);
                            }
                            else
                            {
                                newPos += _velocity;
                            }
                            CalculateVelocity(_speed.deceleration);
                        }
                        break;
                }
                // A frame with no visible movement ends the scroll. Inertia is cleared and the
                // exceed report is re-armed.
                if (!SetContainerPosition(oldPos, newPos, false))
                {
                    _onExceedFlag = false;
                    _isScrolling = false;
                    _velocity = Vector2.zero;
                }
            }
        }

        /// <summary>
        /// Turns _alignParam.targetIndex into a logical container position. Bounded modes map the
        /// item index straight to a cell; loop mode picks the nearer copy of that item around the
        /// current cell.
        /// </summary>
        private void CalculateAlignPos()
        {
            float alignIndex = _alignParam.targetIndex;
            Vector2 alignPageIndex = Vector2.zero;
            if (_loopMode)
            {
                // curIndex is the unwrapped linear index of the current cell. backwardIndex and
                // forwardIndex are the signed steps to the target within the item cycle at or
                // below it and at or above it. Example: with 5 items, current 7 and target 1, they
                // are -1 and 4.
                alignIndex = alignIndex % _itemCount;
                int curIndex = GetItemIndex((int)_currentPageIndex.x, (int)_currentPageIndex.y, false);
                float backwardIndex = alignIndex + Mathf.FloorToInt((float)curIndex / _itemCount) * _itemCount - curIndex;
                float forwardIndex = alignIndex + Mathf.CeilToInt((float)curIndex / _itemCount) * _itemCount - curIndex;
                Vector2 backwordVectorIndex = Vector2.zero;
                Vector2 forwardVectorIndex = Vector2.zero;
                // Each step is split into cell offsets along the arranging axis. C# % keeps the
                // sign, so -1 in a single 5-column row becomes (-1, 0).
                if (_arranging == Axis.Horizontal)
                {
                    backwordVectorIndex.x = backwardIndex % _itemAxisTotalCount.x;
                    backwordVectorIndex.y = Mathf.CeilToInt(backwardIndex / _itemAxisTotalCount.x);
                    forwardVectorIndex.x = forwardIndex % _itemAxisTotalCount.x;
                    forwardVectorIndex.y = Mathf.FloorToInt(forwardIndex / _itemAxisTotalCount.x);
                }
                else
                {
                    backwordVectorIndex.x = Mathf.CeilToInt(backwardIndex / _itemAxisTotalCount.y);
                    backwordVectorIndex.y = backwardIndex % _itemAxisTotalCount.y;
                    forwardVectorIndex.x = Mathf.FloorToInt(forwardIndex / _itemAxisTotalCount.y);
                    forwardVectorIndex.y = forwardIndex % _itemAxisTotalCount.y;
                }
                // The shorter offset wins. On a tie, the forward offset is used when a scrolling
                // axis starts from its left or upper side; otherwise the backward one is used.
                float backwardItemCount = backwordVectorIndex.magnitude;
                float forwardItemCount = forwardVectorIndex.magnitude;
                if (backwardItemCount < forwardItemCount)
                {
                    alignPageIndex = _currentPageIndex + backwordVectorIndex;
                }
                else if (forwardItemCount < backwardItemCount)
                {
                    alignPageIndex = _currentPageIndex + forwardVectorIndex;
                }
                else
                {
                    if ((_scrolling.horizontal && (_startCorner == Corner.UpperLeft || _startCorner == Corner.LowerLeft)) ||
                        (_scrolling.vertical && (_startCorner == Corner.UpperLeft || _startCorner == Corner.UpperRight)))
                    {
                        alignPageIndex = _currentPageIndex + forwardVectorIndex;
                    }
                    else
                    {
                        alignPageIndex = _currentPageIndex + backwordVectorIndex;
                    }
                }
            }
            else
            {
                // Removes the offset and wraps the index into [0, itemCount), then converts it to
                // a cell. With Horizontal arranging and 3 columns, index 7 becomes cell (1, 2).
                alignIndex -= _itemIndexOffset;
                alignIndex = alignIndex % _itemCount;
                if (alignIndex < 0)
                {
                    alignIndex += _itemCount;
                }
                if (_arranging == Axis.Horizontal)
                {
                    alignPageIndex.x = alignIndex % _itemAxisTotalCount.x;
                    alignPageIndex.y = Mathf.FloorToInt(alignIndex / _itemAxisTotalCount.x);
                }
                else
                {
                    alignPageIndex.x = Mathf.FloorToInt(alignIndex / _itemAxisTotalCount.y);
                    alignPageIndex.y = alignIndex % _itemAxisTotalCount.y;
                }
            }

            // Cell (x, y) sits at -_xFactor * x * pitch.x and _yFactor * y * pitch.y. Bounded
            // modes clamp that position, so a target near the end stops where the content's far
            // edge meets the view.
            _alignParam.alignPos = new Vector2(-_xFactor * alignPageIndex.x * _itemTotalSize.x, _yFactor * alignPageIndex.y * _itemTotalSize.y);
            switch (_movementType)
            {
                case Movement.Clamped:
                case Movement.Elastic:
                case Movement.PageClamped:
                case Movement.PageElastic:
                    _alignParam.alignPos = CalculateClampedBounds(_alignParam.alignPos);
                    break;
            }

            _alignParam.isCalculated = true;
        }

        /// <summary>
        /// Scales one axis (when axis &gt;= 0) or both, and snaps magnitudes below 0.1 to zero so
        /// that decay terminates. At deceleration 0.92, a speed of 10 reaches zero after 56 frames.
        /// </summary>
        private void CalculateVelocity(float multiple, int axis = -1)
        {
            if (axis >= 0)
            {
                _velocity[axis] *= multiple;
                if (Mathf.Abs(_velocity[axis]) < 0.1f)
                {
                    _velocity[axis] = 0;
                }
            }
            else
            {
                for (axis = 0; axis < 2; axis++)
                {
                    _velocity[axis] *= multiple;
                    if (Mathf.Abs(_velocity[axis]) < 0.1f)
                    {
                        _velocity[axis] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the logical position to scrollbar value and size on each axis. Inside the bounds,
        /// value is the fraction travelled from the start bound, flipped for right or lower
        /// corners, and size is view over content. Beyond a bound, value pins to that end and size
        /// shrinks with the overshoot. Content no larger than the view shows value 1 and size 1.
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
                        // Example: a 400 view with 1000 of content, 100 past the start bound,
                        // gives a size of 400 / 1100, about 0.36.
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
                    if (_containerTotalSize.x <= _viewSize.x)
                    {
                        _horizontalScrollbar.value = 1;
                        _horizontalScrollbar.size = 1;
                    }
                    else
                    {
                        // Example: with bounds 0 and -600, x = -150 gives t = 0.25.
                        float t = Mathf.Clamp01((containerPos.x - _containerLeftBounds.x) / (_containerRightBounds.x - _containerLeftBounds.x));
                        _horizontalScrollbar.value = _leftMode ? t : 1 - t;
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
                        // Measured upward from the lower bound, so t is 1 at the upper bound.
                        float t = Mathf.Clamp01((containerPos.y - _containerRightBounds.y) / (_containerLeftBounds.y - _containerRightBounds.y));
                        _verticalScrollbar.value = _upperMode ? t : 1 - t;
                        _verticalScrollbar.size = Mathf.Clamp01(_viewSize.y / _containerTotalSize.y);
                    }
                }
            }
        }

        /// <summary>
        /// Vertical scrollbar listener. It reads the bar's own value rather than the argument, maps
        /// it linearly between the two y bounds (inverted for lower corners) and keeps the current
        /// x.
        /// </summary>
        private void scrollBarToPos(float newValue)
        {
            Vector2 newPos = new Vector2();
            if (_upperMode)
            {
                newPos = new Vector2(containerPositionFromZeroIndex.x, _verticalScrollbar.value * (_containerLeftBounds.y - _containerRightBounds.y) + _containerRightBounds.y);
            }
            else
            {
                newPos = new Vector2(containerPositionFromZeroIndex.x, (1 - _verticalScrollbar.value) * (_containerLeftBounds.y - _containerRightBounds.y) + _containerRightBounds.y);
            }

            SetContainerPosition(containerPositionFromZeroIndex, newPos, false);
        }

        public virtual void Rebuild(CanvasUpdate executing)
        {
            // All the work happens at PostLayout, once this rect's size is final. It sanitises the
            // settings; derives the grid and window sizes, bounds, sign factors and edges; then
            // sizes the container. In play mode it only sets flags for Update to refill the items;
            // in the editor it drives the container and the prefab preview and presets the
            // scrollbars.
            if (executing != CanvasUpdate.PostLayout)
            {
                return;
            }

            _itemCount = Mathf.Max(0, _itemCount);
            _itemSize.x = Mathf.Max(0, _itemSize.x);
            _itemSize.y = Mathf.Max(0, _itemSize.y);
            _constraintCount = Mathf.Max(1, _constraintCount);

            _tracker.Clear();

            if (_itemContainer)
            {
                // Subtracting 0.001 keeps exact multiples from rounding up through float error.
                // Example: 7 items with constraintCount 3 give 3 lines of up to 3 cells each.
                int itemAxisCount = Mathf.CeilToInt(_itemCount / (float)_constraintCount - 0.001f);
                int itemCrossCount = Mathf.Min(_constraintCount, _itemCount);
                // With FixedRowCount, constraintCount goes on y, so x counts columns.
                _itemAxisTotalCount = (_constraint == ConstraintEnum.FixedRowCount) ? new Vector2(itemAxisCount, itemCrossCount) : new Vector2(itemCrossCount, itemAxisCount);
                _itemTotalSize = _itemSize + _spacing;
                _viewSize = ((RectTransform)transform).rect.size;
                _viewSize.x = Mathf.Abs(_viewSize.x);
                _viewSize.y = Mathf.Abs(_viewSize.y);
                _loopMode = _movementType == Movement.Loop || _movementType == Movement.PageLoop;
                // Cells that fit the view plus two spares. A 400 view with pitch 110 gives
                // ceil(3.64) + 2 = 6. Bounded or non-scrolling axes are capped at the grid size.
                _itemAxisShowCount = new Vector2(Mathf.Ceil(_viewSize.x / _itemTotalSize.x) + 2, Mathf.Ceil(_viewSize.y / _itemTotalSize.y) + 2);
                if (!_loopMode || !_scrolling.horizontal)
                {
                    if (_itemAxisShowCount.x > _itemAxisTotalCount.x)
                    {
                        _itemAxisShowCount.x = _itemAxisTotalCount.x;
                    }
                }
                if (!_loopMode || !_scrolling.vertical)
                {
                    if (_itemAxisShowCount.y > _itemAxisTotalCount.y)
                    {
                        _itemAxisShowCount.y = _itemAxisTotalCount.y;
                    }
                }

                // Full content size. Example: 10 columns of 100 with spacing 10 and padding 20
                // give 10 * 110 - 10 + 20 = 1110. tempTotalSize is at least the view size, so the
                // bounds range is never inverted.
                _containerTotalSize = new Vector2(_itemTotalSize.x * _itemAxisTotalCount.x - _spacing.x + _padding.horizontal, _itemTotalSize.y * _itemAxisTotalCount.y - _spacing.y + _padding.vertical);
                Vector2 tempTotalSize = _containerTotalSize;

                if (_containerTotalSize.x < _viewSize.x)
                {
                    tempTotalSize.x = _viewSize.x;
                }
                if (_containerTotalSize.y < _viewSize.y)
                {
                    tempTotalSize.y = _viewSize.y;
                }

                // The bounds are the positions at which the content's start or far edge meets the
                // view. From a left corner x runs from -(content - view) to 0, for example -710 to
                // 0 for 1110 of content in a 400 view.
                if (_startCorner == Corner.UpperLeft || _startCorner == Corner.LowerLeft)
                {
                    _xFactor = 1;
                    _leftMode = true;
                    _containerLeftBounds.x = 0;
                    _containerRightBounds.x = -(tempTotalSize.x - _viewSize.x);
                }
                else
                {
                    _xFactor = -1;
                    _leftMode = false;
                    _containerLeftBounds.x = (tempTotalSize.x - _viewSize.x);
                    _containerRightBounds.x = 0;
                }

                // From an upper corner the content moves up, so y runs from 0 to content - view.
                if (_startCorner == Corner.UpperLeft || _startCorner == Corner.UpperRight)
                {
                    _yFactor = 1;
                    _upperMode = true;
                    _containerLeftBounds.y = (tempTotalSize.y - _viewSize.y);
                    _containerRightBounds.y = 0;
                }
                else
                {
                    _yFactor = -1;
                    _upperMode = false;
                    _containerLeftBounds.y = 0;
                    _containerRightBounds.y = -(tempTotalSize.y - _viewSize.y);
                }

                // The pivot and inset edges follow the start corner, so every inset is measured
                // from the corner where cell (0,0) sits.
                Vector2 pivot = new Vector2(0f, 1f);//UpperLeft
                RectTransform.Edge[] itemEdge = new RectTransform.Edge[] { RectTransform.Edge.Left, RectTransform.Edge.Top };
                Vector2 itemEdgePadding = new Vector2(_padding.left, _padding.top);
                switch (_startCorner)
                {
                    case Corner.UpperRight:
                        pivot = new Vector2(1f, 1f);
                        itemEdge = new RectTransform.Edge[] { RectTransform.Edge.Right, RectTransform.Edge.Top };
                        itemEdgePadding = new Vector2(_padding.right, _padding.top);
                        break;
                    case Corner.LowerLeft:
                        pivot = new Vector2(0f, 0f);
                        itemEdge = new RectTransform.Edge[] { RectTransform.Edge.Left, RectTransform.Edge.Bottom };
                        itemEdgePadding = new Vector2(_padding.left, _padding.bottom);
                        break;
                    case Corner.LowerRight:
                        pivot = new Vector2(1f, 0f);
                        itemEdge = new RectTransform.Edge[] { RectTransform.Edge.Right, RectTransform.Edge.Bottom };
                        itemEdgePadding = new Vector2(_padding.right, _padding.bottom);
                        break;
                }
                _itemEdge = itemEdge;
                _itemEdgePadding = itemEdgePadding;

                // The container covers only the instantiated window plus padding, not the whole
                // grid.
                Vector2 size = new Vector2(_itemAxisShowCount.x * _itemTotalSize.x - _spacing.x + _padding.horizontal, _itemAxisShowCount.y * _itemTotalSize.y - _spacing.y + _padding.vertical);

                // A looping axis ignores padding and adds one spacing as a leading gap. Otherwise,
                // a centred axis narrower than the view fills the view and insets items by half
                // the spare space; a 400 view with 250 of content gives 75.
                if (_loopMode && _scrolling.horizontal)
                {
                    size.x = _itemAxisShowCount.x * _itemTotalSize.x + _spacing.x;
                    _itemEdgePadding.x = _spacing.x;
                }
                else if (_centering.horizontal && size.x < _viewSize.x)
                {
                    size.x = _viewSize.x;
                    _itemEdgePadding.x = (_viewSize.x - _containerTotalSize.x) * 0.5f;
                }
                if (_loopMode && _scrolling.vertical)
                {
                    size.y = _itemAxisShowCount.y * _itemTotalSize.y + _spacing.y;
                    _itemEdgePadding.y = _spacing.y;
                }
                else if (_centering.vertical && size.y < _viewSize.y)
                {
                    size.y = _viewSize.y;
                    _itemEdgePadding.y = (_viewSize.y - _containerTotalSize.y) * 0.5f;
                }

                if (Application.isPlaying)
                {
                    _itemContainer.pivot = pivot;
                    _itemContainer.localScale = Vector3.one;
                    // SetInsetAndSizeFromParentEdge also sets the anchors and the position, so it
                    // is used only on the first rebuild. Later rebuilds change the anchors and
                    // size but leave anchoredPosition alone, keeping the scroll offset.
                    if (_isFirstRebuild)
                    {
                        _itemContainer.SetInsetAndSizeFromParentEdge(itemEdge[0], 0, size.x);
                        _itemContainer.SetInsetAndSizeFromParentEdge(itemEdge[1], 0, size.y);
                    }
                    else
                    {
                        _itemContainer.anchorMin = _itemContainer.anchorMax = pivot;
                        _itemContainer.sizeDelta = size;
                    }
                    // Update consumes these flags to refill the items and lets the movement type
                    // settle the position into the new bounds.
                    _isScrolling = true;
                    _rebuildFlag = true;
                }
                else
                {
                    _itemContainer.pivot = pivot;
                    _itemContainer.SetInsetAndSizeFromParentEdge(itemEdge[0], 0, size.x);
                    _itemContainer.SetInsetAndSizeFromParentEdge(itemEdge[1], 0, size.y);
                    // Registers the container as driven by this component in the editor.
                    _tracker.Add(this, _itemContainer, DrivenTransformProperties.All);
                    _itemContainer.localScale = Vector3.one;
                    // A prefab placed under the container is laid out as cell (0,0) for
                    // previewing.
                    if (_itemPrefab != null && _itemPrefab.transform.IsChildOf(_itemContainer))
                    {
                        RectTransform prefabRectTransform = (RectTransform)_itemPrefab.transform;
                        prefabRectTransform.SetInsetAndSizeFromParentEdge(itemEdge[0], _itemEdgePadding.x, _itemSize.x);
                        prefabRectTransform.SetInsetAndSizeFromParentEdge(itemEdge[1], _itemEdgePadding.y, _itemSize.y);
                        _tracker.Add(this, prefabRectTransform, DrivenTransformProperties.All);
                        prefabRectTransform.localScale = Vector3.one;
                    }

                    // The scrollbars start at value 0 with size view over content, or full when
                    // the content fits.
                    if (_horizontalScrollbar)
                    {
                        if (_containerTotalSize.x < _viewSize.x)
                        {
                            _horizontalScrollbar.value = 1;
                            _horizontalScrollbar.size = 1;
                        }
                        else
                        {
                            _horizontalScrollbar.value = 0;
                            _horizontalScrollbar.size = Mathf.Clamp01(_viewSize.x / _containerTotalSize.x);
                        }
                    }

                    if (_verticalScrollbar)
                    {
                        if (_containerTotalSize.y < _viewSize.y)
                        {
                            _verticalScrollbar.value = 1;
                            _verticalScrollbar.size = 1;
                        }
                        else
                        {
                            _verticalScrollbar.value = 0;
                            _verticalScrollbar.size = Mathf.Clamp01(_viewSize.y / _containerTotalSize.y);
                        }
                    }
                }

                _isFirstRebuild = false;
            }
        }

        /// <summary>
        /// Converts a grid cell to a linear item index: y * columns + x for Horizontal arranging, x
        /// * rows + y for Vertical (with 3 rows, cell (2,1) gives 7). With absolute, looping or
        /// in-range cells get the offset and are wrapped (5 items, raw -2 gives 3). A bounded
        /// out-of-range cell comes back raw, so callers can tell it is empty. Without absolute, the
        /// offset is added with no wrapping. No items gives 0.
        /// </summary>
        private int GetItemIndex(int x, int y, bool absolute)
        {
            int itemIndex = 0;

            if (_itemCount > 0)
            {
                if (_arranging == Axis.Horizontal)
                {
                    itemIndex = y * (int)_itemAxisTotalCount.x + x;
                }
                else
                {
                    itemIndex = x * (int)_itemAxisTotalCount.y + y;
                }

                if (absolute)
                {
                    if (_loopMode || (itemIndex < _itemCount && itemIndex >= 0))
                    {
                        itemIndex = (itemIndex + _itemIndexOffset) % _itemCount;
                        if (itemIndex < 0)
                        {
                            itemIndex += _itemCount;
                        }
                    }
                }
                else
                {
                    itemIndex += _itemIndexOffset;
                }
            }

            return itemIndex;
        }

        /// <summary>
        /// Damps an overshoot into a displacement that grows toward viewSize without reaching it
        /// and keeps the overshoot's sign. Example: viewSize 400 with an overshoot of 400 gives 400
        /// * (1 - 1 / 1.55), about 142.
        /// </summary>
        private static float RubberDelta(float overStretching, float viewSize)
        {
            return (1 - (1 / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1))) * viewSize * Mathf.Sign(overStretching);
        }

        /// <summary>
        /// Rounds each axis to the nearest cell boundary. The fractional cell index, minus 1 and
        /// added back at the end, is snapped to the nearer of its floor and ceiling, with ties
        /// going back. Example: pitch 110, padding 0 and x = -250 give 1.27, then 1, then -220.
        /// Padding is not added back into the result.
        /// </summary>
        private Vector2 CalculateNearestPageBounds(Vector2 newPos)
        {
            Vector2 index = Vector2.zero;
            index.x = (_xFactor * (_itemEdgePadding.x - newPos.x) / _itemTotalSize.x) - 1;
            index.y = (_yFactor * (newPos.y - _itemEdgePadding.y) / _itemTotalSize.y) - 1;
            Vector2 backwardIndex = new Vector2(Mathf.Floor(index.x), Mathf.Floor(index.y));
            Vector2 forwardIndex = new Vector2(Mathf.Ceil(index.x), Mathf.Ceil(index.y));
            Vector2 finalIndex = index;
            if (forwardIndex.x - index.x < index.x - backwardIndex.x)
            {
                finalIndex.x = forwardIndex.x;
            }
            else
            {
                finalIndex.x = backwardIndex.x;
            }
            if (forwardIndex.y - index.y < index.y - backwardIndex.y)
            {
                finalIndex.y = forwardIndex.y;
            }
            else
            {
                finalIndex.y = backwardIndex.y;
            }
            newPos.x = -_xFactor * (finalIndex.x + 1) * _itemTotalSize.x;
            newPos.y = _yFactor * (finalIndex.y + 1) * _itemTotalSize.y;
            return newPos;
        }

        /// <summary>
        /// Assigns and marks the layout dirty only on a real change. Null-to-null and values that
        /// compare Equal are no-ops.
        /// </summary>
        protected void SetProperty<T>(ref T currentValue, T newValue)
        {
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
                return;
            currentValue = newValue;
            SetDirty();
        }
        #endregion

        /// <summary>
        /// ICanvasElement callbacks that need no work here.
        /// </summary>
        public void LayoutComplete()
        {
        }

        public void GraphicUpdateComplete()
        {
        }

        /// <summary>
        /// Explicit ICanvasElement members that forward to the component's own transform and
        /// destroyed check.
        /// </summary>
        Transform ICanvasElement.transform
        {
            get
            {
                return transform;
            }
        }

        bool ICanvasElement.IsDestroyed()
        {
            return IsDestroyed();
        }
    }
}
