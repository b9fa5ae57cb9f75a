/*
 * Builds and runs a small bonus reel strip. SetData copies 13 symbol sprites and effects from the
 * slot setting, takes each column's symbol list from the wheel settings, and picks a random start
 * per column; CreatRoller then instantiates reel and symbol prefabs for every layer. Spin starts
 * the reels, waits on the bonus game's step counter, and stops on RollerResult, which
 * SetRollerResult must set first. Stop runs one delayed stop per column and waits until every reel
 * reports its animation ended. RewardPlay and RemoveAllSymbolAnimation swap winning symbol images
 * for effect clones and toggle the per-reel black overlays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HeavyDutyInspector;
using UnityEngine;
using Object = UnityEngine.Object;

public class BonusRoller_13 : BaseGameUI
{
	[HeavyDutyInspector.Comment("放所有輪軸的元件", HeavyDutyInspector.CommentType.Info)]
	public GameObject AllReelObj;

	[HeavyDutyInspector.Comment("放中獎圖標動畫的元件", HeavyDutyInspector.CommentType.Info)]
	public GameObject AllSymbolAniObj;

	[HeavyDutyInspector.Comment("Symbols", HeavyDutyInspector.CommentType.Info)]
	private Sprite[] Symbols;

	[HeavyDutyInspector.Comment("Symbols特效", HeavyDutyInspector.CommentType.Info)]
	private GameObject[] SymbolEffects;

	[HeavyDutyInspector.Comment("各軸黑底", HeavyDutyInspector.CommentType.Info)]
	public GameObject[] ReelBlack;

	public Type1SpinSetting SpinSettingParam;

	protected Json RollerResult { get; set; }

	protected bool IsRunAni;

	[HeavyDutyInspector.Comment("中獎symbol動畫", HeavyDutyInspector.CommentType.Info)]
	public Dictionary<int, GameObject> RewardAnimatorObjs = new Dictionary<int, GameObject>
	{
	};

	protected bool IsRunAniEndComple = true;

	protected Dictionary<int, GameObject> ReelDic { get; set; }

	protected Dictionary<int, Dictionary<int, GameObject>> AllReelDicByLayer = new Dictionary<int, Dictionary<int, GameObject>>
	{
	};

	private int StopReelWhenLightRunningAtLeast = 8;

	private int EffectID;

	public float LightRunningTime;

	public Dictionary<int, int> ReelStopSound { get; set; }

	public int LayerNum = 1;

	public Dictionary<int, Vector2> SymbolTypeWithWH { get; protected set; }

	public int RollerRowNum = 1;

	public int RollerColumnNum = 4;

	private Vector2[] SymbolWH = new Vector2[]
	{
		new Vector2(123f, 93f),
		new Vector2(123f, 93f),
		new Vector2(123f, 93f),
		new Vector2(123f, 93f),
		new Vector2(123f, 93f)
	};

	private Vector2[] SymbolContentWH = new Vector2[]
	{
		new Vector2(123f, 93f),
		new Vector2(123f, 93f),
		new Vector2(123f, 93f),
		new Vector2(123f, 93f),
		new Vector2(123f, 93f)
	};

	public Dictionary<int, int> SymbolTypeInLayer { get; set; }

	private Vector2[] SymbolContentSpaceXY = new Vector2[]
	{
		new Vector2(0f, 106f),
		new Vector2(0f, 106f),
		new Vector2(0f, 106f),
		new Vector2(0f, 106f),
		new Vector2(0f, 106f)
	};

	private Vector2[] ReelXY = new Vector2[]
	{
		new Vector2(-219f, 81f),
		new Vector2(-68f, 81f),
		new Vector2(80f, 81f),
		new Vector2(234f, 81f),
		new Vector2(395f, 81f)
	};

	public Json RollerData { get; set; }

	private Json RollerRow1 { get; set; }

	private GameObject mcReelPrefab { get; set; }

	private GameObject mcSymbolPrefab { get; set; }

	public override void SetData(object[] initData)
	{
		if (IsInit)
		{
			return;
		}
		// Exactly 13 entries are copied, so the source's Symbols and SymbolEffects arrays must
		// hold at least 13 items.
		int num = 13;
		SlotSymbolSource component = ((BaseSlotSetting)initData[0]).SourceMainSymbol.GetComponent<SlotSymbolSource>();
		_setting = (BaseSlotSetting)initData[0];
		Symbols = new Sprite[num];
		SymbolEffects = new GameObject[num];
		for (int i = 0; i < num; i++)
		{
			Symbols[i] = component.Symbols[i];
			SymbolEffects[i] = component.SymbolEffects[i];
		}
		if (initData.Length > 0)
		{
			Json json = new Json();
			json["reel"] = Json.Parse("[]");
			json["slot"] = Json.Parse("[]");
			RollerData = Json.Parse("[]");
			RollerRow1 = Json.Parse("[]");
			for (int j = 0; j < RollerColumnNum; j++)
			{
				// Column j reads wheel entry j + 11, so the default 4 columns use entries 11 to
				// 14; the start index is drawn from RandomEx between 0 and Count - 1.
				Json json2 = (Json)Common.Settings.CSSettingsV3.Slot013.WheelClient[j + 11]["symbol_list"];
				RollerData[j] = json2;
				RollerRow1.AddItem(RandomEx.GetInt(0, json2.Count - 1));
			}
			CreatRoller();
		}
		else
		{
			TestCode();
		}
		IsInit = true;
	}

	/// <summary>
	/// Changes the passed list in place and returns the same object, so symbol 3 becomes 13 in the
	/// caller's list as well.
	/// </summary>
	private Json checkBonusSymbolID(Json symbolList)
	{
		for (int i = 0; i < symbolList.Count; i++)
		{
			symbolList[i] = (int)symbolList[i] + 10;
		}
		return symbolList;
	}

	private void CreatRoller()
	{
		mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/McReelType_1");
		mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");
		// ReelDic is replaced for each layer, so after this loop it points at the last layer's
		// reels until SetReelStopParam resets it to layer 1.
		for (int i = 1; i <= LayerNum; i++)
		{
			ReelDic = new Dictionary<int, GameObject>
			{
			};
			for (int j = 1; j <= RollerColumnNum; j++)
			{
				GameObject gameObject = AllReelObj.ExAddChild(mcReelPrefab);
				ReelBase component = gameObject.GetComponent<ReelBase>();
				// Layout arrays are indexed j - 1 and hold five entries, so RollerColumnNum above
				// 5 would run past them.
				component.CreateReel(13, j, i, SymbolContentSpaceXY[j - 1], ReelXY[j - 1]);
				component.SetReelContent(RollerData[j - 1]);
				component.SetShowIndex((int)RollerRow1[j - 1]);
				ReelDic.Add(j, gameObject);
				// Each reel gets two more symbol objects than visible rows.
				int num = RollerRowNum + 2;
				List<int> firstCreat = component.GetFirstCreat(num);
				for (int k = 1; k <= num; k++)
				{
					GameObject gameObject2 = component.AllSymbol.ExAddChild(mcSymbolPrefab);
					SymbolType1 component2 = gameObject2.GetComponent<SymbolType1>();
					// With 4 columns and one row, column 1 gets keys -4, 0 and 4 for k = 1, 2 and
					// 3. The visible row's keys are therefore 0 to RollerColumnNum - 1, which is
					// what GetSymbol relies on.
					int num2 = (k - 1) * RollerColumnNum + j - 1 - RollerColumnNum;
					component2.SetIniData(13, k, num2, i, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
					component.SymbolDicInRoller.Add(num2, gameObject2);
					component.SymbolDicInReelByInRollerIndex.Add(k, num2);
					component2.SetPosData(SymbolContentSpaceXY[j - 1], SymbolWH[j - 1], SymbolContentWH[j - 1], SymbolType1.dir.D);
					component2.SetSprite(component2.Mg, firstCreat.ExRemoveAt(0));
				}
			}
			AllReelDicByLayer.Add(i, ReelDic);
		}
	}

	public void SetRollerResult(Json result)
	{
		RollerResult = result;
	}

	public override IEnumerator Spin()
	{
		IsRunAni = true;
		// Reels start 0.2 seconds apart, with no wait after the last; GetReel(i - 1) reads ReelDic
		// key i.
		for (int i = 1; i <= ReelDic.Count; i++)
		{
			ReelBase reel = GetReel(i - 1);
			reel.RunAni(SpinSettingParam);
			if (i != ReelDic.Count)
			{
				yield return new WaitForSeconds(0.2f);
			}
		}
		// Stopping is held back while the bonus game's Step stays above
		// StopReelWhenLightRunningAtLeast (8).
		while (SlotBonusGame_13.Self.Step > StopReelWhenLightRunningAtLeast)
		{
			yield return null;
		}
		yield return Stop(RollerResult);
	}

	public override IEnumerator Stop(Json results, Json readyHand = null)
	{
		SetRollerStopParam(results);
		Json orderReels = new Json();
		Json delays = new Json();
		// orderReels holds 1-based reel numbers and delays grow by 0.2 s per column: reel 1 stops
		// at once, reel 3 after 0.4 s.
		for (int i = 0; i < RollerColumnNum; i++)
		{
			orderReels[i] = i + 1;
			delays[i] = i * 0.2f;
		}
		List<int> needCheckStopIndex = new List<int>();
		for (int j = 0; j < RollerColumnNum; j++)
		{
			// These coroutines are started and not awaited; Stop completes only when
			// CheckReelAllStop sees every reel finished.
			CoroutineV2.Single(DelayToStop(j, orderReels, delays, needCheckStopIndex)).Start();
		}
		yield return CoroutineV2.Single(CheckReelAllStop(orderReels)).Start();
	}

	/// <summary>
	/// A zero delay skips the wait. The stop result is applied before polling the reel's
	/// IsRunAniEndComple, and the stop sound plays after that flag turns true.
	/// </summary>
	private IEnumerator DelayToStop(int order, Json orderReels, Json delays, List<int> allCheckStopIndex)
	{
		int reelIndex = (int)orderReels[order];
		float delay = (float)delays[order];
		ReelBase reel = ReelDic[reelIndex].transform.GetComponent<ReelBase>();
		if (delay != 0f)
		{
			yield return CoroutineV2.WaitTime(delay).Start(reel);
		}
		SetReelStopParam(reelIndex);
		while (!reel.IsRunAniEndComple)
		{
			yield return null;
		}
		yield return CoroutineV2.Single(ReelAniEndToRunBeforBounce(reelIndex)).Start();
	}

	protected void SetRollerStopParam(Json results)
	{
		RollerResult = results;
		IsRunAni = false;
		// IsRunAniEndComple stays false from here until CheckReelAllStop sets it true.
		IsRunAniEndComple = false;
	}

	protected void SetReelStopParam(int reelIndex)
	{
		ReelBase component;
		List<int> list = new List<int>();
		for (int i = 0; i < RollerRowNum; i++)
		{
			// The index simplifies to reelIndex - 1 + RollerColumnNum * i, so RollerResult is
			// row-major. With 4 columns, reel 2 reads index 1 for row 0 and index 5 for row 1.
			list.Add((int)RollerResult[reelIndex - 1 + i + (RollerColumnNum - 1) * i]);
		}
		int[] results = list.ToArray();
		foreach (KeyValuePair<int, Dictionary<int, GameObject>> item in AllReelDicByLayer)
		{
			ReelDic = AllReelDicByLayer[item.Key];
			component = ReelDic[reelIndex].GetComponent<ReelBase>();
			component.SettingStop(results, new Json(), 0f);
		}
		// Every layer gets the same results, then ReelDic is reset to layer 1, which must exist.
		ReelDic = AllReelDicByLayer[1];
	}

	/// <summary>
	/// Reels are checked one after another in stop order, so the flag is set only after the last
	/// one reports IsReelAniAllEnd.
	/// </summary>
	protected virtual IEnumerator CheckReelAllStop(Json orderReels)
	{
		int index = 0;
		int reelIndex = 0;
		while (index < RollerColumnNum)
		{
			reelIndex = (int)orderReels[index];
			ReelBase reel = ReelDic[reelIndex].GetComponent<ReelBase>();
			while (!reel.IsReelAniAllEnd)
			{
				yield return null;
			}
			index++;
		}
		IsRunAniEndComple = true;
	}

	protected virtual IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
	{
		// The default sound id is the ReelStop start id plus reelIndex - 1. A nonzero
		// ReelStopSound value v for this reel switches to the ReadyHandGotNumAndBigGo start id
		// plus v - 1, so v = 2 gives that start id + 1.
		int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReelStop) + (reelIndex - 1);
		if (ReelStopSound != null && ReelStopSound.Count != 0)
		{
			int soundIndex = ReelStopSound[reelIndex];
			if (soundIndex != 0)
			{
				soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReadyHandGotNumAndBigGo) + soundIndex - 1;
			}
		}
		SlotController.SlotSoundPool.Play(soundId);
		yield break;
	}

	/// <summary>
	/// Returns false and shows nothing for null or empty input. Otherwise it plays fixed sound
	/// 13091, builds effects, and covers every reel whose position is not among the indexes with
	/// its black overlay. With one row, a cell index equals its 0-based column.
	/// </summary>
	public bool RewardPlay(Json indexes)
	{
		if (indexes == null || indexes.Count == 0)
		{
			return false;
		}
		SlotController.SlotSoundPool.Play(13091);
		List<int> list = new List<int>();
		foreach (Json value in indexes.Values)
		{
			int num = (int)value;
			CreateSymbolAnimator(num);
			list.Add(num);
		}
		for (int i = 0; i < ReelBlack.Length; i++)
		{
			ReelBlack[i].SetActive(!list.Contains(i));
		}
		return true;
	}

	private void CreateSymbolAnimator(int index)
	{
		// Repeated indexes are ignored, so one cell never gets two effects.
		if (RewardAnimatorObjs.Keys.Contains(index))
		{
			return;
		}
		SymbolType1 symbol = GetSymbol(index);
		// The effect is built only when the symbol image is currently shown. The image is hidden
		// first, then replaced by child "3" of that symbol's effect at 0.8 scale.
		if (symbol.Mg.activeInHierarchy)
		{
			symbol.Mg.SetActive(false);
			int symbolId = (int)RollerResult[index];
			GameObject gameObject = CloneSymbolEffect(AllSymbolAniObj, symbolId, symbol.gameObject.transform.position, "3");
			if (gameObject != null)
			{
				gameObject.name = "Effect";
				gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
				RewardAnimatorObjs.Add(index, gameObject);
			}
		}
	}

	public void RemoveAllSymbolAnimation()
	{
		// Restores each hidden symbol image before destroying its effect. All overlays are then
		// switched off even if no effect existed.
		if (RewardAnimatorObjs.Any())
		{
			foreach (KeyValuePair<int, GameObject> rewardAnimatorObj in RewardAnimatorObjs)
			{
				GetSymbol(rewardAnimatorObj.Key).Mg.SetActive(true);
				Object.Destroy(rewardAnimatorObj.Value);
			}
			RewardAnimatorObjs.Clear();
		}
		for (int i = 0; i < ReelBlack.Length; i++)
		{
			if (ReelBlack[i].activeInHierarchy)
			{
				ReelBlack[i].SetActive(false);
			}
		}
	}

	private ReelBase GetReel(int index)
	{
		return ReelDic[index + 1].GetComponent<ReelBase>();
	}

	/// <summary>
	/// index serves both as the 0-based reel and as the SymbolDicInRoller key. That matches
	/// CreatRoller's keys only for the visible row, where reel index + 1 holds key index.
	/// </summary>
	private SymbolType1 GetSymbol(int index)
	{
		ReelBase reel = GetReel(index);
		return reel.SymbolDicInRoller[index].GetComponent<SymbolType1>();
	}

	public GameObject CloneSymbolEffect(GameObject parent, int symbolId, Vector2 xy, string effectType = "1")
	{
		// symbolId is 1-based into SymbolEffects; effectType names the child to clone, and the
		// clone is placed at xy in world space.
		GameObject gameObject = SymbolEffects[symbolId - 1].transform.Find(effectType).gameObject;
		if (gameObject != null)
		{
			gameObject = parent.ExAddChild(gameObject);
			gameObject.transform.position = xy;
		}
		return gameObject;
	}
}
