/*
 * Lays out and animates this game's 4-row, 5-column reels and adds per-reel wild animations on top
 * of the shared roller. AddChangeAniObj creates at most one wild animation per reel in
 * _wildAnimMap, and showCurSymbolAni later loops it, plays it once or leaves it according to
 * ShowingRewardType. Each win entry point first calls PreareShowWildAnim, which stops all wild
 * animations when the reward type changes and prunes destroyed entries. During a spin, ready-hand
 * callbacks show and hide per-column effect objects, and a reel that stops on a ready-hand combo
 * plays its sound and per-symbol effects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;
using Common.Audio;

public class Roller_11 : RollerType1
{
	/// <summary>
	/// Declaration order matters: ShowSymBolAni treats values up to ScatterWin as single wins and
	/// the later ones as all-win passes.
	/// </summary>
	public enum Enum_LineWinType
	{
		LineWin = 0,
		ScatterWin,
		AllLineWin,
		AllScatterWin
	}

	public Texture BGTexture;
	public IntractWithAnimator IntractAnim;
	private Enum_LineWinType _showingRewardType = Enum_LineWinType.LineWin;
	/// <summary>
	/// Keyed by reel index, so a reel holds at most one wild animation. Entries for destroyed
	/// objects stay until ArrangeWildAnimMap removes them.
	/// </summary>
	private Dictionary<int,WildAnimation_11> _wildAnimMap = new Dictionary<int, WildAnimation_11>();

	public float SymboHeight
	{
		get
		{
			// Height of one symbol cell, 146 with the layout from SetParams; GetWildAnimInitPos
			// uses it to offset wild animations by row.
			return SymbolContentWH[0].y;
		}
	}
	
	public float ReelHeight
	{
		get
		{
			return ReelXY[0].y;
		}
	}
	
	public Enum_LineWinType ShowingRewardType
	{
		get
		{
			return _showingRewardType;
		}
		set
		{
			_showingRewardType = value;

		}
	}
	
	private MainState_11 _mainState
	{
		get { return (MainState_11) _baseState; }
	}

	protected override void SetParams()
	{
		// The grid is 4 rows by 5 columns, so the flat slot array has 20 cells and index 13 lies
		// on reel 3, row 2.
		RollerRowNum = 4;
		RollerColumnNum = 5;
		maskXY = new Vector2(0.0f, -7.0f);
		SymbolContentWH = new Vector2[5] { new Vector2(146.0f, 146.0f), new Vector2(146.0f, 146.0f), new Vector2(146.0f, 146.0f), new Vector2(146.0f, 146.0f), new Vector2(146.0f, 146.0f) };
		SymbolWH = new Vector2[5] { new Vector2(146.0f, 146.0f), new Vector2(146.0f, 146.0f), new Vector2(146.0f, 146.0f), new Vector2(146.0f, 146.0f), new Vector2(146.0f, 146.0f) };
		SymbolContentSpaceXY = new Vector3[5] { new Vector2(0.0f, 146.0f), new Vector2(0.0f, 146.0f), new Vector2(0.0f, 146.0f), new Vector2(0.0f, 146.0f), new Vector2(0.0f, 146.0f) };
		// GetWildAnimInitPos uses the gaps between these x values; for example, reel 1 sits 102 -
		// (-54) = 156 units right of reel 0.
		ReelXY = new Vector3[5] { new Vector2(-54, 217.0f), new Vector2(102f, 217.0f), new Vector2(254f, 217.0f), new Vector2(406f, 217.0f), new Vector2(562.0f, 217.0f) };
		// Free and every wild id count as ready-hand symbols.
		ReadyHandSymbolType = new int[5] { (int)MainState_11.SymbolType.Free, (int)MainState_11.SymbolType.WILD ,(int)MainState_11.SymbolType.WILD_2,(int)MainState_11.SymbolType.WILD_3,(int)MainState_11.SymbolType.WILD_4 };
		ReadyHandSymbolTypeOfNum = new int[5] { 1, 1, 1, 1, 1 };
		WillShowReadyHandSymbolMaximum = new int[5] { 1, 1, 1, 1, 1 };
		NeedReelOneReadyHandSymbol = true;
		NeedContinuousReadyHandSymbol = true;
		AllWinFreeGameSymbolNum = 5;
		WinFreeGameNum = 3;
		FreeGameSoundIsUp = true;
	}

	protected override void ImplementInitial(object[] initData)
	{
		base.ImplementInitial(initData);
		IntractAnim.Init(true, _controller);
		MoveReelHandEffect();
	}

	protected override IEnumerator ImplementShow()
	{
		IntractAnim.AnimGirl.gameObject.SetActive(true);
		yield break;
	}
	
	public override IEnumerator AddChangeAniObj(int idx, string effectType = "1", int extraID = 0)
	{
		int symbolID = (int)_baseState.GameRunData["slot"][idx];
		var reelIndex = idx % RollerColumnNum;

		// Only WILD and WILD_4 get a dedicated animation, and only the first such cell in a reel.
		// The object starts hidden and is positioned by GetWildAnimInitPos.
		if (_mainState.IsSymbolWildAndHaveAnim(symbolID) && !_wildAnimMap.ContainsKey(reelIndex))
		{
			GameObject aniObj = CloneSymbolEffect(ChangeAniObj, symbolID, GetWildAnimInitPos(symbolID,idx),effectType);
			aniObj.name = SymbolType1.aniName + idx + "_" + effectType;
			aniObj.SetActive(false);
			_wildAnimMap.Add(reelIndex, aniObj.GetComponent<WildAnimation_11>());			
		}
		else if(!_mainState.IsSymbolWild(symbolID))
		{
		    // Non-wild symbols use the base effect. WILD_2, WILD_3 and a second animated wild in a
		    // reel get nothing here.
		    yield return base.AddChangeAniObj(idx,effectType,extraID);
		}
		
	}

	public override IEnumerator AllScatterWin(Json data, double money)
	{
		PreareShowWildAnim(Enum_LineWinType.AllScatterWin);
		// This method is not an iterator, so the wild-animation mode switch happens at call time,
		// before the returned base coroutine runs.
		return base.AllScatterWin(data, money);
	}

	public override IEnumerator ScatterWin(Json data)
	{
		PreareShowWildAnim(Enum_LineWinType.ScatterWin);
		return base.ScatterWin(data);
	}

	public override IEnumerator AllLineWin(Json data, double money)
	{
		PreareShowWildAnim(Enum_LineWinType.AllLineWin);
		return base.AllLineWin(data, money);
	}
	
	public override IEnumerator LineWin(Json data)
	{
		PreareShowWildAnim(Enum_LineWinType.LineWin);
		return base.LineWin(data);
	}

	public override void ShowSymBolAni(Json indexCon)
	{
		if (_mainState.GameRunData == null || indexCon.Count == 0)
		{
			return;
		}

		// For single LineWin or ScatterWin shows, loop animations stop on reels with no wild in
		// this win, so only the wilds taking part keep playing.
		if (ShowingRewardType <= Enum_LineWinType.ScatterWin)
		{
			List<int> wildIndexInReel = new List<int>();
			int symbolId = 0;
			foreach (Json eachWin in indexCon.Values)
			{
				symbolId = _mainState.GameRunData["slot"][eachWin.IntValue].IntValue;
				if (_mainState.IsSymbolWild(symbolId))
				{
					// Stores reel indices rather than cell indices because animations are keyed by
					// reel.
					wildIndexInReel.Add((int)eachWin % RollerColumnNum);
				}
			}

			foreach (KeyValuePair<int, WildAnimation_11> eachAni in _wildAnimMap)
			{
				if (!wildIndexInReel.Contains(eachAni.Key))
				{
					eachAni.Value.PlayLoopAnim(false);
				}
			}
		}

		foreach (KeyValuePair<string, Json> eachWin in indexCon)
		{
			// Each cell's effect runs as its own coroutine hosted on AllSymbolAniObj.
			CoroutineV2.Single(showCurSymbolAni((int)eachWin.Value)).Start(AllSymbolAniObj);
		}
	}

	public override IEnumerator showCurSymbolAni(int idx, string effectType = "1", int extraID = 0)
	{
		if (_baseState.GameRunData == null)
		{
			yield break;
		}

		GameObject obj = GetMcSymbol(idx);
		SymbolType1 symbolInfo = obj.GetComponent<SymbolType1>();
		if (symbolInfo.Mg.activeInHierarchy)
		{
			int symbolID;
			if (extraID == 0)
			{
				// An extraID of 0 means the symbol is read from the spin result; any other value
				// replaces it.
				Json g_data = _baseState.GameRunData["slot"];
				symbolID = g_data[idx];
			}
			else
			{
				symbolID = extraID;
			}

			if (_mainState.WildIdList.Contains(symbolID))
			{
				var reelIndex = idx % RollerColumnNum;
				// An idle wild animation on this reel is used instead of a per-cell effect.
				// Scatter modes loop it with the second flag set, AllLineWin plays it once, and
				// LineWin or any other mode loops it.
				if (_wildAnimMap.ContainsKey(reelIndex) && !_wildAnimMap[reelIndex].IsPlaying)
				{
					if (effectType != "1" || effectType != "2")
					{
						switch((int)ShowingRewardType)
						{
							case (int)Enum_LineWinType.ScatterWin:
							case (int)Enum_LineWinType.AllScatterWin:
								_wildAnimMap[reelIndex].PlayLoopAnim(true,true);
								break;
							case (int)Enum_LineWinType.LineWin:
							default:
								_wildAnimMap[reelIndex].PlayLoopAnim(true);
								break;
							case (int)Enum_LineWinType.AllLineWin:
								_wildAnimMap[reelIndex].PlayOnceAnim(true);
								break;
						}
						//此行不要被移除，有時會有中獎動畫表演過晚會執行到此段，播兩次Idle (應該是表演wild push 表演 1~3秒才執行的過早)
						symbolInfo.Mg.SetActive(true);
						yield break;
					}
				}
				
				// Effect types other than "1" and "2" get a per-cell clone placed by
				// GetWildAnimInitPos.
				if (effectType != "2" && effectType != "1")
				{
					if (symbolInfo.Ani.activeInHierarchy)
					{
						symbolInfo.Ani.SetActive(false);

						// An existing effect child is named aniName + idx + "_" + type, so
						// stripping that prefix leaves its type. A matching child is moved back to
						// AllSymbolAniObj and reused instead of cloned; otherwise the old children
						// are removed.
						int aniEffectType =
							System.Convert.ToInt16(symbolInfo.Ani.transform.GetChild(0).name.Replace(
								SymbolType1.aniName + idx + "_", string.Empty));
						if (System.Convert.ToInt16(effectType) == aniEffectType)
						{
							symbolInfo.Ani.transform.GetChild(0).SetParent(AllSymbolAniObj.transform);
							yield break;
						}
						else
						{
							symbolInfo.Ani.ExRemoveAllChildren();
						}
					}

					GameObject aniObj = CloneSymbolEffect(AllSymbolAniObj,symbolID,symbolInfo.iniPos, effectType);
	
					if (aniObj != null)
					{
							aniObj.name = SymbolType1.aniName + idx + "_" + effectType;
							aniObj.transform.position = GetWildAnimInitPos(symbolID, idx);
					}
				}	
				symbolInfo.Mg.SetActive(true);
			}
			else
			{
				// Non-wild symbols hide their base picture while the cloned effect plays at the
				// symbol's initial position.
				symbolInfo.Mg.SetActive(false);
				if (symbolInfo.Ani.activeInHierarchy)
				{
					symbolInfo.Ani.SetActive(false);

					int aniEffectType =
						System.Convert.ToInt16(symbolInfo.Ani.transform.GetChild(0).name.Replace(
							SymbolType1.aniName + idx + "_", string.Empty));
					if (System.Convert.ToInt16(effectType) == aniEffectType)
					{
						symbolInfo.Ani.transform.GetChild(0).SetParent(AllSymbolAniObj.transform);
						yield break;
					}
					else
					{
						symbolInfo.Ani.ExRemoveAllChildren();
					}
				}
				
				GameObject aniObj = CloneSymbolEffect(AllSymbolAniObj,symbolID,symbolInfo.iniPos, effectType);
				if (aniObj != null)
				{
					aniObj.name = SymbolType1.aniName + idx + "_" + effectType;
			
				}
			}
		}

		yield break;
	}

	private Vector3 GetWildAnimInitPos(int symbolId, int symbolIndex)
	{
		var reelIndex = symbolIndex % RollerColumnNum;
		var rowIndex = symbolIndex / RollerColumnNum;

		float posY = 0f;

		// Index 11 is reel 1, row 2, so a WILD there gives (156, -292). Index 6 is reel 1, row 1,
		// so a WILD_4 there gives (156, 292), since (4 - 1 - 1) * 146 = 292. Any other id returns
		// the zero vector.
		if (symbolId == (int) MainState_11.SymbolType.WILD)
		{
			posY = -rowIndex * SymboHeight;
		}
		else if (symbolId == (int) MainState_11.SymbolType.WILD_4)
		{
			posY = (RollerRowNum - rowIndex - 1) * SymboHeight;
		}
		else
		{
			return Vector3.zero;
		}

		float posX = 0f;
		if (reelIndex != 0)
		{
			posX = ReelXY[reelIndex].x - ReelXY[0].x;	
		}
		
		
		return new Vector3(posX, posY, 0f);
	}

	public void ArrangeWildAnimMap()
	{
		if(!_wildAnimMap.ExDoesHaveContents())
		{
			return;
		}
		
		List<int> removeKeys = new List<int>();
		// Keys are collected first and removed afterwards because removing from a Dictionary while
		// enumerating it throws. The null check catches destroyed Unity objects.
		foreach (KeyValuePair<int, WildAnimation_11> eachAni in _wildAnimMap)
		{
			if (eachAni.Value == null)
			{
				removeKeys.Add(eachAni.Key);
			}
		}
		
		removeKeys.ForEach(reelindex => { _wildAnimMap.Remove(reelindex);});

	}
	
	public void PreareShowWildAnim(Enum_LineWinType type)
	{
		// Animations are stopped only when the type actually changes, so repeated calls with the
		// same type leave playing wilds alone.
		if (ShowingRewardType != type)
		{
			CloseWildAnim();
			ShowingRewardType = type;
		}

		ArrangeWildAnimMap();
	}

	public void CloseWildAnim()
	{
		foreach (var eachAni in _wildAnimMap)
		{
			eachAni.Value.PlayOnceAnim(false);
			eachAni.Value.PlayLoopAnim(false,false);
		}
	}

	private void MoveReelHandEffect()
	{
		// Reparents slot effect 1 to the parent of AllReelObj, making it a sibling of the reel
		// container rather than a child.
		Transform readyHandObj = _controller.GetSlotEffect(1);
		readyHandObj.SetParent(AllReelObj.transform.parent);
	}


	public override IEnumerator Spin()
	{
		//手變成兩個，實際上是分開的，所以需要分開做參數
		SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN,ReadyHandAniRun);
		SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP,ReadyHandAniStop);
		return base.Spin();
	}

	private void ReadyHandAniRun(object[] param = null)
	{
		// param[0] carries the reel number. The matching "1/ColumnN" object under the reel
		// container's parent is shown here and hidden by ReadyHandAniStop; a missing object is
		// ignored.
		var reelIndex = (int) param[0];
		var reelObj = AllReelObj.transform.parent.Find("1/Column"+reelIndex);
		if (reelObj)
		{
			reelObj.gameObject.SetActive(true);	
		}
	}
	
	private void ReadyHandAniStop(object[] param = null)
	{
		var reelIndex = (int) param[0];
		var reelObj = AllReelObj.transform.parent.Find("1/Column"+reelIndex);
		if (reelObj)
		{
			reelObj.gameObject.SetActive(false);	
		}
	}

	#region ReelRunAnim

	protected override IEnumerator ReadyHandGotNumToRun(int reelIndex)
	{
		int symbolIndex = 0;
		int symbolId = 0;
		for (int rowIndex = 0; rowIndex < RollerRowNum; rowIndex++)
		{
         if (GetIsClickStop())
         {
             //不能直接break，因為最後一個問題會不執行spinStop
             continue; 
         }
         
			// reelIndex is 1-based here, so reel 3, row 2 gives (3 - 1) + 2 * 5 = 12.
			symbolIndex = (reelIndex - 1) + rowIndex * RollerColumnNum;
			symbolId = (int) _baseState.GameRunData["slot"][symbolIndex];
			switch (symbolId)
			{
				case (int)MainState_11.SymbolType.Free:
					CoroutineV2.Single(showCurSymbolAni(symbolIndex,"3",0)).Start();
					break;
				case (int)MainState_11.SymbolType.WILD:
					// The WILD effect type counts the rows from this cell down to the bottom, so
					// row 0 gives "_4" and row 3 gives "_1". A WILD_4 on the bottom row gets no
					// effect.
					CoroutineV2.Single(showCurSymbolAni(symbolIndex,"_" + (RollerRowNum - rowIndex),0)).Start();
					break;
				case (int)MainState_11.SymbolType.WILD_4:
					if (rowIndex != RollerRowNum - 1)
					{
						CoroutineV2.Single(showCurSymbolAni(symbolIndex,"_4",0)).Start();
					}
					break;
			}
		}
		yield break;
	}

	protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
	{
		bool checkBingo = false;

		// Sound ids are consecutive per reel, offset from the reel-stop base by reelIndex - 1.
		int soundId = SlotCommonData.GetSoundStartId(_setting.ID,SlotDefaultSound.ReelStop) + reelIndex - 1;
		if (ReelStopSound != null && ReelStopSound.Count > 0)
		{
			// A non-zero entry picks the ready-hand sound for that combo count and triggers the
			// per-symbol effects instead of clearing them.
			var readyHandCombo = ReelStopSound[reelIndex];
			if (readyHandCombo != 0)
			{
				checkBingo = true;
				soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReadyHandGotNumAndBigGo) + readyHandCombo - 1;
			}	
		}

		SlotController.SlotSoundPool.Play(soundId);
		
		if (checkBingo)
		{
			yield return CoroutineV2.Single(ReadyHandGotNumToRun(reelIndex)).Start();
		}
		else if(!_mainState.GameRunData["free"])
		{
			// When there is no ready-hand combo, symbol animations are cleared unless the spin
			// result's free entry evaluates true.
			_mainState.RollerBase.RemoveAllSymBolAni();	
		}
	}
	#endregion
	
}
