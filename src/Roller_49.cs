using System.Collections;
using System.Collections.Generic;
using Common.Audio;
using Common.Data;
using Common.Settings;
using Engine.GameDatas;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 49號機台的滾輪: 5軸3列, SS 的金額文字隨下注更新, Hold Spin 的收集數與金額 (免費遊戲中顯示次數)
/// </summary>
public class Roller_49 : RollerType1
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

    public GameObject holdSpinBackgroundAniObj = null;

    public GameObject lightAniObj = null;

    public List<int> ssWeights;

    public int ssWeightTotal;

    public enum UpdateSlot49Type
    {
        ChangeBet,
    }

    public class UpdateChangeBetEvent : BaseEvent<UpdateSlot49Type> {};

    public static UpdateChangeBetEvent ChangeBetEvent { get; set; }

    private double holdSpinMoney;

    private int collectNum;

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0.0f, -42.0f);

        SymbolContentWH = new Vector2[5];
        SymbolWH = new Vector2[5];
        SymbolContentSpaceXY = new Vector3[5];
        ReelXY = new Vector3[5];
        for (int i = 0; i < 5; i++)
        {
            SymbolContentWH[i] = new Vector2(178.0f, 178.0f);
            SymbolWH[i] = new Vector2(178.0f, 178.0f);
            SymbolContentSpaceXY[i] = new Vector2(0.0f, 178.0f);
            ReelXY[i] = new Vector2(-404.0f + i * 202.0f, 180.0f);
        }

        SymbolTypeWithWH = new Dictionary<int, Vector2>();
        ReadyHandSymbolType = new int[] { };
        ReadyHandSymbolTypeOfNum = new int[] { };
        WillShowReadyHandSymbolMaximum = new int[5];
        AllWinFreeGameSymbolNum = 15;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = false;

        setProbability();
        //進機台時 (主遊戲的滾輪) 重建, 免費遊戲的滾輪加在同一個事件上
        ChangeBetEvent = new UpdateChangeBetEvent();
        setCollectObj(false);
        setHoldSpinMoneyObj(false);
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/McReelType_1");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_49");
    }

    protected override void CreateSymbol(int layer, int reelIndex, ReelBase mcReelType)
    {
        int symbolNum = RollerRowNum + 2;
        List<int> firstTypes = mcReelType.GetFirstCreat(symbolNum);
        for (int symbolIndex = 1; symbolIndex <= symbolNum; symbolIndex++)
        {
            GameObject symbolObj = mcReelType.AllSymbol.ExAddChild(mcSymbolPrefab);
            SymbolType49 mcSymbol = symbolObj.GetComponent<SymbolType49>();
            mcSymbol.UpdateBetNum(new object[] { GameDatasManager.Get<SlotData>().GetTotalBet(49) });
            mcSymbol.SetProbability(ssWeights, ssWeightTotal);
            ChangeBetEvent.AddCallback(UpdateSlot49Type.ChangeBet, mcSymbol.UpdateBetNum);
            int iniIndex = (symbolIndex - 1) * RollerColumnNum + (reelIndex - 1) - RollerColumnNum;
            mcSymbol.SetIniData(_setting.ID, symbolIndex, iniIndex, layer, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
            mcReelType.SymbolDicInRoller.Add(iniIndex, symbolObj);
            mcReelType.SymbolDicInReelByInRollerIndex.Add(symbolIndex, iniIndex);
            mcSymbol.SetPosData(SymbolContentSpaceXY[reelIndex - 1], SymbolWH[reelIndex - 1], SymbolContentWH[reelIndex - 1]);
            mcSymbol.SetSprite(mcSymbol.Mg, firstTypes.ExRemoveAt(0));
        }
    }

    /// <summary>
    /// Hold Spin: SS 留在盤面上, 其他格子重轉 Fixed 1961 次 (ReSpinState_49, 在這個滾輪上轉)
    /// </summary>
    public IEnumerator RunReSpin()
    {
        yield return new WaitForSeconds(1.0f);
        RemoveAllSymBolAni();
        CSAudio.StopMusic();
        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.BonusBg);

        ReSpinState_49 reSpinState = (ReSpinState_49)((BaseMainState)_baseState).OnReSpinState;
        reSpinState.SetParentParam(_controller, _setting, _baseState.TypeGame, this);

        setCollectObj(true);
        setHoldSpinMoneyObj(true);
        setHoldSpinMoneyObjBoolWin(true);
        resetHoldSpinMoney();
        if (_baseState.GameRunData["hiGetMoney"] != null)
        {
            setHoldSpinMoneyText((double)_baseState.GameRunData["hiGetMoney"]);
        }

        yield return CoroutineV2.Single(_controller.OnRespin(_baseState, (int)CSSettingsV3.SlotFixedBvalue(49, 1961))).Start(null);

        setCollectObj(false);
        setHoldSpinMoneyObj(_baseState.TypeGame == GameType.FREESPIN);
        setHoldSpinMoneyObjBoolWin(false);
        CSAudio.PlaySlotUse(_setting, _baseState.TypeGame == GameType.FREESPIN ? SlotDefaultSound.FreeSpinBg : SlotDefaultSound.Bg);
    }

    /// <summary>
    /// Hold Spin 每一轉前: 開啟它的狀態還在等 Hold Spin 結束, 不關它的協程
    /// </summary>
    public override IEnumerator InitialUIByReSpin()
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
        Json sProbability = CSSettingsV3.Slot049.SsMain[1].Weight;
        for (int i = 0; i < sProbability.Count; i++)
        {
            ssWeights.Add((int)sProbability[i]);
            ssWeightTotal += (int)sProbability[i];
        }
    }

    public override void BetClickEvent()
    {
        ChangeBetEvent.DispatchCallback(UpdateSlot49Type.ChangeBet, GameDatasManager.Get<SlotData>().GetTotalBet(49));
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

    /// <summary>
    /// SS 的金額: 14~25 為 Fixed 1200 起 × 總押注, 26 起為 JP
    /// </summary>
    public double getHoldSpinNum(int type)
    {
        if (type >= 26)
            return GameDatasManager.Get<SlotData>().GetJP((SlotJackpotType)(type - 26 + 1), 49, SlotController.CommonData.GetBetLevel(49));
        return CSSettingsV3.SlotFixedBvalue(49, 1200 + type - 14) * SlotController.CommonData.GetTotalBet(49);
    }
}
