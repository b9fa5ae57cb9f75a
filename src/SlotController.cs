using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Net;
using Common.Settings;
using DG.Tweening;
using Engine.GameDatas;
using Engine.Resource;
using Engine.Stage;
using EngineU5.NetManagerV2;
using UnityEngine;
using UnityEngine.UI;
using Attr = HeavyDutyInspector.CommentAttribute;

/// <summary>
/// 進入機台的請求 (param: 機台設定, 押注等級)
/// </summary>
public class SlotStageRequest : StageRequest
{
    public SlotStageRequest(BaseSlotSetting setting, int betLevel)
    {
        Param = new object[] { setting, betLevel };
    }

    public override SID Target { get { return SID.SlotController; } }
}

/// <summary>
/// 機台(拉霸) Stage: 建立機台的滾輪、下方介面與遊戲狀態(MainState_N / FreeSpinState_N), 並串起旋轉、停輪、得獎、免費遊戲的流程
/// 遊戲狀態(BaseMainState)依步驟呼叫這裡的 On... 方法, 下方介面(SlotBottomUI_Main)的按鈕呼叫 On...UI 方法
/// </summary>
public class SlotController : BaseStage
{
    /// <summary>
    /// 機台特效 (機台資源 SourceSlotEffect 底下以編號命名的子物件)
    /// </summary>
    public enum AniType
    {
        BgEffect = 1,
        FreespinoutAni = 2,
        FreespinLoopAni = 3,
        Respin = 4,
        StopAni = 5,
        ReSpinLoopAni = 6,
    }

    #region Inspector

    [Attr("主遊戲滾輪")]
    public GameObject SlotRollerContent;

    [Attr("免費遊戲滾輪")]
    public GameObject SlotFreeSpinRollerContent;

    [Attr("Bonus遊戲")]
    public GameObject SlotBonusGameContent;

    [Attr("線下方的Symbol 3D圖層 (RollerType2, 每種遊戲一個子物件)")]
    public GameObject UnderLineSymbol3DLayer;

    [Attr("線的Canvas (RollerType2)")]
    public GameObject LineCanvas;

    [Attr("線上方的Symbol 3D圖層 (RollerType2)")]
    public GameObject OverLineSymbol3DLayer;

    [Attr("線獎金額的Canvas (RollerType2)")]
    public GameObject MoneyCanvas;

    [Attr("金額上方的3D圖層 (RollerType2)")]
    public GameObject OverMoney3DLayer;

    [Attr("下方介面")]
    public GameObject BottomUIContent;

    [Attr("免費遊戲下方介面")]
    public GameObject FreeSpinBottomUIContent;

    [Attr("免費遊戲獲得視窗")]
    public GameObject SlotFreeSpinGetContent;

    /// <summary>
    /// 擋住畫面的遮罩 (收集頁開獎時讓畫面暫時不會動)
    /// </summary>
    public GameObject SlotMask;

    [Attr("上方Bar內容")]
    public GameObject TopBarContent;

    [Attr("大獎視窗")]
    public GameObject SlotBigWinContent;

    [Attr("規則頁", HeavyDutyInspector.CommentType.None)]
    public GameObject SlotInfoContent;

    [Attr("背景")]
    public RawImage SlotBg;

    [Attr("一般燈光")]
    public GameObject NormalLight;

    [Attr("背景上的3D圖層 (機台的背景特效)")]
    public GameObject BG3DLayer;

    #endregion

    #region 共用

    /// <summary>
    /// 目前機台的共用資料 (押注、盤面結果)
    /// </summary>
    public static SlotCommonData CommonData { get; private set; }

    /// <summary>
    /// 目前機台的音效
    /// </summary>
    public static Common.Audio.SoundPoolPlayer SlotSoundPool { get; private set; }

    /// <summary>
    /// 目前的機台 (不在機台時為 null)
    /// </summary>
    public static SlotController Instance { get; private set; }

    #endregion

    /// <summary>
    /// 自動模式
    /// </summary>
    public AutoMode IsAutoMode { get; set; }

    /// <summary>
    /// 這一轉是否按了急停
    /// </summary>
    public bool IsClickStop { get; private set; }

    /// <summary>
    /// 自動剩餘次數 (-1: 無限)
    /// </summary>
    public int SpinTimes { get; set; }

    /// <summary>
    /// 是否在旋轉/結算中
    /// </summary>
    public bool IsSpinning { get; private set; }

    /// <summary>
    /// 是否在免費遊戲中
    /// </summary>
    public bool IsInFreeSpin { get; private set; }

    private BaseSlotSetting _setting;
    private TopBarPanel _topBarPanel;
    private SlotBottomUI_Main _bottomMain;
    private SlotBottomUI_FreeSpin _bottomFreeSpin;
    private SlotBigWinPanel _bigWinPanel;

    private readonly Dictionary<GameType, BaseState> _states = new Dictionary<GameType, BaseState>();
    private readonly Dictionary<GameType, BaseGameUI> _gameUIs = new Dictionary<GameType, BaseGameUI>();
    private readonly Dictionary<int, Transform> _slotEffects = new Dictionary<int, Transform>();

    /// <summary>
    /// 免費遊戲中獲得、結束時才加到身上的資源
    /// </summary>
    private readonly List<IResourceItem> _mainResources = new List<IResourceItem>();
    private readonly List<IResourceItem> _mainExResources = new List<IResourceItem>();

    private float _spinStartTime;
    private bool _isStopping;

    private int SlotId { get { return _setting.ID; } }

    private BaseMainState MainState { get { return (BaseMainState)GetState(GameType.MAIN); } }

    private BaseFreeSpinState FreeSpinState { get { return (BaseFreeSpinState)GetState(GameType.FREESPIN); } }

    #region Stage

    public override IEnumerator AwakeStage(object[] param)
    {
        Instance = this;
        _setting = (BaseSlotSetting)param[0];
        int betLevel = (param.Length > 1) ? (int)param[1] : 1;

        DebugEx.Log("進入機台: ", _setting.ID, " 押注等級: ", betLevel);

        var slotData = GameDatasManager.Get<SlotData>();
        slotData.SetSlotId(_setting.ID);
        CommonData = new SlotCommonData(_setting.ID, betLevel);
        // 進入機台時的機台資料 (收集玩法的頁)
        var inRequest = new Slot_InRequest(_setting.ID);
        yield return NetManager.SendAsync(inRequest);
        if (inRequest.Result.IsValid)
        {
            CommonData.SlotInData = inRequest.Result.Data;
        }
        IsAutoMode = AutoMode.None;
        SpinTimes = 0;

        MainControl.Instance.SetInGameLoadMaskProgress(5);

        SlotSoundPool = new Common.Audio.SoundPoolPlayer();
        yield return CoroutineV2.Single(SlotSoundPool.LoadSounds(LoadSounds(_setting.ID))).Start();

        // 下載機台資源
        var slotMachine = slotData.GetSlotMachine(_setting.ID);
        if (slotMachine != null)
        {
            yield return CoroutineV2.Single(slotMachine.Download(_setting, (x) => MainControl.Instance.SetInGameLoadMaskProgress(x), 20, 80)).Start();
        }
        else
        {
            yield return CoroutineV2.Single(_setting.LoadAllRes((x) => MainControl.Instance.SetInGameLoadMaskProgress(x), 20, 80)).Start();
        }

        if (SlotBg != null && _setting.BGTexture != null)
        {
            SlotBg.texture = _setting.BGTexture;
        }
        AddSlotEffectObj(_setting.SourceSlotEffect);

        // 上方Bar
        var reqTopBarPanel = new UIRequest_TopBarPanel(TopBarPanel.TopBarType.No_2);
        reqTopBarPanel.IsRecovery = true;
        yield return CoroutineV2.Single(UIManager.Instance.CreateThenShow(TopBarContent, reqTopBarPanel, null)).Start();
        _topBarPanel = (TopBarPanel)reqTopBarPanel.ResultPanel;

        // 訂製型遊戲 (CustomizeState_N, 例如雲端奪寶 1001): 只有它自己的介面, 沒有滾輪與下方介面
        if (Type.GetType("CustomizeState_" + _setting.ID) != null)
        {
            yield return CoroutineV2.Single(CreateCustomize()).Start();
            MainControl.Instance.SetInGameLoadMaskProgress(100);
            yield break;
        }

        // 主遊戲
        var mainState = (BaseMainState)CreateState("MainState_");
        _states[GameType.MAIN] = mainState;
        if (Type.GetType("ReSpinState_" + _setting.ID) != null)
        {
            mainState.OnReSpinState = (BaseMainState)CreateState("ReSpinState_");
        }
        BaseRoller mainRoller = null;
        yield return CoroutineV2.Single(BaseGameUI.Create(SlotRollerContent, _setting.MainRollerPath, this, mainState, _setting, (x) =>
        {
            mainRoller = (BaseRoller)x;
        })).Start();
        _gameUIs[GameType.MAIN] = mainRoller;
        mainState.SetData(this, _setting, mainRoller);
        yield return CoroutineV2.Single(mainState.GetGameInData()).Start();
        mainRoller.SetData(new object[] { _setting.SourceMainSymbol, _setting.SourceMainLine, mainState.GameInData });
        yield return CoroutineV2.Single(mainRoller.CreatOtherUI()).Start();
        if (_setting.IsHaveFreeSpin && Type.GetType("FreeSpinState_" + _setting.ID) != null)
        {
            // 免費遊戲的狀態與滾輪開機台時就建好 (機台自己轉免費遊戲時會直接拿)
            yield return CoroutineV2.Single(CreateFreeSpin()).Start();
        }
        yield return CoroutineV2.Single(UIManager.Instance.Show(mainRoller)).Start();
        yield return CoroutineV2.Single(mainRoller.InitialUI()).Start();

        MainControl.Instance.SetInGameLoadMaskProgress(90);

        // 下方介面
        yield return CoroutineV2.Single(SlotBottomUI_Main.Create(BottomUIContent, _setting.BottomUIID, _setting.ID, this, (x) =>
        {
            _bottomMain = (SlotBottomUI_Main)x;
        })).Start();
        yield return CoroutineV2.Single(UIManager.Instance.Show(_bottomMain)).Start();
        _bottomMain.UIGMButton.SetActive(IsGMServer());
        _bottomMain.SetWin(0);
        _bottomMain.SetSpinTimesStr();
        _bottomMain.InStopState();
        UpdateBetUI();

        if (SlotInfoContent != null)
        {
            SlotInfoContent.SetActive(false);
        }

        SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.Bg));
        MainControl.Instance.SetInGameLoadMaskProgress(100);
    }

    public override IEnumerator HideStage()
    {
        // 這裡的協程隨場景物件一起結束 (離開的流程本身也是這裡開始的協程)
        foreach (var ui in _gameUIs.Values)
        {
            if (ui != null)
            {
                ui.Close();
            }
        }
        _gameUIs.Clear();
        // 狀態的協程 (得獎輪播等) 不隨場景物件結束
        foreach (var state in _states.Values)
        {
            CoroutineV2.StopCoroutinesBy(state, true);
        }
        _states.Clear();

        if (_bottomMain != null)
        {
            _bottomMain.Close();
        }
        if (_bottomFreeSpin != null)
        {
            _bottomFreeSpin.Close();
        }
        if (_topBarPanel != null)
        {
            _topBarPanel.Close();
        }

        SlotCommonData.RollerEvent.RemoveAllCallbacks();
        if (SlotSoundPool != null)
        {
            SlotSoundPool.Dispose();
        }

        if (Instance == this)
        {
            Instance = null;
        }

        yield break;
    }

    /// <summary>
    /// 從大廳進入機台 (選注頁選好押注等級後)
    /// </summary>
    /// <param name="slotId">機台編號</param>
    /// <param name="betLevel">押注等級</param>
    public static IEnumerator ChangeScene(int slotId, int betLevel)
    {
        return ChangeScene(BaseSlotSetting.CreateSlotInstance(slotId), betLevel);
    }

    /// <summary>
    /// 進入機台
    /// </summary>
    public static IEnumerator ChangeScene(BaseSlotSetting setting, int betLevel)
    {
        MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad);
        yield return CoroutineV2.Serial(setting.LoadLoadBG(), setting.LoadLogo()).Start();
        MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad);

        MainControl.Instance.ShowInGameLoadMask(new object[] { setting });
        yield return CoroutineV2.Single(StageManager.ChangeScene(new SlotStageRequest(setting, betLevel))).Start();
        MainControl.Instance.HideInGameLoadMask();
    }

    /// <summary>
    /// 上方Bar: 回大廳
    /// </summary>
    public void OnResultMessage_Leave()
    {
        if (IsSpinning || IsInFreeSpin)
        {
            DebugEx.LogWarning("機台旋轉中, 不能離開");
            return;
        }

        CoroutineV2.Single(ExitSlot()).Start(this);
    }

    private IEnumerator ExitSlot()
    {
        var request = new Slot_OutRequest();
        yield return NetManager.SendAsync(request);
        var response = request.Result;
        if (!response.IsValid)
        {
            CSMessage.NetError(request.Method, response.Status);
            yield break;
        }

        var processSet = new List<IEnumerator>();
        processSet.Add(CoroutineV2.Action(() => MainControl.Instance.ShowInGameLoadMask(new object[] { _setting }), 0));
        processSet.Add(CoroutineV2.Action(() => MainControl.Instance.SetInGameLoadMaskProgress(100), 0));
        processSet.Add(LobbyController.ChangeScene(false));
        processSet.Add(CoroutineV2.Action(() => MainControl.Instance.HideInGameLoadMask(), 0));
        CoroutineV2.Serial(processSet).Start();
    }

    /// <summary>
    /// 上方Bar: 賠率表
    /// </summary>
    public void OnResultMessage_Paytable()
    {
        OnPaytableUI();
    }

    /// <summary>
    /// GM面板 (param[0]: 自動模式, param[1]: 指定的盤面, param[2]: GM類型)
    /// </summary>
    public void OnResultMessage_SlotGM(object[] param)
    {
        if (IsSpinning || IsInFreeSpin)
        {
            return;
        }

        IsAutoMode = (AutoMode)param[0];
        SpinTimes = (IsAutoMode == AutoMode.None) ? 0 : -1;
        if (IsAutoMode != AutoMode.None)
        {
            _bottomMain.SetAutoUI();
        }
        OnSpinUI((string)param[1], (int)param[2], IsAutoMode != AutoMode.None);
    }

    #endregion

    #region 狀態與介面

    public BaseState GetState(GameType type)
    {
        BaseState state;
        return _states.TryGetValue(type, out state) ? state : null;
    }

    /// <summary>
    /// ReSpin中用ReSpin狀態 (它的盤面), 否則用原本的狀態
    /// </summary>
    public BaseState CheckReSpinUseState(BaseState state)
    {
        return GetState(GameType.RESPIN) ?? state;
    }

    public BaseGameUI GetGameUI(GameType type)
    {
        BaseGameUI ui;
        return _gameUIs.TryGetValue(type, out ui) ? ui : null;
    }

    /// <summary>
    /// 遊戲狀態的介面 (滾輪)
    /// </summary>
    public BaseGameUI GetGameUI(BaseState state)
    {
        return GetGameUI(state.TypeGame);
    }

    /// <summary>
    /// 免費遊戲的下方介面
    /// </summary>
    public SlotBottomUI_FreeSpin BottomFreeSpin { get { return _bottomFreeSpin; } }

    private BaseState CreateState(string prefix)
    {
        var type = Type.GetType(prefix + _setting.ID);
        if (type == null)
        {
            throw new NotSupportedException("機台沒有遊戲狀態: " + prefix + _setting.ID);
        }
        return (BaseState)Activator.CreateInstance(type);
    }

    public Transform GetSlotEffect(AniType type)
    {
        return GetSlotEffect((int)type);
    }

    public Transform GetSlotEffect(int index)
    {
        Transform effect;
        if (!_slotEffects.TryGetValue(index, out effect))
        {
            // 機台資源沒有這個特效: 給一個空的特效物件 (一個子物件), 讓動畫流程照走
            effect = new GameObject(index.ToString()).transform;
            effect.SetParent(transform, false);
            new GameObject("0").transform.SetParent(effect, false);
            effect.GetChild(0).gameObject.SetActive(false);
            _slotEffects.Add(index, effect);
        }
        return effect;
    }

    private void AddSlotEffectObj(GameObject sourceSlotEffect)
    {
        if (sourceSlotEffect.ExIsNull())
        {
            return;
        }

        var obj = gameObject.ExAddChild(sourceSlotEffect);
        foreach (Transform child in obj.transform)
        {
            int index;
            if (!int.TryParse(child.name, out index) || _slotEffects.ContainsKey(index))
            {
                continue;
            }
            child.gameObject.SetActive(true);
            _slotEffects.Add(index, child);
        }
    }

    private List<int> LoadSounds(int id)
    {
        var start = SlotCommonData.SoundIdBase * id + 1;
        var end = SlotCommonData.SoundIdBase * (id + 1);
        var sounds = new List<int>();

        for (int i = 901; i <= 1000; i++)
        {
            if (CSSettingsV3.Sound.ContainsRow(i) && CSSettingsV3.Sound.LoadEx(i) > 0)
            {
                sounds.Add(i);
            }
        }

        for (int i = start; i < end; i++)
        {
            if (CSSettingsV3.Sound.ContainsRow(i) && CSSettingsV3.Sound.LoadEx(i) > 0)
            {
                sounds.Add(i);
            }
        }
        return sounds;
    }

    /// <summary>
    /// 測試用伺服器才開 GM 按鈕 (上架與外部主機不開)
    /// </summary>
    private static bool IsGMServer()
    {
        var serverType = GameDatasManager.Get<LoginData>().ServerType;
        return serverType != ServerType.Out && serverType != ServerType.Submit;
    }

    #endregion

    #region 押注

    private void UpdateBetUI()
    {
        int level = CommonData.GetBetLevel(SlotId);
        int maxLevel = GameDatasManager.Get<SlotData>().GetNowCanUseMaxBetLevelFormId();
        _bottomMain.SetTotalBet(CommonData.GetTotalBet(SlotId));
        _bottomMain.SetUpBetInteractable(!IsSpinning && level < maxLevel);
        _bottomMain.SetDownBetInteractable(!IsSpinning && level > 1);

        var roller = GetGameUI(GameType.MAIN);
        if (roller != null)
        {
            roller.SetJpData(SlotId);
        }
    }

    public void OnUpBetUI(bool playSound)
    {
        ChangeBet(1, playSound);
    }

    public void OnDownBetUI(bool playSound)
    {
        ChangeBet(-1, playSound);
    }

    private void ChangeBet(int change, bool playSound)
    {
        if (IsSpinning || IsInFreeSpin)
        {
            return;
        }

        int maxLevel = GameDatasManager.Get<SlotData>().GetNowCanUseMaxBetLevelFormId();
        int level = Mathf.Clamp(CommonData.GetBetLevel(SlotId) + change, 1, Math.Max(1, maxLevel));
        CommonData.SetBetLevel(SlotId, level);
        if (playSound)
        {
            SlotSoundPool.Play(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.Bet));
        }
        UpdateBetUI();
        if (change > 0 && level >= maxLevel)
        {
            _bottomMain.ShowBetUpTipUI();
        }
    }

    #endregion

    #region 按鈕

    /// <summary>
    /// 旋轉 (gmSymbols: GM指定的盤面, 空字串為一般旋轉)
    /// </summary>
    public void OnSpinUI(string gmSymbols, int gmType, bool isAuto)
    {
        if (IsSpinning || IsInFreeSpin)
        {
            return;
        }

        if (!isAuto && IsAutoMode == AutoMode.None)
        {
            SpinTimes = 0;
        }

        // 金幣不足: 停止自動, 改走沒錢流程 (破產復活或取得金幣)
        double bet = CommonData.GetTotalBet(SlotId);
        if (GameDatasManager.Get<UserData>().Money < bet)
        {
            IsAutoMode = AutoMode.None;
            CoroutineV2.Single(NoMoney((long)bet)).Start(this);
            return;
        }

        CoroutineV2.Single(SpinRoutine(gmSymbols, gmType)).Start(this);
    }

    /// <summary>
    /// 沒錢: 伺服器還給破產復活時顯示復活面板 (確認後領取), 否則開啟取得金幣面板
    /// </summary>
    private IEnumerator NoMoney(long bet)
    {
        var check = new ResurrectCheckRequest();
        yield return NetManager.SendAsync(check);
        if (!check.Result.IsValid)
        {
            GetCoinsPanel.ShowUI(MainControl.NowCanvas, bet);
            yield break;
        }

        UI.RewardPanel.ResurrectRewardPanel.ShowUI(MainControl.NowCanvas, () => CoroutineV2.Single(GetResurrect()).Start(this));
    }

    private IEnumerator GetResurrect()
    {
        var request = new ResurrectGetRequest();
        yield return NetManager.SendAsync(request);
        if (request.Result.IsValid)
        {
            ObtainItemPanel.ShowUI(MainControl.NowCanvas, ResourceManager.GetResoureItemsFromServer(request.Result.Data));
        }
        else
        {
            CSMessage.NetError(request.Method, request.Result.Status);
        }
    }

    public void OnStopUI()
    {
        if (!IsSpinning || IsClickStop)
        {
            return;
        }

        if (Time.time - _spinStartTime < GetMainRoller().CanClickStop)
        {
            return;
        }

        IsClickStop = true;
        _bottomMain.UIStopButton.GetComponent<Button>().interactable = false;
    }

    public void OnAutoPanelUI()
    {
        SlotSoundPool.Play(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.EventClick));
    }

    /// <summary>
    /// 自動旋轉 (index: 自動面板第幾個選項, 次數見固定值 1201~1205)
    /// </summary>
    public void OnAutoSpinUI(int index, string gmSymbols, int gmType)
    {
        IsAutoMode = AutoMode.Normal;
        _bottomMain.SetSpinTimes(index > 0 ? (int)CSSettingsV3.Fixed[1206 - index].Value : -1);
        OnSpinUI(gmSymbols, gmType, true);
    }

    /// <summary>
    /// 快速自動旋轉
    /// </summary>
    public void OnTurboSpinUI(int times, string gmSymbols, int gmType)
    {
        IsAutoMode = AutoMode.Turbo;
        _bottomMain.SetSpinTimes(times);
        OnSpinUI(gmSymbols, gmType, true);
    }

    public void OnPaytableUI()
    {
        if (SlotInfoContent == null || IsSpinning)
        {
            return;
        }

        if (SlotInfoContent.transform.childCount == 0)
        {
            var paytable = Resources.Load<GameObject>(_setting.PaytablePath);
            if (paytable != null)
            {
                SlotInfoContent.ExAddChild(paytable);
            }
        }
        SlotInfoContent.SetActive(!SlotInfoContent.activeSelf);
    }

    public IEnumerator GrayStopButton(bool interactable)
    {
        if (_bottomMain != null)
        {
            _bottomMain.UIStopButton.GetComponent<Button>().interactable = interactable;
        }
        yield break;
    }

    public void RecoverStopButton()
    {
        if (_bottomMain != null && IsSpinning && !IsClickStop)
        {
            _bottomMain.UIStopButton.GetComponent<Button>().interactable = true;
        }
    }

    #endregion

    #region 旋轉流程

    private BaseRoller GetMainRoller()
    {
        return (BaseRoller)GetGameUI(IsInFreeSpin ? GameType.FREESPIN : GameType.MAIN);
    }

    private IEnumerator SpinRoutine(string gmSymbols, int gmType)
    {
        while (true)
        {
            yield return CoroutineV2.Single(OneSpin(MainState, gmSymbols, gmType)).Start(this);
            gmSymbols = string.Empty;

            if (MainState.GameRunData == null)
            {
                // 旋轉失敗 (例如金幣不足): 停止自動
                IsAutoMode = AutoMode.None;
            }

            if (IsAutoMode == AutoMode.None)
            {
                break;
            }

            if (SpinTimes > 0)
            {
                SpinTimes--;
                _bottomMain.SetSpinTimesStr();
                if (SpinTimes == 0)
                {
                    IsAutoMode = AutoMode.None;
                    break;
                }
            }
            yield return CoroutineV2.WaitTime(0.3f).Start(this);
            if (IsAutoMode == AutoMode.None)
            {
                break;
            }
        }

        _bottomMain.InStopState();
        UpdateBetUI();
    }

    /// <summary>
    /// 一次旋轉: 滾輪開轉 -> 狀態向伺服器要結果並依步驟演出 -> 結束
    /// </summary>
    private IEnumerator OneSpin(BaseMainState state, string gmSymbols, int gmType)
    {
        var roller = state.RollerBase;

        IsSpinning = true;
        IsClickStop = false;
        _isStopping = false;
        _spinStartTime = Time.time;

        if (state.TypeGame == GameType.MAIN)
        {
            _bottomMain.InSpinState();
            _bottomMain.SetUpBetInteractable(false);
            _bottomMain.SetDownBetInteractable(false);
            _bottomMain.SetWin(0);
        }

        // 滾輪開始轉時還沒有這一轉的結果 (空的結果), 轉起來後等伺服器的結果
        CommonData.setGameRunData(state.TypeGame, new Json());
        state.OneSpinWinMoney = 0;

        // ReSpin 用原本狀態的滾輪: 不關掉原本狀態還在等 ReSpin 的步驟, 只關掉上一轉 ReSpin 的得獎輪播
        if (state.TypeGame == GameType.RESPIN)
        {
            CoroutineV2.StopCoroutinesBy(state, true);
        }
        // ReSpin 用呼叫它的狀態的滾輪時, 不能關掉那個狀態在滾輪上執行中的步驟
        yield return CoroutineV2.Single(state.TypeGame == GameType.RESPIN ? roller.InitialUIByReSpin() : roller.InitialUI()).Start(this);
        SlotSoundPool.Play(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.EventClick));
        yield return CoroutineV2.Single(roller.Spin()).Start(this);
        CommonData.setGameRunData(state.TypeGame, null);
        CoroutineV2.Single(RecoverStopButtonLater(roller.CanClickStop)).Start(this);

        if (string.IsNullOrEmpty(gmSymbols))
        {
            yield return CoroutineV2.Single(state.Run()).Start(this);
        }
        else
        {
            yield return CoroutineV2.Single(state.RunGM(gmSymbols, gmType)).Start(this);
        }

        if (state.GameRunData == null)
        {
            // 伺服器沒有給結果: 滾輪停回原本的盤面
            yield return CoroutineV2.Single(StopRollerWithoutResult(state)).Start(this);
        }
        else
        {
            state.CheckEndRun();
        }

        IsSpinning = false;
        IsClickStop = false;
    }

    private IEnumerator RecoverStopButtonLater(float delay)
    {
        if (delay > 0)
        {
            yield return CoroutineV2.WaitTime(delay).Start(this);
        }
        if (!_isStopping)
        {
            RecoverStopButton();
        }
    }

    private IEnumerator StopRollerWithoutResult(BaseMainState state)
    {
        var roller = state.RollerBase as RollerType1;
        if (roller == null)
        {
            yield break;
        }

        var slot = Json.Parse("[]");
        var inData = state.GameInData;
        for (int row = 0; row < roller.RollerRowNum; row++)
        {
            for (int reel = 0; reel < roller.RollerColumnNum; reel++)
            {
                Json strip = inData["reel"][reel];
                int index = ((int)inData["slot"][reel] + row) % strip.Count;
                slot.AddItem(strip[index]);
            }
        }
        yield return CoroutineV2.Single(WaitAllReelsStarted(roller)).Start(this);

        // 停輪時會讀取目前狀態的盤面
        CommonData.setGameRunData(state.TypeGame, new Json("slot", slot));
        yield return CoroutineV2.Single(roller.ClickStop(slot)).Start(this);
        CommonData.setGameRunData(state.TypeGame, null);
    }

    /// <summary>
    /// 等各軸都依啟動順序開始轉 (還沒開始轉的軸設了停輪, 開始轉時會被蓋掉而停不下來)
    /// </summary>
    private IEnumerator WaitAllReelsStarted(BaseRoller roller)
    {
        var type1 = roller as RollerType1;
        if (type1 == null || type1.StartOrderReelAndDelay == null)
        {
            yield break;
        }

        Json delays = type1.StartOrderReelAndDelay[1];
        float lastDelay = delays.Count > 0 ? (float)delays[delays.Count - 1] : 0f;
        while (Time.time - _spinStartTime <= lastDelay)
        {
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// 狀態拿到結果、扣完押注後
    /// </summary>
    public IEnumerator OnSpin(BaseState state)
    {
        if (state.TypeGame == GameType.MAIN)
        {
            _bottomMain.SetWin(0);
        }
        else if (state.ResourceList != null && !state.ResourceList.Any(x => _mainResources.Contains(x)))
        {
            // 免費遊戲狀態沒有自己存進來的 (自訂 CheckCanRun), 這裡存著回主遊戲時加到身上
            AddResourceToMain(state.ResourceList);
        }
        yield break;
    }

    /// <summary>
    /// 停輪 (至少轉滿設定的時間; 按了急停就直接停)
    /// </summary>
    public IEnumerator OnStop(BaseState state, Json slotData, Json readyHand)
    {
        var roller = ((BaseMainState)state).RollerBase;
        float runTime = (IsAutoMode == AutoMode.Turbo) ? roller.TurboStopTime : roller.CanStopRunTime;
        while (!IsClickStop && Time.time - _spinStartTime < runTime)
        {
            yield return null;
        }

        _isStopping = true;
        yield return CoroutineV2.Single(WaitAllReelsStarted(roller)).Start(this);
        if (IsClickStop && state.TypeGame == GameType.MAIN)
        {
            yield return CoroutineV2.Single(roller.ClickStop(slotData)).Start(this);
        }
        else
        {
            yield return CoroutineV2.Single(roller.Stop(slotData, readyHand)).Start(this);
        }

        if (state.TypeGame == GameType.MAIN)
        {
            _bottomMain.UIStopButton.GetComponent<Button>().interactable = false;
        }

        DebugEx.Log("停輪 ", state.TypeGame, " 盤面: ", ShownBoard(roller as RollerType1), " 結果: ", slotData.ToString(Json.FormatType.JSON_Formatting_None));
    }

    /// <summary>
    /// 滾輪上停下的圖標 (依列由左至右)
    /// </summary>
    private static string ShownBoard(RollerType1 roller)
    {
        if (roller == null)
        {
            return string.Empty;
        }

        var ids = new List<string>();
        for (int i = 0; i < roller.RollerRowNum * roller.RollerColumnNum; i++)
        {
            var reel = roller.GetReelType(i % roller.RollerColumnNum + 1);
            ids.Add(reel.GetSymbolTypeByRollerIndex(i).NowType.ToString());
        }
        return "[" + string.Join(",", ids.ToArray()) + "]";
    }

    #endregion

    #region 得獎

    /// <summary>
    /// 加上得獎金額並更新介面
    /// </summary>
    public void SetWinMoneyAndRunAni(BaseState state, double winMoney, bool runAni)
    {
        double before = state.OneSpinWinMoney;
        state.OneSpinWinMoney += winMoney;
        state.AllSpinWinMoney += winMoney;

        if (state.TypeGame == GameType.FREESPIN)
        {
            if (_bottomFreeSpin != null)
            {
                _bottomFreeSpin.SetTotalWin(state.AllSpinWinMoney);
            }
            return;
        }

        if (!runAni)
        {
            _bottomMain.SetWin(state.OneSpinWinMoney);
            return;
        }

        double now = before;
        DOTween.To(() => now, x =>
        {
            now = x;
            _bottomMain.SetWin(Math.Round(x));
        }, state.OneSpinWinMoney, 0.5f).OnComplete(() => _bottomMain.SetWin(state.OneSpinWinMoney));
    }

    /// <summary>
    /// 贏分特效等級 (0: 無, 1~3 依押注倍數)
    /// </summary>
    public int CheckWinMoneyEffectType(double money, string type)
    {
        double bet = CommonData.GetTotalBet(SlotId);
        if (money <= 0 || bet <= 0)
        {
            return 0;
        }
        double rate = money / bet;
        if (rate >= 10)
        {
            return 3;
        }
        if (rate >= 3)
        {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// 得到資源的特效
    /// </summary>
    public void Effect3DGet(ResourceItemType type, int effectType, bool isFront)
    {
        if (effectType > 0 && isFront)
        {
            SlotSoundPool.Play(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.GotScore));
        }
    }

    /// <summary>
    /// 大獎等級 (依押注倍數)
    /// </summary>
    public BigWinType checkBigWinType(double money)
    {
        double bet = CommonData.GetTotalBet(SlotId);
        if (bet <= 0)
        {
            return BigWinType.None;
        }
        double rate = money / bet;
        if (rate >= 50)
        {
            return BigWinType.Super;
        }
        if (rate >= 25)
        {
            return BigWinType.Mega;
        }
        if (rate >= 10)
        {
            return BigWinType.Big;
        }
        return BigWinType.None;
    }

    /// <summary>
    /// 大獎視窗
    /// </summary>
    public IEnumerator CheckOnBigWin(double money, BaseState state)
    {
        var type = checkBigWinType(money);
        if (type == BigWinType.None || SlotBigWinContent == null)
        {
            yield break;
        }

        var request = new UIRequest_SlotBigWinPanel(1, new object[] { (int)type, money, IsAutoMode, SlotId });
        if (_bigWinPanel == null)
        {
            yield return CoroutineV2.Single(UIManager.Instance.Create(SlotBigWinContent, request, (x) =>
            {
                _bigWinPanel = (SlotBigWinPanel)x;
            })).Start(this);
        }
        yield return CoroutineV2.Single(UIManager.Instance.Waiting(_bigWinPanel, request.ShowData)).Start(this);
    }

    public IEnumerator OnJackpot(int jpType, double money, BaseState state)
    {
        DebugEx.Log("機台 JP: ", jpType, " ", money);
        SlotSoundPool.Play(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.Jp));
        yield return CoroutineV2.WaitTime(1f).Start(this);
    }

    /// <summary>
    /// 免費遊戲中得到的資源先存著, 回主遊戲時才加到身上
    /// </summary>
    public void AddResourceToMain(IResourceItem[] items)
    {
        if (items != null)
        {
            _mainResources.AddRange(items);
        }
    }

    public void AddExResourceToMain(IResourceItem[] items)
    {
        if (items != null)
        {
            _mainExResources.AddRange(items);
        }
    }

    /// <summary>
    /// 一轉結束: 得到的資源加到身上
    /// </summary>
    public IEnumerator CheckGetResoure(BaseState state)
    {
        if (state.TypeGame != GameType.MAIN)
        {
            yield break;
        }

        ResourceManager.AddResourceItems(state.ResourceList);
        ResourceManager.AddResourceItems(state.ExResourceList);
        ResourceManager.AddResourceItems(_mainResources);
        ResourceManager.AddResourceItems(_mainExResources);
        _mainResources.Clear();
        _mainExResources.Clear();
    }

    #endregion

    #region 免費遊戲

    /// <summary>
    /// 進入免費遊戲, 轉完全部免費次數後回到主遊戲
    /// </summary>
    /// <param name="spinRound">免費次數</param>
    /// <param name="info">(未使用)</param>
    public IEnumerator OnFreeSpin(int spinRound, string info = null)
    {
        IsInFreeSpin = true;
        var mainState = MainState;
        yield return CoroutineV2.Single(CreateFreeSpin()).Start(this);
        var freeState = FreeSpinState;
        var freeRoller = (BaseRoller)GetGameUI(GameType.FREESPIN);

        freeState.SpinRound = spinRound;
        freeState.SpinMaxRound = spinRound;
        freeState.AllSpinWinMoney = 0;
        freeState.OneSpinWinMoney = 0;

        SlotSoundPool.Play(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.FreeSpinGet));
        yield return CoroutineV2.Single(freeState.FreeSpinChangeBg()).Start(this);

        // 切到免費遊戲
        yield return CoroutineV2.Single(ShowFreeSpinRoller()).Start(this);
        yield return CoroutineV2.Single(freeRoller.InitialUI()).Start(this);
        yield return CoroutineV2.Single(freeRoller.StartGameAni()).Start(this);
        SlotSoundPool.Play(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.FreeSpinBg));

        var wasSpinning = IsSpinning;
        while (freeState.SpinRound > 0)
        {
            freeState.SpinRound--;
            _bottomFreeSpin.SetCurrentRound(freeState.SpinMaxRound - freeState.SpinRound);
            _bottomFreeSpin.SetMaxRound(freeState.SpinMaxRound);
            yield return CoroutineV2.Single(OneSpin(freeState, string.Empty, 0)).Start(this);
            if (freeState.GameRunData == null)
            {
                // 伺服器沒有結果 (免費次數已用完或斷線): 結束免費遊戲
                break;
            }
            yield return CoroutineV2.WaitTime(0.5f).Start(this);
        }
        IsSpinning = wasSpinning;

        double freeWin = freeState.AllSpinWinMoney;
        DebugEx.Log("免費遊戲結束, 共贏得: ", freeWin);
        SlotSoundPool.Stop(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.FreeSpinBg));
        SlotSoundPool.Play(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.FreeSpinEnd));
        yield return CoroutineV2.Single(freeRoller.EndGameAni()).Start(this);
        // 停掉免費遊戲最後一轉的得獎輪播
        yield return CoroutineV2.Single(freeRoller.InitialUI()).Start(this);
        yield return CoroutineV2.Single(CheckOnBigWin(freeWin, freeState)).Start(this);

        // 回主遊戲
        yield return CoroutineV2.Single(ShowMainGame()).Start(this);
        SlotSoundPool.Play(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.Bg));

        IsInFreeSpin = false;
    }

    /// <summary>
    /// 建立免費遊戲的狀態與滾輪 (已建立時不做事)
    /// </summary>
    private IEnumerator CreateFreeSpin()
    {
        var freeState = FreeSpinState;
        if (freeState == null)
        {
            freeState = (BaseFreeSpinState)CreateState("FreeSpinState_");
            _states[GameType.FREESPIN] = freeState;
            freeState.OnReSpinState = MainState.OnReSpinState;
        }

        var freeRoller = (BaseRoller)GetGameUI(GameType.FREESPIN);
        if (freeRoller == null)
        {
            // 場景已放著的免費滾輪 (機台 43: 主滾輪建立時就拿它): 用它, 不另建第二個
            var content = SlotFreeSpinRollerContent.transform;
            freeRoller = content.childCount > 0 ? content.GetChild(0).GetComponent<BaseRoller>() : null;
            if (freeRoller != null)
            {
                freeRoller.Initial(_setting.FreeSpinRollerPath, new object[] { this, freeState, _setting });
            }
            else
            {
                yield return CoroutineV2.Single(BaseGameUI.Create(SlotFreeSpinRollerContent, _setting.FreeSpinRollerPath, this, freeState, _setting, (x) =>
                {
                    freeRoller = (BaseRoller)x;
                })).Start(this);
            }
            _gameUIs[GameType.FREESPIN] = freeRoller;
            freeState.SetData(this, _setting, freeRoller);
            yield return CoroutineV2.Single(freeState.GetGameInData()).Start(this);
            freeRoller.SetData(new object[] { _setting.SourceFreeSpinSymbol, _setting.SourceFreeSpinLine, freeState.GameInData });
            yield return CoroutineV2.Single(freeRoller.CreatOtherUI()).Start(this);
        }
    }

    /// <summary>
    /// 切到免費遊戲的滾輪與下方介面
    /// </summary>
    public IEnumerator ShowFreeSpinRoller()
    {
        IsInFreeSpin = true;
        var freeState = FreeSpinState;
        HideMainSlotRoller();
        _bottomMain.gameObject.SetActive(false);
        if (_bottomFreeSpin == null)
        {
            yield return CoroutineV2.Single(SlotBottomUI_FreeSpin.Create(FreeSpinBottomUIContent, _setting.FreeSpinBottomUIID, (x) =>
            {
                _bottomFreeSpin = (SlotBottomUI_FreeSpin)x;
            })).Start(this);
        }
        yield return CoroutineV2.Single(UIManager.Instance.Show(_bottomFreeSpin, new object[] { freeState.SpinRound, freeState.SpinMaxRound })).Start(this);
        ShowFreeSlotRoller();
        yield return CoroutineV2.Single(UIManager.Instance.Show(GetGameUI(GameType.FREESPIN))).Start(this);
    }

    /// <summary>
    /// 回主遊戲的滾輪與下方介面
    /// </summary>
    public IEnumerator ShowMainGame()
    {
        var freeState = FreeSpinState;
        HideFreeSlotRoller();
        yield return CoroutineV2.Single(UIManager.Instance.Hide(_bottomFreeSpin)).Start(this);
        _bottomMain.gameObject.SetActive(true);
        ShowMainSlotRoller();
        GetSlotEffect(AniType.BgEffect).GetChild(0).gameObject.SetActive(false);
        MainState.JoinWinMoney(freeState.AllSpinWinMoney);
        IsInFreeSpin = false;
    }

    /// <summary>
    /// 轉一次 (機台自己轉免費遊戲時用): 同 OneSpin, 轉完後還在原本的旋轉中
    /// </summary>
    /// <param name="isMain">(未使用)</param>
    public IEnumerator RunSpin(BaseMainState state, string gmSymbols = "", int gmType = 0, bool isMain = false)
    {
        var wasSpinning = IsSpinning;
        yield return CoroutineV2.Single(OneSpin(state, gmSymbols, gmType)).Start(this);
        IsSpinning = wasSpinning;
    }

    /// <summary>
    /// 免費遊戲中再得到免費次數 (不超過機台的免費次數上限)
    /// </summary>
    public IEnumerator OnRetriggerFreeGame(int addRound, object info = null)
    {
        var freeState = FreeSpinState;
        if (freeState == null)
        {
            yield break;
        }

        if (freeState.SpinLimitRound > 0 && freeState.SpinMaxRound + addRound > freeState.SpinLimitRound)
        {
            addRound = Math.Max(0, freeState.SpinLimitRound - freeState.SpinMaxRound);
        }
        freeState.SpinRound += addRound;
        freeState.SpinMaxRound += addRound;
        _bottomFreeSpin.SetMaxRound(freeState.SpinMaxRound);
        SlotSoundPool.Play(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.FreeSpinRetrigger));
        yield return CoroutineV2.WaitTime(1f).Start(this);
    }

    public void HideMainSlotRoller()
    {
        SlotRollerContent.SetActive(false);
    }

    public void ShowMainSlotRoller()
    {
        SlotRollerContent.SetActive(true);
    }

    public void HideFreeSlotRoller()
    {
        SlotFreeSpinRollerContent.SetActive(false);
    }

    public void ShowFreeSlotRoller()
    {
        SlotFreeSpinRollerContent.SetActive(true);
    }

    #endregion

    #region 機台1沒有的玩法

    /// <summary>
    /// 進入 Bonus 遊戲: 開機台的 Bonus 介面 (BonusGameState_N 的 SlotBonusGamePanel_N), 給它 bonusData, 等它玩完自己關閉後回主遊戲
    /// (得分加到主遊戲, 免費遊戲中加到免費遊戲)
    /// </summary>
    /// <param name="info">(未使用)</param>
    public IEnumerator OnBonusGame(object[] bonusData, SlotDefaultSound bgSound, object info = null)
    {
        var winState = IsInFreeSpin ? FreeSpinState : MainState;
        var bonusState = (BaseBonusState)CreateState("BonusGameState_");
        _states[GameType.BONUS] = bonusState;

        BaseGameUI bonusGame = null;
        yield return CoroutineV2.Single(BaseGameUI.Create(SlotBonusGameContent, _setting.BonusGamePath, this, bonusState, _setting, (x) =>
        {
            bonusGame = (BaseGameUI)x;
        })).Start(this);
        _gameUIs[GameType.BONUS] = bonusGame;
        bonusState.SetData(this, _setting, bonusGame);
        bonusGame.SetData(new object[] { _setting.SourceBonus });

        SlotSoundPool.Stop(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.Bg));
        SlotSoundPool.Play(SlotCommonData.GetSoundStartId(SlotId, bgSound));
        yield return CoroutineV2.Single(UIManager.Instance.Show(bonusGame, bonusData)).Start(this);

        // Bonus 介面玩完後自己 Close (中途可能暫時隱藏自己, 例如過場時)
        while (bonusGame != null && bonusGame.transform.IsChildOf(SlotBonusGameContent.transform))
        {
            yield return null;
        }
        _gameUIs.Remove(GameType.BONUS);
        _states.Remove(GameType.BONUS);

        SlotSoundPool.Stop(SlotCommonData.GetSoundStartId(SlotId, bgSound));
        SlotSoundPool.Play(SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.Bg));
        winState.JoinWinMoney(bonusState.BonusGameTotalWin);
    }

    /// <summary>
    /// 訂製型遊戲: 狀態 (CustomizeState_N) 與它的介面 (機台的 CustomizePath), 介面自己向狀態要結果 (CheckCanRun)
    /// </summary>
    private IEnumerator CreateCustomize()
    {
        var state = CreateState("CustomizeState_");
        _states[GameType.MAIN] = state;
        BaseGameUI ui = null;
        yield return CoroutineV2.Single(BaseGameUI.Create(SlotRollerContent, _setting.CustomizePath, this, state, _setting, (x) =>
        {
            ui = (BaseGameUI)x;
        })).Start();
        _gameUIs[GameType.MAIN] = ui;
        state.SetData(this, _setting, ui);
        yield return CoroutineV2.Single(UIManager.Instance.Show(ui)).Start();
    }

    /// <summary>
    /// 開啟收集頁 (代幣類型: SlotCollectPanel_類型), 玩家關閉後返回
    /// </summary>
    public IEnumerator ShowCollect(int tokenType)
    {
        BaseGameUI collectPanel = null;
        yield return CoroutineV2.Single(BaseGameUI.Create(SlotBonusGameContent, "Slot/UI/SlotCollectPanel_" + tokenType, this, MainState, _setting, (x) =>
        {
            collectPanel = x as BaseGameUI;
        })).Start(this);
        if (collectPanel == null)
        {
            yield break;
        }
        yield return CoroutineV2.Single(UIManager.Instance.Show(collectPanel)).Start(this);
        while (collectPanel != null && collectPanel.gameObject.activeSelf)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 得到 Bonus 遊戲的提示 (次數)
    /// </summary>
    public IEnumerator ShowGetUI(int count)
    {
        DebugEx.Log("得到 Bonus 遊戲: ", count);
        yield return CoroutineV2.WaitTime(1f).Start(this);
    }

    /// <summary>
    /// 遊戲結束的總獎金提示
    /// </summary>
    public IEnumerator ShowEndUI(double winMoney)
    {
        DebugEx.Log("遊戲結束, 共贏得: ", winMoney);
        yield return CoroutineV2.WaitTime(1f).Start(this);
    }

    /// <summary>
    /// 進入 ReSpin: 用 ReSpinState_N (沒有自己的滾輪時用原本狀態的滾輪) 轉完次數 (中途可再加), 贏分加回原本的狀態
    /// </summary>
    /// <param name="isRetrigger">(未使用)</param>
    public IEnumerator OnRespin(BaseState state, int reSpinTimes, bool isRetrigger = false)
    {
        var parentState = (BaseMainState)state;
        var reSpinState = (BaseFreeSpinState)parentState.OnReSpinState;
        if (reSpinState == null)
        {
            DebugEx.LogWarning("機台沒有 ReSpin: ", SlotId);
            yield break;
        }
        if (reSpinState.RollerBase == null || reSpinState.RollerBase == GetGameUI(GameType.MAIN) || reSpinState.RollerBase == GetGameUI(GameType.FREESPIN))
        {
            reSpinState.SetData(this, _setting, GetGameUI(state.TypeGame));
        }
        _states[GameType.RESPIN] = reSpinState;
        reSpinState.SpinRound = reSpinTimes;
        reSpinState.SpinMaxRound = reSpinTimes;
        reSpinState.AllSpinWinMoney = 0;
        SetReSpinInfo(reSpinState, true);

        var wasSpinning = IsSpinning;
        while (reSpinState.SpinRound > 0)
        {
            reSpinState.SpinRound--;
            SetReSpinInfo(reSpinState, true);
            yield return CoroutineV2.Single(OneSpin(reSpinState, string.Empty, 0)).Start(this);
            // 一轉結束時 OneSpin 停了旋轉中; ReSpin 還是原本那一轉的一部分
            IsSpinning = wasSpinning;
            if (reSpinState.GameRunData == null)
            {
                break;
            }
            yield return CoroutineV2.WaitTime(0.5f).Start(this);
        }
        IsSpinning = wasSpinning;
        CoroutineV2.StopCoroutinesBy(reSpinState, true);

        SetReSpinInfo(reSpinState, false);
        _states.Remove(GameType.RESPIN);
        DebugEx.Log("ReSpin 結束, 共贏得: ", reSpinState.AllSpinWinMoney);
        parentState.JoinWinMoney(reSpinState.AllSpinWinMoney);
    }

    /// <summary>
    /// 這個狀態 (主遊戲或免費遊戲) 有沒有 ReSpin 玩法
    /// </summary>
    public bool CheckOnReSpin(BaseState state)
    {
        var mainState = state as BaseMainState;
        return mainState != null && mainState.OnReSpinState != null;
    }

    /// <summary>
    /// 正在進行的 ReSpin 是從哪個遊戲 (主遊戲或免費遊戲) 進來的
    /// </summary>
    public GameType CheckOnReSpinGameType()
    {
        return IsInFreeSpin ? GameType.FREESPIN : GameType.MAIN;
    }

    /// <summary>
    /// ReSpin 中再得到次數
    /// </summary>
    public IEnumerator OnRetriggerReSpin(int reSpinTimes)
    {
        var reSpinState = (BaseFreeSpinState)GetState(GameType.RESPIN);
        if (reSpinState == null)
        {
            yield break;
        }
        reSpinState.SpinRound += reSpinTimes;
        reSpinState.SpinMaxRound += reSpinTimes;
        SetReSpinInfo(reSpinState, true);
    }

    private void SetReSpinInfo(BaseFreeSpinState reSpinState, bool show)
    {
        if (IsInFreeSpin)
        {
            _bottomFreeSpin.ShowReSpinInfo(show);
            _bottomFreeSpin.SetReSpin(reSpinState.SpinRound, reSpinState.SpinMaxRound);
        }
        else
        {
            _bottomMain.ShowReSpinInfo(show);
            _bottomMain.SetReSpin(reSpinState.SpinRound, reSpinState.SpinMaxRound);
        }
    }

    #endregion
}
