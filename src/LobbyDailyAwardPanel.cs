/*
 * Daily sign-in panel with seven day cells: six are cloned from a template and the seventh is
 * assigned separately. Before display, it fills every cell and checks the days already claimed. On
 * show, it claims at once if the countdown is over, then listens for time updates until it is
 * hidden. A claim asks the server, checks and animates the returned day, shows the obtained items
 * and reloads DailyAwardData, all under an input mask.
 */
using HeavyDutyInspector;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Common;
using Common.Data;
using Common.Net;
using Common.Settings;

using EngineU5.NetManagerV2;

using Engine;
using Engine.GameDatas;
using Engine.Resource;
using Engine.Message;

/// <summary>
/// 大廳-每日簽到
/// </summary>
public partial class LobbyDailyAwardPanel : UIPanel
{
    #region Inspector
    [Comment("下一次領取時間", CommentType.Info)]
    public Text UITime;

    [Comment("第1~6天獎勵內容", CommentType.Info)]
    public GameObject AwardContent;

    [Comment("第1~6天獎勵資源", CommentType.Info)]
    public GameObject SourceAwardObj;

    [Comment("第7天獎勵", CommentType.Info)]
    [SerializeField]
    private LobbyDailyAwardObj _day7AwardObj;
    #endregion

    #region Variable

    /// <summary>
    /// 大廳-每日簽到列表
    /// </summary>
    private List<LobbyDailyAwardObj> _dailyAwardObjs;

    #endregion

    #region Private Function

    /// <summary>
    /// (Override from UIPanel)第一次生成物件時
    /// </summary>
    protected override void ImplementAwake()
    {
        base.ImplementAwake();

        _dailyAwardObjs = new List<LobbyDailyAwardObj>();

        // Six clones of SourceAwardObj for days 1 to 6, followed by the day-7 cell, give list
        // indices 0 to 6 for days 1 to 7.
        for (int i = 1; i <= 6; ++i)
        {
            GameObject tempObj = AwardContent.ExAddChild(SourceAwardObj);
            LobbyDailyAwardObj dailyObj = tempObj.GetComponent<LobbyDailyAwardObj>();
            _dailyAwardObjs.Add(dailyObj);
        }

        _dailyAwardObjs.Add(_day7AwardObj);

        if (_dailyAwardObjs.Count != 7)
        {
            throw new System.NotSupportedException("每日登入物件數不等於總天數");
        }

        // The template is destroyed after cloning, so only real cells stay in AwardContent.
        Destroy(SourceAwardObj);
    }

    /// <summary>
    /// (Override from UIPanel)一顯示時先更新資料, 再做顯示
    /// </summary>
    /// <param name="showData"></param>
    /// <returns></returns>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        DailyAwardData user = GameDatasManager.Get<DailyAwardData>();

        for (int i = 0, max = _dailyAwardObjs.Count; i < max; ++i)
        {
            // Cell index i shows day i + 1.
            int day = i + 1;
            _dailyAwardObjs[i].SetData(day);
        }

        UITime.text = user.Time.ExFormatTimeHHMMSS();
        // CurrectDay - 1 is the number of cells to check; for example, CurrectDay 4 checks cells 0
        // to 2, which are days 1 to 3.
        SetAwardState(user.CurrectDay - 1);

        yield break;
    }

    /// <summary>
    /// (Override from UIPanel)顯示面板
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator ImplementShow()
    {
        // The automatic claim runs and finishes before the Time callback is added, so UpdateTime
        // cannot start a second claim during it.
        if (GameDatasManager.Get<DailyAwardData>().Time <= 0)
        {
            yield return CoroutineV2.Single(GetAward()).Start();
        }

        DailyAwardData.Event.AddCallback(UpdateDailyAwardType.Time, UpdateTime);
    }

    /// <summary>
    /// (Override from UIPanel)隱藏時
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator ImplementHide(object[] hideData)
    {
        // Removes the callback added in ImplementShow, so the panel reacts to time only while it
        // is shown.
        DailyAwardData.Event.RemoveCallback(UpdateDailyAwardType.Time, UpdateTime);

        yield break;
    }

    /// <summary>
    // 設定獎勵狀態
    // 因為沒有配ID在Server上，所以用i來判斷
    /// </summary>
    private void SetAwardState(int day)
    {
        for (int i = 0, max = _dailyAwardObjs.Count; i < max; ++i)
        {
            // Cells whose index is below day are checked; a day of 0 or less checks none.
            _dailyAwardObjs[i].SetState(i < day);
        }
    }

    /// <summary>
    /// 更新倒數時間
    /// </summary>
    private void UpdateTime(object[] param = null)
    {
        int time = GameDatasManager.Get<DailyAwardData>().Time;
        UITime.text = time.ExFormatTimeHHMMSS();

        // When the countdown reaches zero while the panel is shown, a claim starts automatically.
        if (time <= 0)
        {
            CoroutineV2.Single(GetAward()).Start();
        }
    }

    /// <summary>
    /// 直接領取獎勵
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetAward()
    {
        MainControl.Instance.ShowMask(MainControl.MaskType.Empty);

        DailyAward_GetRequest request = new DailyAward_GetRequest();

        yield return NetManager.SendAsync(request);
        CasinoResponse result = request.Result;

        if (result.IsValid)
        {
            // The server day "d" is capped at 7, so longer streaks use the day-7 cell. For
            // example, d = 9 becomes 7, which checks cells 0 to 5 and animates cell 6; ShowEffect
            // then leaves cell 6 checked.
            int getDay = (int)result.Data["d"];

            if (getDay > 7)
            {
                getDay = 7;
            }

            SetAwardState(getDay - 1);

            yield return CoroutineV2.Single(_dailyAwardObjs[getDay - 1].ShowEffect()).Start();
            ObtainItemPanel.ShowUI(MainControl.NowCanvas, ResourceManager.GetResoureItemsFromServer(result.Data["get"]));
        }
        else if (result.Status != 11)
        {
            CSMessage.NetError(request.Method, result.Status);
        }

        // 重新抓取更新完標記
        yield return CoroutineV2.Single(DailyAwardData.GetData()).Start();

        MainControl.Instance.HideMask(MainControl.MaskType.Empty);
    }
    #endregion

    #region in UI Button event function

    /// <summary>
    /// 離開
    /// </summary>
    public void OnClick_Cancel()
    {
        Close();
    }

    #endregion

    #region Static Functiuon

    /// <summary>
    /// 顯示
    /// </summary>
    public static Coroutine ShowUI(GameObject parent)
    {
        // Creation and display run as a coroutine, which is returned so callers can yield on it.
        UIRequest_LobbyDailyAwardPanel uiRequest = new UIRequest_LobbyDailyAwardPanel();
        uiRequest.IsRecovery = true;

        return CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, uiRequest)).Start();
    }

    /// <summary>
    /// 顯示(滿足Wait條件)
    /// </summary>
    public static IEnumerator ShowUIRoutines(GameObject parent, bool bShow)
    {
        // Lets a caller yield on the panel conditionally; with bShow false it ends at once without
        // opening anything.
        if (bShow)
        {
            yield return ShowUI(parent);
        }
        else
        {
            yield break;
        }
    }

    #endregion
}
