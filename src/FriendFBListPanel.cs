/*
 * FriendFBListPanel is the Facebook tab of the friend screen. It shows a prompt to link Facebook
 * until the account is linked, and after that an invite area with the Facebook friend list. It
 * keeps the claimed-reward counter in step through the FBRegister and FBGot events. Its buttons
 * open the gift panel, link Facebook, send invites, or log in to Facebook when needed and then
 * reload the friend list.
 */
using Common.Net;
using Common.Settings;
using Common.Data;
using Engine.Facebook;
using Engine.GameDatas;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.Message;
using Engine;
using HeavyDutyInspector;

public class FriendFBListPanel : FriendSubPanel
{
    /// <summary>
    /// 已領取數量、最大數量
    /// </summary>
    [Comment("已領取獎勵 (OO/MAX)",CommentType.Info)]
    public Text UIFriendAward;
    /// <summary>
    /// 尚未綁定內容
    /// </summary>
    [Comment("綁定FB內容",CommentType.Info)]
    public GameObject BindContent;
    /// <summary>
    /// 已綁定內容
    /// </summary>
    [Comment("邀請好友內容",CommentType.Info)]
    public GameObject InviContent;

    /// <summary>
    /// 好友選單
    /// </summary>
    [Comment("好友選單",CommentType.Info)]
    public ScrollRectV2 List;
    /// <summary>
    /// 好友選單Bar
    /// </summary>
    [Comment("好友選單Bar",CommentType.Info)]
    public Scrollbar ListBar;
    /// <summary>
    /// 沒好友提醒
    /// </summary>
    [Comment("沒好友提示",CommentType.Info)]
    public Text UINoFriend;
    /// <summary>
    /// 所有FB好友
    /// </summary>
    List<SingleFriendData> _allFriends = new List<SingleFriendData>();


    #region InitialAndDestroy
    /// <summary>
    /// These subscriptions are removed in OnDestroy, so linking Facebook or claiming rewards
    /// refreshes the tab even while it is hidden.
    /// </summary>
    void Awake()
    {
        //頁面資料處理
        LoginData.Event.AddCallback(UpdateLoginData.FBRegister, UpdateFBRegister);
        FriendData.Event.AddCallback(UpdateFriendType.FBGot, UpdateAwardInfo);
    }
    void OnDestroy()
    {
        //頁面資料處理
        LoginData.Event.RemoveCallback(UpdateLoginData.FBRegister, UpdateFBRegister);
        FriendData.Event.RemoveCallback(UpdateFriendType.FBGot, UpdateAwardInfo);
    }
    #endregion InitialAndDestroy

    #region FriendSubPanel

    #region 事件
    public override IEnumerator Open(object[] param = null)
    {
        UpdateList();
        UpdateAwardInfo();
        // For a linked account, UpdateFBRegister calls UpdateList again, so the list is built
        // twice on open.
        UpdateFBRegister();

        gameObject.SetActive(true);
        yield break;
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
        // The index refers to _allFriends, which has the same count used to set itemCount.
        go.GetComponent<FriendListObj>().SetData(_allFriends[index], false);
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
        _allFriends = GameDatasManager.Get<FriendData>().GetAllFBFriend();
        List.itemCount = _allFriends.Count;

        // With no friends, the list and scrollbar are hidden and the no-friend hint is shown
        // instead.
        if (List.itemCount > 0)
        {
            List.gameObject.SetActive(true);
            ListBar.gameObject.SetActive(true);
            UINoFriend.gameObject.SetActive(false);
            List.ScrollToItem(0);
        }
        else
        {
            List.gameObject.SetActive(false);
            ListBar.gameObject.SetActive(false);
            UINoFriend.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 更新領取狀況
    /// </summary>
    /// <param name="param"></param>
    void UpdateAwardInfo(object[] param = null)
    {
        // The text shows rewards claimed over the cap in fixed setting 10902, for example "4 /
        // 10".
        UIFriendAward.text = GameDatasManager.Get<FriendData>().FBGot + " / " + (int)CSSettingsV3.Fixed[10902].Value;
    }

    /// <summary>
    /// 顯示FB內容
    /// </summary>
    void UpdateFBRegister(object[] param = null)
    {
        // The invite area and the friend list are shown only for a Facebook-linked account;
        // otherwise the link prompt is shown.
        if (GameDatasManager.Get<LoginData>().IsFBRegister)
        {
            BindContent.SetActive(false);
            InviContent.SetActive(true);

            UpdateList();
        }
        else
        {
            BindContent.SetActive(true);
            InviContent.SetActive(false);
        }
    }

    /// <summary>
    /// 更新好友列表
    /// </summary>
    IEnumerator UpdateFBFriend()
    {
        // A login is tried only when not already logged in, and failures show a message.
        if (!FacebookManager.IsLoggedIn)
        {
            var req = new FacebookManager.LoginReq();
            yield return CoroutineV2.Single(FacebookManager.Login(req)).Start();
            switch (req.Result)
            {
                // The default case, which covers success and any other result, shows no message.
                default:
                    break;
                case FacebookManager.LoginStateResult.CancelLogin:
                case FacebookManager.LoginStateResult.FailLogin:
                    MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(4108)));
                    break;
                case FacebookManager.LoginStateResult.CancelOwnInfo:
                case FacebookManager.LoginStateResult.FailOwnInfo:
                    MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(4105)));
                    break;
            }
        }

        // Login is checked again because the attempt above may have failed; only a logged-in
        // session reloads friend data and rebuilds the list.
        if (FacebookManager.IsLoggedIn)
        {
            yield return CoroutineV2.Single(GameDatasManager.Get<FriendData>().UpdateFBFriendData()).Start();
            UpdateList();
        }
    }
    #endregion Func

    #region UIControl

    /// <summary>
    /// 領取好友獎勵-進入頁面
    /// </summary>
    public void OnClick_FBGift()
    {

        // The coroutine that ShowUI returns is not waited on here.
        FriendFBGiftPanel.ShowUI(MainControl.NowCanvas);

    }

    /// <summary>
    /// 領取連結FB-點擊連結FB
    /// </summary>
    public void OnClick_FBBind()
    {
        new RegisterFacebook().Run(true);
    }

    /// <summary>
    /// 領取顯示邀請內容
    /// </summary>
    public void OnClick_FBInvi()
    {
        // The three invite texts are strings 20184 to 20186.
        var invi = new FacebookManager.InviteReq(
            CSSettingsV3.String.Get(20184),
            CSSettingsV3.String.Get(20185),
            CSSettingsV3.String.Get(20186)
            );
        FacebookManager.Run(invi);
    }

    /// <summary>
    /// 按下更新Fb朋友
    /// </summary>
    public void OnClick_UpdateFB()
    {
        CoroutineV2.Single(UpdateFBFriend()).Start();
    }
    #endregion UIControl
}
