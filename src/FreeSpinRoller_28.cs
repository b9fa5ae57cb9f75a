/*
 * Runs the free-spin reels of a five-column, four-row slot in which whole columns can be locked as
 * wild. SetParams builds the effect objects and fixes the reel geometry. CreatOtherUI then creates
 * and wires a background roller and its state. Before each spin and on recovery, columns flagged
 * in the state's AllWildData get fixed content and a separate spin setting. AllWayWin loops the
 * win animations. Cleanup methods read the state's noShowIndex, which InitialUI clears, to keep
 * chosen symbol positions hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FreeSpinRoller_28 : Roller_28
{
    /// <summary>
    /// Fixed reel strip of five 1 entries; SetParamBeforeSpin gives it to every column flagged wild
    /// and shows it from index 0.
    /// </summary>
    private Json AllWildReelContent = Json.Parse("[1,1,1,1,1]");
    protected override string BGRollerPath
    {
        get { return "Slot/UI/BonusGame/Bonus28/FreeSpinSlotBGRoller_28"; }
    }

    public FreeSpinBGState_28 FSBgState { get; protected set; }
    public FresSpinBGRoller_28 FSBgRoller { get; protected set; }

    protected override void SetParams()
    {
        // Win-row effects come from effect group 6, the column effects from group 7 and the door
        // effect from group 8, all instantiated under their own containers.
        Rows_3 = Instantiate(_controller.GetSlotEffect(6).Find("3Rows").gameObject, GoldenReelAwardContent.transform);
        Rows_4[0] = Instantiate(_controller.GetSlotEffect(6).Find("4Rows1").gameObject, GoldenReelAwardContent.transform);
        Rows_4[1] = Instantiate(_controller.GetSlotEffect(6).Find("4Rows2").gameObject, GoldenReelAwardContent.transform);
        Rows_5 = Instantiate(_controller.GetSlotEffect(6).Find("5Rows").gameObject, GoldenReelAwardContent.transform);

        Instantiate(_controller.GetSlotEffect(8).Find("Open").gameObject, DoorContent.transform).SetActive(true);
        DoorAni = _controller.GetSlotEffect(8).Find("Open").gameObject;

        // bonus容器
        DoorContent.SetActive(true);

        // Creates FreeColumn2 to FreeColumn5 hidden, one per column from the second. The name is
        // reset because Unity's Instantiate adds "(Clone)", and AllWayWin and RecoverReelData look
        // these objects up with Find by the plain name.
        for (var i = 2; i <= 5; i++)
        {
            var tmpOBJ = Instantiate(_controller.GetSlotEffect(7).Find("FreeColumn" + i).gameObject, allWildEffectContent.transform);
            tmpOBJ.SetActive(false);
            tmpOBJ.name = "FreeColumn" + i;
        }

        RollerRowNum = 4;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 0);
        // Every column uses a 194x119 cell, and SymbolContentSpaceXY steps each symbol 119 units
        // vertically.
        SymbolContentWH = new[]
        {
            new Vector2(194, 119), new Vector2(194, 119), new Vector2(194, 119), new Vector2(194, 119),
            new Vector2(194, 119)
        };
        SymbolWH = new[]
        {
            new Vector2(194, 119), new Vector2(194, 119), new Vector2(194, 119), new Vector2(194, 119),
            new Vector2(194, 119)
        };
        SymbolTypeWithWH = new Dictionary<int, Vector2>
        {
            {1, new Vector2(171.5f, 276)},
            {2, new Vector2(278, 187)},
            {3, new Vector2(258.5f, 193.5f)},
            {4, new Vector2(193f, 164)},
            {5, new Vector2(193f, 164)},
            {6, new Vector2(193f, 164)},
            {7, new Vector2(193f, 164)}
        };
        SymbolContentSpaceXY = new Vector3[]
        {
            new Vector2(0, 119), new Vector2(0, 119), new Vector2(0, 119), new Vector2(0, 119), new Vector2(0, 119)
        };
        // Column centres are 208 units apart, from -420 to 412, all at y 128.
        ReelXY = new Vector3[] {new Vector2(-420, 128), new Vector2(-212, 128), new Vector2(-4, 128), new Vector2(204, 128), new Vector2(412,128) };
        LayerNum = 2;
        // Symbol types 2 and 3 are drawn on layer 2 of the LayerNum 2 layers; other types use the
        // default layer.
        SymbolTypeInLayer = new Dictionary<int, int>
        {
            { 2, 2 },
            { 3, 2 }
        };
        ReadyHandSymbolType = new[] {2};
        ReadyHandSymbolTypeOfNum = new[] {1};
        WillShowReadyHandSymbolMaximum = new[] {1,1,1,1,1};
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 10;
    }

    /// <summary>
    /// Resets the roller between rounds: clears noShowIndex first so the RemoveAllSymBolAni call
    /// below can show every position again. It then stops coroutines on the state, this roller and
    /// the reel container, and zeroes the line-money display.
    /// </summary>
    public override IEnumerator InitialUI()
    {
        ((FreeSpinState_28)_baseState).noShowIndex.Clear();
        CoroutineV2.StopCoroutinesBy(_baseState, true);
        CoroutineV2.StopCoroutinesBy(this, true);
        CoroutineV2.StopCoroutinesBy(AllReelObj, true);
        RollerMask.SetActive(false);
        RemoveAllSymBolAni();
        RemoveAniInSymbol();
        ChangeAniObj.ExRemoveAllChildren();
        HideAllLineObj();
        LineMoneyObj.SetActive(false);
        LineMoneyText.text = "0";
        yield break;
    }

    public override IEnumerator CreatOtherUI()
    {
        // Builds the background state by reflection from the setting ID, so a class named
        // FreeSpinBGState_ plus that ID must exist and be a FreeSpinBGState_28.
        FSBgState =
            (FreeSpinBGState_28) Activator.CreateInstance(Type.GetType("FreeSpinBGState_" + _setting.ID));
        yield return BaseGameUI.Create(BGRollerContent, BGRollerPath, _controller, FSBgState,
            _setting, x => { FSBgRoller = (FresSpinBGRoller_28) x; }).Single().Start();
        // FSBgRoller is only assigned in the Create callback, so this wiring must follow the yield
        // above.
        FSBgState.SetData(_controller, _setting, FSBgRoller);
        FSBgState.parentRoller = this;
        FSBgState.parentState = _baseState;
        FSBgRoller.SetData(_setting.SourceMainSymbol);
        yield return UIManager.Instance.Show(FSBgRoller);
    }
    /// <summary>
    /// Runs once per layer: SetUseReelList switches the active reel list, so wild content is
    /// applied on every layer. It then returns to layer one before the order lists are computed.
    /// </summary>
    protected override void SetParamBeforeSpin()
    {
        foreach (var item in AllReelDicByLayer)
        {
            SetUseReelList(item.Key);
            //找到wild的位置
            for (var i = 0; i < RollerColumnNum; i++)
            {
                if ((int)((FreeSpinState_28) _baseState).AllWildData[i] == 1)
                {
                    // GetReelType is 1-based, hence i + 1 for the 0-based AllWildData index.
                    var curReel = GetReelType(i + 1);
                    curReel.SetReelContent(AllWildReelContent);
                    curReel.SetShowIndex(0);
                }
            }
        }
        BackReelListToLayerOne();

        IsRunAni = true;
        IsRunReadyHandIndex = -1;
        ReelStopSound = new Dictionary<int, int>();
        StartOrderReelAndDelay = CheckOrderReelAndDelay(SpinSettingParam.StartReel, true);
        StopOrderReelAndDelay = CheckOrderReelAndDelay(SpinSettingParam.StopReel, true);
    }

    /// <summary>
    /// Picks the stop sound for a reel. By default it is the ReelStop range offset by reelIndex -
    /// 1; for reel 3 that is start + 2. A nonzero ReelStopSound value v switches to the ready-hand
    /// range at start + v - 1 and also runs the ready-hand animation.
    /// </summary>
    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        var checkBingo = false;
        var soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReelStop) + reelIndex - 1;
        if (ReelStopSound != null && ReelStopSound.Count != 0)
        {
            // Once ReelStopSound is non-empty it must hold every stopping reel, since the
            // dictionary indexer throws on a missing key.
            var getValue = ReelStopSound[reelIndex];
            if (getValue != 0)
            {
                checkBingo = true;
                soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReadyHandGotNumAndBigGo) +
                          getValue - 1;
            }
        }

        SlotController.SlotSoundPool.Play(soundId);

        if (checkBingo)
        {
            yield return ReadyHandGotNumToRun(reelIndex).Single().Start();
        }
    }

    public override IEnumerator AllWayWin(Json data, double money)
    {
        ShowGetCoin(money);
        MoneyAni(money);
        var compleTimes = 0;
        // Repeats the show/hide cycle AllLinWinShowTimes times and skips the hide wait after the
        // last pass. With 3 times that gives 3 show waits and 2 hide waits.
        while (compleTimes < AllLinWinShowTimes)
        {
            foreach (var item in data)
            {
                // Only the first element of each win entry's value is passed to ShowSymBolAni.
                ShowSymBolAni(item.Value[0]);
            }

            if (money > 0)
                LineMoneyObj.SetActive(true);
            yield return CoroutineV2.WaitTime(AllLinWinShowTime).Start();
            LineMoneyObj.SetActive(false);
            RemoveAllSymBolAni();
            if (compleTimes + 1 < AllLinWinShowTimes)
                yield return CoroutineV2.WaitTime(AllLinWinHideTime).Start();
            compleTimes++;
        }

        // On a big win, the merged reels are redrawn as wild symbols and the column effects are
        // hidden.
        if (_controller.checkBigWinType(_baseState.OneSpinWinMoney) > 0)
        {
            var mergedReels = ((FreeSpinState_28) _baseState).mergeReels;
            if (mergedReels != null)
                for (int j = 0; j < mergedReels.Length; j++)
                {
                    SetAllWildSymbolShow(mergedReels[j], true);
                }

            for (var i = 2; i <= 5; i++)
                allWildEffectContent.transform.Find("FreeColumn" + i).gameObject.SetActive(false);
        }

        RemoveAllSymBolAni();
    }

    /// <summary>
    /// reelIndex is 1-based here, so AllWildData is read at reelIndex - 1. The wait is started on
    /// the reel, and wild columns spin with AllWildSpinSetting.
    /// </summary>
    protected override IEnumerator DelayToStartReel(int reelIndex, float delay)
    {
        var reel = GetReelType(reelIndex);
        if (delay != 0)
            yield return CoroutineV2.WaitTime(delay).Start(reel);

        if ((int)((FreeSpinState_28) _baseState).AllWildData[reelIndex - 1] == 1)
        {
            reel.RunAni(AllWildSpinSetting, GetIsClickStop());
        }
        else
            reel.RunAni(SpinSettingParam, GetIsClickStop());
    }
    /// <summary>
    /// Restores wild columns from the saved GameInData reel at the same column instead of the fixed
    /// wild strip. It loops over AllWildData.Count rather than RollerColumnNum.
    /// </summary>
    public override void RecoverReelData()
    {
        foreach (var item in AllReelDicByLayer)
        {
            SetUseReelList(item.Key);
            //找到wild的位置
            for (var i = 0; i < ((FreeSpinState_28) _baseState).AllWildData.Count; i++)
            {
                if ((int)((FreeSpinState_28) _baseState).AllWildData[i] == 1)
                {
                    var curReel = GetReelType(i + 1);
                    curReel.SetReelContent(((FreeSpinState_28) _baseState).GameInData["reel"][i]);
                    curReel.SetShowIndex(0);
                }
            }
        }
        BackReelListToLayerOne();

        for (var i = 2; i <= 5; i++)
            allWildEffectContent.transform.Find("FreeColumn" + i).gameObject.SetActive(false);
    }
    public override void RemoveAllSymBolAni()
    {
        AllSymbolAniObj.ExRemoveAllChildren();
        // The loop variable runs over all 20 flat symbol positions, 0 to 19, not over columns. A
        // position whose Mg is inactive is re-checked unless noShowIndex lists it, which keeps it
        // hidden.
        for (var column = 0; column <= RollerColumnNum * RollerRowNum - 1; column++)
        {
            var symbolObj = GetMcSymbol(column);
            var symbol = symbolObj.GetComponent<SymbolType1>();
            if (!symbol.Mg.activeInHierarchy)
            {
                if(((FreeSpinState_28) _baseState).noShowIndex.Contains(column))
                    continue;
                symbol.CheckMgShow();
            }
        }
    }
}
