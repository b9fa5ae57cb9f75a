/*
 * Shows one indicator dot per page plus a separate selected dot that is moved onto the current
 * page's dot. Setting pageCount rebuilds the dots in play mode, and setting currentPage flags a
 * move that LateUpdate applies once by copying the matching child's local position.
 */
using UnityEngine;

public class ScrollPointV2 : MonoBehaviour {

    public GameObject normalPoint;
    public GameObject selectedPoint;

    private bool _resetSelectedPointPos;

    //=========================================================================================
    // Property:
    private int _pageCount;
    public int pageCount
    {
        get { return _pageCount; }
        set
        {
            // Negative counts are stored as 0; the dots are rebuilt only in play mode.
            _pageCount = Mathf.Max(0, value);

            if (!Application.isPlaying)
            {
                return;
            }

            //Clear
            for (int i = 0, count = transform.childCount; i < count; i++)
            {
                var child = transform.GetChild(i).gameObject;
                if (child != normalPoint && child != selectedPoint)
                    Destroy(child);
            }
            normalPoint.SetActive(false);
            selectedPoint.SetActive(false);

            if (value > 0)
            {
                // 一般的點
                normalPoint.SetActive(true);
                // The template plus value - 1 clones give value normal dots, all under the
                // template's parent.
                for (int i = 0, count = value - 1; i < count; i++)
                {
                    var point = Instantiate(normalPoint);
                    point.transform.SetParent(normalPoint.transform.parent);
                    point.transform.localScale = Vector3.one;
                }
                // 選擇的點
                selectedPoint.SetActive(true);
                // Keeps the selected dot after all cloned dots in sibling order.
                selectedPoint.transform.SetAsLastSibling();

                // 重排一般點和選擇點的位置
                _resetSelectedPointPos = true;
            }
        }
    }
    private int _currentPage;
    public int currentPage
    {
        get { return _currentPage; }
        set
        {
            _resetSelectedPointPos = true;
            // Only the upper bound is clamped, and a value equal to pageCount is allowed.
            _currentPage = (value <= _pageCount) ? value : _pageCount;
        }
    }

    //=========================================================================================
    // Function:
    private void LateUpdate()
    {
        if (!Application.isPlaying || _pageCount == 0 || !_resetSelectedPointPos)
        {
            return;
        }
        _resetSelectedPointPos = false;
        // The selected dot takes the local position of the child at index currentPage.
        selectedPoint.transform.localPosition = transform.GetChild(_currentPage).localPosition;
    }   
}
