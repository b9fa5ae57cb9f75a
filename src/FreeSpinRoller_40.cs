/*
 * Free-spin main reel grid. SetParams instantiates effect objects and sets a two-layer 3x5
 * geometry, and CreatOtherUI builds and wires a background state and roller. Before each spin,
 * every column flagged 1 in the free-spin state's AllWildData gets a fixed strip; RecoverReelData
 * reloads flagged columns from the saved GameInData instead. _baseState is cast to
 * FreeSpinState_40 throughout, so it must be that type.
 */
using UnityEngine;
using System.Collections;
using Common;
using System.Collections.Generic;
using System;
using Common.Settings;
using System.Linq;

public class FreeSpinRoller_40 : Roller_40 {
	 protected override string BGRollerPath { get { return "Slot/UI/BonusGame/Bonus40/FreeSpinSlotBGRoller_40"; } }
    public FreeSpinBGState_40 FSBgState { get; protected set; }
    public FreeSpinBGRoller_40 FSBgRoller { get; protected set; }

    /// <summary>
    /// A five-entry strip whose every entry is 1; flagged columns show it during a spin.
    /// </summary>
    private Json AllWildReelContent = Json.Parse("[1,1,1,1,1]");


	protected override void SetParams() {
		// 放置特效父物件 
		Rows_3 = Instantiate(_controller.GetSlotEffect(6).Find("3Rows").gameObject, GoldenReelAwardContent.transform);
		Rows_4[0] = Instantiate(_controller.GetSlotEffect(6).Find("4Rows1").gameObject, GoldenReelAwardContent.transform);
		Rows_4[1] = Instantiate(_controller.GetSlotEffect(6).Find("4Rows2").gameObject, GoldenReelAwardContent.transform);
		Rows_5 = Instantiate(_controller.GetSlotEffect(6).Find("5Rows").gameObject, GoldenReelAwardContent.transform);

		//黃金開門特效
		DoorAni = _controller.GetSlotEffect(10).Find("Open").gameObject;

		// 魚動畫
		BubbleAndFishEffect.ExAddChild(_controller.GetSlotEffect(7).gameObject);
		foreach (Transform child in BubbleAndFishEffect.transform.GetChild(0).transform) {
			child.gameObject.SetActive(true);
		}

		// One column effect is cloned per reel. Each is renamed to Column1..Column5 because
		// Instantiate appends "(Clone)" to the name.
		for (int i = 1; i <= 5; i++) {
			GameObject clone = Instantiate(_controller.GetSlotEffect(2).Find("Column" + i).gameObject, reelEffectContent.transform);
			clone.SetActive(true);
			clone.name = "Column" + i;
		}
		RollerRowNum = 3;
		RollerColumnNum = 5;
		maskXY = new Vector2(0, 0);
		SymbolContentWH = new Vector2[] { new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148) };
		SymbolWH = new Vector2[] { new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148) };
		// These per-type sizes override the 202x148 cell size; type 2 is drawn larger, at 221x209.
		SymbolTypeWithWH = new Dictionary<int, Vector2>{
			{1,new Vector2(194, 148)},
			{2,new Vector2(221, 209)},
			{3,new Vector2(194, 148)},
			{4,new Vector2(194, 148)}
		};

		SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 148), new Vector2(0, 148), new Vector2(0, 148), new Vector2(0, 148), new Vector2(0, 148) };
		ReelXY = new Vector3[] { new Vector2(-436, 83), new Vector2(-218, 83), new Vector2(0, 83), new Vector2(218, 83), new Vector2(436, 83) };
		LayerNum = 2;
		// Symbol type 2 is drawn on layer 2 of the two layers set just above.
		SymbolTypeInLayer = new Dictionary<int, int>() { { 2, 2 } };

		ReadyHandSymbolType = new int[] { 2 };
		ReadyHandSymbolTypeOfNum = new int[] { 1 };
		WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
		NeedReelOneReadyHandSymbol = true;
		NeedContinuousReadyHandSymbol = true;
		FreeGameSoundIsUp = true;
		AllWinFreeGameSymbolNum = 5;
		WinFreeGameNum = 3;
	}
    
    public override IEnumerator InitialUI()
    {
        ((FreeSpinState_40)_baseState).noShowIndex.Clear();
        CloseAllReelEffect();
        // Coroutines started with the state, this roller and the reel objects as owners are
        // stopped before the visuals are reset.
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
        // The type is looked up by name from the setting ID, and the cast needs it to be
        // FreeSpinBGState_40 or a subclass. Type.GetType returns null for an unknown name, and
        // CreateInstance then throws.
        FSBgState = (FreeSpinBGState_40)Activator.CreateInstance(Type.GetType("FreeSpinBGState_" + _setting.ID));
        // FSBgRoller is assigned in the callback, so it can only be used after this yield.
        yield return BaseGameUI.Create(BGRollerContent, BGRollerPath, _controller, FSBgState, _setting, _v => FSBgRoller = (FreeSpinBGRoller_40)_v).Single().Start();
        FSBgState.SetData(_controller, _setting, FSBgRoller);
        FSBgState.parentRoller = this;
        FSBgState.parentState = _baseState;
        // The source main symbol is passed as element 0, so BGRoller_40.SetData builds its symbols
        // instead of taking the TestCode path.
        FSBgRoller.SetData(new object[] { _setting.SourceMainSymbol });

        yield return UIManager.Instance.Show(FSBgRoller);
    }

    /// <summary>
    /// 開始Spin前 ⬇
    /// </summary>
    protected override void SetParamBeforeSpin() {
        // SetUseReelList switches which layer's reels GetReelType returns. AllWildData is
        // zero-based while GetReelType is 1-based.
        foreach (KeyValuePair<int, Dictionary<int, GameObject>> layerItem in AllReelDicByLayer) {
            SetUseReelList(layerItem.Key);
            for (int reelIndex = 0; reelIndex < RollerColumnNum; reelIndex++) {
                if ((int)((FreeSpinState_40)_baseState).AllWildData[reelIndex] == 1) {
                    ReelBase mcReelType = GetReelType(reelIndex + 1);
                    mcReelType.SetReelContent(AllWildReelContent);
                    mcReelType.SetShowIndex(0);
                }
            }
        }

        // Returns to layer one after all layers are processed.
        BackReelListToLayerOne();

        IsRunAni = true;
        IsRunReadyHandIndex = -1;
        ReelStopSound = new Dictionary<int, int>();
        StartOrderReelAndDelay = CheckOrderReelAndDelay(SpinSettingParam.StartReel, true);
        StopOrderReelAndDelay = CheckOrderReelAndDelay(SpinSettingParam.StopReel, true);
    }

    public override IEnumerator AllWayWin(Json data, double money) {
        ShowGetCoin(money);
        MoneyAni(money, 0.3f);

        int compleTimes = 0;
        // With AllLinWinShowTimes = 3, the cycle runs show, wait, hide and hide-wait twice, then a
        // final show, wait and hide with no hide-wait.
        while (compleTimes < AllLinWinShowTimes) {
            foreach (KeyValuePair<string, Json> lineItem in data) {
                // Only the first element of each entry's value is animated.
                ShowSymBolAni(lineItem.Value[0]);
            }

            if (money > 0)
                LineMoneyObj.SetActive(true);

            yield return CoroutineV2.WaitTime(AllLinWinShowTime).Start();
            LineMoneyObj.SetActive(false);

            RemoveAllSymBolAni();

            if (compleTimes + 1 < AllLinWinShowTimes) {
                yield return CoroutineV2.WaitTime(AllLinWinHideTime).Start();
            }

            compleTimes++;
        }

        RemoveAllSymBolAni();
    }

    protected override System.Collections.IEnumerator DelayToStartReel(int reelIndex, float delay) {
        ReelBase reel = GetReelType(reelIndex);
        // A zero delay starts the reel at once. A non-zero wait is owned by the reel, so stopping
        // that reel's coroutines cancels the wait.
        if (delay != 0) {
            yield return CoroutineV2.WaitTime(delay).Start(reel);
        }
        reel.RunAni(SpinSettingParam, GetIsClickStop());
    }

    public override void RecoverReelData() {
        foreach (KeyValuePair<int, Dictionary<int, GameObject>> layerItem in AllReelDicByLayer) {
            SetUseReelList(layerItem.Key);
            // Unlike SetParamBeforeSpin, the loop count comes from AllWildData.Count, and each
            // strip is read from GameInData["reel"] at the same index.
            for (int reelIndex = 0; reelIndex < ((FreeSpinState_40)_baseState).AllWildData.Count; reelIndex++) {
                if ((int)((FreeSpinState_40)_baseState).AllWildData[reelIndex] == 1) {
                    ReelBase mcReelType = GetReelType(reelIndex + 1);
                    mcReelType.SetReelContent(((FreeSpinState_40)_baseState).GameInData["reel"][reelIndex]);
                    mcReelType.SetShowIndex(0);
                }
            }
        }

        BackReelListToLayerOne();
    }

    public override void RemoveAllSymBolAni() {
        AllSymbolAniObj.ExRemoveAllChildren();
        // Covers grid indexes 0 to 14, the visible cells. Only symbols whose Mg is hidden are
        // re-shown, and indexes listed in noShowIndex stay hidden.
        for (int inRollerIndex = 0; inRollerIndex <= (RollerColumnNum * RollerRowNum) - 1; inRollerIndex++) {
            GameObject _mg = GetMcSymbol(inRollerIndex);
            SymbolType1 mc = _mg.GetComponent<SymbolType1>();
            if (mc.Mg.activeInHierarchy == false) {
                if (((FreeSpinState_40)_baseState).noShowIndex.Contains(inRollerIndex)) {
                    continue;
                }
                mc.CheckMgShow();
            }
        }
    }
}
