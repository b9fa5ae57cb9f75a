/*
 * Announcement tile that lets the player watch a rewarded video ad for a reward, and locks while a
 * cooldown kept in LoginData runs. Awake subscribes UpdateTimer and UpdateBtn to
 * LoginData.AdEvent, so each time or done update refreshes the countdown text and whether the
 * button can be used; OnDestroy removes the same callbacks. A click runs ProgressCheck, which
 * shows a message if no ad is ready, or a yes/no prompt whose yes answer runs Play. A finished
 * video leads to GetReward, which claims the reward from the server, refreshes the cooldown
 * through CheckStatus and shows the obtained items.
 */
using Common.Audio;
using Common.Data;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Engine.Ad;
using Engine.Ad.Core;
using Engine.GameDatas;
using Engine.Message;
using Engine.Resource;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AnnouncementWatchAdObj : BaseAnnouncementObj
{
    [UnityEngine.SerializeField]
    [Comment("AD按鈕", CommentType.Info)]
    public Button BtnAd;

    public GameObject NormalStatus;

    public GameObject LockStatus;

    public Text UITimer;

    #region Unity Function
    /// <summary>
    /// base.Initial resets State to Empty, so the following SetState(Idle) is a real change and
    /// plays the Idle animation. The timer and the button are then filled from the current
    /// LoginData.
    /// </summary>
    public override void Initial()
    {
        base.Initial();
        
        this.SetState(StateType.Idle);
        this.UpdateTimer();
        this.UpdateBtn();
    }

    /// <summary>
    /// Subscriptions are made once per object lifetime rather than per Initial: a Time update
    /// refreshes both the text and the button, while a Done update refreshes only the button.
    /// </summary>
    private void Awake()
    {
        var tmpEvent = LoginData.AdEvent;
        tmpEvent.AddCallback(UpdateAdType.Time, UpdateTimer);
        tmpEvent.AddCallback(UpdateAdType.Time, UpdateBtn);
        tmpEvent.AddCallback(UpdateAdType.Done, UpdateBtn);
    }

    /// <summary>
    /// Removes exactly the three callbacks added in Awake, pairing each registration with its
    /// removal.
    /// </summary>
    private void OnDestroy()
    {
        var tmpEvent = LoginData.AdEvent;
        tmpEvent.RemoveCallback(UpdateAdType.Time, UpdateTimer);
        tmpEvent.RemoveCallback(UpdateAdType.Time, UpdateBtn);
        tmpEvent.RemoveCallback(UpdateAdType.Done, UpdateBtn);
    }
    #endregion

    #region Private - Update
    /// <summary>
    /// 更新時間
    /// </summary>
    private void UpdateTimer(object[] param = null)
    {
        // param is ignored; its default value lets Initial call this directly while it still fits
        // the event callback signature.
        this.UITimer.text = GameDatasManager.Get<LoginData>().AdTime.ExFormatTimeHHMMSS();
    }

    /// <summary>
    /// 更新按紐
    /// </summary>
    private void UpdateBtn(object[] param = null)
    {
        // The ad is usable only when the remaining cooldown is zero or less. For example, AdTime
        // 30 disables the button, hides NormalStatus and shows LockStatus.
        var flag = GameDatasManager.Get<LoginData>().AdTime <= 0;

        this.BtnAd.interactable = flag;
        this.NormalStatus.SetActive(flag);
        this.LockStatus.SetActive(!flag);
    }
    #endregion

    #region CheckStatus - 檢查狀態 is Coroutine
    /// <summary>
    /// Static coroutine that syncs the ad cooldown in LoginData with the server. A valid state
    /// response clears the cooldown to 0, status 12 sets it to response.Data.IntValue, and any
    /// other status leaves it unchanged.
    /// </summary>
    public static IEnumerator CheckStatus(bool bShow = true)
    {
        var request = new Ad_StateRequest();
        yield return NetManager.SendAsync(request);
        var response = request.Result;
        if (response.IsValid)
        {
            GameDatasManager.Get<LoginData>().SetAdTime(0);
            yield break;
        }

        switch (response.Status)
        {
            case 12:
                GameDatasManager.Get<LoginData>().SetAdTime(response.Data.IntValue);
                break;
        }
    }
    #endregion

    #region ProgressCheck - 流程檢查 is Coroutine
    /// <summary>
    /// With no rewarded video loaded, it shows the text-table message 1802 and stops. Otherwise it
    /// opens a yes/no watch-ad prompt that uses the Money resource name and string 23006 in the
    /// player's language, with OptionalClick as the yes handler.
    /// </summary>
    public IEnumerator ProgressCheck()
    {
        if (!HasRewardVideoAd())
        {
            MessageManager.AddMessage(MessageNormalData.CreateYes(1802.Get<string>(), null, null, null, null));
            yield break;
        }

        var language = GameDatasManager.Get<LoginData>().Language;
        MessageManager.AddMessage(MessageWatchTheAdData.CreateYesNo(CSSettingsV3.Basic.StringBasic.Get((int)ResourceItemType.Money), OptionalClick, null, CSSettingsV3.String.Get(language, 23006), null, null));
    }

    /// <summary>
    /// Yes handler of the prompt; it starts Play as a coroutine of its own.
    /// </summary>
    private void OptionalClick(object[] param)
    {
        CoroutineV2.Single(this.Play()).Start(null);
    }

    /// <summary>
    /// 有廣告片段
    /// </summary>
    /// <returns></returns>
    private bool HasRewardVideoAd()
    {
        return AdManager.HasRewardVideoAd;
    }
    #endregion

    #region Play - 播放廣告 is Coroutine
    /// <summary>
    /// Music is paused while the ad plays and resumed afterwards whatever the outcome. Only a
    /// successful view passes the ad's reward type and amount on to GetReward.
    /// </summary>
    private IEnumerator Play()
    {
        CSAudio.PauseMusic(true);
        var player = AdManager.PlayRewardVideoAd();
        yield return player;
        CSAudio.PauseMusic(false);

        if (player.Success)
        {
            DebugEx.LogWarning("獎勵影片結束: 完成");
            CoroutineV2.Single(this.GetReward(player.RewardType, player.RewardAmount)).Start(null);
        }
        else
        {
            DebugEx.LogWarning("獎勵影片結束: 未完成");
        }
    }
    #endregion

    #region GetReward - 領取獎勵 is Coroutine
    /// <summary>
    /// After a valid claim it first waits for CheckStatus, so AdTime is current before the result
    /// panel is chosen. If the cooldown is over (AdTime &lt;= 0), the panel uses the BOTH style
    /// with a second button labelled by text 1806 that calls OnClick to start another ad round.
    /// Otherwise it uses the DEFAULT style, an empty label and no callback. Status 11 shows a
    /// message and every other failure goes to CSMessage.NetError.
    /// </summary>
    private IEnumerator GetReward(string type, double amount)
    {
        Ad_GetRequest request = new Ad_GetRequest(type, amount);
        yield return NetManager.SendAsync(request);
        CasinoResponse response = request.Result;
        if (response.IsValid)
        {
            yield return CoroutineV2.StartCoroutine(CheckStatus(true));
            string btnMesg = "";
            int adTime = GameDatasManager.Get<LoginData>().AdTime;
            if (adTime <= 0)
			{
                btnMesg = 1806.Get<string>();
			}
            IResourceItem[] resourceItemsFromServer = ResourceManager.GetResoureItemsFromServer(response.Data);
            ObtainItemPanel.ShowUI(MainControl.NowCanvas, resourceItemsFromServer, false, (adTime <= 0) ? ObtainUIStyle.BOTH : ObtainUIStyle.DEFAULT, btnMesg, (adTime <= 0) ? new System.Action(OnClick) : null);
            yield break;
        }
        else
        {
            switch (response.Status)
            {
                case 11:
                    MessageManager.AddMessage(MessageNormalData.CreateYes(1805.Get<string>(), null, null, null, null));
                    yield break;
                default:
                    CSMessage.NetError(request.Method, response.Status, string.Empty);
                    yield break;
            }
        }
    }
    #endregion

    #region Events
    /// <summary>
    /// Button click handler; wraps ProgressCheck in a single coroutine.
    /// </summary>
    public void OnClick()
    {
        CoroutineV2.Single(ProgressCheck()).Start(null);
    }
    #endregion
}
