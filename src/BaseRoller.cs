/*
 * Builds and drives the reel area of a slot game's UI. SetData takes symbol and payline prefabs
 * plus reel data, stores the symbol sprites, effect templates and line objects, and then runs a
 * fixed chain of overridable build steps. The win routines cycle line objects, cloned symbol
 * effects and the money label on timers taken from virtual properties, and clear the animations
 * between rounds. The symbol-effect helpers find a per-symbol template child by effect-type name
 * and clone it under a parent. They all reach a symbol through GetMcSymbol, which returns null
 * here, so a subclass must override it before any symbol animation runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public abstract class BaseRoller : BaseGameUI
{
	/// <summary>
	/// Every scene-object property below reads through this setting, so it must be assigned before
	/// any of them is used.
	/// </summary>
	public Type1UISetting UISettingParam;

	protected Dictionary<int, Dictionary<int, GameObject>> AllReelDicByLayer = new Dictionary<int, Dictionary<int, GameObject>>();
	protected Dictionary<int, GameObject> ReelDic = new Dictionary<int, GameObject>();
	/// <summary>
	/// Maps a payline id, parsed from the child object's name in AddLineObj, to that line's object;
	/// the Show/Hide line helpers only touch ids present here.
	/// </summary>
	protected Dictionary<int, GameObject> allLineDic = new Dictionary<int, GameObject>();
	
	protected int IsRunReadyHandIndex = -1;
	protected bool IsRunAni = false;
	protected bool IsRunAniEndComple = true;
	
	public SlotCommonData CommonData
	{
		get
		{
			return SlotController.CommonData;
		}
	}

	public GameObject AllReelObj
	{
		get
		{
			return UISettingParam.AllReelObj;
		}
	}
	
	public GameObject ChangeAniObj
	{
		get
		{
			return UISettingParam.ChangeAniObj;
		}
	}

	public GameObject BaseSymbolAniObj
	{
		get
		{
			return UISettingParam.BaseSymbolAniObj;
		}
	}

	public GameObject RollerMask
	{
		get
		{
			return UISettingParam.RollerMask;
		}
	}

	public GameObject AllSymbolAniObj
	{
		get
		{
			return UISettingParam.AllSymbolAniObj;
		}
	}

	public GameObject AllLineObj
	{
		get
		{
			return UISettingParam.AllLineObj;
		}
	}
	
	public GameObject LineMoneyObj
	{
		get
		{
			return UISettingParam.LineMoneyObj;
		}
	}
	
	public Text LineMoneyText
	{
		get
		{
			return UISettingParam.LineMoneyText;
		}
	}

	/// <summary>
	/// The timing hooks default to zero; a zero NoRewardResultWaitTime makes NoRewardResultWait
	/// finish without waiting.
	/// </summary>
	public virtual float NoRewardResultWaitTime
	{
		get
		{
			return 0f;
		}
	}
	public virtual float CanClickStop
	{
		get
		{
			return 0f;
		}
	}
	public virtual float CanStopRunTime
	{
		get
		{
			return 0f;
		}
	}
	public virtual float TurboStopTime
	{
		get
		{
			return 0f;
		}
	}
	public virtual float ReadyHandRunTime
	{
		get
		{
			return 0f;
		}
	}
	
	public Json RollerData
	{
		get;
		set;
	}
	protected Json RollerRow1
	{
		get;
		set;
	}
	protected Json RollerResult
	{
		get;
		set;
	}
	protected Json ReadyHand
	{
		get;
		set;
	}
	protected int LayerNum
	{
		get;
		set;
	}

	public Sprite[] Symbols { get; protected set; }

	public GameObject[] SymbolEffects { get; protected set; }

	/// <summary>
	/// Number of blink rounds used by AllLineWin, AllScatterWin and AllWayWin. The show time
	/// applies every round, but the hide time is waited only between rounds, so the default of 1
	/// never waits for it.
	/// </summary>
	protected virtual int AllLinWinShowTimes
	{
		get
		{
			return 1;
		}
	}
	protected virtual float AllLinWinShowTime
	{
		get
		{
			return 1f;
		}
	}
	
	protected virtual float AllLinWinHideTime
	{
		get
		{
			return 0.5f;
		}
	}

	/// <summary>
	/// Per-entry blink rounds and timings for LineWin, ScatterWin and WayWin, following the same
	/// show/hide rule as the all-win settings.
	/// </summary>
	protected virtual int LinWinShowTimes
	{
		get
		{
			return 1;
		}
	}
	protected virtual float LinWinShowTime
	{
		get
		{
			return 1f;
		}
	}
	
	protected virtual float LinWinHideTime
	{
		get
		{
			return 0.5f;
		}
	}

	protected virtual float NoBigWinScoreShowTime
	{
		get
		{
			return 0.5f;
		}
	}

	protected virtual float NoAutoRewardWinDelayTime
	{
		get
		{
			return 0.5f;
		}
	}

	protected override void ImplementInitial(object[] initData)
	{
		base.ImplementInitial(initData);

		// SetParams runs before FixPos, so position fixes can rely on parameters a subclass has
		// set.
		SetParams();

		FixPos();
	}

	protected virtual void SetParams()
	{
	}

	protected virtual void FixPos()
	{
	}

	public virtual IEnumerator CreatOtherUI()
	{
		yield break;
	}

	/// <summary>
	/// Runs once: later calls return while IsInit is true. A non-empty initData is read as [0]
	/// symbol source prefab, [1] optional line prefab (null skips lines), [2] Json holding "reel"
	/// and "slot". An empty array runs TestCode instead, and IsInit is set on both paths.
	/// </summary>
	public override void SetData(object[] initData)
	{
		if (IsInit)
		{
			return;
		}

		if (initData.Length > 0)
		{
			AddSymbolObj((GameObject)initData[0]);
			if (initData[1] != null)
			{
				AddLineObj((GameObject)initData[1]);
			}
			
			Json data = (Json)initData[2];
			RollerData = data["reel"];
			RollerRow1 = data["slot"];
			
			SetRoller();
		}
		else
		{
			TestCode();
		}
		
		IsInit = true;
	}

	/// <summary>
	/// Fixed build order: SetJpData with the setting's ID, then the layer check, prefab loading,
	/// roller creation and extra processing hooks, each a subclass override.
	/// </summary>
	protected void SetRoller()
	{
		SetJpData(_setting.ID);
		
		CheckRollerLayerTop();

		LoadNeedPrefab();

		CreatRoller();

		OtherCreateProcessing();
	}

	protected virtual void CheckRollerLayerTop()
	{
	}

	protected virtual void LoadNeedPrefab()
	{
	}

	protected virtual void CreatRoller()
	{
	}

	protected virtual void OtherCreateProcessing()
	{
	}

	/// <summary>
	/// Applies the new slot data through ReSetData before RefreshUI, so the refresh draws the
	/// updated values.
	/// </summary>
	public virtual void ReSetRollerData(Json slotInData)
	{
		ReSetData(slotInData);
			
		RefreshUI();
	}

	public virtual void ReSetSymbolSprit(int index, int id = 0)
	{
	}

	public virtual void ReSetSymbolSpritByOtherLayer(int index, int id = 0)
	{
	}

	public virtual void ClearDelayStop()
	{
	}

	public virtual void RemoveAllSymBolAni()
	{
	}

	public virtual void RemoveAniInSymbol()
	{
    }
    
    /// <summary>
    /// Clones the source under this object and keeps its SlotSymbolSource sprite and effect arrays.
    /// The clone is then hidden, so it serves only as the holder of those templates.
    /// </summary>
    protected void AddSymbolObj(GameObject sourceSymbol)
	{
		GameObject symbolObj = gameObject.ExAddChild(sourceSymbol);

	    var source = symbolObj.GetComponent<SlotSymbolSource>();
	    Symbols = source.Symbols;
		SymbolEffects = source.SymbolEffects;

		symbolObj.SetActive(false);
	}

	/// <summary>
	/// Returns null when no template exists for the symbol and effect type; otherwise the clone is
	/// placed at the given world position.
	/// </summary>
	public virtual GameObject CloneSymbolEffect(GameObject parent, int symbolId, Vector3 xy, string effectType = "1")
	{
		GameObject effect = CheckSymbolEffect(symbolId, effectType);

		if (effect != null)
		{
			effect = parent.ExAddChild(effect);
			effect.transform.position = xy;
		}

		return effect;
	}

	public virtual GameObject CloneSymbolEffect(GameObject parent, int symbolId, string effectType = "1")
	{
		GameObject effect = CheckSymbolEffect(symbolId, effectType);

		if (effect != null)
		{
			effect = parent.ExAddChild(effect);
		}

	    return effect;
	}

	/// <summary>
	/// symbolId is 1-based: symbol 3 reads SymbolEffects[2]. The effect type names a child of that
	/// template, such as "1" or "0". Returns null when there are no effect templates or no child
	/// with that name.
	/// </summary>
	protected GameObject CheckSymbolEffect(int symbolId, string effectType)
	{
		if (SymbolEffects.Length == 0)
		{
			return null;
		}
		if (!SymbolEffects[symbolId - 1].transform.Find(effectType))
		{
			return null;
		}
		return SymbolEffects[symbolId - 1].transform.Find(effectType).gameObject;
    }

	/// <summary>
	/// Each value in indexCon is a reel cell index, and each gets its own coroutine playing effect
	/// "1". An empty list returns before any coroutine starts.
	/// </summary>
	public virtual void ShowSymBolAni(Json indexCon)
	{
		int max = indexCon.Count;

		if (max == 0)
		{
			return;
		}

		foreach (var data in indexCon)
		{
			CoroutineV2.StartCoroutine(showCurSymbolAni((int)data.Value, effectType: "1", extraID: 0));
		}
	}

	//於底圖撥放動畫
	public virtual void ShowBaseSymBolAni(Json indexCon, Json SlotData)
	{
		int max = indexCon.Count;

		if (max == 0)
		{
			return;
		}

		foreach (var data in indexCon)
		{
			// Uses effect "0" and the symbol ids from the SlotData passed in, rather than the
			// current run data.
			CoroutineV2.StartCoroutine(showCurBseSymbolAni((int)data.Value, SlotData, effectType: "0"));
		}
	}

	//於底圖撥放動畫
	public virtual IEnumerator showCurBseSymbolAni(int idx, Json SlotData, string effectType = "0")
	{
		// Acts only while the symbol's Mg object is visible. It hides Mg and clones the effect at
		// the symbol's iniPos under BaseSymbolAniObj, named baseAniName + index + "_" + type.
		if (SlotData != null)
		{
			GameObject mcSymbol = GetMcSymbol(idx);
			SymbolType1 symbolType1 = mcSymbol.GetComponent<SymbolType1>();

			if (symbolType1.Mg.activeInHierarchy)
			{
				symbolType1.Mg.SetActive(false);

				int symbolId = (int)SlotData[idx];

				mcSymbol = CloneSymbolEffect(BaseSymbolAniObj, symbolId, symbolType1.iniPos, effectType);

				if (mcSymbol != null)
				{
                    mcSymbol.name = SymbolType1.baseAniName +
                                 idx.ToString() +
                                 "_" +
                                 effectType;
				}
			}
		}

		yield break;
	}
	
	/// <summary>
	/// Plays the effect inside the symbol's own Ani object, clearing whatever that object already
	/// held. The symbol id comes from GameRunData["slot"][idx] unless extraID is non-zero.
	/// </summary>
	public virtual IEnumerator showAniInSymbol(int idx,string effectType = "1", int extraID = 0)
	{
		if (_baseState.GameRunData != null)
		{
			GameObject mcSymbol = GetMcSymbol(idx);
			SymbolType1 symbolType1 = mcSymbol.GetComponent<SymbolType1>();
			
			if (symbolType1.Mg.activeInHierarchy || symbolType1.Ani.activeInHierarchy)
			{
				symbolType1.Mg.SetActive(false);
				symbolType1.Ani.SetActive(true);

				symbolType1.Ani.ExRemoveAllChildren();

				int symbolId;

				if (extraID == 0)
				{
					Json slot = _baseState.GameRunData["slot"];
					symbolId = (int)slot[idx];
				}
				else
				{
					symbolId = extraID;
				}

				mcSymbol = CloneSymbolEffect(symbolType1.Ani, symbolId, effectType);

				if (mcSymbol != null)
				{
					// This name pattern, aniName + index + "_" + type, is what showCurSymbolAni
					// parses to recover the effect type of an existing child.
					mcSymbol.name = SymbolType1.aniName +
						idx.ToString() +
						"_" +
						effectType;
				}
			}
		}

		yield break;
	}

	/// <summary>
	/// Plays the effect in the shared AllSymbolAniObj layer instead of inside the symbol. It acts
	/// only when Mg or Ani is visible, and takes the symbol id the same way as showAniInSymbol.
	/// </summary>
	public virtual IEnumerator showCurSymbolAni(int idx,string effectType = "1", int extraID = 0)
	{
		if (_baseState.GameRunData != null)
		{
			GameObject mcSymbol = GetMcSymbol(idx);
			SymbolType1 symbolType1 = mcSymbol.GetComponent<SymbolType1>();
			
			if (symbolType1.Mg.activeInHierarchy || symbolType1.Ani.activeInHierarchy)
			{
				symbolType1.Mg.SetActive(false);

				int symbolId;

				if (extraID == 0)
				{
					Json slot = _baseState.GameRunData["slot"];
					symbolId = (int)slot[idx];
				}
				else
				{
					symbolId = extraID;
				}

				// When the symbol already shows an in-place effect, that effect is hidden and its
				// type is read back from the child name.
				if (symbolType1.Ani.activeInHierarchy)
				{
					symbolType1.Ani.SetActive(false);

					//防止撥放動畫錯誤;
					int synFx = Convert.ToInt16(symbolType1.Ani.transform.GetChild(0).name.Replace(SymbolType1.aniName + idx + "_", string.Empty));

					// A matching type moves the existing effect into the shared layer instead of
					// cloning a second copy; otherwise the old effect is removed and a new one is
					// cloned.
					if (Convert.ToInt16(effectType) == synFx)
					{
						symbolType1.Ani.transform.GetChild(0).SetParent(AllSymbolAniObj.transform);
						yield break;
					}
					
					symbolType1.Ani.ExRemoveAllChildren();
				}

				mcSymbol = CloneSymbolEffect(AllSymbolAniObj, symbolId, symbolType1.iniPos, effectType);

				if (mcSymbol != null)
				{
					mcSymbol.name = SymbolType1.aniName +
						idx.ToString() +
						"_" +
						effectType;
				}
			}
		}

		yield break;
	}

	/// <summary>
	/// Clones the effect under ChangeAniObj at the symbol's iniPos. It then waits the summed length
	/// of every clip in the first child Animator's controller: clips of 0.5s and 1.2s give a 1.7s
	/// wait. With no effect template it ends at once.
	/// </summary>
	public virtual IEnumerator AddChangeAniObj(int idx, string effectType = "1", int extraID = 0)
	{
		GameObject mcSymbol = GetMcSymbol(idx);
		SymbolType1 symbolType1 = mcSymbol.GetComponent<SymbolType1>();

		int symbolId;
		
		if (extraID == 0)
		{
			Json slot = _baseState.GameRunData["slot"];
			symbolId = (int)slot[idx];
		}
		else
		{
			symbolId = extraID;
		}

        mcSymbol = CloneSymbolEffect(ChangeAniObj, symbolId, symbolType1.iniPos, effectType);
		
		if (mcSymbol != null)
		{
			mcSymbol.name = SymbolType1.aniName +
			idx.ToString() +
			"_" +
			effectType;
		}
		else
		{
			yield break;
		}
		AnimationClip[] clip = mcSymbol.GetComponentInChildren<Animator>().runtimeAnimatorController.animationClips;

		float delayTime = 0f;

		for (int i = 0; i < clip.Length; i++)
		{
			delayTime += clip[i].length;
		}

		yield return new WaitForSeconds(delayTime);
	}

	/// <summary>
	/// Same clone as AddChangeAniObj, but returns without waiting for the animation.
	/// </summary>
	public virtual void AddChangeAniObjNoDelay(int idx, string effectType = "1", int extraID = 0)
	{
		GameObject mcSymbol = GetMcSymbol(idx);
		SymbolType1 symbolType1 = mcSymbol.GetComponent<SymbolType1>();

		int symbolId;

		if (extraID == 0)
		{
			Json slot = _baseState.GameRunData["slot"];
			symbolId = (int)slot[idx];
		}
		else
		{
			symbolId = extraID;
		}

		mcSymbol = CloneSymbolEffect(ChangeAniObj, symbolId, symbolType1.iniPos, effectType);

		if (mcSymbol != null)
		{
			mcSymbol.name = SymbolType1.aniName +
							idx.ToString() +
							"_" +
							effectType;
		}
	}

	/// <summary>
	/// Each direct child of the cloned line prefab must have a name that parses as an integer.
	/// Convert.ToInt32 throws on any other name, and Dictionary.Add throws on a repeated id.
	/// </summary>
	protected void AddLineObj(GameObject sourceLine)
	{
		GameObject lineObj = AllLineObj.ExAddChild(sourceLine);

		foreach (Transform child in lineObj.transform)
		{
			allLineDic.Add(Convert.ToInt32(child.name), child.gameObject);
		}
	}

	protected void ShowAllLineObj()
	{
		foreach (var item in allLineDic)
		{
			ShowLineObj(item.Key);
		}
	}

	/// <summary>
	/// Ids not in allLineDic are ignored here and in HideLineObj.
	/// </summary>
	protected void ShowLineObj(int lineId)
	{
		if(allLineDic.ContainsKey(lineId))
		{
			allLineDic[lineId].SetActive(true);
		}
	}

	protected void HideAllLineObj()
	{
		foreach (var item in allLineDic)
		{
			HideLineObj(item.Key);
		}
	}

	protected void HideLineObj(int lineId)
	{
		if (allLineDic.ContainsKey(lineId))
		{
			allLineDic[lineId].SetActive(false);
		}
	}

	public virtual IEnumerator NoRewardResultWait()
	{
		if (NoRewardResultWaitTime > 0f)
		{
			yield return CoroutineV2.WaitTime(NoRewardResultWaitTime).Start();
		}
	}

	public virtual IEnumerator NoAutoRewardWinDelay()
	{
		if (NoAutoRewardWinDelayTime > 0f)
		{
			yield return CoroutineV2.WaitTime(NoAutoRewardWinDelayTime).Start();
		}
	}

	/// <summary>
	/// Tweens the label from half the amount to the full amount over needT seconds, formatting with
	/// commas each step: 1000 counts from 500 to 1000 in 0.3s.
	/// </summary>
	protected void MoneyAni(double money, float needT = 0.3f)
	{
		//動態 拆分顯示
		DOTween.To(() => money / 2, (x) =>
		{
			LineMoneyText.text = x.ExFormatNumberWithComma();
		}, money, needT);
	}

	protected void ShowGetCoin(double money)
	{
		// The same effect type is passed to Effect3DGet twice, once with false and once with true.
		int effectType = _controller.CheckWinMoneyEffectType(money, "Get");
		ResourceItemType resType = ResourceItemType.Money;
        _controller.Effect3DGet(resType, effectType, false);
        _controller.Effect3DGet(resType, effectType, true);
	}

	/// <summary>
	/// Each entry holds [cell indices, line id]. Every round shows all winning lines and symbol
	/// effects together, with the money label shown only when money is above zero. With 2 rounds at
	/// the default timings the sequence is 1s shown, 0.5s hidden, 1s shown.
	/// </summary>
	public virtual IEnumerator AllLineWin(Json data, double money)
	{
		ShowGetCoin(money);

		MoneyAni(money, 0.3f);
		
		int compleTimes = 0;

		// show times
		while (compleTimes < AllLinWinShowTimes)
		{
			// show
			foreach (var sendData in data)
			{
				int id = (int)sendData.Value[1];

				ShowLineObj(id);
				
				ShowSymBolAni(sendData.Value[0]);
			}

			//show time
			AllLineObj.SetActive(true);

			if (money > 0)
			{
				LineMoneyObj.SetActive(true);
			}

			yield return CoroutineV2.WaitTime(AllLinWinShowTime).Start();

			// Hiding the container does not deactivate the individual lines, so they stay active
			// until the loop after the rounds hides them.
			AllLineObj.SetActive(false);
			LineMoneyObj.SetActive(false);

			RemoveAllSymBolAni();

			//FadeOut show time
			if (compleTimes + 1 < AllLinWinShowTimes)
			{
				yield return CoroutineV2.WaitTime(AllLinWinHideTime).Start();
			}
			
			compleTimes++;
		}
		
		foreach (var sendData in data)
		{
			int id = (int)sendData.Value[1];

			HideLineObj(id);
		}
		
		RemoveAllSymBolAni();
	}

	/// <summary>
	/// Same round structure as AllLineWin, but without line objects; only Value[0], the cell list,
	/// is read from each entry.
	/// </summary>
	public virtual IEnumerator AllScatterWin(Json data, double money)
	{
		ShowGetCoin(money);

		MoneyAni(money, 0.3f);
		
		int compleTimes = 0;

		// show times
		while (compleTimes < AllLinWinShowTimes)
		{
			// show
			foreach (var sendData in data)
			{
				ShowSymBolAni(sendData.Value[0]);
			}

			//show time

			if (money > 0)
			{
				LineMoneyObj.SetActive(true);
			}

			yield return CoroutineV2.WaitTime(AllLinWinShowTime).Start();

			LineMoneyObj.SetActive(false);

			RemoveAllSymBolAni();

			//FadeOut show time
			if (compleTimes + 1 < AllLinWinShowTimes)
			{
				yield return CoroutineV2.WaitTime(AllLinWinHideTime).Start();
			}
			
			compleTimes++;
		}

		RemoveAllSymBolAni();
	}

	/// <summary>
	/// Identical in behaviour to AllScatterWin, reading only the cell list of each entry.
	/// </summary>
	public virtual IEnumerator AllWayWin(Json data, double money)
	{
		ShowGetCoin(money);

		MoneyAni(money, 0.3f);

		int compleTimes = 0;

		// show times
		while (compleTimes < AllLinWinShowTimes)
		{
			// show
			foreach (var sendData in data)
			{
				ShowSymBolAni(sendData.Value[0]);
			}

			//show time

			if (money > 0)
			{
				LineMoneyObj.SetActive(true);
			}

			yield return CoroutineV2.WaitTime(AllLinWinShowTime).Start();

			LineMoneyObj.SetActive(false);

			RemoveAllSymBolAni();

			//FadeOut show time
			if (compleTimes + 1 < AllLinWinShowTimes)
			{
				yield return CoroutineV2.WaitTime(AllLinWinHideTime).Start();
			}

			compleTimes++;
		}

		RemoveAllSymBolAni();
	}

	/// <summary>
	/// Shows the entries one after another, each shaped [cell indices, line id, money], with the
	/// label set to that line's own amount. Its line is hidden after its rounds so it does not stay
	/// visible when the next line is shown.
	/// </summary>
	public virtual IEnumerator LineWin(Json data)
	{
		int checkNum = 0;

		while (checkNum < data.Count)
		{
			Json lineData = null;
			Json lineIndexAry = null;
			int id = 0;
			double money = 0;

			lineData = data[checkNum];
			id = (int)lineData[1];
			lineIndexAry = lineData[0];
			money = (double)lineData[2];

			int compleTimes = 0;

			//show times
			while (compleTimes < LinWinShowTimes)
			{
				ShowLineObj(id);

				LineMoneyText.text = money.ExFormatNumberWithComma();

				ShowSymBolAni(lineIndexAry);

				AllLineObj.SetActive(true);

				// 顯示money
				if (money > 0)
				{
					LineMoneyObj.SetActive(true);
				}

				yield return CoroutineV2.WaitTime(LinWinShowTime).Start(this);

				AllLineObj.SetActive(false);
				LineMoneyObj.SetActive(false);

				RemoveAllSymBolAni();

				if (compleTimes + 1 < LinWinShowTimes)
				{
					yield return CoroutineV2.WaitTime(LinWinHideTime).Start(this);
				}

				compleTimes++;
			}

			HideLineObj(id);
			RemoveAllSymBolAni();
			checkNum++;
		}
	}

	/// <summary>
	/// Entries are [cell indices, money] and are shown in order without any line object.
	/// </summary>
	public virtual IEnumerator ScatterWin(Json data)
	{
		int checkNum = 0;

		while (checkNum < data.Count)
		{
			Json scatterData = null;
			Json scatterIndexAry = null;
			double money = 0;

			scatterData = data[checkNum];
			scatterIndexAry = scatterData[0];
			money = (double)scatterData[1];

			int compleTimes = 0;

			//show times
			while (compleTimes < LinWinShowTimes)
			{
				LineMoneyText.text = money.ExFormatNumberWithComma();

				ShowSymBolAni(scatterIndexAry);

				// 顯示money
				if (money > 0)
				{
					LineMoneyObj.SetActive(true);
				}

				yield return CoroutineV2.WaitTime(LinWinShowTime).Start(this);
				
				LineMoneyObj.SetActive(false);

				RemoveAllSymBolAni();

				if (compleTimes + 1 < LinWinShowTimes)
				{
					yield return CoroutineV2.WaitTime(LinWinHideTime).Start(this);
				}

				compleTimes++;
			}

			RemoveAllSymBolAni();
			checkNum++;
		}
	}

	/// <summary>
	/// Same sequence as ScatterWin, with entries shaped [cell indices, money].
	/// </summary>
	public virtual IEnumerator WayWin(Json data)
	{
		int checkNum = 0;

		while (checkNum < data.Count)
		{
			Json wayData = null;
			Json wayIndexAry = null;
			double money = 0;

			wayData = data[checkNum];
			wayIndexAry = wayData[0];
			money = (double)wayData[1];

			int compleTimes = 0;

			//show times
			while (compleTimes < LinWinShowTimes)
			{
				LineMoneyText.text = money.ExFormatNumberWithComma();

				ShowSymBolAni(wayIndexAry);

				// 顯示money
				if (money > 0)
				{
					LineMoneyObj.SetActive(true);
				}

				yield return CoroutineV2.WaitTime(LinWinShowTime).Start(this);

				LineMoneyObj.SetActive(false);

				RemoveAllSymBolAni();

				if (compleTimes + 1 < LinWinShowTimes)
				{
					yield return CoroutineV2.WaitTime(LinWinHideTime).Start(this);
				}

				compleTimes++;
			}

			RemoveAllSymBolAni();
			checkNum++;
		}
	}

	protected virtual GameObject GetReel(int index)
	{
		return null;
	}

	/// <summary>
	/// Every symbol animation method calls GetComponent on this result, so this null default causes
	/// a NullReferenceException unless a subclass overrides it.
	/// </summary>
	protected virtual GameObject GetMcSymbol(int index)
	{
		return null;
	}

	protected virtual GameObject GetMcSymbolNoCheckIdLayer(int index)
	{
		return null;
	}

	public virtual void BetClickEvent()
	{

	}
}
