/*
 * Drives the main reels of slot 28 on a 4-row, 5-column grid where symbol index = column + row ×
 * 5. Columns flagged in the state's AllWildData get their strip swapped for an all-type-1 strip
 * before a spin and run with AllWildSpinSetting, and RecoverReelData puts the stored strips back.
 * The win display hides the normal graphics of the state's mergeReels and shows a full-column
 * effect instead, which is restored after a big win or on recovery. It also builds the bonus-game
 * roller and state, animates landing scatters (type 2) under a rising count rule, and shows the
 * jackpot as 300 times the total bet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;
using HeavyDutyInspector;
public class Roller_28 : RollerType1 {

	//==============================================================================
	public Text GodPotTxt;
	public Type1SpinSetting AllWildSpinSetting;
	/// <summary>
	/// Five entries of symbol type 1, set on flagged columns in SetParamBeforeSpin and shown from
	/// index 0.
	/// </summary>
	private Json AllWildReelContent = Json.Parse("[1,1,1,1,1]");
	//BGRoller
	[Comment("BGRoller", CommentType.Info)]
	public GameObject BGRollerContent;
	/// <summary>
	/// Resource path passed to BaseGameUI.Create; it is virtual, so a subclass can override it.
	/// </summary>
	protected virtual string BGRollerPath { get { return "Slot/UI/BonusGame/Bonus28/SlotBGRoller_28"; } }
	public BGRoller_28 BgRoller { get; protected set; }
	public BGState_28 BgState { get; private set; }
	//======================================================================//
	//     Freespin 第一輪特效
	//======================================================================//
	public GameObject GoldenReelAwardContent; //特效的位置
	[HideInInspector]
	public GameObject Rows_3;
	[HideInInspector]
	public GameObject[] Rows_4 = new GameObject[2];
	[HideInInspector]
	public GameObject Rows_5;
	public GameObject DoorContent;
	[HideInInspector]
	public GameObject DoorAni;
	//======================================================================//
	//     變異盤
	//======================================================================//
	public GameObject allWildEffectContent;

	public GameObject bonusBG;

	/// <summary>
	/// Clones the effect prefabs into their containers before setting the grid geometry; the column
	/// effects are named MainColumn2 to MainColumn5 so that later Find calls by that name locate
	/// the clones.
	/// </summary>
	protected override void SetParams () {
		Rows_3 = Instantiate (_controller.GetSlotEffect (6).Find ("3Rows").gameObject, GoldenReelAwardContent.transform);
		Rows_4 [0] = Instantiate (_controller.GetSlotEffect (6).Find ("4Rows1").gameObject, GoldenReelAwardContent.transform);
		Rows_4 [1] = Instantiate (_controller.GetSlotEffect (6).Find ("4Rows2").gameObject, GoldenReelAwardContent.transform);
		Rows_5 = Instantiate (_controller.GetSlotEffect (6).Find ("5Rows").gameObject, GoldenReelAwardContent.transform);
		GameObject doorAni = Instantiate (_controller.GetSlotEffect (8).Find ("Open").gameObject, DoorContent.transform);
		doorAni.SetActive (true);
		// DoorAni refers to the Open object under slot effect 8 itself, not to the clone made
		// above; the bonus game looks up the same object.
		DoorAni = _controller.GetSlotEffect (8).Find ("Open").gameObject;
		DoorContent.SetActive (true);
		for (int i = 2; i <= 5; i++) {
			GameObject effect = Instantiate(_controller.GetSlotEffect(7).Find("MainColumn"+i).gameObject,allWildEffectContent.transform) as GameObject;
			effect.SetActive (false);
			effect.name = "MainColumn" + i;
		}

		RollerRowNum = 4;
		RollerColumnNum = 5;
		maskXY = new Vector2(0,0);
		SymbolContentWH = new Vector2[]{new Vector2(194,119),new Vector2(194,119),new Vector2(194,119),new Vector2(194,119),new Vector2(194,119)};
		SymbolWH = new Vector2[]{new Vector2(194,119),new Vector2(194,119),new Vector2(194,119),new Vector2(194,119),new Vector2(194,119)};
		SymbolTypeWithWH = new Dictionary<int, Vector2>(){
			{1,new Vector2(171.5f,276)}, //  <=="TheBonusSymbol"
			{2,new Vector2(278,187)},
			{3,new Vector2(258.5f,193.5f)},
			{4,new Vector2(193,164)},
			{5,new Vector2(193,164)},
			{6,new Vector2(193,164)},
			{7,new Vector2(193,164)}
		};

		SymbolContentSpaceXY = new Vector3[]
		{
			new Vector2(0,119),new Vector2(0,119),new Vector2(0,119),new Vector2(0,119),new Vector2(0,119)
		};
		// Reel centres are 208 units apart, from -420 to 412, all at height 128.
		ReelXY = new Vector3[]{new Vector2(-420,128),new Vector2(-212,128),new Vector2(-4,128),new Vector2(204,128),new Vector2(412,128)};
		LayerNum = 2;
		// Symbol types 2 and 3 are drawn on the second of the two layers; other types stay on the
		// first.
		SymbolTypeInLayer = new Dictionary<int, int>(){
			{2,2},{3,2}
		};
		// Ready-hand triggers on symbol type 2, the same type counted as a scatter in
		// ReelAniEndToRunBeforBounce.
		ReadyHandSymbolType = new int[]{2};
		ReadyHandSymbolTypeOfNum = new int[]{1};
		WillShowReadyHandSymbolMaximum = new int[]{1,1,1,1,1};
		AllWinFreeGameSymbolNum = 5;
		WinFreeGameNum = 3;
	}

	public override IEnumerator InitialUI ()
	{
		((MainState_28)_baseState).noShowIndex.Clear();
		return base.InitialUI ();
	}

	public override IEnumerator CreatOtherUI ()
	{
		// The state type is found by name, so ID 28 builds BGState_28; the cast fails if the
		// setting's ID names another type.
		BgState = (BGState_28)Activator.CreateInstance(Type.GetType("BGState_" + _setting.ID));
		// 載入 BaseGameUI
		yield return CoroutineV2.Single(BaseGameUI.Create(BGRollerContent, BGRollerPath, _controller, BgState, _setting, x =>
		{
			BgRoller = (BGRoller_28)x;
		})).Start();

		// BgRoller is set only by the Create callback, so the wiring below must come after that
		// coroutine completes.
		BgState.SetData(_controller, _setting, BgRoller);
		BgState.parentRoller = this;
		BgState.parentState = _baseState;
		BgRoller.SetData(new object[] { _setting.SourceMainSymbol });
		// 顯示 BaseGameUI
		yield return UIManager.Instance.Show(BgRoller);
	}

	public override IEnumerator Spin ()
	{
		// 監聽「ReadyHand停輪」事件
		SlotCommonData.RollerEvent.AddCallback (RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
		SlotCommonData.RollerEvent.AddCallback (RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
		yield return base.Spin ();
	}

	protected override void SetParamBeforeSpin ()
	{
		// Swaps the strip on every layer for each flagged column, then returns to layer one so the
		// rest of the spin uses the default list.
		var allReelList = AllReelDicByLayer;
		foreach (var action in allReelList) {
			SetUseReelList (action.Key);
			for (int i = 0; i < RollerColumnNum; i++) {
				if ((int)((MainState_28)_baseState).AllWildData [i] == 1) {
					ReelBase reel = GetReelType (i + 1);
					reel.SetReelContent (AllWildReelContent);
					reel.SetShowIndex (0);
				}
			}
		}
		BackReelListToLayerOne ();
		IsRunAni = true;
		IsRunReadyHandIndex = -1;
		ReelStopSound = new Dictionary<int, int> ();
		// Start and stop orders are rebuilt from the current spin setting on each spin.
		StartOrderReelAndDelay = CheckOrderReelAndDelay (SpinSettingParam.StartReel, true);
		StopOrderReelAndDelay = CheckOrderReelAndDelay (SpinSettingParam.StopReel, true);

	}

	protected virtual void ReadyHandAniRun(object[] param = null)
	{
		// param[0] is the 1-based reel index, used to find a child named Column plus that index; a
		// missing child is ignored.
		int index = (int)param [0];
		Transform ani = _controller.GetSlotEffect (1).Find ("Column" + index);
		if (ani != null) {
			ani.gameObject.SetActive (true);
		}

	}

	protected virtual void ReadyHandAniStop(object[] param = null)
	{
		int index = (int)param [0];
		Transform ani = _controller.GetSlotEffect (1).Find ("Column" + index);
		if (ani != null) {
			ani.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Scatters counted so far in the current spin; reset when reel 1 stops.
	/// </summary>
	int scatterCount;
	protected override IEnumerator ReelAniEndToRunBeforBounce (int reelIndex)
	{
		yield return CoroutineV2.Single (base.ReelAniEndToRunBeforBounce (reelIndex)).Start();
		if (reelIndex == 1) {
			scatterCount = 0;
		}
		Json slotData = _baseState.GameRunData ["slot"];
		// Walks the four rows of the stopped reel: reel 3, row 2 gives index 2 + 2 × 5 = 12.
		for (int i = 0; i < 4; i++) {
			int index = reelIndex - 1 + i * 5;
			// The count includes the current symbol, so reels 1 to 3 always animate a scatter,
			// reel 4 only once two have been seen in total, and reel 5 only at three; scatters on
			// reels 1 and 4 animate both, but a scatter on reel 5 after only one earlier scatter
			// does not.
			if (slotData[index].IntValue == 2) {
				scatterCount ++;
				if (reelIndex <= 3) {
					CoroutineV2.Single (showCurSymbolAni (index, "2")).Start ();
				} else if (reelIndex == 4) {
					if (scatterCount >= 2) {
						CoroutineV2.Single (showCurSymbolAni (index, "2")).Start ();
					}
				} else if (reelIndex == 5 && scatterCount >= 3) {
					CoroutineV2.Single (showCurSymbolAni (index, "2")).Start ();
				}
			}
		}
	}

	public override IEnumerator AllWayWin (Json data, double money)
	{
		ShowGetCoin (money);
		MoneyAni (money, 0.3f);
		int compleTimes = 0;
		while (compleTimes < AllLinWinShowTimes) {
			// Each entry's first element is the symbol index list handed to ShowSymBolAni.
			foreach (KeyValuePair<string, Json> pair in data) {
				ShowSymBolAni (pair.Value[0]);
			}


			if (money > 0) {
				LineMoneyObj.SetActive (true);
			}
			yield return CoroutineV2.WaitTime (AllLinWinShowTime).Start ();
			LineMoneyObj.SetActive (false);
			RemoveAllSymBolAni ();
			// The hide pause is skipped after the last round, so N rounds give N show waits and
			// N-1 hide waits.
			if (compleTimes + 1 < AllLinWinShowTimes) {
				yield return CoroutineV2.WaitTime (AllLinWinHideTime).Start ();
			}
			++compleTimes;
		}
		// Only a big win restores the merged columns' normal symbols and hides the column effects
		// that WayWin showed; otherwise they stay until RecoverReelData.
		if (_controller.checkBigWinType (_baseState.OneSpinWinMoney) > 0) {
			if (((MainState_28)_baseState).mergeReels != null) {
				for (int i = 0; i < ((MainState_28)_baseState).mergeReels.Length; i++) {
					SetAllWildSymbolShow (((MainState_28)_baseState).mergeReels [i], true);
				}
			}
			for (int i = 2; i <= 5; i++) {
				allWildEffectContent.transform.Find ("MainColumn" + i).gameObject.SetActive (false);
			}
		}

		RemoveAllSymBolAni ();
	}

	// over write proj
	public override void ShowSymBolAni (Json indexCon)
	{
		int indexConLen = indexCon.Count;
		// An empty list returns without starting anything; otherwise every value is a symbol index
		// animated with variant "1".
		if (indexConLen == 0) {
			return;
		}
		foreach(KeyValuePair<string, Json> pair in indexCon) {
			CoroutineV2.StartCoroutine (showCurSymbolAni((int)pair.Value, "1"));
		}
	}

	protected override IEnumerator DelayToStartReel (int reelIndex, float delay)
	{
		ReelBase reel = GetReelType (reelIndex);
		if (delay != 0) {
			yield return CoroutineV2.WaitTime (delay).Start (reel);
		}
		// AllWildData is 0-based while reelIndex is 1-based.
		if ((int)((MainState_28)_baseState).AllWildData [reelIndex - 1] == 1) {
			reel.RunAni (AllWildSpinSetting, GetIsClickStop ());
		} else {
			reel.RunAni (SpinSettingParam, GetIsClickStop ());
		}

	}

	public override IEnumerator WayWin (Json data)
	{
		int checkNum = 0;
		// Merged columns show the full-column effect instead of their individual symbols for the
		// whole way-win display.
		if (_baseState is MainState_28 && ((MainState_28)_baseState).mergeReels != null) {
			foreach (int i in ((MainState_28)_baseState).mergeReels) {
				SetAllWildSymbolShow (i, false);
				allWildEffectContent.transform.Find ("MainColumn" + i).gameObject.SetActive (true);
			}
		}
		while (checkNum < data.Count) {
			Json wayData = null;
			Json wayIndexAry = null;
			double money = 0;
			// Each way entry is [symbol index list, money]; a zero amount animates the symbols
			// without showing the money box.
			wayData = data [checkNum];
			wayIndexAry = wayData [0];
			money = (double)wayData [1];
			int compleTimes = 0;
			while (compleTimes < LinWinShowTimes) {
				LineMoneyText.text = money.ExFormatNumberWithComma ();
				ShowSymBolAni (wayIndexAry);
				if (money > 0) {
					LineMoneyObj.SetActive (true);
				}
				yield return CoroutineV2.WaitTime (LinWinShowTime).Start (this);
				LineMoneyObj.SetActive (false);
				RemoveAllSymBolAni ();
				if (compleTimes + 1 < LinWinShowTimes) {
					yield return CoroutineV2.WaitTime (LinWinHideTime).Start (this);
				}
				++compleTimes;
			}
			RemoveAllSymBolAni ();
			checkNum++;
		}
	}

	public override void ClearDelayStop ()
	{
		// The bonus-game roller's delayed stops are cleared before the base ones.
		BgRoller.ClearDelayStop();
		base.ClearDelayStop ();
	}

	/// <summary>
	/// Undoes the strip swap of SetParamBeforeSpin, loading each flagged column's strip from the
	/// GameInData reel data on every layer.
	/// </summary>
	public virtual void RecoverReelData(){
		var allReelList = AllReelDicByLayer;
		foreach (var action in allReelList) {
			SetUseReelList (action.Key);
			for (int i = 0; i < ((MainState_28)_baseState).AllWildData.Count; i++) {
				if ((int)((MainState_28)_baseState).AllWildData [i] == 1) {
					ReelBase reel = GetReelType (i + 1);
					reel.SetReelContent (((MainState_28)_baseState).GameInData ["reel"] [i]);
					reel.SetShowIndex (0);
				}
			}
		}
		BackReelListToLayerOne ();
		for (int i = 2; i <= 5; i++) {
			allWildEffectContent.transform.Find ("MainColumn" + i).gameObject.SetActive (false);
		}
	}

	public IEnumerator ShowReelEffect(int reelIndex){
		SlotController.SlotSoundPool.Play (28131);
		GameObject effect = _controller.GetSlotEffect (2).GetChild (reelIndex-1).gameObject;
		effect.SetActive (true);
		// Waits for one full pass of the animator's first-layer state, when normalizedTime reaches
		// 1, before hiding the effect.
		yield return new WaitUntil (()=>effect.GetComponent<Animator>().GetCurrentAnimatorStateInfo (0).normalizedTime >= 1);
		effect.SetActive (false);
	}

	public void SetAllWildSymbolShow(int reelIndex,bool show){
		// Converts the 1-based reel index, so reel 3 toggles symbols 2, 7, 12 and 17.
		reelIndex--;
		for (int i = 0; i < 4; i++) {
			GameObject obj = GetMcSymbol (reelIndex + i*5);
			SymbolType1 symbol = obj.GetComponent<SymbolType1> ();
			symbol.Mg.SetActive(show);
		}
	}

	public override void RemoveAllSymBolAni ()
	{
		AllSymbolAniObj.ExRemoveAllChildren ();
		// Symbols hidden for an animation are restored through CheckMgShow unless the state's
		// noShowIndex lists them, which keeps them hidden.
		for (int i = 0; i <= RollerColumnNum * RollerRowNum - 1; i++) {
			var objBG = GetMcSymbol (i);
			var symbol = objBG.GetComponent<SymbolType1> ();
			if (symbol.Mg.activeInHierarchy == false) {
				if (((MainState_28)_baseState).noShowIndex.Contains (i)) {
					continue;
				}
				symbol.CheckMgShow ();
			}
		}
	}

	public IEnumerator ShowScatterSymbolAni(Json freeData){
		// freeData[0] holds symbol indices and freeData[1] the matching values; list positions 0,
		// 3 and 4 get a free-spin count and the others a wild rate, as mapped by
		// SymbolController_28.
		Json index = freeData [0];
		Json param = freeData [1];
		for (int i = 0; i < index.Count; i++) {
			GameObject obj = GetMcSymbol ((int)index [i]);
			SymbolType1 symbol = obj.GetComponent<SymbolType1> ();
			// Symbols already hidden are skipped; the clone uses the symbol type at that slot
			// position as its animation ID.
			if (symbol.Mg.activeInHierarchy) {
				symbol.Mg.SetActive (false);
				int aniID = (int)_baseState.GameRunData ["slot"] [index [i].IntValue];
				obj = CloneSymbolEffect (AllSymbolAniObj, aniID, symbol.iniPos, "1");
				if (i == 0 || i == 3 || i == 4) {
					obj.GetComponent<SymbolController_28>().SetFree ((int)param[i]);
				} else {
					obj.GetComponent<SymbolController_28>().SetWild ((int)param[i]);
				}
				if (obj != null) {
					obj.name = SymbolType1.aniName + index [i].IntValue + "_1";
				}
			}
			// A one-second pause separates each symbol.
			yield return CoroutineV2.WaitTime (1);
		}
	}

	public IEnumerator ShowSpecialWin(double money){
		ShowGetCoin (money);
		MoneyAni (money, 0.3f);
		if (money > 0) {
			LineMoneyObj.SetActive (true);
		}
		yield return CoroutineV2.WaitTime (AllLinWinShowTime).Start ();
		LineMoneyObj.SetActive (false);
	}

	public override void SetJpData(int ID){
		// The jackpot shown is 300 × total bet, so a bet of 50 displays 15,000.
		GodPotTxt.text = (SlotController.CommonData.GetTotalBet(_setting.ID)*300).ExFormatNumberWithComma ();
		base.SetJpData(ID);
	}

}
