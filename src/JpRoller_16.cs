/*
 * Runs a single-column bonus reel for slot 16 that replaces the main or free-spin reels while it
 * plays. SetData takes its sprites from an instantiated BonusSymbolSource_16 and its strip from
 * JSON. ImplementShow hides the active reels and attaches effect objects. It then starts Run,
 * which spins the reel through the base state, plays the finishing effect and sound, restores the
 * hidden reels with their music, and closes. RunAni depends on the child order that ImplementShow
 * creates on AniBird.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;

using Common.Audio;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
public class JpRoller_16 : RollerType1
{
    [Comment("AniBird", CommentType.Info)] public GameObject AniBird;
    [Comment("AniCloud", CommentType.Info)] public GameObject AniCloud;
    [Comment("AniBg", CommentType.Info)] public GameObject AniBg;


    protected override void SetParams()
    {
        // The reel has one column with five visible rows, and each step moves a symbol 160 units
        // vertically.
        RollerRowNum = 5; //数轮显示几个
        RollerColumnNum = 1; //数轮数
        maskXY = new Vector2(0f, 0f); //SymbolMask的脚本中有遮罩的大小
        SymbolContentWH = new[] {new Vector2(100, 100)}; //滚轮Item的内容大小
        SymbolWH = new[] { new Vector2(100, 100) };//滚轮Item的整体背景大小
        SymbolContentSpaceXY = new[] { (Vector3)new Vector2(0, 160) };//滚轮Item滚动时的偏移量
        ReelXY = new[] { (Vector3)new Vector2(26, 320) };//滚轮整轮的偏移量
        SymbolTypeWithWH = new Dictionary<int, Vector2>(); //由图名称和大小组成的字典
        // Symbol types 1 to 5 have their own sizes, and type 6 is the only ready-hand symbol.
        SymbolTypeWithWH.Add(1, new Vector2(360,100));//<需排重>由滚轮的symbol出现的频率来控制所单个Symbol的滚动时间
        SymbolTypeWithWH.Add(2, new Vector2(410,100));//<需排重>由滚轮的symbol出现的频率来控制所单个Symbol的滚动时间
        SymbolTypeWithWH.Add(3, new Vector2(420,102));//<需排重>由滚轮的symbol出现的频率来控制所单个Symbol的滚动时间
        SymbolTypeWithWH.Add(4, new Vector2(396,116));//<需排重>由滚轮的symbol出现的频率来控制所单个Symbol的滚动时间
        SymbolTypeWithWH.Add(5, new Vector2(400,120));//<需排重>由滚轮的symbol出现的频率来控制所单个Symbol的滚动时间

        ReadyHandSymbolType = new[]{6}; //停牌时兩個SymbolType為指定的
        ReadyHandSymbolTypeOfNum = new[] {1}; //停牌符號指定的數量
        WillShowReadyHandSymbolMaximum = new[] {1}; //連停未停輪時兩個SymbolType，未停輪出顯示的最大數量
        AllWinFreeGameSymbolNum = 1; //fs遊戲，體驗結束停牌的各Symbol，主遊戲為Type,fs為Num
        WinFreeGameNum = 1;
        FreeGameSoundIsUp = false;

    }

    public override void SetData(object[] initData)
    {
        // The IsInit guard means repeated calls neither re-instantiate the source object nor reset
        // the strip.
        if (IsInit) return;
        
        // The source prefab is instantiated only to copy its arrays. It is then hidden, but it
        // stays parented under this roller.
        var temp = gameObject.ExAddChild(_setting.SourceBonus);
        var wheelInfoSimple = temp.GetComponent<BonusSymbolSource_16>();
        Symbols = wheelInfoSimple.BonusSymbols;
        SymbolEffects = wheelInfoSimple.BonusSymbolEffects;
        temp.SetActive(false);
        
        // initData[0] must be a Json object with "reel" and "slot" entries, the same shape that
        // FreeSpinState_16.GetGameInData builds.
        var initJson = (Json) initData[0];
        RollerData = initJson["reel"];
        RollerRow1 = initJson["slot"];
        SetRoller();
        IsInit = true;
    }

    protected override IEnumerator ImplementShow()
    {
        _baseState.UseBg = SlotDefaultSound.BonusBg;
        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.BonusBg);
        // Whichever reel set is hidden here is shown again at the end of Run, chosen by the same
        // game-type check.
        if (_controller.CheckOnReSpinGameType() == GameType.MAIN)
            _controller.HideMainSlotRoller();
        else
            _controller.HideFreeSlotRoller();

        // Attaching effects only while AniBird is empty keeps them from being duplicated on later
        // shows. Because of this, AniBird's child 1 is always the second child of effect 2, which
        // RunAni relies on.
        if (AniBird.transform.childCount==0)
        {
            AniBird.ExAddChild(_controller.GetSlotEffect(2).GetChild(0).gameObject);
            AniBird.ExAddChild(_controller.GetSlotEffect(2).GetChild(1).gameObject);
            AniCloud.ExAddChild(_controller.GetSlotEffect(4).GetChild(0).gameObject);
            AniBg.ExAddChild(_controller.GetSlotEffect(8).GetChild(0).gameObject);
        }

        // Run is started as a separate coroutine, so ImplementShow ends at once and does not wait
        // for the bonus to finish.
        CoroutineV2.Single(Run()).Start();
        yield break;
    }

    IEnumerator Run()
    {
        yield return CoroutineV2.Single(InitialUI()).Start();
        yield return CoroutineV2.Single(_baseState.Run()).Start();
        yield return CoroutineV2.WaitTime(1).Start();
        // Switching the object off and back on restarts its animation from the beginning.
        _controller.GetSlotEffect(6).GetChild(0).gameObject.SetActive(false);
        _controller.GetSlotEffect(6).GetChild(0).gameObject.SetActive(true);
        SlotController.SlotSoundPool.Play(16405);
        yield return CoroutineV2.WaitTime(1).Start();
        
        if (_controller.CheckOnReSpinGameType() == GameType.MAIN)
        {
            _controller.ShowMainSlotRoller();
            CSAudio.PlaySlotUse(_setting, SlotDefaultSound.Bg);
        }
        else
        {
            _controller.ShowFreeSlotRoller();
            CSAudio.PlaySlotUse(_setting, SlotDefaultSound.FreeSpinBg);
        }
        
        Close();
    }

    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        SlotController.SlotSoundPool.Play(16406);
        yield break;
    }

    public IEnumerator RunAni()
    {
        SlotController.SlotSoundPool.Play(16407);
        // This expects AniBird's child 1 to have an Animator. The call state plays to the end,
        // then the object stays in its wait state.
        Animator ani = AniBird.transform.GetChild(1).GetComponent<Animator>();
        string stateName = "Slot16_GriffinCall";
        yield return CoroutineV2.Single(ani.ExStateNameAnimationAndWait(stateName)).Start();
        ani.Play("Slot16_GriffinWait");
    }

	public override IEnumerator InitialUI()
	{
		// Coroutines are stopped on the base state, on this roller and on all reel objects before
		// symbol animations are removed, so no leftover spin keeps driving the reel.
		CoroutineV2.StopCoroutinesBy(_baseState, true);
		CoroutineV2.StopCoroutinesBy(this, true);
		CoroutineV2.StopCoroutinesBy(AllReelObj, true);
		RemoveAllSymBolAni();
        yield break;
	}
}
