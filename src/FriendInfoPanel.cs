/*
 * Shows one player's profile (id, nickname, level, online state) in a popup and lets the local
 * user send or withdraw a friend request for that player. ShowUI builds a
 * UIRequest_FriendInfoPanel whose single show-data entry is the SingleFriendData, and
 * ImplementReadyShow reads it back into _data before filling the labels and choosing which button
 * to show. While the panel exists it listens for FriendData online events and refreshes the label
 * for the matching player. The add and remove buttons start a network coroutine and close the
 * panel, and each coroutine closes the panel again once its reply has been handled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using HeavyDutyInspector;
using Common;
using Common.Data;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5.NetManagerV2;
using Engine.GameDatas;
using Engine.Facebook;
using Engine.Message;

public class FriendInfoPanel : UIPanel
{
    [Comment("UserID(Aid)", CommentType.Info)]
    public Text UIUserID;
    [Comment("暱稱", CommentType.Info)]
    public Text UINickname;
    [Comment("等級", CommentType.Info)]
    public Text UILevel;
    [Comment("好友", CommentType.Info)]
    public Text UIOnline;
    [Comment("新增鈕", CommentType.Info)]
    public Button BtnAdd;
    [Comment("移除鈕", CommentType.Info)]
    public Button BtnRemove;

    /// <summary>
    /// Player being displayed; set on each show, and null until the first show, which
    /// UpdateOnlineState checks for.
    /// </summary>
    private SingleFriendData _data;

    protected override void ImplementAwake()
    {
        base.ImplementAwake();
        // Must stay paired with the RemoveCallback in ImplementDestroy, or the event keeps calling
        // into a destroyed panel.
        FriendData.Event.AddCallback(UpdateFriendType.Online, UpdateOnlineState);
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // showData[0] is the SingleFriendData placed there by UIRequest_FriendInfoPanel; any other
        // type here throws an InvalidCastException.
        _data = (SingleFriendData)showData[0];

        UIUserID.text = _data.Aid.ToString();
        UINickname.text = _data.NickName;
        UILevel.text = _data.Level.ToString();
        SetOnlineState(_data.IsOnline);
        UpdateBtnState();
        yield break;
    }

    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();
        FriendData.Event.RemoveCallback(UpdateFriendType.Online, UpdateOnlineState);
    }

    void SetOnlineState(bool isOnline)
    {
        UIOnline.text = isOnline ? "YES" : "NO";
    }

    /// <summary>
    /// Picks the visible button from three checks in order: the player is the local user, then
    /// whether they are already a friend, then whether they are a Facebook friend. For example, a
    /// non-friend shows only Add, a friend who is not a Facebook friend shows only Remove, and the
    /// local user or a Facebook friend shows neither.
    /// </summary>
    void UpdateBtnState()
    {
        UserData myUserData = GameDatasManager.Get<UserData>();
        if (_data.Aid == myUserData.Aid) //  是自己
        {
            BtnAdd.gameObject.SetActive(false);
            BtnRemove.gameObject.SetActive(false);
        }
        else
        {
            FriendData friends = GameDatasManager.Get<FriendData>();
            if (!friends.IsFriend(_data.Aid))
            {
                BtnAdd.gameObject.SetActive(true);
                BtnRemove.gameObject.SetActive(false);
            }
            else
            {
                if (!_data.IsFBFriend)
                {
                    BtnAdd.gameObject.SetActive(false);
                    BtnRemove.gameObject.SetActive(true);
                }
                else
                {
                    BtnAdd.gameObject.SetActive(false);
                    BtnRemove.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// param[0] is the player id whose state changed. The label re-reads _data.IsOnline instead of
    /// taking a value from param, so it shows whatever that object holds when the event fires.
    /// </summary>
    void UpdateOnlineState(object[] param)
    {
        if (_data != null)
        {
            int aid = (int)param[0];
            if (aid == _data.Aid)
            {
                SetOnlineState(_data.IsOnline);
            }
        }
    }

    /// <summary>
    /// On success nothing is shown locally. On failure, statuses 11 to 16 each map to a text id in
    /// the settings string table, and any other status leaves message empty so that no popup
    /// appears.
    /// </summary>
    IEnumerator AddFriend()
    {
        Friend_AddRequest request = new Friend_AddRequest(_data.Aid);
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        if (result.IsValid == true)
        {
        }
        else
        {
            string message = string.Empty;

            switch (result.Status)
            {
                case 11:
                    message = CSSettingsV3.String.Get(20007); //可以新增的好友數量已達10000
                    break;
                case 12:
                    message = CSSettingsV3.String.Get(20008); // 已經是好友了
                    break;
                case 13:
                    message = CSSettingsV3.String.Get(20009); //此玩家已封鎖你為好友
                    break;
                case 14:
                    message = CSSettingsV3.String.Get(20010); //對方目前的好友數量以達顯示上上限，無法交友
                    break;
                case 15:
                    message = CSSettingsV3.String.Get(20011); // 你已經封鎖此玩家了，無法對他發送交友邀請
                    break;
                case 16:
                    message = CSSettingsV3.String.Get(20012); // 你已達好友交情上限7筆，無法對他發送交友邀請
                    break;
            }

            if (!message.Equals(string.Empty))
            {
                MessageManager.AddMessage(MessageNormalData.CreateYes(message, null, null, null, null));
            }
        }

        // Runs after both outcomes, including after a failure popup has been queued.
        Close(null);
    }

    /// <summary>
    /// On success the player is also dropped from the local FriendData. On failure only status 11
    /// has a message, so other failure statuses close silently.
    /// </summary>
    IEnumerator RemoveFriend()
    {
        Friend_RemoveRequest request = new Friend_RemoveRequest(_data.Aid);
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            FriendData friends = GameDatasManager.Get<FriendData>();
            friends.RemoveFriendData(_data.Aid);
        }
        else
        {
            string message = string.Empty;
            switch (result.Status)
            {
                case 11:
                    message = CSSettingsV3.String.Get(20013); // 參數錯誤  
                    break;
                default:
                    break;
            }

            if (!message.Equals(string.Empty))
            {
                MessageManager.AddMessage(MessageNormalData.CreateYes(message, null, null, null, null));
            }
        }

        Close(null);
    }

    #region 按鈕事件

    /// <summary>
    /// The request coroutine is started first and keeps running after this Close; its own Close
    /// call follows once the reply arrives.
    /// </summary>
    public void OnClick_Add()
    {
        CoroutineV2.Single(AddFriend()).Start(null);
        Close(null);
    }

    public void OnClick_Remove()
    {
        CoroutineV2.Single(RemoveFriend()).Start(null);
        Close(null);
    }

    public void OnClick_Cancel()
    {
        Close(null);
    }

    #endregion

    /// <summary>
    /// IsRecovery is set on the request before UIManager creates and shows the prefab. The returned
    /// Coroutine lets callers wait for the show to finish.
    /// </summary>
    public static Coroutine ShowUI(GameObject parent, SingleFriendData data)
    {
        var request = new UIRequest_FriendInfoPanel(data);
        request.IsRecovery = true;
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request, null)).Start(null);
    }
}
