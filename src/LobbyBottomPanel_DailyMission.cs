/*
 * Lobby bottom-bar widget for daily missions. It fetches the remaining time and the remaining
 * count from the server, then counts the time down locally once per second. It refetches on Awake,
 * whenever MissionData raises ProgressUpdate, and when the local countdown reaches zero. Update
 * and GetDaiiyData share dailyMissionTimeCount and secondCount.
 */
using Common.Data;
using Common.Net;
using Common.Settings;
using Engine.GameDatas;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbyBottomPanel_DailyMission : MonoBehaviour
{
    #region Unity Func

    private void Awake()
    {
        MissionData.Event.AddCallback(UpdateMissionType.ProgressUpdate, UpdateDailyMission);
        // The first fetch starts right away; until it returns, dailyMissionTimeCount is 0.
        CoroutineV2.Single(GetDaiiyData()).Start(null);
    }

    private void OnDestroy()
    {
        MissionData.Event.RemoveCallback(UpdateMissionType.ProgressUpdate, UpdateDailyMission);
    }

    private void UpdateDailyMission(object[] param)
    {
        CoroutineV2.Single(GetDaiiyData()).Start(null);
    }

    /// <summary>
    /// 取得每日任務資料
    /// </summary>
    public IEnumerator GetDaiiyData()
    {
        // "dt" is stored as the seconds left, which Update then counts down, and "remain" as the
        // mission count. The count badge is hidden when remain is 0. A failed request reports
        // through NetError and keeps the old values.
        Mission_DailyLobbyInfoRequest request = new Mission_DailyLobbyInfoRequest();
        yield return NetManager.SendAsync(request);
        CasinoResponse response = request.Result;
        if (response.IsValid)
        {
            dailyMissionTimeCount = (int)response.Data["dt"];
            DailyMissionCountText.text = (string)response.Data["remain"];
            DailyMissionCountObj.SetActive((int)response.Data["remain"] != 0);
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    /// <summary>
    /// 每秒更新一次剩餘時間
    /// </summary>
    public void Update()
    {
        // secondCount collects deltaTime until it reaches 1; then one second is taken off and the
        // accumulator is reset to 0, dropping any fractional overshoot.
        if (secondCount >= 1)
        {
            dailyMissionTimeCount--;
            secondCount = 0;

            if (dailyMissionTimeCount > 0)
            {
                // Worked example: 3724 seconds gives 4 seconds, 62 % 60 = 2 minutes and 1 hour,
                // shown as "01", "02", "04". Hours are not wrapped at 24.
                int seconds = dailyMissionTimeCount % 60;
                int minutes = (dailyMissionTimeCount / 60) % 60;
                int hours = (dailyMissionTimeCount / 3600);
                DailyMissionTimeText.text = string.Format(55002.Get<string>(), string.Format("{0:D2}", hours), string.Format("{0:D2}", minutes), string.Format("{0:D2}", seconds));
            }
            else
            {
                // At zero or below, a new fetch starts. Each later tick that is still at or below
                // zero starts another one, until a response resets the count.
                CoroutineV2.Single(GetDaiiyData()).Start(null);
            }
        }
        else
        {
            secondCount += Time.deltaTime;
        }
    }
    #endregion

    #region Events

    /// <summary>
    /// Opens the daily mission panel.
    /// </summary>
    public void OnClick_Mission()
    {
        DailyMissionPanel.ShowUI(MainControl.NowCanvas);
    }

    #endregion

    /// <summary>
    /// 日任務剩餘時間
    /// </summary>
    [SerializeField]
    [Comment("日任務剩餘時間", CommentType.Info)]
    public Text DailyMissionTimeText;

    /// <summary>
    /// 日任務剩餘數量
    /// </summary>
    [SerializeField]
    [Comment("日任務剩餘數量", CommentType.Info)]
    public Text DailyMissionCountText;

    /// <summary>
    /// 日任務剩餘數量物件
    /// </summary>
    [SerializeField]
    [Comment("日任務剩餘數量物件", CommentType.Info)]
    public GameObject DailyMissionCountObj;

    private int dailyMissionTimeCount;
    private float secondCount;
}
