/*
 * Shows the daily mission list, its countdown and the reward claim flow, using server data stored
 * in MissionData. Each show hides every page and fetches daily mission data; on success
 * UpdateMissionPage picks either the scrolling mission list or the all-done page. Claiming sends a
 * reward request, fills RewardItems and opens the reward page, whose button plays fly effects,
 * adds the items and fetches the data again. Update counts the remaining seconds down once per
 * accumulated second of frame time and refetches when the countdown runs out.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Audio;
using Common.Data;
using Common.Net;
using Common.Settings;
using Engine.GameDatas;
using EngineU5;
using UnityEngine;
using UnityEngine.UI;

public class DailyMissionPanel : UIPanel {
    [HeavyDutyInspector.Comment("上方倒數時間", HeavyDutyInspector.CommentType.Info)]
    public GameObject TopTimeObj;
    [HeavyDutyInspector.Comment("倒數時間", HeavyDutyInspector.CommentType.Info)]
    public Text UITime;
    [HeavyDutyInspector.Comment("基礎任務資訊", HeavyDutyInspector.CommentType.Info)]
    public GameObject baseMissionObj;
    [HeavyDutyInspector.Comment("任務資訊拖曳頁", HeavyDutyInspector.CommentType.Info)]
    public GameObject MissionParentPage;
    [HeavyDutyInspector.Comment("全部完成頁", HeavyDutyInspector.CommentType.Info)]
    public GameObject AllDonePage;
    [HeavyDutyInspector.Comment("獎勵頁", HeavyDutyInspector.CommentType.Info)]
    public GameObject ReceivePanel;
    [HeavyDutyInspector.Comment("獎勵頁時間倒數", HeavyDutyInspector.CommentType.Info)]
    public Text ReceivePanelTimeText;
    [HeavyDutyInspector.Comment("週任務", HeavyDutyInspector.CommentType.Info)]
    public GameObject WeekMissonObj;

    /// <summary>
    /// Parallel slot arrays: the same index in objects, texts and images is one reward slot, and
    /// SetRewardPage uses indices 0 to 2.
    /// </summary>
    public GameObject[] RewardItemObjs;
    public Text[] RewardItemTexts;
    public Image[] RewardItemImgs;
    /// <summary>
    /// Rewards from the last successful claim; SetRewardPage displays them and GetRewardAni adds
    /// them to the player's resources.
    /// </summary>
    IResourceItem[] RewardItems;
    public GameObject RewardButton;

    List<DailyMissionObj> missionList = new List<DailyMissionObj>();
    /// <summary>
    /// Seconds left in the daily period, loaded in UpdateMissionPage and decremented by Update.
    /// </summary>
    int nowDailyTime = 0;
    /// <summary>
    /// Frame time accumulated since the last one-second tick.
    /// </summary>
    float secondCount = 0;

    public ScrollRectV2 scrollRect;

    protected override void ImplementInitial(object[] initData) {
    }

    protected override IEnumerator ImplementHide(object[] hideData) {
        return base.ImplementHide(hideData);
    }

    protected override void ImplementDestroy() {
        base.ImplementDestroy();
    }

    protected override IEnumerator ImplementReadyShow(object[] showData) {
        // Every page starts hidden so nothing from a previous show appears before the fetch
        // completes and UpdateMissionPage chooses what to show.
        MissionParentPage.SetActive(false);
        AllDonePage.SetActive(false);
        TopTimeObj.SetActive(false);
        ReceivePanel.SetActive(false);
        WeekMissonObj.SetActive(false);
        CoroutineV2.Single(GetNewDaiiyMissionData()).Start();
        yield return null;
    }

    //設定獎勵
    public void SetRewardPage() {
        CSAudio.Play(803);
        // Re-arms the claim button guard set in GetRewardAniButton.
        isClickGetReward = false;
        ReceivePanel.SetActive(true);
        for (int i = 0; i < 3; i++) {
            RewardItemObjs[i].SetActive(false);
        }

        // Two rewards go into the outer slots 0 and 2, leaving the middle one hidden; any other
        // count fills slots from 0 in order, so three rewards use 0, 1 and 2. NumStr is parsed as
        // a double before it is formatted with thousands separators.
        if (RewardItems.Length == 1) {
            RewardItemObjs[0].SetActive(true);
            RewardItemTexts[0].text = double.Parse(RewardItems[0].NumStr).ExFormatNumberWithComma();
            MainControl.Instance.MainSourceManager.ResourceItemIcon.Set(RewardItemImgs[0], RewardItems[0].ResourceType);

        } else if (RewardItems.Length == 2) {
            RewardItemObjs[0].SetActive(true);
            RewardItemTexts[0].text = double.Parse(RewardItems[0].NumStr).ExFormatNumberWithComma();
            MainControl.Instance.MainSourceManager.ResourceItemIcon.Set(RewardItemImgs[0], RewardItems[0].ResourceType);
            RewardItemObjs[2].SetActive(true);
            RewardItemTexts[2].text = double.Parse(RewardItems[1].NumStr).ExFormatNumberWithComma();
            MainControl.Instance.MainSourceManager.ResourceItemIcon.Set(RewardItemImgs[2], RewardItems[1].ResourceType);

        } else {
            for (int i = 0; i < RewardItems.Length; i++) {
                RewardItemObjs[i].SetActive(true);
                RewardItemTexts[i].text = double.Parse(RewardItems[i].NumStr).ExFormatNumberWithComma();
                MainControl.Instance.MainSourceManager.ResourceItemIcon.Set(RewardItemImgs[i], RewardItems[i].ResourceType);
            }
        }
    }

    /// <summary>
    /// Set on the first click so further clicks start no second animation until SetRewardPage
    /// resets it.
    /// </summary>
    bool isClickGetReward = false;
    //進入獎勵動畫
    public void GetRewardAniButton() {
        if (!isClickGetReward) {
            isClickGetReward = true;
            CoroutineV2.Single(GetRewardAni()).Start();
        }
    }

    //領取獎勵的動畫與動作
    public IEnumerator GetRewardAni() {
        List<IEnumerator> routines = new List<IEnumerator>();

        // Delay before every reward after the first. Each delayed reward is its own serial
        // wait-then-fly routine run in parallel with the rest, so with three rewards the first
        // flies at once and the second and third both start after 0.85 seconds.
        float sec = 0.85f;

        if (RewardItems != null) {
            foreach (IResourceItem rItem in RewardItems) {
                if (routines.Count > 0) {
                    routines.Add(CoroutineV2.Serial(
                        new IEnumerator[] {
                            CoroutineV2.WaitTime(sec),
                            EffectItemFly.Show(RewardButton, rItem.ResourceType, null, transform.position)
                    })
                );
                } else {
                    routines.Add(EffectItemFly.Show(RewardButton, rItem.ResourceType, null, transform.position));
                }
            }
        }

        // The items are added, the page closed and the data refetched only after every fly effect
        // has finished.
        yield return CoroutineV2.Parallel(routines).Start(this.gameObject);
        Engine.Resource.ResourceManager.AddResourceItems(RewardItems);
        ReceivePanel.SetActive(false);
        CoroutineV2.Single(GetNewDaiiyMissionData()).Start();
    }

    //更新任務頁
    public void UpdateMissionPage() {
        // Clearing the count first empties the scroll list before it is either left empty or
        // refilled with the new count.
        scrollRect.itemCount = 0;
        ReceivePanel.SetActive(false);
        WeekMissonObj.SetActive(false);
        nowDailyTime = GameDatasManager.Get<MissionData>().DailyRemainTime;
        // A current mission id of -1 means no daily mission remains, so the all-done page shows
        // the countdown in its own text instead of the top timer.
        if (GameDatasManager.Get<MissionData>().NowDailyMissionId == -1) {
            MissionParentPage.SetActive(false);
            AllDonePage.SetActive(true);
            TopTimeObj.SetActive(false);
            ReceivePanelTimeText.text = nowDailyTime.ExFormatTimeHHMMSS();
        }
        else {
            scrollRect.itemCount = GameDatasManager.Get<MissionData>().DailyMissions.Count;
            MissionParentPage.SetActive(true);
            TopTimeObj.SetActive(true);
            AllDonePage.SetActive(false);
            UITime.text = nowDailyTime.ExFormatTimeHHMMSS();
        }
    }

    public IEnumerator GetNewDaiiyMissionData() {
        var request = new Mission_DailyInfoRequest();
        yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var response = request.Result;
        // Only a valid response replaces the stored daily data; a failed one leaves the page as it
        // was and shows a network error.
        if (response.IsValid == true) {
            GameDatasManager.Get<MissionData>().SetDailyMissionData(response.Data);
            UpdateMissionPage();
        }
        else {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    /// <summary>
    /// Fills one scroll row. An index at or past the mission count is reduced by the count once, so
    /// with 5 missions index 7 shows mission 2, and the reduced index is what the row receives.
    /// </summary>
    public void SetMissionChange(int index, GameObject obj) {
        if (index >= GameDatasManager.Get<MissionData>().DailyMissions.Count) {
            index = index - GameDatasManager.Get<MissionData>().DailyMissions.Count;
        }
        DailyMissionObj dailyMissionObj = obj.GetComponent<DailyMissionObj>();
        dailyMissionObj.SetMissionData(GameDatasManager.Get<MissionData>().DailyMissions[index], index);
    }

    public IEnumerator GetDailyReward() {
        // The claim is for the mission whose list position equals NowDailyMissionId.
        var request = new Mission_DailyGetRewardRequest(GameDatasManager.Get<MissionData>().DailyMissions[GameDatasManager.Get<MissionData>().NowDailyMissionId].Id); 
        yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var response = request.Result;

        if (response.IsValid == true) {

            // Field "s" is the claim state; only state 3 reads reward items from "g", and any
            // other state is reported as a network error even though the response was valid.
            int nowState = (int)response.Data["s"];
            if (nowState == 3) { //領取獎勵
                RewardItems = Engine.Resource.ResourceManager.GetResoureItemsFromServer(response.Data["g"]);
                SetRewardPage();
            } else {
                CSMessage.NetError(request.Method, response.Status, string.Empty);
            }

        }
        else {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    public void OnClick_Cancel() {
        Close();
    }

    public void OnClick_GetReward() {
        CoroutineV2.Single(GetDailyReward()).Start();

    }

    /// <summary>
    /// Creates the panel under parent and returns the coroutine running the create-and-show step.
    /// </summary>
    public static Coroutine ShowUI(GameObject parent) {
        UIRequest_DailyMissionPanel request = new UIRequest_DailyMissionPanel();
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }

    public void Update() {
        // Ticks once accumulated frame time reaches a second, dropping the leftover fraction.
        // Example: 3725 becomes 3724, formatted as 01 hours, 02 minutes and 04 seconds.
        if (secondCount >= 1) {
            nowDailyTime--;
            secondCount = 0;
            if (nowDailyTime > 0) {
                int second = nowDailyTime % 60;
                int minute = (nowDailyTime / 60) % 60;
                int hour = (nowDailyTime / 3600);
                // The same -1 test as UpdateMissionPage picks which visible text receives the
                // formatted time.
                if (GameDatasManager.Get<MissionData>().NowDailyMissionId == -1) {
                    ReceivePanelTimeText.text = string.Format(CSSettingsV3.String.Get(55009), string.Format("{0:D2}", hour), string.Format("{0:D2}", minute), string.Format("{0:D2}", second));
                } else {
                    UITime.text = string.Format(CSSettingsV3.String.Get(55004), string.Format("{0:D2}", hour), string.Format("{0:D2}", minute), string.Format("{0:D2}", second));
                }
            } else {
                // At zero the period has ended, so fresh data is requested; success reloads
                // nowDailyTime through UpdateMissionPage.
                CoroutineV2.Single(GetNewDaiiyMissionData()).Start();
            }
        } else {
            secondCount += Time.deltaTime;
        }
    }

}
