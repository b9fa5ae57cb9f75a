using System.Collections;
using Common.Net;
using EngineU5.NetManagerV2;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 機台的選擇頁 (SlotChoicePage_N): 玩家點一個選項 (BTNS 的第 id 個, 由 1 起), 選擇送給伺服器 (slot.req), 它的回答放進狀態的 TagRsData 後關閉;
/// 等太久時替玩家選 AssignId (沒有指定時在 MinId ~ MaxId 間亂數選一個)
/// </summary>
public abstract class BaseChoicePage : BaseGameUI
{
    /// <summary>
    /// 等待玩家選擇的秒數
    /// </summary>
    private const float WaitChoiceSec = 20f;

    [Comment("選項按鈕 (依序為 id 1, 2, 3 ...)", CommentType.Info)]
    public Button[] BTNS;

    private bool _isChose;

    /// <summary>
    /// 等太久時替玩家選的 id (0: 在 MinId ~ MaxId 間亂數選)
    /// </summary>
    protected virtual int AssignId
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// 可選的最小 id
    /// </summary>
    protected virtual int MinId
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// 可選的最大 id
    /// </summary>
    protected virtual int MaxId
    {
        get
        {
            return BTNS.Length;
        }
    }

    /// <summary>
    /// 開機台的選擇頁 (Slot/UI/BonusGame/BonusN/SlotChoicePage_N), 等玩家選完, 頁面關閉後才返回
    /// </summary>
    /// <param name="data">SlotController, 狀態, 機台設定</param>
    public static IEnumerator ShowUI(GameObject parent, params object[] data)
    {
        var controller = (SlotController)data[0];
        var state = (BaseState)data[1];
        var setting = (BaseSlotSetting)data[2];
        BaseChoicePage page = null;
        string path = "Slot/UI/BonusGame/Bonus" + setting.ID + "/SlotChoicePage_" + setting.ID;
        yield return CoroutineV2.Single(Create(parent, path, controller, state, setting, (x) =>
        {
            page = (BaseChoicePage)x;
        })).Start();
        yield return CoroutineV2.Single(UIManager.Instance.Waiting(page, data)).Start();
    }

    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);
        for (int i = 0; i < BTNS.Length; i++)
        {
            int id = i + 1;
            BTNS[i].onClick.AddListener(() => ClickBtn(id));
        }
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        _isChose = false;
        TimerEx.Count(this, WaitChoiceSec)
            .OnCompleted(TimingEnd)
            .Start();
        yield break;
    }

    /// <summary>
    /// 玩家選了 id: 送給伺服器, 回答放進 TagRsData 後關閉
    /// </summary>
    public virtual void ClickBtn(int id)
    {
        if (_isChose) return;
        Clear();
        _isChose = true;
        CoroutineV2.Single(SendChoice(id)).Start(this);
    }

    /// <summary>
    /// 停止等待選擇的倒數
    /// </summary>
    protected void Clear()
    {
        TimerEx.RemoveTimer(this);
    }

    private IEnumerator SendChoice(int id)
    {
        Json data = new Json();
        data["id"] = id;
        Slot_ChoiceRequest request = new Slot_ChoiceRequest(data);
        yield return NetManager.SendAsync(request);
        CasinoResponse result = request.Result;

        if (result.IsValid) _baseState.TagRsData = result.Data;
        else CSMessage.NetError(request.Method, result.Status, string.Empty);

        Close();
    }

    private void TimingEnd(float t)
    {
        ClickBtn(AssignId > 0 ? AssignId : RandomEx.GetInt(MinId, MaxId));
    }
}
