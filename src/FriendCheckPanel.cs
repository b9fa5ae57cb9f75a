/*
 * FriendCheckPanel lists pending friend requests inside the friend screen. Opening the panel first
 * reloads the pending data from the server when FriendData flags it as stale, then rebuilds the
 * list. The list is also rebuilt whenever FriendData raises its CheckList event. SetBox fills each
 * row from the cached _allFriendChecks list that UpdateList sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Net;
using Common.Settings;
using Common.Data;
using Engine.GameDatas;
using Engine.Net;
using Engine;
using HeavyDutyInspector;

public class FriendCheckPanel : FriendSubPanel
{
    /// <summary>
    /// 好友確認列表人數
    /// </summary>
    [Comment("好友確認人數 (OO/MAX)", CommentType.Info)]
    public Text UIFriendCheck;

    /// <summary>
    /// 好友選單
    /// </summary>
    [Comment("好友選單", CommentType.Info)]
    public ScrollRectV2 List;
    /// <summary>
    /// 好友選單Bar
    /// </summary>
    [Comment("好友選單Bar", CommentType.Info)]
    public Scrollbar ListBar;
    /// <summary>
    /// 暫存所有好友確認資料
    /// </summary>
    List<SingleFriendData> _allFriendChecks = new List<SingleFriendData>();


    #region InitialAndDestroy
    /// <summary>
    /// Subscribing in Awake lets the list refresh on CheckList events even while the panel is
    /// inactive; the subscription is removed in OnDestroy.
    /// </summary>
    void Awake()
    {
        //頁面資料處理
        FriendData.Event.AddCallback(UpdateFriendType.CheckList, UpdateList);
    }
    void OnDestroy()
    {
        FriendData.Event.RemoveCallback(UpdateFriendType.CheckList, UpdateList);
    }
    #endregion InitialAndDestroy
    #region FriendSubPanel

    #region 事件
    public override IEnumerator Open(object[] param = null)
    {
        // A server fetch happens only when IsUpdateFriendCheckData is set; otherwise the list is
        // built from the data already held.
        if (GameDatasManager.Get<FriendData>().IsUpdateFriendCheckData)
        {
            DebugEx.LogWarning("更新好友確認資料");
            yield return CoroutineV2.Single(FriendData.GetFriendCheckData()).Start();
        }
        UpdateList();

        // The panel is activated only after the list has been rebuilt.
        gameObject.SetActive(true);
    }
    #endregion 事件

    #region SetListBox
    /// <summary>
    /// 建立列表
    /// </summary>
    /// <param name="index"></param>
    /// <param name="go"></param>
    public void SetBox(int index, GameObject go)
    {
        // The index refers to _allFriendChecks, and it stays in range because itemCount is set
        // from that same list's Count.
        go.GetComponent<FriendListObj>().SetData(_allFriendChecks[index], false);
    }
    #endregion SetListBox
    #endregion FriendSubPanel

    #region Func
    /// <summary>
    /// 更新列表
    /// </summary>
    /// <param name="param"></param>
    void UpdateList(object[] param = null)
    {
        _allFriendChecks = GameDatasManager.Get<FriendData>().GetAllFriendCheck();
        // The label shows the pending count over the cap in fixed setting 10104, for example "3 /
        // 50".
        UIFriendCheck.text = _allFriendChecks.Count + " / " + (int)CSSettingsV3.Fixed[10104].Value;

        List.itemCount = _allFriendChecks.Count;

        if (List.itemCount > 0)
        {
            List.gameObject.SetActive(true);
            ListBar.gameObject.SetActive(true);
            // Each rebuild scrolls back to the first entry; an empty list hides both the list and
            // its scrollbar.
            List.ScrollToItem(0);
        }
        else
        {
            List.gameObject.SetActive(false);
            ListBar.gameObject.SetActive(false);
        }
    }
    #endregion Func
}
