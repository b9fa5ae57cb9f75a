/*
 * FriendFBGiftPanel lets the player claim rewards for Facebook friends, up to a cap set in the
 * fixed settings. The info texts are set once on awake, and UpdateInfo works out how many rewards
 * can be claimed. It runs when the panel is shown and on each FBGot event. Claiming sends every
 * claimable reward in one request, adds the count to FriendData.FBGot and shows the items
 * received.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Net;
using Common.Settings;
using Common.Data;
using Engine.GameDatas;
using Engine.Resource;
using Engine.Net;
using Engine;
using Engine.Message;

public class UIRequest_FriendFBGiftPanel : UIRequest
{
    /// <summary>
    /// The prefab path this request gives for creating the panel.
    /// </summary>
    public override string Path { get { return "prefabs/UI/FriendPanel/FriendFBGiftPanel"; } }
}

public class FriendFBGiftPanel : UIPanel
{
    /// <summary>
    /// 訊息
    /// </summary>
    [HeavyDutyInspector.Comment("領獎資訊",HeavyDutyInspector.CommentType.Info)]
    public Text UIInfo;
    /// <summary>
    /// 領獎狀況
    /// </summary>
    [HeavyDutyInspector.Comment("目前領獎",HeavyDutyInspector.CommentType.Info)]
    public Text UICurrentGet;
    /// <summary>
    /// 金額
    /// </summary>
    [HeavyDutyInspector.Comment("好友禮金額",HeavyDutyInspector.CommentType.Info)]
    public Text UIGiftNum;
    /// <summary>
    /// 領取鈕
    /// </summary>
    [HeavyDutyInspector.Comment("領取鈕",HeavyDutyInspector.CommentType.Info)]
    public Button BtnGet;
    /// <summary>
    /// 領取鈕文字
    /// </summary>
    [HeavyDutyInspector.Comment("領取鈕文字",HeavyDutyInspector.CommentType.Info)]
    public Text BtnGetText;
    /// <summary>
    /// 可領張數
    /// </summary>
    int _canGet;



    #region InitialAndDestroy
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void ImplementAwake()
    {
        base.ImplementAwake();
        //資料處理
        FriendData.Event.AddCallback(UpdateFriendType.FBGot, UpdateInfo);
        //靜態資料
        UIInfo.text = string.Format(CSSettingsV3.String.Get(20156), ((int)CSSettingsV3.Fixed[10901].Value).ExFormatNumberWithComma(), CSSettingsV3.Fixed[10902].Value);
        // The gift amount comes from fixed setting 10901, and the cap in the info text comes from
        // 10902.
        UIGiftNum.text = ((int)CSSettingsV3.Fixed[10901].Value).ExFormatNumberWithComma();
    }
    /// <summary>
    /// 開啟時
    /// </summary>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        UpdateInfo();
        yield break;
    }
    /// <summary>
    /// 刪除時
    /// </summary>
    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();
        FriendData.Event.RemoveCallback(UpdateFriendType.FBGot, UpdateInfo);
    }
    #endregion InitialAndDestroy

    #region Func
    void UpdateInfo(object[] param = null)
    {
        FriendData friendData = GameDatasManager.Get<FriendData>();
        int fbFriendNum = friendData.GetFBFriendNum();
        int fbGetNum = friendData.FBGot;
        // The rewards left before the cap is reached, floored at zero.
        int totalGetNum = (int)CSSettingsV3.Fixed[10902].Value - friendData.FBGot;
        if (totalGetNum < 0) totalGetNum = 0;

        // The claimable count is the Facebook friend count minus rewards already claimed, floored
        // at zero, and then limited by the remaining cap. For example, 20 friends, 3 claimed and a
        // cap of 10 give min(17, 7) = 7.
        _canGet = fbFriendNum - fbGetNum;
        if (_canGet < 0) _canGet = 0;

        if (totalGetNum < _canGet)
            _canGet = totalGetNum;

        UICurrentGet.text = string.Format(CSSettingsV3.String.Get(20157), fbFriendNum, fbGetNum, _canGet);
        // The button is enabled only when at least one reward can be claimed, and its label
        // switches between strings 20148 and 20183.
        if (_canGet > 0)
        {
            BtnGet.interactable = true;
            BtnGetText.text = CSSettingsV3.String.Get(GameDatasManager.Get<LoginData>().Language, 20148);
        }
        else
        {
            BtnGet.interactable = false;
            BtnGetText.text = CSSettingsV3.String.Get(GameDatasManager.Get<LoginData>().Language, 20183);
        }
    }

    /// <summary>
    /// 領取獎勵
    /// </summary>
    /// <param name="num"></param>
    IEnumerator GetGift(int num)
    {
        var request = new Friend_FBGiftGetRequest(num);
        yield return request.SendAsync();

        var result = request.Result;
        if (result.IsValid)
        {
            // FBGot is raised by the number of rewards just claimed.
            GameDatasManager.Get<FriendData>().FBGot += num;
            
            ObtainItemPanel.ShowUI(MainControl.NowCanvas, ResourceManager.GetResoureItemsFromServer(result.Data), false);
        }
        else
        {
            switch (result.Status)
            {
                // Status 11 means no Facebook friends are left to claim for, and it shows string
                // 20183; other failures show nothing.
                case 11:
                    //無可領取臉書人數
                    MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.String.Get(20183)));
                    break;
                default:
                    break;
            }
        }
    }
    #endregion Func

    #region UIControl
    public void OnClick_Get()
    {
        // The click claims every reward the last UpdateInfo found claimable.
        CoroutineV2.Single(GetGift(_canGet)).Start();
    }

    public void OnClick_Cancel()
    {
        Close();
    }
    #endregion UIControl

    #region External Calls
    public static Coroutine ShowUI(GameObject parent)
    {
        UIRequest ui = new UIRequest_FriendFBGiftPanel();
        // Unlike DealPanel.ShowUI, this starts the coroutine itself and returns the running
        // Coroutine.
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, ui)).Start();
    }
    #endregion External Calls
}
