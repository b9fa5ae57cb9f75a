/*
 * Friend-list tab: shows the friend count against a cap from the fixed settings, fills a scroll
 * list of FriendListObj rows, and lets the user search for a player by numeric id. Open first
 * reloads friend data from the server when FriendData flags it as stale, then rebuilds the list.
 * Later FriendData list events rebuild it again. A successful search opens FriendInfoPanel for the
 * player that was found.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using HeavyDutyInspector;
using Common;
using Common.Data;
using Common.Net;
using Common.Settings;
using Engine.GameDatas;
using Engine.Message;

public class FriendListPanel : FriendSubPanel
{
    [Comment("好友人數 (OO/MAX)", CommentType.Info)]
    public Text UIFriend;
    [Comment("已領取獎勵 (OO/MAX)", CommentType.Info)]
    public Text UIFriendAward;
    [Comment("輸入框", CommentType.Info)]
    public InputField UIInputUID;
    [Comment("好友選單", CommentType.Info)]
    public ScrollRectV2 List;
    [Comment("好友選單Bar", CommentType.Info)]
    public Scrollbar ListBar;
    [Comment("沒好友提示", CommentType.Info)]
    public Text UINoFriend;


    /// <summary>
    /// Snapshot taken by UpdateList; SetBox indexes into it, so it has to match the itemCount given
    /// to the scroll list.
    /// </summary>
    private List<SingleFriendData> _allFriends = new List<SingleFriendData>();

    #region 介面設定

    private void Awake()
    {
        FriendData.Event.AddCallback(UpdateFriendType.List, UpdateList);
    }

    private void OnDestroy()
    {
        FriendData.Event.RemoveCallback(UpdateFriendType.List, UpdateList);
    }

    /// <summary>
    /// The list is rebuilt after the optional server reload, and the object is activated last, so
    /// the tab appears already filled.
    /// </summary>
    public override IEnumerator Open(object[] param = null)
    {
        FriendData friends = GameDatasManager.Get<FriendData>();
        if (friends.IsUpdateFriendData)
        {
            DebugEx.LogWarning("更新好友資料");
            yield return CoroutineV2.Single(FriendData.GetFriendData()).Start(null);
        }

        UIInputUID.text = string.Empty;
        UpdateList();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills row go with the friend at index, passing canAdd true so that clicking the row opens
    /// FriendInfoPanel. index must be below the count set in UpdateList.
    /// </summary>
    public void SetBox(int index, GameObject go)
    {
        FriendListObj script = go.GetComponent<FriendListObj>();
        script.SetData(_allFriends[index], true);
    }


    void UpdateList(object[] param = null)
    {
        FriendData friends = GameDatasManager.Get<FriendData>();
        _allFriends = friends.GetAllFriend();
        // Count over cap, for example 3 friends with a cap of 50 gives "3 / 50".
        UIFriend.text = _allFriends.Count + " / " + (int)CSSettingsV3.Fixed[10101].Value;

        List.itemCount = _allFriends.Count;
        if (List.itemCount > 0)
        {
            List.gameObject.SetActive(true);
            ListBar.gameObject.SetActive(true);
            UINoFriend.gameObject.SetActive(false);
            // Resets the scroll position to the first row each time the list is rebuilt.
            List.ScrollToItem(0, false);
        }
        else
        {
            List.gameObject.SetActive(false);
            ListBar.gameObject.SetActive(false);
            UINoFriend.gameObject.SetActive(true);
        }
    }

    #endregion

    #region 搜尋用

    /// <summary>
    /// Input checks append their messages into errorStr, so several problems are reported in one
    /// popup, and the request is sent only when errorStr is still empty. A failed search with
    /// status 11 replaces errorStr with its message, and any other failure status leaves it empty,
    /// so no popup appears.
    /// </summary>
    IEnumerator OnSendSearch(string str)
    {
        string errorStr = string.Empty;

        // 判斷是否有輸入
        if (str.Equals(string.Empty))
        {
            errorStr += CSSettingsV3.String.Get(20001);
        }
        if (!str.ExIsNum())
        {
            errorStr += CSSettingsV3.String.Get(20002);
        }

        if (errorStr.Equals(string.Empty))
        {
            Friend_SearchRequest request = new Friend_SearchRequest(Convert.ToInt32(str));
            yield return CasinoExtensions.SendAsync(request);
            CasinoResponse result = request.Result;
            if (result.IsValid)
            {
                // The found player is wrapped in a new SingleFriendData built from the reply data;
                // it is not taken from FriendData.
                FriendInfoPanel.ShowUI(MainControl.NowCanvas, new SingleFriendData(result.Data));
            }
            else
            {
                switch (result.Status)
                {
                    case 11:
                        errorStr = CSSettingsV3.String.Get(20003); // 查無此人
                        break;
                }
            }
        }

        // 如果有錯誤訊息, 顯示錯誤訊息
        if (!errorStr.Equals(string.Empty))
        {
            MessageManager.AddMessage(MessageNormalData.CreateYes(errorStr, null, null, null, null));
        }
    }

    // 搜尋按鈕
    public void OnClick_Search()
    {
        CoroutineV2.Single(OnSendSearch(UIInputUID.text)).Start(null);
    }
    #endregion

    // 領紅利按鈕(好友資料裡面的)
    public void OnClick_FBGift()
    {
    }
}
