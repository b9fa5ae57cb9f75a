/*
 * Runs a 4-row, 5-reel slot board that adds token collection, a pick-a-symbol bonus and
 * reel-by-reel wild animations on top of RollerType1. As each reel stops, the server token data is
 * matched to that reel's cells and added to the running count. The result goes to that reel on
 * every layer. After the bounce, lit token effects move under ObjToken, and FlyToken flies them
 * there and counts the text up from the stored UserData value. ShowSymbolClickAni waits for a
 * click or a 10-second timeout, then ClickSymbolAni shows the prize and fills the other symbols
 * from the settings table. RunWildAni calls HandleLineFromServer before HandleWildFromServer,
 * because it keeps wilds only at positions on a winning way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Data;
using Common.Resource;
using Common.Settings;
using DG.Tweening;
using Engine.GameDatas;
using UnityEngine;
using UnityEngine.UI;

public class Roller_54 : RollerType1
{
    [HeavyDutyInspector.Comment("ObjToken", HeavyDutyInspector.CommentType.Info)]
    public GameObject ObjToken;

	[HeavyDutyInspector.Comment("TxToken", HeavyDutyInspector.CommentType.Info)]
	public Text TxToken;

	/// <summary>
	/// Tween for the token counter text; SetAutoKill(false) keeps it after it ends, so it is killed
	/// before a new one starts and on destroy.
	/// </summary>
	private Tween _tweenToken { get; set; }

	/// <summary>
	/// Token types handled; only type 1, and the per-type dictionaries below are filled only for
	/// these keys, so token types in TagCtData are expected to be among them.
	/// </summary>
	private int[] TokenUseType = new int[] { 1 };
	/// <summary>
	/// Token count per type, including tokens won this spin that are not shown yet; UpdateToken
	/// counts the text up from the UserData value to this.
	/// </summary>
	private Dictionary<int, long> TokenNumByType { get; set; }
	private Dictionary<int, int[]> ListTokenByType { get; set; }
	/// <summary>
	/// Token effect objects moved under ObjToken after a reel bounces, waiting for FlyToken;
	/// cleared at each spin.
	/// </summary>
	private Dictionary<int, List<GameObject>> TokenAniOnjByType { get; set; }
	/// <summary>
	/// Each pick-bonus animator with its prize Text; ImplementShow also reads it to close the last
	/// pick round.
	/// </summary>
	private Dictionary<Animator, Text> aniTx = new Dictionary<Animator, Text>();
	private Animator _clickAni { get; set; }
	private bool _clickAniIsUp { get; set; }
	/// <summary>
	/// Set by ClickSymbolAni to release the wait loop in ShowSymbolClickAni.
	/// </summary>
	private bool _clickCanRun { get; set; }

	/// <summary>
	/// Wild positions on winning ways, grouped by reel number 1 to 5, each list sorted ascending.
	/// </summary>
	public Dictionary<int, List<int>> WildDataByReel = new Dictionary<int, List<int>>();
	/// <summary>
	/// Wild position to the multiplier type key it was listed under in the wild data.
	/// </summary>
	public Dictionary<int, int> ScaleDataByIndex = new Dictionary<int, int>();
	/// <summary>
	/// Positions that take part in any server way; the value is always 1 and only the keys are
	/// read.
	/// </summary>
	public Dictionary<int, int> LineDataByIndex = new Dictionary<int, int>();
	protected override void SetParams()
	{
		// Cells are numbered row by row: position = row * RollerColumnNum + (reel - 1), so
		// zero-based row 2 of reel 3 is 12.
		RollerRowNum = 4;
		RollerColumnNum = 5;
		//设定遮罩起始点位置
		maskXY = new Vector2(5f, -46f);
		//内容图片宽高
		SymbolContentWH = new Vector2[] {
			new Vector2(190f, 134f),
            new Vector2(190f, 134f),
            new Vector2(190f, 134f),
            new Vector2(190f, 134f),
			new Vector2(190f, 134f)
		};
		//图片宽高
		SymbolWH = new Vector2[] {
			new Vector2(190f, 134f),
            new Vector2(190f, 134f),
            new Vector2(190f, 134f),
            new Vector2(190f, 134f),
			new Vector2(190f, 134f)
		};
		// 单个特效间距
		SymbolContentSpaceXY = new Vector3[] {
			new Vector2(0f, 127f),
            new Vector2(0f, 127f),
            new Vector2(0f, 127f),
            new Vector2(0f, 127f),
            new Vector2(0f, 127f)
		};
		//每行位置以第一行位置为基础
		ReelXY = new Vector3[] { 
			new Vector2(-380, 187),
			new Vector2(-191, 187),
			new Vector2(-1, 187),
			new Vector2(184, 187),
			new Vector2(380, 187)
		};
		// 滚轴内的图片样式控制
		SymbolTypeInLayer = new Dictionary<int, int> {
			{ 1, 3 },
			{ 3, 2 },
			{ 4, 2 }
		};
		// 图片位置和样式
		SymbolTypeWithWH = new Dictionary<int, Vector2> {
			{ 1,new Vector2(208,208) },
			{ 3,new Vector2(190,164) },
			{ 4,new Vector2(190,164) }
		};
		//表示Ready Hand 的停止信号
		ReadyHandSymbolType = new int[] { 1 };
		//显示Ready Hand 的最大数量
		ReadyHandSymbolTypeOfNum = new int[] { 1 };
		//允许显示Ready Hand 的滚轴
		WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
		//用来判定freespin的数量
		AllWinFreeGameSymbolNum = 5;
		//增加多少个free次数
		WinFreeGameNum = 3;

		FreeGameSoundIsUp = true;

		// Each token type starts from its stored UserData count; ImplementShow reads it again when
		// the board is shown.
		TokenNumByType = new Dictionary<int, long>();
		ListTokenByType = new Dictionary<int, int[]>();
		TokenAniOnjByType = new Dictionary<int, List<GameObject>>();
		foreach (int type in TokenUseType)
		{
			TokenNumByType.Add(type, GameDatasManager.Get<UserData>().GetCollectToken(type));
			TokenAniOnjByType.Add(type, new List<GameObject>());
		}
	}

    protected override void LoadNeedPrefab()
    {
		mcReelPrefab = Resources.Load<GameObject>("Slot/UI/Reel/CollectMcReelType_1");
		mcSymbolPrefab = Resources.Load<GameObject>("Slot/UI/Symbol/McSymbolHasTokenType_1");
    }

    protected override void CreateReel(int layer, int index, ReelBase mcReelType)
    {
        base.CreateReel(layer, index, mcReelType);

		// Reel 2 gets collect parameter 2 in the main game and 7 in any other game type.
		if (_baseState.TypeGame == GameType.MAIN)
		{
			(mcReelType as CollectReelBase).SetCollectParam(index);
		}
		else 
		{
			(mcReelType as CollectReelBase).SetCollectParam(index + 5);
		}
    }
    protected override void CreateOneSymbol(int layer, int reelIndex, int i, ReelBase mcReelType, int symbolId)
    {
        base.CreateOneSymbol(layer, reelIndex, i, mcReelType, symbolId);

        //[i - 1, reelIndex - 1] 表示从上往下，     [rows, ReelIndex] 从下往上
        int index = (i - 1) * RollerColumnNum + (reelIndex - 1) - RollerColumnNum;
        SymbolHasTokenType1 symbolT = mcReelType.SymbolDicInRoller[index].GetComponent<SymbolHasTokenType1>();
        // Each symbol gets its own token effect from slot effect 2 with Content/1 hidden; FlyToken
        // shows Content/1 again when the token flies.
        var aniObj = _controller.GetSlotEffect(2).GetChild(0).gameObject;
		aniObj.transform.Find("Content/1").gameObject.SetActive(false);
		symbolT.SetCollectObj(1, aniObj);
    }

    protected override IEnumerator ImplementShow()
    {
        // Moves the fly-target effect to the counter's x and y but keeps its own z.
        _controller.GetSlotEffect(4).GetChild(0).position = new Vector3(ObjToken.transform.position.x,
														    ObjToken.transform.position.y,
														    _controller.GetSlotEffect(4).GetChild(0).position.z);

        // The counter shows only when SlotInData "c" exists and has an entry at 1.
        bool tokenCanUse = CommonData.SlotInData["c"] != null && CommonData.SlotInData["c"][1] != null;
        ObjToken.SetActive(tokenCanUse);

        int type = TokenUseType[0];
		TokenNumByType[type] = GameDatasManager.Get<UserData>().GetCollectToken(type);
		TxToken.text = TokenNumByType[type].ExFormatNumberWithComma();
		// Checked first so that showing the board again does not add CheckTokenInfo twice;
		// ImplementDestroy removes it.
		if (!CSResource.Event.CheckCallBackIsExist(ResourceItemType.CollectToken, CheckTokenInfo))
		{
			CSResource.Event.AddCallback(ResourceItemType.CollectToken, CheckTokenInfo);
		}

        // Closes the previous pick round, whose animators stay in aniTx until the next spin clears
        // them: the clicked one plays pick_end and every other one plays pick_end2.
        if (aniTx.Count != 0)
        {
            foreach (var item in aniTx)
            {
                if (item.Key != _clickAni)
                {
                    if (item.Key.transform.Find("Pick_up").gameObject.activeInHierarchy)
                    {
                        item.Key.Play("pick_end2");
                    } else {
                        item.Key.Play("pick_end2");
                    }
                }else {
                    _clickAni.Play("pick_end");
                }
			}
        }
        yield break;
    }

    /// <summary>
    /// Resource event callback: param[0] is the token type and param[1] the new count as a long; it
    /// replaces the running count and the text at once, without a tween.
    /// </summary>
    private void CheckTokenInfo(object[] param)
    {
		var type = (int)param[0];
		var token = (long)param[1];
		TokenNumByType[type] = token;
		TxToken.text = token.ExFormatNumberWithComma();
	}

	public override IEnumerator Spin()
	{
		// Per-spin state is cleared and the ready-hand callbacks are added before the base spin
		// runs.
		foreach (int type in TokenUseType)
		{
			TokenAniOnjByType[type].Clear();
		}
        aniTx?.Clear();
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
		SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
		yield return base.Spin();
	}
    /// <summary>
    /// param[0] is the 1-based reel index, matching child names Column1 to Column5 under slot
    /// effect 1.
    /// </summary>
    private void ReadyHandAniRun(object[] param = null)
    {
        int reelIndex = (int)param[0];
        var aniT = _controller.GetSlotEffect(1).Find($"Column{reelIndex}");
        aniT.gameObject.SetActive(true);
    }

    private void ReadyHandAniStop(object[] param = null)
	{
		int reelIndex = (int)param[0];
        var aniT = _controller.GetSlotEffect(1).Find($"Column{reelIndex}");
        aniT.gameObject.SetActive(false);
	}
    protected override void SetReelStopParam(int reelIndex)
    {
		// Token results reach the reels before the base stop logic runs for this reel.
		CheckTokenAns(reelIndex);
		base.SetReelStopParam(reelIndex);
    }

	private void CheckTokenAns(int reelIndex)
	{
		// One entry per row for each type; rows without a token stay 0.
		Dictionary<int, int[]> tokenInfo = new Dictionary<int, int[]>();
		foreach (int type in TokenUseType)
		{
			tokenInfo.Add(type, new int[RollerRowNum]);
		}

		if (_baseState.TagCtData != null)
		{
			for (int i = 0; i < RollerRowNum; i++)
			{
				//当前列对应的位置获取
				int index = reelIndex - 1 + i + (RollerColumnNum - 1) * i;
				// TagCtData nests token type, then token count, then positions. Each position on
				// this reel adds its count to the running total and to that row's entry. In free
				// spins it also adds to the state's AllGetTokenNum.
				foreach (var item in _baseState.TagCtData)
				{
					int TokenType = Convert.ToInt16(item.Key);
					Json TypeData = item.Value;
					foreach (var item1 in TypeData)
					{
						int TokenNum = Convert.ToInt16(item1.Key);
						Json pos = item1.Value;
						List<int> TempT = new List<int>();
						for (int j = 0; j < pos.Count; j++)
						{
							if ((int)pos[j] == index)
							{
								TokenNumByType[TokenType] += TokenNum;
								tokenInfo[TokenType][i] = TokenNum;
                                if (_baseState.TypeGame == GameType.FREESPIN)
                                {
									(_baseState as FreeSpinState_54).AllGetTokenNum += TokenNum;
                                }
                            }
						}
					}
				}
			}
		}

		// Switches to each layer's reel list in turn so every layer's reel at this index gets the
		// same result, then restores layer one.
		foreach (var item in AllReelDicByLayer)
		{
			SetUseReelList(item.Key);
			var ReelT = (GetReelType(reelIndex) as CollectReelBase);
			ReelT.SetCollectAns(tokenInfo);
		}

		BackReelListToLayerOne();
	}

    /// <summary>
    /// Plays animation "2" on each cell of this reel that shows a ready-hand symbol id, unless the
    /// reels were stopped by a click.
    /// </summary>
    protected override IEnumerator ReadyHandGotNumToRun(int reelIndex)
    {
		int index = 0;
		for (int i = 0; i < RollerRowNum; i++)
		{
			index = reelIndex - 1 + i * RollerColumnNum;
			for (int j = 0; j < ReadyHandSymbolType.Length; j++)
			{
				if ((int)_baseState.GameRunData["slot"][index] == ReadyHandSymbolType[j])
				{
					if (!GetIsClickStop())
					{
						CoroutineV2.Single(showAniInSymbol(index, "2")).Start();
					}
				}
			}
		}
		yield break;
    }
    /// <summary>
    /// Cells with symbol 3 play animation "2"; the sound plays once per reel however many such
    /// cells land.
    /// </summary>
    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        int index = 0;
        bool canSound = true;
		for (int i = 0; i < RollerRowNum; i++)
		{
			index = reelIndex - 1 + i * RollerColumnNum;
			if ((int)_baseState.GameRunData["slot"][index] == 3)
			{
				if (canSound)
				{
					canSound = false;
					SlotController.SlotSoundPool.Play(54137);
				}
				CoroutineV2.Single(showAniInSymbol(index, "2")).Start();
			}
		}
        yield return base.ReelAniEndToRunBeforBounce(reelIndex);
    }
    /// <summary>
    /// Each active token effect on this reel's cells is hidden on the symbol, added under ObjToken
    /// at the same world position and queued for FlyToken.
    /// </summary>
    protected override IEnumerator ReelAniEndToRunAfterBounce(int reelIndex)
    {
        int index = 0;
        for (int i = 0; i < RollerRowNum; i++)
        {
            index = reelIndex - 1 + i * RollerColumnNum;
            var symbolT = GetMcSymbol(index);
            SymbolHasTokenType1 symbolC = symbolT.GetComponent<SymbolHasTokenType1>();
            foreach (var item in symbolC.CollectTokenObj)
            {
                if (item.Value.activeInHierarchy)
                {
                    item.Value.SetActive(false);
                    GameObject obj = ObjToken.ExAddChild(item.Value, autoResetZ: true);
                    TokenAniOnjByType[item.Key].Add(obj);
                    obj.transform.position = item.Value.transform.position;
                }
            }
        }
        yield break;
    }
    /// <summary>
    /// Waits 0.5 s only when tokens were hit, so boards without tokens go straight on.
    /// </summary>
    public virtual IEnumerator FlyToken()//收集飞行
    {
        if (_baseState.TagCtData != null)
        {
            yield return CoroutineV2.WaitTime(0.5f);
        }

        bool canRun = false;
        foreach (int type in TokenUseType)
        {
			if (TokenAniOnjByType[type].Count != 0)
			{
				canRun = true;
				TokenAniOnjByType[type].ForEach(x =>
				{
					x.transform.Find("Content/1").gameObject.SetActive(true);
					// The local target is measured inside ObjToken; on arrival effect 4 is turned
					// off and on to restart it, and the token is destroyed.
					x.transform.DOLocalMove(new Vector3(-62, 36, 0), 0.5f).SetEase(Ease.OutQuint).OnComplete(() =>
					{
						_controller.GetSlotEffect(4).GetChild(0).gameObject.SetActive(false);
						_controller.GetSlotEffect(4).GetChild(0).gameObject.SetActive(true);
						Destroy(x);
					});
				});
			}
        }   
        // The counter starts 0.3 s after the sound, and effect 4 is hidden 0.5 s later, once the
        // 0.5 s fly has ended.
        if (canRun)
        {
            SlotController.SlotSoundPool.Play(54131);
            yield return CoroutineV2.WaitTime(0.3f);
            UpdateToken();
            yield return CoroutineV2.WaitTime(0.5f);
            _controller.GetSlotEffect(4).GetChild(0).gameObject.SetActive(false);
        }
    }

	private void UpdateToken()
	{
		int type = 1;
		var token = TokenNumByType[type];
		// The gap between the running and stored counts: 1200 running and 1000 stored give 200, so
		// the text counts from 1000 up to 1200 in 0.5 s.
		var tokenOld = token - GameDatasManager.Get<UserData>().GetCollectToken(type);
        // Killing the earlier tween keeps two tweens from writing TxToken at once.
        if (_tweenToken != null)
        {
			_tweenToken.Kill();
		}
		_tweenToken = DOTween.To(() => token - tokenOld, x => TxToken.text = x.ExFormatNumberWithComma(), token, 0.5f).OnComplete(() =>
		{
			_tweenToken = null;
		}).SetAutoKill(false);
	}

    /// <summary>
    /// For each position in free[0] it hides the symbol's animation, shows its Mg image and clones
    /// effect 1 there as a clickable animator. Positions with IndexInReel above 3 use the up
    /// animation.
    /// </summary>
    public IEnumerator ShowSymbolClickAni()
    {
		_clickCanRun = false;
		var indexes = _baseState.GameRunData["free"][0];
        aniTx = new Dictionary<Animator, Text>();
        Animator ani = null;
        bool isUp = false;
        for (int i = 0; i < indexes.Count; i++)
        {
            int index = (int)indexes[i];
            GameObject obj = GetMcSymbol(index);
            var symbol = obj.GetComponent<SymbolType1>();
            symbol.Ani.ExRemoveAllChildren();
            symbol.Ani.SetActive(false);
            symbol.Mg.SetActive(true);
            var aniGO = CloneSymbolEffect(_controller.SlotBonusGameContent, 1, symbol.iniPos);
            aniGO.name = SymbolType1.aniName + (string)indexes[i] + "_1";
            ani = aniGO.GetComponent<Animator>();
            Text tx = aniGO.transform.Find("Text").GetComponent<Text>();
            aniTx.Add(ani, tx);
            isUp = symbol.IndexInReel > 3;
            ani.Play(isUp ? "Slot54_sc_win_up" : "Slot54_Sc_win");
            AddClickEvent(aniGO, ani, isUp);
        }
        SlotController.SlotSoundPool.Play(54138);
        // After 10 s the last symbol created is picked by itself; ClickSymbolAni removes this
        // timer when the player clicks first.
        TimerEx.Countdown(this, 10).OnCompleted((x) =>
        {
            ClickSymbolAni(ani, isUp);
        }).Start();

        while (!_clickCanRun)
        {
            yield return null;
        }

        if (_clickAniIsUp)
        {
            yield return _clickAni.ExStateNameAnimationAndWait("Pick_up");
        }
        else
        {
            yield return _clickAni.ExStateNameAnimationAndWait("Pick_down");
        }
        yield return _clickAni.ExStateNameAnimationAndWait("pick_end");
        // Everything moves under ChangeAniObj; each unpicked symbol plays up or down by whether
        // its Pick_up child is active.
        foreach (var item in aniTx)
        {
            item.Key.transform.SetParent(ChangeAniObj.transform);
            if (item.Key != _clickAni)
            {
                if (item.Key.transform.Find("Pick_up").gameObject.activeInHierarchy)
                {
                    item.Key.Play("Pick_up");
                }
                else
                {
                    item.Key.Play("Pick_down");
                }
            }
        }
        yield return CoroutineV2.WaitTime(1);
    }

    private void ClickSymbolAni(Animator ani, bool isUp)
    {
        // Stops the auto-pick timer; the listeners are cleared below, so only the first pick
        // counts.
        TimerEx.RemoveTimer(this);
		_clickCanRun = true;
		_clickAni = ani;
		_clickAniIsUp = isUp;
		SlotController.SlotSoundPool.Play(54134);
		// The prize is free[2][1], or 0 when free has two entries or fewer.
		int addMoney = _baseState.GameRunData["free"].Count <= 2 ? 0 : (int)_baseState.GameRunData["free"][2][1];
		aniTx[_clickAni].text = addMoney.ExFormatNumberWithComma();

		Json data = null;
        var UTC = _baseState.GameRunData["free"][0];
		// The settings row depends on how many positions free[0] lists: in the main game 3 gives
		// 1001 and 4 gives 1002, otherwise 2 gives 2001.
		if (_baseState.TypeGame == GameType.MAIN)
		{
			data = Json.Parse(CSSettingsV3.Slot054.Token[(UTC.Count - 3) + 1001].Token.ToString());
		}
		else
		{
			data = Json.Parse(CSSettingsV3.Slot054.Token[(UTC.Count - 2) + 2001].Token.ToString());
		}
		int i;
		// The first entry equal to the prize is set to zero so that no other symbol shows it.
		for (i = 0; i < data.Count; i++)
		{
			if(data[i].IntValue == addMoney)
			{
				data[i] = 0;
				break;
			}
		}

		// The unpicked symbols take the nonzero entries in order, skipping zeros and wrapping to
		// the start. For example, a 200 prize turns [100, 200, 500] into [100, 0, 500], so they
		// show 100 and 500.
		int indexOld = 0;
		foreach (var item in aniTx)
		{
			item.Key.transform.GetComponent<Button>().onClick.RemoveAllListeners();
            if (item.Key != _clickAni)
            {
                while (data[indexOld].IntValue == 0)
                {
                    indexOld++;
                    if (indexOld == data.Count)
                    {
                        indexOld = 0;
                    }
                }
                item.Value.text = (string)data[indexOld];
				indexOld++;
            }
		}
    }

    private void AddClickEvent(GameObject aniObj, Animator ani, bool isUp)
    {
		aniObj.GetComponent<Button>().onClick.AddListener(() =>
		{
			ClickSymbolAni(ani, isUp);
		});
    }

    /// <summary>
    /// Does nothing without wild data; otherwise reels 1 to 5 play in turn, each wild position in
    /// ascending order with a sound, its animation "1" and a 1 s pause.
    /// </summary>
    public IEnumerator RunWildAni()
    {
		Json data = _baseState.GameRunData["wild"];

		if (data == null)
		{
			yield break;
		}

		HandleLineFromServer();
		HandleWildFromServer();

		// 按滚轴顺序依次播放中奖动画
		for (int i = 1; i <= 5; i++)
		{
			if (!WildDataByReel.ContainsKey(i))
				continue;
			var con = WildDataByReel[i];
			for (int k = 0; k < con.Count; k++) {
				int index = con[k];
				int scale = ScaleDataByIndex[index];
				SlotController.SlotSoundPool.Play(54133);
				yield return CoroutineV2.Single(showCurSymbolAni(index, "1")).Start();
				yield return CoroutineV2.WaitTime(1);
			}
		}
	}

	// 线条信息处理
	private void HandleLineFromServer()
	{
		// Built again on each call, so if there is no way data it stays empty and
		// HandleWildFromServer then keeps no wilds.
		LineDataByIndex = new Dictionary<int, int>();
		if (_baseState.GameRunData["way"] == null)
			return;
		// 对server返回的可以连成线的数据进行处理
		Json lineS = _baseState.GameRunData["way"];
		Dictionary<int, int> lineSK = new Dictionary<int, int>();

		// Each way's first element is merged through CommonData.GetNoRepeatKey, and the merged
		// keys become the line positions.
		foreach (var item in lineS)
		{
			lineSK = CommonData.GetNoRepeatKey(lineSK, item.Value[0]);
		}

		foreach (var item in lineSK)
		{
			LineDataByIndex.Add(item.Key, 1);
		}
	}

	// 记录倍数类型和位置，wild数据中以倍数类型为key来计算
	public void HandleWildFromServer()
	{
		Json wildS = _baseState.GameRunData["wild"];
		int ansIndex = 0;
		int type = 0;
		WildDataByReel = new Dictionary<int, List<int>>();
		ScaleDataByIndex = new Dictionary<int, int>();
		foreach (var item in wildS)
		{
			// 1号数据没有什么用
			type = Convert.ToInt16(item.Key);
			if (type == 1)
				continue;
			var arr = item.Value;
			foreach (var i in arr)
			{
				// 以及连线数据中没有的数据直接忽略
				if (!LineDataByIndex.ContainsKey((int)i.Value))
					continue;
				// 因为是横着会有可能多个滚轴出现均为wild的情况，所以保存时用滚轴作为主要的索引，方便分滚轴播放动画
				ansIndex = ((int)i.Value) % RollerColumnNum + 1;
				if (!WildDataByReel.ContainsKey(ansIndex))
				{
					WildDataByReel.Add(ansIndex, new List<int>());
				}
				WildDataByReel[ansIndex].Add((int)i.Value);
				// 倍数类数据，绘制矩阵
				ScaleDataByIndex.Add((int)i.Value, type);
			}
		}

		// Ascending order plays each reel's wilds from the top row down.
		foreach (var item in WildDataByReel)
		{
			item.Value.Sort();
		}
	}
    protected override void ImplementDestroy()
    {
		// The counter tween, the pick timer and the token callback all stop before the base
		// teardown.
		_tweenToken?.Kill();
		TimerEx.RemoveTimer(this);
		CSResource.Event.RemoveCallback(ResourceItemType.CollectToken, CheckTokenInfo);
		base.ImplementDestroy();
    }
    /// <summary>
    /// Starts the controller's collect view 1 as a coroutine tied to this object.
    /// </summary>
    public void OnCollect()
	{
		CoroutineV2.Single(_controller.ShowCollect(1)).Start(this);
    }
}
