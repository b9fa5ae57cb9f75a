/*
 * Sets up a 3-row, 5-column reel layout for free spins and runs the effects for each reel as it
 * stops. When a reel stops, ReelAniEndToRunBeforBounce scans that reel's three cells in the
 * row-major slot array. It animates Wild cells on reels not yet marked in ExpendWildReel, then
 * plays the stop or ready-hand sound. Ready-hand reels are passed to ReadyHandGotNumToRun, which
 * animates Scatter cells the same way. Both go through showCurSymbolAni, which hides a cell's
 * static graphic and then reuses or replaces its animation object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine.Resource;
public class FreeSpinRoller_7 : Roller_7
{
	/// <summary>
	/// One flag per reel, at index reelIndex - 1. It turns true once a reel shows a Wild, and from
	/// then on Wild and Scatter animations on that reel are suppressed. Only InitialUI reallocates
	/// it; nothing in this class sets a flag back to false.
	/// </summary>
	protected bool[] ExpendWildReel = new bool[5];
	protected override void SetParams ()
	{
		this.RollerRowNum = 3;
		this.RollerColumnNum = 5;
		this.maskXY = new Vector2 (0.0f, -48.0f);
		this.SymbolContentWH = new Vector2[5] {
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f)
		};
		this.SymbolWH = new Vector2[5] {
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f)
		};
		this.SymbolContentSpaceXY = new Vector3[5] {
			new Vector2 (0.0f, 160.0f),
			new Vector2 (0.0f, 160.0f),
			new Vector2 (0.0f, 160.0f),
			new Vector2 (0.0f, 160.0f),
			new Vector2 (0.0f, 160.0f)
		};
		// Column centres from left to right, 164 to 168 units apart, all at height 160.
		this.ReelXY = new Vector3[5] {
			new Vector2 (-334.0f, 160.0f),
			new Vector2 (-168.0f, 160.0f),
			new Vector2 (0.0f, 160.0f),
			new Vector2 (168.0f, 160.0f),
			new Vector2 (332.0f, 160.0f)
		};
		// Symbol id 1, which is Scatter in MainState_7.SymbolType, is the only ready-hand symbol.
		this.ReadyHandSymbolType = new int[1] { 1 };
		this.ReadyHandSymbolTypeOfNum = new int[1] { 1 };
		this.WillShowReadyHandSymbolMaximum = new int[5];
		this.AllWinFreeGameSymbolNum = 3;
		this.WinFreeGameNum = 3;
		this.FreeGameSoundIsUp = true;
	}

	public override IEnumerator InitialUI ()
	{
		// The array is cleared before base.InitialUI runs, so no reel stays marked from an earlier
		// session.
		this.ExpendWildReel = new bool[5];
		yield return CoroutineV2.Single (base.InitialUI ()).Start (null);
	}

	protected override IEnumerator ReelAniEndToRunBeforBounce (int reelIndex)
	{
		int idx = 0;
		bool wildBoo = false;
		BaseMainState state = (BaseMainState)this._controller.CheckReSpinUseState (this._baseState);
		for (int i = 0; i < 3; i++) {
			// Row-major index with five columns: for example, reel 3 gives cells 2, 7 and 12.
			idx = reelIndex - 1 + i * 5;
			if ((int)state.GameRunData ["slot" ] [idx] == 2 && this.ExpendWildReel [reelIndex - 1] == false) {
				wildBoo = true;
				if (this.GetIsClickStop () == false) {
					CoroutineV2.Single (this.showCurSymbolAni (idx, "0", 0)).Start (null);
				}
			}
		}
		// The flag is set and sound 7131 plays once per reel, however many of its cells are Wild.
		if (wildBoo) {
			this.ExpendWildReel [reelIndex - 1] = true;
			SlotController.SlotSoundPool.Play (7131);
		}
		// =========================================
		//               判斷聽牌
		// =========================================
		bool checkBingo = false;
		// Default stop sound for this reel, offset from the game's ReelStop base by reelIndex - 1.
		// It is replaced when ReelStopSound holds a nonzero count for this reel; for example, a
		// count of 2 selects the second ready-hand sound, and the ready-hand animation then runs.
		int soundId = SlotCommonData.GetSoundStartId (_setting.ID, SlotDefaultSound.ReelStop) + reelIndex - 1;
		if (ReelStopSound == null || ReelStopSound.Count == 0) {
		} else {
			int readyHandNum = ReelStopSound [reelIndex];
			if (readyHandNum != 0) {
				checkBingo = true;
				soundId = SlotCommonData.GetSoundStartId (_setting.ID, SlotDefaultSound.ReadyHandGotNumAndBigGo) + readyHandNum - 1;
			}
		}
		SlotController.SlotSoundPool.Play (soundId);

		if (checkBingo) {
			yield return CoroutineV2.Single (this.ReadyHandGotNumToRun (reelIndex)).Start (null);
		}
	}

	protected override IEnumerator ReadyHandGotNumToRun (int reelIndex)
	{
		int idx = 0;
		BaseMainState state = (BaseMainState)this._controller.CheckReSpinUseState (this._baseState);
		for (int i = 0; i < 3; i++) {
			idx = reelIndex - 1 + i * 5;
			// Only Scatter cells on reels with no Wild are animated, and a pressed stop skips
			// them.
			if ((int)state.GameRunData ["slot" ] [idx] == 1 && this.ExpendWildReel [reelIndex - 1] == false) {
				if (GetIsClickStop () == false)
					CoroutineV2.Single (this.showCurSymbolAni (idx, "0", 0)).Start (null);

			}
		}
		yield break;
	}

	public override IEnumerator showCurSymbolAni (int idx, string effectType = "1", int extraID = 0)
	{
		GameObject target = GetMcSymbol (idx);
		SymbolType1 SymbolType1 = target.GetComponent<SymbolType1> ();

		// A cell whose static graphic is already hidden is left alone, so repeated calls during
		// one stop do nothing.
		if (!SymbolType1.Mg.activeInHierarchy) {
			yield break;
		}
		SymbolType1.Mg.SetActive (false);
		int symbolId;
		if (extraID == 0) {
			BaseMainState state = (BaseMainState)this._controller.CheckReSpinUseState (this._baseState);
			Json slotData = state.GameRunData ["slot"];
			symbolId = (int)slotData [idx];
		} else {
			symbolId = extraID;
		}
		if (SymbolType1.Ani.activeInHierarchy) {
			SymbolType1.Ani.SetActive (false);
			// The child's name ends in "_" plus its effect type, so stripping the prefix recovers
			// that type. An animation of the same type is moved under AllSymbolAniObj rather than
			// rebuilt.
			int nowAction = Convert.ToInt16 (SymbolType1.Ani.transform.GetChild (0).name.Replace (SymbolType1.aniName + idx + "_", string.Empty));
			if (Convert.ToInt16 (effectType) == nowAction) {
				SymbolType1.Ani.transform.GetChild (0).SetParent (AllSymbolAniObj.transform);
				yield break;
			} else {
				SymbolType1.Ani.ExRemoveAllChildren ();
			}
		}
		target = CloneSymbolEffect (AllSymbolAniObj, symbolId, SymbolType1.iniPos, effectType);
		if (target != null)
			target.name = SymbolType1.aniName + idx + "_" + effectType;
	}
}
