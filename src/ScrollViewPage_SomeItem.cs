/*
 * Horizontal pager that shows any number of pages with only three reused panels. Initialize clones
 * scrollItem into three panels under the content object and calls SetPage. Each page move, whether
 * from a drag, a button or code, rotates the panels, puts the recycled one beside the others and
 * resizes the content; Update then eases the content toward the current page offset. Each move
 * dispatches a ScrollViewPageEvent with the current page and the panels carrying their page
 * indices, and a STOP event fires once the content settles. Without looping, a side panel with no
 * page beyond it is moved to y = StageHeight.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HeavyDutyInspector;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(ScrollRect))]
public class ScrollViewPage_SomeItem : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    [Comment("設定頁面總數量", CommentType.Info)]
    public int pageNum = 3;
    [Comment("設定頁面的換頁速度,值愈大愈快", CommentType.Info)]
    public int deltaTimeFrequency = 10;
    [Comment("設定頁面快速換頁判定值,值愈大判定距離愈長", CommentType.Info)]
    public int deltaSide = 2;
    [Comment("遊戲場景的高", CommentType.Info)]
    public int StageHeight = 800;

    [Comment("立即執行", CommentType.Info)]
    public bool RunStart;

    [Comment("被滑動的物件, 每一頁都會是由這個物件Copy過來", CommentType.Info)]
    public GameObject scrollItem;

    [Comment("往右按鈕(非必要)", CommentType.Info)]
    public GameObject RightBtn;
    [Comment("往左按鈕(非必要)", CommentType.Info)]
    public GameObject LeftBtn;
    [Comment("是否要循環", CommentType.Info)]
    public bool isLoop = false;

    [Comment("增加目前頁面的小提示", CommentType.Info)]
    public ScrollViewPagePoint scrollPoint;

    private RectTransform _content;
    private ScrollRect _scrollRect;
    /// <summary>
    /// Width and height of this ScrollRect's rect, read once in Initialize; the width is the
    /// distance between pages.
    /// </summary>
    private Vector2 scrollRectRange;
    /// <summary>
    /// Offset the content eases toward, at x = -width * _offsetCount. Unlike _currentPage it does
    /// not wrap when looping, so it can go below 0 or past pageNum - 1.
    /// </summary>
    private int _offsetCount;
    /// <summary>
    /// Stays -1 until SetPage succeeds, so ResetMaxPage with a non-negative max changes no page
    /// before then.
    /// </summary>
    private int _currentPage = -1;
    /// <summary>
    /// The three recycled panels in left, centre, right order; slot 1 holds the page on show.
    /// </summary>
    private ScrollItemStruct[] _scrollItems = new ScrollItemStruct[3];
    private System.Action<ScrollViewPageEvent> _callback;

    /// <summary>
    /// Turned off while dragging, so Update leaves the content to the ScrollRect; turned on at drag
    /// end and by ToLastPage and ToNextPage.
    /// </summary>
    private bool isUpdate;
    /// <summary>
    /// Local position of the template panel at Initialize; its y is the resting height for placed
    /// panels.
    /// </summary>
    private Vector2 scrollPos;

    private RectTransform Content
    {
        get
        {
            if (_content == null)
            {
                // Needs a child named "content" with a RectTransform; it is looked up once and
                // then cached.
                _content = transform.Find("content").GetComponent<RectTransform>();
            }
            return _content;
        }
    }

    public int CurrentPage
    {
        get { return _currentPage; }
    }

    public bool Enabled
    {
        get { return this.enabled && _scrollRect.enabled; }
        set
        {
            this.enabled = value;
            _scrollRect.enabled = value;
        }
    }

	void Awake()
	{
		if (RunStart == true)
		{
			DebugEx.Log("立即執行滑動介面");
			Initialize (pageNum);

		}
	}

    public void Initialize(int MaxPage)
    {
        // A negative count becomes 0; with 0 pages SetPage returns early and no page is set.
        pageNum = (MaxPage >= 0) ? MaxPage : 0;
        _scrollRect = transform.GetComponent<ScrollRect>();
        _scrollRect.horizontalScrollbar = null;
        _scrollRect.verticalScrollbar = null;

        scrollRectRange.x = transform.GetComponent<RectTransform>().rect.width;
        scrollRectRange.y = transform.GetComponent<RectTransform>().rect.height;

		for (int i = 0; i < _scrollItems.Length; i++)
        {
            _scrollItems[i] = new ScrollItemStruct();
        }

		// The template is reparented to become the first panel, and the other two are copies made
		// with ExAddChild under the same content.
		scrollItem.transform.parent = Content.transform;

        _scrollItems[0].Panel = scrollItem;
        _scrollItems[1].Panel = Content.gameObject.ExAddChild(scrollItem);
        _scrollItems[2].Panel = Content.gameObject.ExAddChild(scrollItem);

		scrollPos.x =scrollItem.transform.localPosition.x;
		scrollPos.y =scrollItem.transform.localPosition.y;

        if (scrollPoint != null)
        {
            // scrollPoint is subscribed to page events only if its Initialize returns true.
            if (scrollPoint.Initialize(pageNum))
            {
                this.AddCallback(scrollPoint.OnScrollEvent);
            }
        }

        // Starts on page 0 without dispatching an event.
        SetPage(0);
        UpdateBtnStatus();
    }

    public void ResetMaxPage(int max)
    {
        pageNum = (max >= 0) ? max : 0;

        if (scrollPoint != null)
        {
            scrollPoint.SetPage(max);
        }
        // If the current page no longer exists, it jumps to the new last page with no event;
        // otherwise it shows the same page again with a GoAssignPage event. For example, page 4
        // with max 3 calls SetPage(2).
        if (_currentPage >= max)
        {
            SetPage(max - 1);
        }
        else if (_currentPage >= 0)
        {
            ToTargetPage(_currentPage);
        }
    }

    private void SetPage(int num)
    {
        // Negative input only logs. Larger input is clamped to the last page, and the second check
        // catches pageNum 0, where the clamp gives -1.
        if (num < 0)
        {
            DebugEx.LogError("SetScrollPage < 0");
            return;
        }
        if (num > pageNum -1)
            num = pageNum -1;
        if (num < 0)
            return;

        _currentPage = num;
        _offsetCount = _currentPage;

        SetScrollRange(num);

        //切換頁面時，會直接計算物件放置的所在的位置
		Content.localPosition =new Vector3(-scrollRectRange.x*_currentPage,0,0);

		// The content sits at -width * page, so -xb puts the middle panel in view, with a side
		// panel one width to each side. For example, width 800 and page 2 give content x -1600 and
		// panels at 800, 1600 and 2400.
		float xb =Content.localPosition.x;

		Vector3[] scroll_pos = new Vector3[] { 
			new Vector3 (-xb - scrollRectRange.x, scrollPos.y, 0f), 
			new Vector3 (-xb, scrollPos.y, 0f), 
			new Vector3 (-xb + scrollRectRange.x, scrollPos.y, 0f) };

        for (int i = 0; i < _scrollItems.Length; i++)
        {
			_scrollItems[i].Panel.transform.localPosition = scroll_pos[i];
            // Indices wrap across the ends; with 5 pages and num 0 they are 4, 0, 1.
            _scrollItems[i].Index = (num + i - 1 + pageNum) % pageNum;
        }
		// Without looping, both side panels are first put back at the resting y, then a side with
		// no page beyond it is moved to StageHeight.
		if (!isLoop) {
			_scrollItems [0].Panel.transform.localPosition = new Vector3(_scrollItems [0].Panel.transform.localPosition.x, scrollPos.y, 0);
			_scrollItems [2].Panel.transform.localPosition = new Vector3(_scrollItems [2].Panel.transform.localPosition.x, scrollPos.y, 0);
			if(_currentPage == 0)
				_scrollItems [0].Panel.transform.localPosition = new Vector3(_scrollItems [0].Panel.transform.localPosition.x, StageHeight, 0);
			if(_currentPage == pageNum -1)
				_scrollItems [2].Panel.transform.localPosition = new Vector3(_scrollItems [2].Panel.transform.localPosition.x, StageHeight, 0);
		}
    }

    public void ToTargetPage(int num)
    {
        SetPage(num);
        UpdateBtnStatus();
        DispatchEvent(new ScrollViewPageEvent(ScrollViewPageState.GoAssignPage, _currentPage, _scrollItems));
    }

    private void SetScrollRange(int num)
    {
        // Content width is width * (2 * num + 3): page 0 gives 3 widths and page 2 gives 7.
        float new_x = this.scrollRectRange.x + 2 * (this.scrollRectRange.x * (num+1));
         
		Content.sizeDelta = new Vector2 (new_x, scrollRectRange.y);
    }

    private void AddScrollRange()
    {
        // Page moves grow or shrink the content by two widths from its current rect width instead
        // of recomputing it from the page.
        float new_x = this.Content.rect.width + 2 * this.scrollRectRange.x;
        this.Content.sizeDelta = new Vector2(new_x, scrollRectRange.y);
    }

    private void SubtractScrollRange()
    {
        float new_x = this.Content.rect.width - 2 * this.scrollRectRange.x;
        Content.sizeDelta = new Vector2(new_x, scrollRectRange.y);
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        isUpdate = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isUpdate = true;

        //判斷滑動物件快速滑動事件，以這個物件的設定為基準
        Vector2 delta = eventData.delta;
		// The pointer delta of the last frame beyond deltaSide counts as a flick and turns the
		// page at once; a flick to the right goes back.
		if (delta.x > deltaSide )
        {
            OnLastPage();
            return;
        }
        else if (eventData.delta.x < -deltaSide)
        {
            OnNextPage();
            return;
        }
       
        // Distance of the content from its target x = -width * _offsetCount; more than a quarter
        // width to the right goes back a page. For example, width 800, offset 1 and content at
        // -550 give 250 > 200, so the previous page.
        float _px = Content.localPosition.x - -this.scrollRectRange.x * this._offsetCount;
        if (_px> scrollRectRange.x / 4f)
        {
            OnLastPage();
        }
        else if (_px< -scrollRectRange.x / 4f)
        {
            OnNextPage();
        }
    }

	/// <summary>
	/// True once the content has settled; each page move clears it, so Update reports STOP only
	/// once.
	/// </summary>
	bool isStop = true;
    void Update()
    {
        if (Content != null)
        {
			if (!isStop) {
				Vector3 pos = Content.localPosition;
				// STOP fires when the content is within 1 unit of its target on either side, and
				// the content is then snapped exactly onto the target.
				if (pos.x - -scrollRectRange.x * _offsetCount < 1.0f) {
					//確定停止
					if ((Content.localPosition.x - -scrollRectRange.x * _offsetCount) > -1.0f) {
						Content.localPosition = new Vector3 (-scrollRectRange.x * _offsetCount, 0, 0);
						DispatchEvent (new ScrollViewPageEvent (ScrollViewPageState.STOP, _currentPage, _scrollItems));
						isStop = true;
					}
				}
			}


			if (isUpdate) {
				// Each frame the content moves a fraction Time.deltaTime * deltaTimeFrequency of
				// the remaining distance; at 60 fps and 10 that is about one sixth.
				Content.localPosition = Vector3.Lerp (
					Content.localPosition, 
					new Vector3 (-scrollRectRange.x * _offsetCount, 0, 0), 
					Time.deltaTime * deltaTimeFrequency);
			}
        }
    }

	public void ToLastPage()
	{
		this.isUpdate = true;
		OnLastPage();
	}

    private void OnLastPage()
    {

		// Both counters drop first. Below 0 without looping they are restored to 0 and nothing
		// moves or dispatches; with looping only _currentPage wraps to the last page, and
		// _offsetCount goes negative.
		_currentPage--;
		_offsetCount--;

        if (_currentPage < 0)
        {
            if (!isLoop)
            {
                _currentPage = 0;
                _offsetCount = 0;
                return;
            }
			_currentPage = pageNum - 1;
        }

        //scrollItem Move
        ScrollItemStruct panel_temp = _scrollItems[2];
        _scrollItems[2] = _scrollItems[1];
        _scrollItems[1] = _scrollItems[0];
        _scrollItems[0] = panel_temp;


        _scrollItems[0].Panel.transform.localPosition =
			new Vector3(_scrollItems[1].Panel.transform.localPosition.x - scrollRectRange.x, scrollPos.y, 0);

        _scrollItems[0].Index = (_currentPage - 1 + pageNum) % pageNum;
        if (!isLoop)
        {
            if (_currentPage == 0)
				_scrollItems[0].Panel.transform.localPosition = new Vector3(_scrollItems[0].Panel.transform.localPosition.x , StageHeight, 0);
        }

        // Moving back from a positive offset shrinks the content by two widths, an offset of 0
        // resets it, and a negative offset grows it.
        if (_offsetCount < 0)
        {
            AddScrollRange();
        }
        else if (_offsetCount == 0)
        {
            SetScrollRange(0);
        }
        else
        {
            SubtractScrollRange();
        }
        UpdateBtnStatus();
        DispatchEvent(new ScrollViewPageEvent(ScrollViewPageState.GoLastPage, _currentPage, _scrollItems));
		isStop = false;
    }

    public void ToNextPage()
    {
		this.isUpdate = true;
		OnNextPage();
    }
    private void OnNextPage()
    {
        // Both counters rise first. Past the last page without looping they stay on the last page
        // and nothing is dispatched; with looping _currentPage wraps to 0 while _offsetCount keeps
        // rising.
        _currentPage++;
        _offsetCount++;
        if (_currentPage >= pageNum)
        {
            if (!isLoop)
            {
                _currentPage = pageNum - 1;
                _offsetCount = pageNum - 1;
                return;
            }
            _currentPage = 0;
        }

        //滑動的物件群搬移
        ScrollItemStruct panel_temp = _scrollItems[0];
        _scrollItems[0] = _scrollItems[1];
        _scrollItems[1] = _scrollItems[2];
        _scrollItems[2] = panel_temp;


        _scrollItems[2].Panel.transform.localPosition =
			new Vector3(_scrollItems[1].Panel.transform.localPosition.x + scrollRectRange.x, scrollPos.y, 0);
        _scrollItems[2].Index = (_currentPage + 1) % pageNum;
        if (!isLoop)
        {
            if (_currentPage == pageNum - 1)
				_scrollItems[2].Panel.transform.localPosition = new Vector3(_scrollItems[2].Panel.transform.localPosition.x , StageHeight, 0);
        }

        // Moving forward grows the content for a positive offset and shrinks it while the offset
        // is still negative after looping back.
        if (_offsetCount < 0)
        {
            SubtractScrollRange();
        }
        else if (_offsetCount == 0)
        {
            SetScrollRange(0);
        }
        else
        {
            AddScrollRange();
        }
        UpdateBtnStatus();
        DispatchEvent(new ScrollViewPageEvent(ScrollViewPageState.GoNextPage, _currentPage, _scrollItems));

		isStop = false;
    }

    public void OnRight()
    {
        ToNextPage();
    }

    public void OnLeft()
    {
        ToLastPage();
    }

    /// <summary>
    /// Both buttons are shown first; without looping, Left is then hidden on the first page and
    /// Right on the last. scrollPoint is told the current page every time.
    /// </summary>
    public void UpdateBtnStatus()
    {
        if (RightBtn != null)
        {
            RightBtn.SetActive(true);
        }
        if (LeftBtn != null)
        {
            LeftBtn.SetActive(true);
        }

        if (_currentPage == 0 && !isLoop)
        {
            if (LeftBtn != null)
            {
                LeftBtn.SetActive(false);
            }
        }
        if (_currentPage == (pageNum-1) && !isLoop)
        {
            if (RightBtn != null)
            {
                RightBtn.SetActive(false);
            }
        }

        if (scrollPoint != null)
        {
            scrollPoint.GoToPage(_currentPage);
        }
    }

    public void AddCallback(System.Action<ScrollViewPageEvent> callback)
    {
        this._callback += callback;
    }

    public void RemoveCallback(System.Action<ScrollViewPageEvent> callback)
    {
        this._callback -= callback;
    }

    private void DispatchEvent(ScrollViewPageEvent data)
    {
        if (this._callback != null)
        {
            this._callback(data);
        }
    }

}
