/*
 * Runs the free-spin reels on a 7-row by 6-column grid that has a bonus meter. ImplementShow
 * resets the meter, the stage eyes and the dragon. After each Stop, a symbol 4 or 5 in cell 5 or
 * cell 11 adds one to BonusCount. Counts 2, 4, 6 and 7 then run CollectBonus, which sets the
 * dragon's animation state, adds a quarter to the bar and opens one stage's eyes. Each stop then
 * turns the columns listed in the server's conv entry into symbol 7, one column per second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HeavyDutyInspector;
using DG.Tweening;
using UnityEngine.UI;

public class FreeSpinRoller_21 : Roller_21
{
	[Comment("閃電特效",CommentType.Info)]
	public GameObject Lighting;

	[Comment("Bonus收集條物件集合",CommentType.Info)]
	public GameObject[] Stages;

	[Comment("Bonus收集進度條",CommentType.Info)]
	public Image BonusLine;

	[Comment("龍的狀態",CommentType.Info)]
	public GameObject Dragon;

	private int BonusCount = 0;

	/// <summary>
	/// All fifteen indexes fall inside the 42 cells of the 7x6 grid, and the getter builds a new
	/// list on each read.
	/// </summary>
	public override List<int> WildIndexOutsideList { get { return new List<int>  { 17, 22, 23, 27, 28, 29, 32, 33, 34, 35, 37, 38, 39, 40, 41 }; } }

	protected override void SetParams()
	{
		RollerRowNum = 7;
		RollerColumnNum = 6;
		maskXY = new Vector2(-150, -16);

		SymbolContentWH = new Vector2[] {	new Vector2(150, 82), new Vector2(150, 82), new Vector2(150, 82),
			new Vector2(150, 82), new Vector2(150, 82), new Vector2(150, 82),
			new Vector2(150, 82)
		};

		SymbolWH = new Vector2[] {	new Vector2(150, 82), new Vector2(150, 82), new Vector2(150, 82),
			new Vector2(150, 82), new Vector2(150, 82), new Vector2(150, 82) ,
			new Vector2(150, 82)

		};

		SymbolContentSpaceXY = new Vector3[] {	new Vector2(0, 82),	new Vector2(0, 82), new Vector2(0, 82),	
			new Vector2(0, 82), new Vector2(0, 82), new Vector2(0, 82) ,
			new Vector2(0, 82)
		};

		ReelXY = new Vector3[] {	new Vector2(-382, 246), new Vector2(-229, 205), new Vector2(-76, 164),
			new Vector2(76, 123), new Vector2(229, 82), new Vector2(382, 41)
		};

		SymbolTypeInLayer = new  Dictionary<int,int>()
		{
			{ 8,2 },
			{ 9,2 },
			{ 10,2 }
		};

		SymbolTypeWithWH = new  Dictionary<int,Vector2>()
		{
			{ 8, new Vector2(150, 100) },
			{ 9, new Vector2(150, 100) },
			{ 10, new Vector2(150, 100) }
		};


		ReadyHandSymbolType = new int[] {  2, 3 };

		ReadyHandSymbolTypeOfNum = new int[] { 1, 1 };

		WillShowReadyHandSymbolMaximum = new int[]  { 0 ,1 ,1, 1, 1, 1 };

		AllWinFreeGameSymbolNum = 3;

		WinFreeGameNum = 3;

		FreeGameSoundIsUp = true;
	}

	protected override IEnumerator ImplementShow()
	{
		// The base show is started without being awaited, so the resets below run at once rather
		// than after it ends.
		CoroutineV2.Single(base.ImplementShow()).Start();
		// The dragon effect is attached only while the holder is empty, so repeated shows do not
		// stack copies; ChangeDragonStatus reads the Animator of this first child.
		if (Dragon.transform.childCount == 0) 
		{
			Dragon.ExAddChild (_controller.GetSlotEffect (7).GetChild (0).gameObject);
		}
		for (int i = 0; i < Stages.Length; i++) 
		{
			Stages [i].transform.Find ("EyeClose").gameObject.SetActive (true);
			Stages [i].transform.Find ("EyeOpen").gameObject.SetActive (false);
		}
		// Clearing the count and the bar here makes each show start collecting from zero, so the
		// 2/4/6/7 thresholds in Stop count from this point.
		BonusCount = 0;
		BonusLine.fillAmount = 0;
		yield break;
	}

	public override IEnumerator Stop(Json results, Json readyHand = null)
	{
		yield return CoroutineV2.Single (base.Stop (results, readyHand)).Start ();
		// With cells indexed as column + 6 * row (see ChangeReelInToWildF), cells 5 and 11 are the
		// top two cells of the sixth reel; a 4 or 5 in either adds one per stop, even when both
		// match.
		if ((int)ServerData["slot"][5] == 4 || (int)ServerData["slot"][5] == 5 || (int)ServerData["slot"][11] == 4 || (int)ServerData["slot"][11] == 5) {
			BonusCount++;
			// Only counts 2, 4, 6 and 7 trigger a collection: counts 3 and 5 just accumulate, and
			// a count of 8 or more triggers nothing because it is neither below 7 nor equal to 7.
			if ((BonusCount % 2 == 0 && BonusCount != 0 && BonusCount < 7) || BonusCount == 7) {
				yield return CoroutineV2.Single (CollectBonus (BonusCount)).Start ();
			}
		}
		Debug.Log ("<color=blue>BonusCount=</color> " + BonusCount);
		yield return CoroutineV2.Single(ChangeReelInToWildF()).Start();
	}

	/// <summary>
	/// Places children 0 and 2 of slot effect 4 under Lighting around the given symbol, with the
	/// first 370 units left and 64 below it. After 2 seconds the first becomes child 1 and moves to
	/// a point set by count, then Lighting is emptied.
	/// </summary>
	private IEnumerator LightingEffect(int symbolId,int count)
	{
		GameObject AniObj = new GameObject ("test1");
		GameObject AniObj2 = new GameObject ("test2");
		AniObj.ExAddChild (_controller.GetSlotEffect (4).GetChild (0).gameObject);
		AniObj.transform.SetParent (Lighting.transform);
		AniObj2.ExAddChild (_controller.GetSlotEffect (4).GetChild (2).gameObject);
		AniObj2.transform.SetParent (Lighting.transform);

		var McSymbol = GetMcSymbol (symbolId);
		AniObj.transform.position = new Vector3 (McSymbol.transform.position.x - 370, McSymbol.transform.position.y -64, 0);
		AniObj2.transform.position = McSymbol.transform.position;
		Debug.Log ("<color=red>進閃電特效~~</color>");
		yield return CoroutineV2.WaitTime (2f).Start ();
		// Integer math gives x = 155 + 55 * (count - 2): count 2 gives 155, count 3 gives 210 and
		// count 4 gives 265.
		var pos = new Vector2 (155 + (110 * (count - 2) / 2), -220);
		AniObj.ExRemoveAllChildren ();
		AniObj.transform.position = McSymbol.transform.position;
		AniObj.ExAddChild (_controller.GetSlotEffect (4).GetChild (1).gameObject);
		AniObj.transform.DOMove ((Vector3)pos, 0.5f);
		yield return CoroutineV2.WaitTime (0.6f).Start ();
		Lighting.ExRemoveAllChildren ();
	}

	/// <summary>
	/// 龍的表情
	/// </summary>
	private IEnumerator ChangeDragonStatus(int status)
	{
		var ani = Dragon.transform.GetChild(0).GetComponent<Animator> ();
		Debug.Log ("<color=red>進</color>");
		ani.SetInteger ("status", status);
		yield break;
	}

	private enum DragonType
	{
		State_2 = 2,
		State_3,
		State_4,
		State_5
	}

	private IEnumerator ChangeReelInToWildF()
	{
		if (ServerData ["conv"] != null) {
			// Each entry is a zero-based column, and its seven cells are column + 6 * row, so
			// column 2 gives cells 2, 8, 14, 20, 26, 32 and 38. The seven changes start together,
			// and the one-second wait paces the next column.
			foreach (var col in ServerData["conv"][7]) {
				var reelIndex= Convert.ToInt32 (col.Value.ToString ()) + 1;
				for (int i = 0; i < 7; i++) 
				{
					int symbolIndex = (reelIndex - 1) + 6 * i;
					CoroutineV2.Single (ChangeAllToWildF (symbolIndex)).Start ();
				}
				yield return CoroutineV2.WaitTime (1f).Start ();
			}
		}
	}

	private IEnumerator ChangeAllToWildF(int symbolIndex)
	{
		_baseState.GameRunData ["slot"] [symbolIndex] = (Json)7;
		ReSetSymbolSpritByOtherLayer (symbolIndex, 0);
		yield break;
	}

	private IEnumerator CollectBonus(int count)
	{
		// Each call adds 25 steps of 0.01, which is a quarter of the bar, so the four triggering
		// counts fill it from 0 to 1; each step waits at least 0.01 seconds.
		var totalSec = 25;
		var oneSec = 0.01f;
		// The count selects the stage and the dragon state: 2 gives stage 0 and state 2, 4 gives
		// stage 1 and state 3, 6 gives stage 2 and state 4, and 7 gives stage 3 and state 5. Any
		// other count does nothing.
		switch (count) {
		case 2:
			var index = 0;
			CoroutineV2.Single (ChangeDragonStatus ((int)DragonType.State_2)).Start ();
			for (int i = 0; i < totalSec; i++) 
			{
				yield return CoroutineV2.WaitTime (oneSec).Start ();
				BonusLine.fillAmount = BonusLine.fillAmount + oneSec;
			}
			yield return CoroutineV2.WaitTime (0.3f).Start ();
			Stages [index].transform.Find ("EyeClose").gameObject.SetActive (false);
			Stages [index].transform.Find ("EyeOpen").gameObject.SetActive (true);
			break;
		case 4:
			var index1 = 1;
			CoroutineV2.Single (ChangeDragonStatus ((int)DragonType.State_3)).Start ();
			for (int i = 0; i < totalSec; i++) 
			{
				yield return CoroutineV2.WaitTime (oneSec).Start ();
				BonusLine.fillAmount = BonusLine.fillAmount + oneSec;
			}
			yield return CoroutineV2.WaitTime (0.3f).Start ();
			Stages [index1].transform.Find ("EyeClose").gameObject.SetActive (false);
			Stages [index1].transform.Find ("EyeOpen").gameObject.SetActive (true);
			break;
		case 6:
			var index2 = 2;
			CoroutineV2.Single (ChangeDragonStatus ((int)DragonType.State_4)).Start ();
			Debug.Log ("<color=red>count==6</color>");
			for (int i = 0; i < totalSec; i++) 
			{
				yield return CoroutineV2.WaitTime (oneSec).Start ();
				BonusLine.fillAmount = BonusLine.fillAmount + oneSec;
			}
			yield return CoroutineV2.WaitTime (0.3f).Start ();
			Stages [index2].transform.Find ("EyeClose").gameObject.SetActive (false);
			Stages [index2].transform.Find ("EyeOpen").gameObject.SetActive (true);
			break;
		case 7:
			var index3 = 3;
			CoroutineV2.Single (ChangeDragonStatus ((int)DragonType.State_5)).Start ();
			Debug.Log ("<color=red>count==7</color>");
			for (int i = 0; i < totalSec; i++) 
			{
				yield return CoroutineV2.WaitTime (oneSec).Start ();
				BonusLine.fillAmount = BonusLine.fillAmount + oneSec;
			}
			yield return CoroutineV2.WaitTime (0.3f).Start ();
			Stages [index3].transform.Find ("EyeClose").gameObject.SetActive (false);
			Stages [index3].transform.Find ("EyeOpen").gameObject.SetActive (true);
			break;
		}
		yield break;
	}
}
