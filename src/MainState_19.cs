/*
 * Runs the base-game spin for this slot as a fixed sequence of coroutine steps. GetGameRunData
 * sends the bet and stores the server reply in GameRunData. CheckCanRun then loads resources,
 * picks the free-spin intro sound from how many BonusA and BonusB symbols landed, spins the reels
 * and starts the scatter character animations in the background. CheckFreeSpin uses that sound
 * choice when a free-spin award is present, plays the intro sequence and hands over to the
 * free-spin reels. mainRoller is assigned in CheckCanRun, so the later steps depend on that step
 * having run first.
 */
using System.Collections;

using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using System;

using Const;
using Common.Settings;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;

/// <summary>
/// hot_19 - baseGame
/// </summary>
public class MainState_19 : BaseMainState
{
    /// <summary>
    /// Typed view of _rollerType1; the cast throws if that roller is not a Roller_19.
    /// </summary>
    protected Roller_19 _slotRoller { get { return (Roller_19)_rollerType1; } }
    /// <summary>
    /// These card flags are set by checkAniBool from the symbols under the winning scatter
    /// positions. They are only assigned when the result has scatter data, so otherwise they keep
    /// the values from an earlier spin.
    /// </summary>
    private bool boolA = false;
    private bool boolK = false;
    private bool boolQ = false;
    private bool boolJ = false;
    private bool bool10 = false;
    private bool bool9 = false;

    /// <summary>
    /// Chooses the free-spin intro sound in CheckFreeSpin: true plays FreeSpin_MaskMessage19 and
    /// false plays FreeSpin_MaskMessage20. When neither bonus symbol lands at least twice,
    /// CheckCanRun leaves it unchanged.
    /// </summary>
    private bool boolMiniGameA = true;

    /// <summary>
    /// Symbol ids as they appear in the "slot" array. Numbering starts at 1 and continues in order,
    /// so BonusB is 4, SD is 6, A is 8 and Num9 is 13.
    /// </summary>
    public enum SymbolType
    {
        BonusA = 1,
        SA,
        SB,
        BonusB,
        SC,
        SD,
        SE,
        A,
        K,
        Q,
        J,
        Num10,
        Num9,
    }

    /// <summary>
    /// Set at the start of CheckCanRun from RollerBase and read by the animation methods
    /// afterwards.
    /// </summary>
    private Roller_19 mainRoller;

    protected override void CheckUseFunc()
    {
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckFreeSpin(),
            CheckGetResoure(),
        };
    }

    protected override IEnumerator CheckCanRun()
    {
        mainRoller = (Roller_19)RollerBase;
        mainRoller.mouseAni.gameObject.SetActive(false);
        mainRoller.batAni.gameObject.SetActive(false);

        if (GameRunData == null)
        {
            ResourceList = null;
            ExResourceList = null;

            yield return RunState.StopRun;
        }
        else
        {
            // An absent "ext_get" is replaced by an empty array so the resource lookup below
            // always receives an array.
            if (GameRunData["ext_get"] == null)
            {
                GameRunData["ext_get"] = Json.Parse("[]");
            }


            Engine.Resource.ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);
            ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
            ExResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);

            #region 判斷mini遊戲對應出口

            List<int> data = CommonData.GameRunData(GameType.MAIN)["slot"].ConvertTo<List<int>>();
            List<int> checkData = CommonData.GameRunData(GameType.MAIN)["slot"].ConvertTo<List<int>>();
            // Counts come from successive removals. With nine cells holding two BonusB and one
            // BonusA, removing BonusB leaves 7 (BonusBcount 2) and removing BonusA leaves 6, so
            // BonusAcount is 9 - 6 - 2 = 1.
            int allcount = data.Count;
            data.RemoveAll(x => x == (int)SymbolType.BonusB);
            int BonusBcount = allcount - data.Count;
            data.RemoveAll(x => x == (int)SymbolType.BonusA);
            int BonusAcount = allcount - data.Count - BonusBcount;

            // BonusA is checked first, so two or more BonusA decide the choice even if BonusB also
            // reaches two. With exactly two of one bonus, a symbol of the other kind at position
            // 0, 3 or 6 switches the choice to that other kind. Three or more keep it.
            if (BonusAcount >= 2)
            {
                if (BonusAcount == 2)
                {
                    if (checkData[0] == (int)SymbolType.BonusB ||
                        checkData[3] == (int)SymbolType.BonusB ||
                        checkData[6] == (int)SymbolType.BonusB)
                    {
                        boolMiniGameA = false;
                    }
                    else
                    {
                        boolMiniGameA = true;
                    }
                }
                else
                {
                    boolMiniGameA = true;

                }
            }
            else if (BonusBcount >= 2)
            {
                if (BonusBcount == 2)
                {
                    if (checkData[0] == (int)SymbolType.BonusA ||
                        checkData[3] == (int)SymbolType.BonusA ||
                        checkData[6] == (int)SymbolType.BonusA)
                    {
                        boolMiniGameA = true;
                    }
                    else
                    {
                        boolMiniGameA = false;
                    }
                }
                else
                {
                    boolMiniGameA = false;
                }
            }
            #endregion


            // The spin finishes before the ready-hand lookup, which reads the roller state against
            // this result.
            yield return CoroutineV2.Single(_controller.OnSpin(this)).Start();


            ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
            ReadyHandData = FindReadyHandReel(ReadyHandData);

            // Started without waiting, so the scatter character animations play while the
            // remaining steps continue.
            CoroutineV2.Single(checkAniBool()).Start(this);
        }
    }

    public override IEnumerator GetGameInData()
    {
        GameInData = new Json(
               "reel", new Json(
                    true,
                    new Json(true),
                    new Json(true),
                    new Json(true),
                    new Json(true),
                    new Json(true)
               ),
               "slot", new Json(
                    true,
                    default(Json),
                    default(Json),
                    default(Json),
                    default(Json),
                    default(Json)
               )
           );


        // Integer division shares strips: columns 0 to 2 read WheelClient entry 1 and columns 3 to
        // 5 read entry 2. Each column appends its symbol strip to "reel" and a random stop index
        // within that strip to "slot".
        for (int reelIndex = 0; reelIndex < _rollerType1.RollerColumnNum; reelIndex++)
        {
            Json reelArray = (Json)CSSettingsV3.Slot019.WheelClient[((1 + reelIndex / 3))]["symbol_list"];
            GameInData["reel"].AddItem(reelArray);

            GameInData["slot"].AddItem(RandomEx.GetInt(0, (reelArray.Count - 1)));
        }

        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot19_SpinRequest(CommonData.GetTotalBet(_setting.ID));

        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        CasinoResponse result = request.Result;

        // On failure the error is reported and GameRunData is not assigned, so it keeps whatever
        // value it had.
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }


        yield break;

    }

    protected override IEnumerator CheckFreeSpin()
    {
        // "free" holds the positions to highlight at index 0 and the number of free spins at index
        // 1.
        Json freeData = GameRunData["free"];

        if (CheckGetFreeSpinData() == false) yield break;

        // Auto mode is forced to Normal for the transition and restored after OnFreeSpin returns.
        AutoMode mode = _controller.IsAutoMode;
        _controller.IsAutoMode = AutoMode.Normal;
        mainRoller.mouseAni.gameObject.SetActive(false);
        mainRoller.batAni.gameObject.SetActive(false);

        RollerBase.RollerMask.SetActive(true);
        RollerBase.ShowSymBolAni(freeData[0]);
        int soundId;
        if (boolMiniGameA == true)
        {
            soundId = (int)SoundFreeMask.FreeSpin_MaskMessage19;

        }
        else
        {
            soundId = (int)SoundFreeMask.FreeSpin_MaskMessage20;

        }
        SlotController.SlotSoundPool.Play(soundId);

        yield return CoroutineV2.WaitTime(2f).Start();

        CSAudio.StopMusic();

        // The intro animation runs in parallel, and the one-second wait lets it start before the
        // free-spin reels take over.
        CoroutineV2.Single(BeforFreeSpinAni()).Start(this);

        yield return CoroutineV2.WaitTime(1f).Start();

        //切換free轉輪      
        yield return CoroutineV2.Single(_controller.OnFreeSpin((int)freeData[1], string.Empty)).Start();

        RollerBase.RemoveAllSymBolAni();
        _controller.IsAutoMode = mode;

        // Shown again because BeforFreeSpinAni hides it.
        mainRoller.menAni.gameObject.SetActive(true);
    }

    protected override IEnumerator ShowResult()
    {

        // Every branch waits the same 0.5 seconds before the symbol animations are cleared.
        if (_setting.IsHaveFreeSpin)
        {
            if (CheckGetFreeSpinData() == true || GameRunData["jp"] != null)
            {
                yield return CoroutineV2.WaitTime(0.5f).Start();
            }
            else
            {
                yield return CoroutineV2.WaitTime(0.5f).Start();
            }
        }
        else
        {
            yield return CoroutineV2.WaitTime(0.5f).Start();
        }
        RollerBase.RemoveAllSymBolAni();
    }


    protected override IEnumerator ShowChangAniBeforGet()
    {
        RollerBase.RemoveAllSymBolAni();

        yield break;
    }

    /// <summary>
    /// Hides the character and plays three fade overlays in turn. Each one enables the first
    /// grandchild of FadeIn1, FadeIn2 and FadeIn3 in order and disables the previous one. The
    /// light-up sound plays with the third, which stays on for 3.5 seconds.
    /// </summary>
    protected override IEnumerator BeforFreeSpinAni()
    {
        mainRoller.menAni.gameObject.SetActive(false);

        mainRoller.tweenObj.DORestart();
        mainRoller.tweenObj.DOPlay();
        mainRoller.FadeIn1.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);

        yield return CoroutineV2.WaitTime(1f);

        mainRoller.FadeIn1.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        mainRoller.FadeIn2.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);

        yield return CoroutineV2.WaitTime(0.6f);

        SlotController.SlotSoundPool.Play((int)SoundFreeMask.FreeSpin_MaskLightUp19);
        mainRoller.FadeIn3.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);

        mainRoller.FadeIn2.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);

        yield return CoroutineV2.WaitTime(3.5f);
        mainRoller.FadeIn3.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);


    }

    protected override IEnumerator ShowChangAniAfterGet()
    {
        yield return CheckGetFreeOrBonusRunState();
    }

    protected override IEnumerator ShowAllRewardWin()
    {
        // Runs the base step as its own coroutine and polls isDone once per frame, so this step
        // ends only when the base step has.
        IEnumeratorV2 co = CoroutineV2.Single(base.ShowAllRewardWin());
        co.Start();
        while (!co.isDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Returns the indices of "slot" cells holding a ready-hand symbol type, as a Json array that
    /// is empty when none match.
    /// </summary>
    private Json GetBounsGameSymbolIndex()
    {
        //中間特別symbol index
        Json result = new Json();
        result.IsArray = true;
        for (int x = 0, num = GameRunData["slot"].Values.Length; x < num; x++)
        {
            if (_slotRoller.ReadyHandSymbolType.Contains(GameRunData["slot"].Values[x].IntValue))
            {
                result.AddItem(x);
            }
        }
        return result;
    }

    private bool IsWinEnoughToShowAnim()
    {
        if (GameRunData["scatter"] == null) return false;

        // True when the spin won at least the total bet. For example, a win of 50 on a bet of 100
        // gives a ratio below 1 and returns false.
        return OneSpinWinMoney / CommonData.GetTotalBet(_setting.ID) >= 1;
    }

    /// <summary>
    /// After one second, gathers the distinct cell positions listed at index 0 of each scatter
    /// entry, maps them to their symbol ids and sets the card flags. The mouse plays for Num10 and
    /// the bat for Num9. playMen always starts and checks the A, K, Q and J flags itself.
    /// </summary>
    IEnumerator checkAniBool()
    {
        if (GameRunData["scatter"] != null)
        {
            yield return new WaitForSeconds(1f);
            Json scatterData = GameRunData["scatter"];
            List<int> goalNumIndex = new List<int>();
            for (int key = 0; key < scatterData.Count; key++)
            {
                for (int i = 0; i < scatterData[key][0].Count; i++)
                {
                    if (!goalNumIndex.Contains((int)scatterData[key][0][i]))
                    {
                        goalNumIndex.Add((int)scatterData[key][0][i]);
                    }
                }
            }

            List<int> data = new List<int>();//只會一種Symbol
            List<int> slotData = GameRunData["slot"].ConvertTo<List<int>>();
            for (int key = 0; key < goalNumIndex.Count; key++)
            {
                if (!data.Contains(slotData[goalNumIndex[key]]))
                {
                    data.Add(slotData[goalNumIndex[key]]);
                }
            }
            bool9 = data.Contains((int)SymbolType.Num9);
            bool10 = data.Contains((int)SymbolType.Num10);
            boolJ = data.Contains((int)SymbolType.J);
            boolQ = data.Contains((int)SymbolType.Q);
            boolK = data.Contains((int)SymbolType.K);
            boolA = data.Contains((int)SymbolType.A);

            if (bool10)
            {
                CoroutineV2.Single(playMouse()).Start(this);
            }

            if (bool9)
            {
                CoroutineV2.Single(playBat()).Start(this);
            }

            CoroutineV2.Single(playMen()).Start(this);
        }
    }

    IEnumerator playBat()
    {
        yield return new WaitForSeconds(1f);
        SlotController.SlotSoundPool.Play((int)SoundReSpinMask.ReSpinMask_EnemyBat19);
        mainRoller.batAni.gameObject.SetActive(true);
        mainRoller.batAni.Play("play");
    }
    /// <summary>
    /// Waits 1.75 seconds in total when there is ready-hand data, otherwise 0.25 seconds, before
    /// showing the mouse.
    /// </summary>
    IEnumerator playMouse()
    {
        if (ReadyHandData != null && ReadyHandData.Count != 0)
        {
            yield return new WaitForSeconds(1.5f);
        }
        yield return new WaitForSeconds(0.25f);

        SlotController.SlotSoundPool.Play((int)SoundReSpinMask.ReSpinMask_EnemyMouse19);
        mainRoller.mouseAni.gameObject.SetActive(true);
        mainRoller.mouseAni.Play("play");
    }

    /// <summary>
    /// Sets the character state from the highest card among the scatter symbols: A gives 3, K 2, Q
    /// 1 and J 0.
    /// </summary>
    IEnumerator playMen()
    {
        // With any of A, K, Q or J plus a ready-hand result, the jump sound plays and one extra
        // second passes before the state is set.
        if (mainRoller.menAni != null)
        {
            if (boolA || boolK || boolQ || boolJ)
            {
                mainRoller.menAni.Play("Slot19_ManLoopWork");
                if (ReadyHandData != null && ReadyHandData.Count != 0)
                {
                    SlotController.SlotSoundPool.Play((int)SoundReSpinMask.ReSpinMask_HeroJump19);
                    yield return new WaitForSeconds(1f);
                }
                else
                {
                    SlotController.SlotSoundPool.Play((int)SoundReSpinMask.ReSpinMask_HeroJump19);
                }
            }
        }

        //讓其播完
        if (boolA)
        {
            mainRoller.SetMenAniState(3);
        }
        else if (boolK)
        {
            mainRoller.SetMenAniState(2);

        }
        else if (boolQ)
        {
            mainRoller.SetMenAniState(1);
        }
        else if (boolJ)
        {
            mainRoller.SetMenAniState(0);
        }
    }
}
