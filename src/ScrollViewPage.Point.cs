/*
 * Page indicator made of one main marker and one sub marker per page. SetPage shows the first
 * pageNum sub markers and places the main marker on the first one. Scroll events and GoToPage move
 * the main marker onto the sub marker of the given page. Each move is deferred by one frame in
 * DelaySetMainPointPos, and Initialize checks the fields and page count before calling SetPage.
 */
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 顯示當前ScrollView Page的圖示
/// </summary>
public class ScrollViewPagePoint : MonoBehaviour
{
    [Comment("當前頁面的圖式")]
    public GameObject _mainPoint;
    [Comment("其他頁面的圖式(數量記得要和ScrollView的Page數量相等)")]
    public GameObject[] _subPoints;

    public virtual bool Initialize(int pageNum)
    {
        if (_mainPoint == null || _subPoints ==  null)
        {
            DebugEx.LogError("_mainPoint == null || _subPoints == null");
            return false;
        }

        // A page count equal to the number of markers is allowed; only a larger one is rejected.
        if(pageNum > _subPoints.Length)
        {
            DebugEx.LogError("pageNum > _subPoints.Length");
            return false;
        }

        SetPage(pageNum);

        return true;
    }

    public void OnScrollEvent(ScrollViewPageEvent evt)
    {
        switch (evt.State)
        {
            // All three states move the marker the same way, to the page carried by the event.
            case ScrollViewPageState.GoAssignPage:
                StartCoroutine(DelaySetMainPointPos(evt.CurrentPage));
                break;
            case ScrollViewPageState.GoLastPage:
                StartCoroutine(DelaySetMainPointPos(evt.CurrentPage));
                break;
            case ScrollViewPageState.GoNextPage:
                StartCoroutine(DelaySetMainPointPos(evt.CurrentPage));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 設置符合頁數的圖示
    /// </summary>
    /// <param name="pageNum"></param>
    public void SetPage(int pageNum)
    {
        for(int i = 0; i < _subPoints.Length; i++)
        {
            // Example: 5 markers with pageNum 3 shows markers 0 to 2 and hides 3 and 4.
            _subPoints[i].SetActive(i < pageNum);
        }

        // 透過主Point來控制是否要隱藏ScrollViewPage
        _mainPoint.SetActive(pageNum > 0);

        // The main marker is only repositioned when shown, and it starts on page 0.
        if (_mainPoint.activeSelf)
        {
            StartCoroutine(DelaySetMainPointPos(0));
        }
    }

    /// <summary>
    /// 前往指定的頁面
    /// </summary>
    /// <param name="nowNum"></param>
    public void GoToPage(int nowNum)
    {
        StartCoroutine(DelaySetMainPointPos(nowNum));
    }

    /// <summary>
    /// 設置main的位置
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    IEnumerator DelaySetMainPointPos(int pos)
    {
        // The position is read one frame later, after the current frame's layout changes.
        yield return null;
        // The page number is used directly as an index into _subPoints, so it must be zero-based
        // and below _subPoints.Length.
        _mainPoint.transform.localPosition = _subPoints[pos].transform.localPosition;
    }
}
