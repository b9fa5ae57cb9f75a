/*
 * Drives the one-cell reel for a single jackpot position of slot 34. It sizes and places that cell
 * from the owning JpState_34's Index and FormId, builds one masked reel, and tags every symbol
 * with the win, the bet and a form-specific effect. SetParams caches the default speed arrays,
 * which SetParamBeforeSpin later weighs against the arrays set on this component. ImplementShow
 * starts Run without waiting. Run clears earlier coroutines, plays the state's steps and then
 * closes the roller.
 */
using EngineU5;

using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class JpRoller_34 : RollerType1
{
	[Comment("Content", CommentType.Info)]
	public GameObject Content;

	[Comment("ReelMask", CommentType.Info)]
	public GameObject ReelMask;

	[Comment("2號顯示答案", CommentType.Info)]
	public RunSpeedSetting[] ShowAnsSpeeds;

	[Comment("2號回彈", CommentType.Info)]
	public RunSpeedSetting[] StopSpeeds;

	/// <summary>
	/// These hold deep copies of SpinSettingParam's speeds taken in SetParams, so later
	/// reassignments in SetParamBeforeSpin do not alter them.
	/// </summary>
	RunSpeedSetting[] catchShowAnsSpeeds { get; set; }
	RunSpeedSetting[] catchStopSpeeds { get; set; }

	protected override void SetParams()
	{
	    catchShowAnsSpeeds = SpinSettingParam.ShowAnsSpeeds.DeepClone();
	    catchStopSpeeds = SpinSettingParam.StopSpeeds.DeepClone();
        
	    RollerRowNum = 1;
	    RollerColumnNum = 1;

        // Index is laid out five per row, in cells 220 wide and 166 high, centred on the third
        // column and second row. Index 0 gives (-440, 166) and Index 7 gives (0, 0).
        var offsetX = (((JpState_34)_baseState).Index % 5 + 1 - 3) * 220;
        var offsetY = (2 - (((JpState_34)_baseState).Index / 5 + 1)) * 166;

        var eMult = Common.Settings.CSSettingsV3.Slot034.Multiplier;

        var eRows = eMult[((JpState_34)_baseState).FormId].Rows;
        var eCols = eMult[((JpState_34)_baseState).FormId].Cols;

        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(220 * eCols, 166 * eRows);
	    // A form covering several cells is centred by moving half the extra width right and half
	    // the extra height down, plus a fixed -54. With 2 columns and 2 rows at Index 0, x = -440
	    // + 110 = -330 and y = -54 + 166 - 83 = 29.
	    Content.transform.position = new Vector2(
	        offsetX + ((eCols - 1) * 220) / ((float)2),
	        -54 + offsetY - ((eRows - 1) * 166) / ((float)2));
	    maskXY = Content.transform.position;

        SymbolContentWH = new Vector2[] { new Vector2(220 * eCols, 166 * eRows) };
        SymbolWH = new Vector2[] { new Vector2(220 * eCols, 166 * eRows) };

        // The symbol spacing equals one form-sized symbol height.
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 166 * eRows) };

        ReelXY = new Vector3[] { ((JpState_34)_baseState).ReelXY };

        ReadyHandSymbolType = new int[] { 6 };
		ReadyHandSymbolTypeOfNum =  new int[] { 1 };
	    WillShowReadyHandSymbolMaximum = new[] { 1 };

        AllWinFreeGameSymbolNum = 1;
        WinFreeGameNum = 1;

        FreeGameSoundIsUp = false;
	}

	protected override void LoadNeedPrefab()
    {
		mcReelPrefab = Resources.Load("Slot/UI/Reel/ReelByReSpinRoller_34") as GameObject;
		mcSymbolPrefab = Resources.Load("Slot/UI/Symbol/McSymbolType_34") as GameObject;
	}

	public override void SetData(object[] initData)
	{
		// Set-up runs only once, and later calls return while IsInit is true.
		if (IsInit) return;

		// initData holds, in order, the sprites, the effect objects and the Json that
		// GetGameInData builds, with "reel" strips and "slot" start positions.
		Symbols = (Sprite[])initData[0];
		SymbolEffects = (GameObject[])initData[1];

		var eGameData = (Json)initData[2];

		RollerData = eGameData["reel"];
		RollerRow1 = eGameData["slot"];

        SetRoller();

		IsInit = true;
	}

	protected override void CreateReel(int layer, int index, ReelBase mcReelType)
	{
		GameObject reelMask = GameObjectExtension.ExAddChild(AllReelObj, ReelMask, "ReelMask" + index, true);

		reelMask.AddComponent<Image>();
        reelMask.AddComponent<RectMask2D>();
		// The Image fades to transparent over one second. RectMask2D clips by rectangle, so
		// clipping continues after the fade.
		reelMask.GetComponent<Image>().DOFade(0f, 1f);

		// Reel indices are 1-based, so every array lookup uses index - 1.
		reelMask.GetComponent<RectTransform>().sizeDelta = SymbolContentWH[index - 1];
		reelMask.transform.position = new Vector3(ReelXY[index - 1].x, ReelXY[index - 1].y - SymbolContentSpaceXY[index - 1].y, ReelXY[index - 1].z);
		mcReelType.gameObject.transform.SetParent(reelMask.transform);

		mcReelType.CreateReel(_setting.ID, index, layer, SymbolContentSpaceXY[index - 1], SymbolContentSpaceXY[index - 1]);
		mcReelType.SetReelContent(RollerData[index - 1] as Json);
		mcReelType.SetShowIndex((int)RollerRow1[index - 1]);

		ReelDic.Add(index, mcReelType.gameObject);

		reelMask.transform.localPosition = new Vector2(0, 0);
	}

	protected override IEnumerator ImplementReadyShow(object[] showData)
	{
		// The shown win is element 1 of this position's "hs.m" entry in the respin result, which
		// is the same value JpState_34 passes to the jackpot.
		long eTotalWin = (long)CommonData.GameRunData(((JpState_34)_baseState).ReSpinState.CreateType)["hs"]["m"][((JpState_34) _baseState).Index][1];

		// Each layer is made current in turn so that GetReelType returns that layer's reels.
		// BackReelListToLayerOne restores layer one afterwards.
		foreach (KeyValuePair<int, Dictionary<int, GameObject>> ReelDicByLayer in AllReelDicByLayer)
		{
			SetUseReelList(ReelDicByLayer.Key);
			for (int i = 1; i <= RollerColumnNum; i++)
			{
				var eDic = GetReelType(i).SymbolDicInRoller;
				foreach (KeyValuePair<int, GameObject> symbol in eDic)
				{
					SymbolType34 eSym = symbol.Value.GetComponent<SymbolType34>();
					eSym.SetInfo(
                        eTotalWin,
					    (long)_baseState.CommonData.GetTotalBet(34),
					    ((JpState_34)_baseState).FormId,
					    SymbolEffects[12].transform.Find(((JpState_34)_baseState).FormId.ToString()).gameObject);
                }
            }
        }

		BackReelListToLayerOne();

		yield break;
	}

	protected override IEnumerator ImplementShow()
	{
		CoroutineV2.Single(Run()).Start(null);

		yield break;
	}

	protected override void SetParamBeforeSpin()
	{
	    // A draw of 0 picks the cached defaults, and any other draw picks this component's arrays.
	    // base.SetParamBeforeSpin then runs with the chosen pair.
	    var eRandom = RandomEx.GetInt(0, 2);
	    if (eRandom == 0)
	    {
	        SpinSettingParam.ShowAnsSpeeds = catchShowAnsSpeeds;
	        SpinSettingParam.StopSpeeds = catchStopSpeeds;
	    }
	    else
	    {
	        SpinSettingParam.ShowAnsSpeeds = ShowAnsSpeeds;
	        SpinSettingParam.StopSpeeds = StopSpeeds;
	    }

		base.SetParamBeforeSpin();
	}

	IEnumerator Run()
	{
		yield return CoroutineV2.Single(InitialUI()).Start(null);

		SlotController.SlotSoundPool.Play(34031);
        yield return CoroutineV2.Single(_baseState.Run()).Start(null);

		Close(null);
	}

	/// <summary>
	/// 卷軸回彈前-滾軸停止時所要的行為
	/// </summary>
	/// <param name="reelIndex">滾軸編號</param>
	protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        SlotController.SlotSoundPool.Play(34071);
        yield break;
    }

	public IEnumerator RunAni()
	{
	    yield break;
	}

    public override IEnumerator InitialUI()
    {
        // Coroutines owned by the state, by this roller and by the reel container are stopped
        // before symbol animations are removed.
        CoroutineV2.StopCoroutinesBy(_baseState, true);
        CoroutineV2.StopCoroutinesBy(this, true);
        CoroutineV2.StopCoroutinesBy(AllReelObj, true);

        RemoveAllSymBolAni();

        yield break;
    }
}
