/*
 * Drives a 3-row by 5-reel roller and its scan-style win display. SetParams attaches the scan,
 * rain, frame and frog effects and sets the reel geometry. Spin registers handlers that show or
 * hide a ready-hand column highlight in slot effect 1. A win display starts with
 * SetSymbolToReelMask, which places two symbol objects in a scan column; ShowScanSymbolAni and
 * MoveSymbolToMiddle then read them as children 0 and 1. RemoveScanSymbolAndScanEffect, also
 * called from InitialUI, destroys those objects and hides every column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HeavyDutyInspector;
using DG.Tweening;
using UnityEngine.UI;

public class Roller_20 : RollerType1
{
	#region Unity模式下設定好的參數
	[Comment("地圖圖標移到中間的位置", CommentType.Info)]
	public Transform middleTran;

	[Comment("地圖圖標移到中間的位置要多久", CommentType.Info)]
	public float moveToMiddleTime;

	[Comment("放掃描特效的動畫", CommentType.None)]
	public GameObject scanAniObj;

	[Comment("放下雨動畫",CommentType.None)]
	public GameObject bgRainAniobj;

	[Comment("放Frame動畫", CommentType.None)]
	public GameObject frameAniobj;

	public GameObject frogObj;

	protected override float AllLinWinShowTime { get { return 1; } }
	protected override float LinWinShowTime { get { return 1; } }

	#endregion

	#region 客製化參數與設定接口實作
	protected override void SetParams()
	{
		// Later lookups search scanAniObj for children named "2(Clone)" and "3(Clone)", so these
		// attachments must exist before any scan method runs.
		scanAniObj.ExAddChild(_controller.GetSlotEffect(2).gameObject);
		scanAniObj.ExAddChild(_controller.GetSlotEffect(3).gameObject);
		bgRainAniobj.ExAddChild(_controller.GetSlotEffect(4).gameObject);
		bgRainAniobj.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
		frameAniobj.ExAddChild(_controller.GetSlotEffect(11).gameObject);
		for (int i = 0; i < 4; i++)
		{
			frameAniobj.transform.GetChild(0).GetChild(i).gameObject.SetActive(true);
		}
		frogObj.ExAddChild(_controller.GetSlotEffect(14).gameObject);
		frogObj.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
		RollerRowNum = 3;
		RollerColumnNum = 5;
		maskXY = new Vector2(-125, -47);

		SymbolContentWH = new Vector2[] {	new Vector2(172, 122), new Vector2(172, 122), new Vector2(172, 122),
			new Vector2(172, 122), new Vector2(172, 122) };

		SymbolWH = new Vector2[] {	new Vector2(172, 122), new Vector2(172, 122), new Vector2(172, 122),
			new Vector2(172, 122), new Vector2(172, 122) };

		SymbolContentSpaceXY = new Vector3[] {	new Vector2(0, 122), new Vector2(0, 122), new Vector2(0, 122),
			new Vector2(0, 122), new Vector2(0, 122) };

		ReelXY = new Vector3[] {	new Vector2(-346, 122), new Vector2(-174, 122), new Vector2(-2, 122),
			new Vector2(171, 122), new Vector2(342, 122) };

		ReadyHandSymbolType = new int[] {	1 };

		ReadyHandSymbolTypeOfNum = new int[]  { 1 };

		WillShowReadyHandSymbolMaximum = new int[] { 1, 0, 1, 0, 1 };

		AllWinFreeGameSymbolNum = 3;

		WinFreeGameNum = 3;

		FreeGameSoundIsUp = true;
	}

	public override IEnumerator Spin()
	{
		// Both handlers are registered before the base spin runs, so they are in place when the
		// reels raise ready-hand events.
		SlotCommonData.RollerEvent.AddCallback (RollerRunType.READY_HAND_RUN, ReadyHandAniRun);

		SlotCommonData.RollerEvent.AddCallback (RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
		yield return base.Spin ();
	}

	protected virtual void ReadyHandAniRun(object[] param = null)
	{
		// param[0] must be the reel index as an int; a reel with no matching "Column" child in
		// slot effect 1 is ignored.
		int _reelIndex = (int)param[0];
		var tran = _controller.GetSlotEffect(1).Find("Column"+_reelIndex);
		if(tran != null)
		{
			tran.gameObject.SetActive(true);
		}
	}

	protected virtual void ReadyHandAniStop(object[] param = null)
	{
		int _reelIndex = (int)param[0];
		var tran = _controller.GetSlotEffect(1).Find("Column"+_reelIndex);
		if(tran != null)
		{
			tran.gameObject.SetActive(false);
		}
	}
	public override IEnumerator InitialUI ()
	{
		// Coroutines owned by the state, this roller and the reel objects are stopped first, so
		// none of them keeps changing the objects that are cleared below.
		CoroutineV2.StopCoroutinesBy (_baseState, true);
		CoroutineV2.StopCoroutinesBy (this, true);
		CoroutineV2.StopCoroutinesBy (AllReelObj, true);

		RemoveScanSymbolAndScanEffect();
		RollerMask.SetActive (false);
		RemoveAllSymBolAni();
		RemoveAniInSymbol ();
		ChangeAniObj.ExRemoveAllChildren ();
		HideAllLineObj ();
		LineMoneyObj.SetActive (false);
		LineMoneyText.text = "0";
		yield break;
	}

	protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
	{
		yield return CoroutineV2.Single(base.ReelAniEndToRunBeforBounce(reelIndex)).Start ();
		// Reels 2 and 4 never play the ready-hand animation, which matches the zeros in
		// WillShowReadyHandSymbolMaximum.
		if (reelIndex == 2 || reelIndex ==4) {
			yield break;
		}
		// Each ready-hand value is a cell index, and value % 5 + 1 is its 1-based reel: cell 7
		// gives 7 % 5 + 1 = 3, so its animation plays when reel 3 stops.
		foreach (var v in ((MainState_20)_baseState).readyHandData) {
			if ((int)v.Value % 5 + 1 == reelIndex) {
				CoroutineV2.Single(showCurSymbolAni((int)v.Value, "0", 0)).Start (this);
			} 
		}
	}

	#endregion

	#region 自訂function

	public IEnumerator ScanWin(int winNum ,long money)
	{
		// The coin display and the money tween run once. The loop then repeats AllLinWinShowTimes
		// times and pauses for AllLinWinHideTime only between repeats, so 3 repeats give 2 pauses.
		ShowGetCoin (money);
		MoneyAni (money, 0.3f);
		for (int compleTimes = 0; compleTimes < AllLinWinShowTimes; compleTimes++) 
		{
			frogObj.GetComponentInChildren<Animator>().Play("line");
			ShowScanSymbolAni (true, winNum, true);
			if (money > 0) {
				LineMoneyObj.SetActive (true);
			} 
			yield return CoroutineV2.WaitTime (AllLinWinShowTime).Start ();
			LineMoneyObj.SetActive (false);
			ShowScanSymbolAni (false, winNum);

			if ((compleTimes + 1) < AllLinWinShowTimes) 
			{
				yield return CoroutineV2.WaitTime (AllLinWinHideTime).Start ();
			}
		}
	}

	public IEnumerator ScanWinFinalRepeat(int winNum ,long money)
	{
		// Unlike ScanWin, this method sets the money text itself and plays no sound or frog
		// animation. It also starts its waits with this roller as owner, and InitialUI stops
		// coroutines with that owner.
		for (int compleTimes = 0; compleTimes < LinWinShowTimes; compleTimes++) 
		{
			LineMoneyText.text = money.ExFormatNumberWithComma ();
			ShowScanSymbolAni (true, winNum);
			if (money > 0) {
				LineMoneyObj.SetActive (true);
			} 
			yield return CoroutineV2.WaitTime (LinWinShowTime).Start (this);
			LineMoneyObj.SetActive (false);
			ShowScanSymbolAni (false, winNum);

			if ((compleTimes + 1) < LinWinShowTimes) 
			{
				yield return CoroutineV2.WaitTime (LinWinHideTime).Start (this);
			}
		}
	}

	public void SetSymbolToReelMask(int index , int id,double money)
	{
		// index is a 1-based column, and id picks "mcSymbolAni{id}_1" and "_2" from ChangeAniObj.
		// SetParent appends each as the last child, so in an empty Symbol node _1 becomes child 0
		// (shown) and _2 becomes child 1 (hidden).
		var tran = scanAniObj.transform.Find ("3(Clone)/Column" + index + "/Mask/Symbol");
		var effTran = ChangeAniObj.transform.Find ("mcSymbolAni" + id + "_1");
		var tranOne = ChangeAniObj.transform.Find ("mcSymbolAni" + id + "_2");
		effTran.GetComponentInChildren<Text> ().text = money.ToString ();
		tranOne.GetComponentInChildren<Text> ().text = money.ToString ();
		effTran.SetParent (tran);
		effTran.gameObject.SetActive (true);
		tranOne.SetParent (tran);
		tranOne.gameObject.SetActive (false);
	}

	public void ShowReelScanEffect(int index)
	{
		SlotController.SlotSoundPool.Play(20141);
		var scanMaskTran = scanAniObj.transform.Find ("3(Clone)/Column" + index + "/Mask/ScanMask");
		scanMaskTran.gameObject.SetActive (false);
		var scanEffTran = scanAniObj.transform.Find ("3(Clone)/Column" + index);
		scanEffTran.gameObject.SetActive (true);
	}

	public void ShowScanSymbolAni(bool sw,int num,bool playSound = false)
	{
		for(int i = 1; i <= num; i++)
		{
			// When sw is true, child 0 is hidden and child 1 is shown; columns 1 to num must
			// already hold both objects placed by SetSymbolToReelMask.
			var effTran = scanAniObj.transform.Find ("3(Clone)/Column" + i + "/Mask/Symbol").GetChild (0);
			var preeffTran = scanAniObj.transform.Find ("3(Clone)/Column" + i + "/Mask/Symbol").GetChild (1);
			effTran.gameObject.SetActive (!sw);
			preeffTran.gameObject.SetActive (sw);
			var scanMaskTran = scanAniObj.transform.Find ("3(Clone)/Column" + i + "/Mask/ScanMask");
			// UI siblings drawn earlier sit behind later ones, so winning columns put their
			// ScanMask first, behind the symbols, and columns after num put it last, over them.
			// With num = 3, columns 4 and 5 are covered.
			scanMaskTran.transform.SetSiblingIndex (0);
			scanMaskTran.gameObject.SetActive (true);
		}
		if (playSound) 
		{
			SlotController.SlotSoundPool.Play (SlotCommonData.GetSoundStartId (_setting.ID, SlotDefaultSound.AllLineWin));
		}
		for(int i = num+1; i <= 5; i++)
		{
			var scanMaskTran = scanAniObj.transform.Find ("3(Clone)/Column" + i + "/Mask/ScanMask");
			scanMaskTran.transform.SetSiblingIndex (scanMaskTran.parent.childCount - 1);
			scanMaskTran.gameObject.SetActive (true);
		}
	}

	public void MoveSymbolToMiddle(int winNum)
	{
		for(int i = 1; i <= winNum; i++)
		{
			int tempChildCount = scanAniObj.transform.Find ("3(Clone)/Column" + i + "/Mask/Symbol").childCount;
			if (tempChildCount == 0) {
				continue;
			}
			var tran = scanAniObj.transform.Find ("3(Clone)/Column" + i + "/Mask/Symbol").GetChild(0);
			var Optran = scanAniObj.transform.Find ("3(Clone)/Column" + i + "/Mask/Symbol").GetChild(1);
			if (tran == null || Optran == null) {
				DebugEx.LogWarning ("symbol is not exit");
			}
			// Both objects move only vertically to middleTran's height over moveToMiddleTime, with
			// positions snapped to whole units; empty columns are skipped.
			tran.DOMoveY (middleTran.position.y, moveToMiddleTime, true);
			Optran.DOMoveY (middleTran.position.y, moveToMiddleTime, true);

		}
	}

	public void RemoveScanSymbolAndScanEffect()
	{
		// All five columns are cleared no matter how many won, and the Scanning object in the
		// other scan effect is hidden last.
		for (int i = 1; i <= 5;i++) {
			int tempChildCount = scanAniObj.transform.Find ("3(Clone)/Column" + i + "/Mask/Symbol").childCount;
			if (tempChildCount != 0) {
				var tran = scanAniObj.transform.Find ("3(Clone)/Column" + i + "/Mask/Symbol").GetChild(0);
				var Optran = scanAniObj.transform.Find ("3(Clone)/Column" + i + "/Mask/Symbol").GetChild(1);
				Destroy (tran.gameObject);
				Destroy (Optran.gameObject);
			}

			var scanEffTran = scanAniObj.transform.Find ("3(Clone)/Column" + i);
			scanEffTran.gameObject.SetActive (false);
				
			
		}
		scanAniObj.transform.Find ("2(Clone)/Scanning").gameObject.SetActive (false);
	}
	#endregion
}
