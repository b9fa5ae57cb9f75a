using System.Collections;
using Common.Data;
using Engine.GameDatas;
using Engine.Stage;
using HeavyDutyInspector;
using UnityEngine;

/// <summary>
/// 大廳 Stage
/// 進入時在各自的位置建立上方資訊欄(TopBarPanel)、機台選單(LobbySelectMachinePanel)與下方公告欄(LobbyBottomPanel)
/// </summary>
public class LobbyController : BaseStage
{
    [Comment("上方Bar內容", CommentType.Info)]
    public GameObject TopBarContent;

    [Comment("機台選單內容", CommentType.Info)]
    public GameObject SelectMachineContent;

    [Comment("下方Bar內容", CommentType.Info)]
    public GameObject BottomContent;

    /// <summary>
    /// 是否剛從登入進入大廳
    /// </summary>
    public bool IsFromLogin { get; private set; }

    private TopBarPanel _topBarPanel;

    private LobbySelectMachinePanel _selectMachinePanel;

    private LobbyBottomPanel _bottomPanel;

    #region 進入遊戲狀態

    /// <summary>
    /// 初始 (param[0]: 是否從登入進入)
    /// </summary>
    public override IEnumerator AwakeStage(object[] param)
    {
        IsFromLogin = (param != null && param.Length > 0) && (bool)param[0];

        DebugEx.Log("進入大廳, 從登入: ", IsFromLogin);

        // 從遊戲回到大廳: 重新取得目前館別的機台資料 (解鎖、JP); 從登入進入時登入流程已經取過
        if (!IsFromLogin)
        {
            yield return CoroutineV2.Single(SlotData.GetData(GameDatasManager.Get<SlotData>().SlotType)).Start();
        }

        // 上方資訊欄
        var reqTopBarPanel = new UIRequest_TopBarPanel(TopBarPanel.TopBarType.No_1);
        reqTopBarPanel.IsRecovery = true;
        yield return CoroutineV2.Single(UIManager.Instance.CreateThenShow(TopBarContent, reqTopBarPanel, null)).Start();
        _topBarPanel = (TopBarPanel)reqTopBarPanel.ResultPanel;

        // 機台選單
        yield return CoroutineV2.Single(CreateSelectMachinePanel()).Start();

        // 下方公告欄 (每次重建: 顯示時依序加入公告物件)
        var reqBottomPanel = new UIRequest_LobbyBottomPanel();
        yield return CoroutineV2.Single(UIManager.Instance.CreateThenShow(BottomContent, reqBottomPanel, null)).Start();
        _bottomPanel = (LobbyBottomPanel)reqBottomPanel.ResultPanel;

        // 每日簽到: 從登入進入時取得資料, 今天還沒領就顯示 (面板自己領取)
        if (IsFromLogin)
        {
            yield return CoroutineV2.Single(DailyAwardData.GetData()).Start();
            CoroutineV2.Single(LobbyDailyAwardPanel.ShowUIRoutines(MainControl.NowCanvas, GameDatasManager.Get<DailyAwardData>().Time <= 0)).Start();
        }
    }

    /// <summary>
    /// 退出
    /// </summary>
    public override IEnumerator HideStage()
    {
        CoroutineV2.StopCoroutinesBy(this);

        if (_selectMachinePanel != null)
        {
            yield return _selectMachinePanel.Close();
            _selectMachinePanel = null;
        }

        if (_bottomPanel != null)
        {
            yield return _bottomPanel.Close();
            _bottomPanel = null;
        }

        if (_topBarPanel != null)
        {
            yield return _topBarPanel.Close();
            _topBarPanel = null;
        }
    }

    /// <summary>
    /// 建立機台選單
    /// </summary>
    private IEnumerator CreateSelectMachinePanel()
    {
        var request = new UIRequest_LobbySelectMachinePanel();
        yield return CoroutineV2.Single(UIManager.Instance.CreateThenShow(SelectMachineContent, request, null)).Start();
        _selectMachinePanel = (LobbySelectMachinePanel)request.ResultPanel;
    }

    #endregion

    #region 館別

    /// <summary>
    /// 訊息 進入百服平台(體驗館)
    /// </summary>
    public void OnResultMessage_GoExperience()
    {
        CoroutineV2.Single(ChangeSlotType(SlotType.EXPERIENCE)).Start(this);
    }

    /// <summary>
    /// 訊息 進入黃金平台(平民館)
    /// </summary>
    public void OnResultMessage_GoPlebeian()
    {
        CoroutineV2.Single(ChangeSlotType(SlotType.PLEBEIAN)).Start(this);
    }

    /// <summary>
    /// 切換館別: 取得該館的機台資料後重建機台選單
    /// </summary>
    private IEnumerator ChangeSlotType(SlotType type)
    {
        MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad);

        yield return CoroutineV2.Single(SlotData.GetData(type)).Start();

        if (GameDatasManager.Get<SlotData>().SlotType == type)
        {
            //換館從第一台開始
            GameDatasManager.Get<SlotData>().ClickSlotIndex = 0;

            if (_selectMachinePanel != null)
            {
                yield return _selectMachinePanel.Close();
                _selectMachinePanel = null;
            }

            yield return CoroutineV2.Single(CreateSelectMachinePanel()).Start();
        }

        MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad);
    }

    #endregion

    #region 進機台

    /// <summary>
    /// 訊息 點選機台進入遊戲 (param[0]: 機台編號, param[1]: 押注等級)
    /// </summary>
    public void OnResultMessage_ClickMachine(object[] param)
    {
        int slotId = (int)param[0];
        int level = (param.Length > 1) ? (int)param[1] : 0;

        if (StageManager.IsChanging)
        {
            return;
        }

        switch (CasinoGameType.Get(slotId))
        {
            case CasinoGameType.Type.Slot:
            case CasinoGameType.Type.Poke:
                // 拉霸機台 (與雲端奪寶這類訂製型遊戲): 經 StageManager 切到機台場景
                CoroutineV2.Single(SlotController.ChangeScene(slotId, level)).Start();
                break;

            case CasinoGameType.Type.Roulette:
                // 輪盤: 以 0 號座位進桌 (伺服器讓每個玩家都從自己的座位看桌面)
                CoroutineV2.Single(Casino.Roulette.RouletteController.ChangeScene(BaseRouletteSetting.CreateRouletteInstance(slotId), new CommonData<RouletteBet>(), 0)).Start();
                break;

            case CasinoGameType.Type.Fish:
                CoroutineV2.Single(Casino.Fish.FishController.ChangeScene(slotId)).Start();
                break;

            case CasinoGameType.Type.Card:
                // 百家樂: 以 0 號座位進桌 (伺服器讓每個玩家都從自己的座位看桌面)
                CoroutineV2.Single(Casino.Card.CardController.ChangeScene(BaseCardSetting.CreateCardInstance(slotId), new CommonData<CardBet>(), 0)).Start();
                break;

            case CasinoGameType.Type.Dice:
                // 骰寶: 同輪盤, 以 0 號座位進桌
                CoroutineV2.Single(Casino.Dice.DiceController.ChangeScene(BaseDiceSetting.CreateDiceInstance(slotId), new CommonData<DiceBet>(), 0)).Start();
                break;

            default:
                // 其他遊戲類型
                DebugEx.LogWarning("尚未能進入遊戲: ", slotId, " (", CasinoGameType.Get(slotId), ")");
                break;
        }
    }

    #endregion

    /// <summary>
    /// 從大廳以外的地方(公告、信件的點數卡...)進入機台: 交給目前的大廳處理
    /// </summary>
    /// <param name="slotId">機台編號</param>
    /// <param name="level">押注等級</param>
    public static void OnSlot(int slotId, int level)
    {
        var lobby = StageManager.GetCurrentStage() as LobbyController;
        if (lobby == null)
        {
            DebugEx.LogWarning("不在大廳, 無法進入機台: ", slotId);
            return;
        }

        lobby.OnResultMessage_ClickMachine(new object[] { slotId, level });
    }

    /// <summary>
    /// 切換到大廳場景
    /// </summary>
    /// <param name="isFromLogin">是否從登入進入</param>
    public static IEnumerator ChangeScene(bool isFromLogin)
    {
        LobbyStageRequest request = new LobbyStageRequest(isFromLogin);

        return StageManager.ChangeScene(request);
    }

    /// <summary>
    /// 登入完成後切換到大廳場景
    /// </summary>
    public static IEnumerator ChangeSceneFromLogin()
    {
        return ChangeScene(true);
    }
}
