using System;
using System.Collections;
using System.Collections.Generic;
using Common.Audio;
using Common.Data;
using Common.Settings;
using Engine.GameDatas;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 25號機台的滾輪: 5軸3列 + 第6軸 (大SS), SS 的金額文字隨下注更新, Hold Spin 的收集數與金額
/// </summary>
public class Roller_25 : RollerType1
{
    [HeavyDutyInspector.Comment("holdSpinMoneyObj", HeavyDutyInspector.CommentType.Info)]
    public GameObject holdSpinMoneyObj = null;

    [HeavyDutyInspector.Comment("holdSpinMoneyMainText", HeavyDutyInspector.CommentType.Info)]
    public Text holdSpinMoneyText = null;

    /// <summary>
    /// Hold Spin 標題 (次數)
    /// </summary>
    public GameObject holdSpinMoneyText1 = null;

    /// <summary>
    /// Hold Spin 標題 (贏分)
    /// </summary>
    public GameObject holdSpinMoneyText2 = null;

    [HeavyDutyInspector.Comment("holdSpinCollectObj", HeavyDutyInspector.CommentType.Info)]
    public GameObject holdSpinCollectObj = null;

    [HeavyDutyInspector.Comment("holdSpinCollectText", HeavyDutyInspector.CommentType.Info)]
    public Text holdSpinCollectText = null;

    public GameObject holdSpinAniObj = null;

    public GameObject topAniObj = null;

    public GameObject lightAniObj = null;

    public List<int> ssWeights;

    public int ssWeightTotal;

    public enum UpdateSlot25Type
    {
        ChangeBet,
    }

    public class UpdateChangeBetEvent : BaseEvent<UpdateSlot25Type> {};

    public static UpdateChangeBetEvent ChangeBetEvent { get; set; }

    private const string JpRollerPath = "Slot/UI/BonusGame/Bonus25/JpRoller_25";

    /// <summary>
    /// 免費遊戲的大SS (JP) 滾輪
    /// </summary>
    public JpState_25 JpState { get; private set; }
    public JpRoller_25 JpRoller { get; private set; }

    private double holdSpinMoney;

    private int collectNum;

    /// <summary>
    /// Hold Spin 中 (在這個滾輪上轉)
    /// </summary>
    private bool _inReSpin;

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 6;
        maskXY = new Vector2(0, -42);

        SymbolContentWH = new Vector2[6];
        SymbolWH = new Vector2[6];
        SymbolContentSpaceXY = new Vector3[6];
        ReelXY = new Vector3[6];
        for (int i = 0; i < 6; i++)
        {
            SymbolContentWH[i] = new Vector2(178, 160);
            SymbolWH[i] = new Vector2(178, 160);
            SymbolContentSpaceXY[i] = new Vector2(0, 160);
            ReelXY[i] = new Vector2(-445 + i * 178, 160);
        }

        SymbolTypeWithWH = new Dictionary<int, Vector2>();
        ReadyHandSymbolType = new int[] { };
        ReadyHandSymbolTypeOfNum = new int[] { };
        WillShowReadyHandSymbolMaximum = new int[6];
        AllWinFreeGameSymbolNum = 15;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;

        setProbability();
        //進機台時 (主遊戲的滾輪) 重建, 免費遊戲與大SS的滾輪加在同一個事件上
        if (ChangeBetEvent == null || _baseState.TypeGame == GameType.MAIN)
        {
            ChangeBetEvent = new UpdateChangeBetEvent();
        }
        setCollectObj(false);
        setHoldSpinMoneyObj(false);
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/ReelByRoller_25");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_25");
    }

    public override IEnumerator CreatOtherUI()
    {
        if (_baseState.TypeGame != GameType.FREESPIN)
            yield break;

        //免費遊戲的大SS滾輪
        JpState = new JpState_25();
        yield return CoroutineV2.Single(BaseGameUI.Create(_controller.SlotBonusGameContent, JpRollerPath, _controller, JpState, _setting,
            (x) => { JpRoller = (JpRoller_25)x; })).Start();
        JpState.SetData(_controller, _setting, JpRoller);
        JpState.SetParentParam(this);
        JpState.ReSpinState = (ReSpinState_25)((BaseMainState)_baseState).OnReSpinState;
        yield return CoroutineV2.Single(JpState.GetGameInData()).Start();
        JpRoller.SetData(new object[1] { JpState.GameInData });
    }

    protected override void CreateSymbol(int layer, int reelIndex, ReelBase mcReelType)
    {
        int symbolNum = RollerRowNum + 2;
        List<int> firstTypes = mcReelType.GetFirstCreat(symbolNum);
        for (int symbolIndex = 1; symbolIndex <= symbolNum; symbolIndex++)
        {
            GameObject symbolObj = mcReelType.AllSymbol.ExAddChild(mcSymbolPrefab);
            SymbolType25 mcSymbol = symbolObj.GetComponent<SymbolType25>();
            mcSymbol.UpdateBetNum(GameDatasManager.Get<SlotData>().GetTotalBet(25));
            mcSymbol.SetProbability(ssWeights, ssWeightTotal);
            ChangeBetEvent.AddCallback(UpdateSlot25Type.ChangeBet, mcSymbol.UpdateBetNum);
            int iniIndex = (symbolIndex - 1) * RollerColumnNum + (reelIndex - 1) - RollerColumnNum;
            mcSymbol.SetIniData(_setting.ID, symbolIndex, iniIndex, layer, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
            mcReelType.SymbolDicInRoller.Add(iniIndex, symbolObj);
            mcReelType.SymbolDicInReelByInRollerIndex.Add(symbolIndex, iniIndex);
            mcSymbol.SetPosData(SymbolContentSpaceXY[reelIndex - 1], SymbolWH[reelIndex - 1], SymbolContentWH[reelIndex - 1]);
            mcSymbol.SetSprite(mcSymbol.Mg, firstTypes.ExRemoveAt(0));
        }
    }

    /// <summary>
    /// 盤面上 SS 停下時的特效
    /// </summary>
    public IEnumerator showCurSymbolAni25(int idx, string effectType = "1", int extraID = 0)
    {
        yield return CoroutineV2.Single(showCurSymbolAni(idx, effectType, extraID)).Start(this);
    }

    /// <summary>
    /// Hold Spin: SS 留在盤面上, 其他格子重轉 Fixed 1961 次 (ReSpinState_25)
    /// </summary>
    public IEnumerator RunReSpin()
    {
        yield return new WaitForSeconds(1.0f);
        RemoveAllSymBolAni();
        CSAudio.StopMusic();
        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.BonusBg);

        ReSpinState_25 reSpinState = (ReSpinState_25)((BaseMainState)_baseState).OnReSpinState;
        reSpinState.SetParentParam(_controller, _setting, _baseState.TypeGame, this);

        setCollectObj(true);
        setHoldSpinMoneyObj(true);
        setHoldSpinMoneyObjBoolWin(true);
        resetHoldSpinMoney();
        if (_baseState.GameRunData["hiGetMoney"] != null)
        {
            setHoldSpinMoneyText((double)_baseState.GameRunData["hiGetMoney"]);
        }

        _inReSpin = true;
        yield return CoroutineV2.Single(_controller.OnRespin(_baseState, (int)CSSettingsV3.SlotFixedBvalue(25, 1961))).Start(null);
        _inReSpin = false;

        setCollectObj(false);
        setHoldSpinMoneyObj(_baseState.TypeGame == GameType.FREESPIN);
        setHoldSpinMoneyObjBoolWin(false);
        CSAudio.PlaySlotUse(_setting, _baseState.TypeGame == GameType.FREESPIN ? SlotDefaultSound.FreeSpinBg : SlotDefaultSound.Bg);
    }

    public override IEnumerator InitialUI()
    {
        return _inReSpin ? InitialUIInReSpin() : base.InitialUI();
    }

    /// <summary>
    /// Hold Spin 每一轉前 (SlotController 在 ReSpin 呼叫): 免費遊戲的狀態在它的步驟裡等 Hold Spin 結束 (CheckReSpin), 不關它的協程
    /// </summary>
    public override IEnumerator InitialUIByReSpin()
    {
        return InitialUIInReSpin();
    }

    /// <summary>
    /// Hold Spin 每一轉前: 開啟它的狀態還在等 Hold Spin 結束, 不關它的協程 (狀態的步驟以 AllReelObj 為群組)
    /// </summary>
    private IEnumerator InitialUIInReSpin()
    {
        CoroutineV2.StopCoroutinesBy(this, true);
        RollerMask.SetActive(false);
        RemoveAllSymBolAni();
        RemoveAniInSymbol();
        HideAllLineObj();
        LineMoneyObj.SetActive(false);
        yield break;
    }

    public void setProbability()
    {
        ssWeights = new List<int>();
        ssWeightTotal = 0;
        Json sProbability = CSSettingsV3.Slot025.SsMain[1].Weight;
        for (int i = 0; i < sProbability.Count; i++)
        {
            ssWeights.Add((int)sProbability[i]);
            ssWeightTotal += (int)sProbability[i];
        }
    }

    public override void BetClickEvent()
    {
        ChangeBetEvent.DispatchCallback(UpdateSlot25Type.ChangeBet, GameDatasManager.Get<SlotData>().GetTotalBet(25));
    }

    /// <summary>
    /// 清除某格的圖 (大SS 在新的一轉前)
    /// </summary>
    public void ReSetSymbolSpritClear(int index)
    {
        foreach (var item in AllReelDicByLayer)
        {
            SetUseReelList(item.Key);
            SymbolType1 symbol = GetMcSymbolNoCheckIdLayer(index).GetComponent<SymbolType1>();
            symbol.SetSprite(symbol.Mg, 0);
        }
        BackReelListToLayerOne();
    }

    public void setCollectObj(bool bOpen)
    {
        holdSpinCollectObj.SetActive(bOpen);
    }

    public void setCollectText(int num)
    {
        collectNum += num;
        holdSpinCollectText.text = collectNum.ToString();
    }

    public void resetCollectNum()
    {
        collectNum = 0;
    }

    public void setHoldSpinMoneyObj(bool bOpen)
    {
        holdSpinMoneyObj.SetActive(bOpen);
    }

    /// <summary>
    /// 標題: 贏分 (true) 或次數 (false)
    /// </summary>
    public void setHoldSpinMoneyObjBoolWin(bool bWin)
    {
        holdSpinMoneyText1.SetActive(!bWin);
        holdSpinMoneyText2.SetActive(bWin);
    }

    public void setHoldSpinMoneyText(double num)
    {
        holdSpinMoney += num;
        holdSpinMoneyText.text = holdSpinMoney.ExFormatNumberWithComma();
    }

    public void setHoldSpinCountText(string numText)
    {
        holdSpinMoneyText.text = numText;
    }

    public void resetHoldSpinMoney()
    {
        holdSpinMoney = 0.0f;
    }

    public double getHoldSpinNum(int type)
    {
        int prize = type - 13;
        if (prize >= 7)
            return GameDatasManager.Get<SlotData>().GetJP((SlotJackpotType)(prize - 6), 25, SlotController.CommonData.GetBetLevel(25));
        return CSSettingsV3.SlotFixedBvalue(25, 1200 + prize) * SlotController.CommonData.GetTotalBet(25);
    }
}
