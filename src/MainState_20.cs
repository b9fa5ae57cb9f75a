/*
 * Runs the base-game spin of slot 20. The spin result comes from the server, and a fixed list of
 * coroutine steps plays it back. After line and way payouts, "conv" data drives a scan sequence:
 * the first SS symbol animates, and each reel's converted symbols are revealed column by column.
 * The revealed symbols are counted into winNum, and the "sm" amount is paid. HandleGameRunData
 * records scatter positions for later use. CheckFreeSpin plays the transition into the free-spin
 * round and returns to the main reels after it.
 */
using DG.Tweening;
using EngineU5;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Common.Net;
using Common.Net.Internal;
using Common;
using Common.Audio;
using UnityEngine.Events;
using EngineU5.NetManagerV2;
using Random = UnityEngine.Random;
using EngineU5.UI;
using Common.Settings;

public class MainState_20 : BaseMainState
{

    /// <summary>
    /// Count of scanned symbols set by ShowScanAni and reused by CheckNoAutoToRewardWin when
    /// replaying the scan win.
    /// </summary>
    private int winNum;
    public Json readyHandData;
    /// <summary>
    /// Values run from 1 upward, so SS is 3 (the id ShowScanAni looks for) and Scan_0 to Scan_9 are
    /// 16 to 25.
    /// </summary>
    public enum SymbolType
    {
        Scatter = 1,
        Wild,
        SS,
        Jackpot,
        SA,
        SB,
        SC,
        SD,
        SE,
        A,
        K,
        Q,
        J,
        Num10,
        Num9,
        Scan_0,
        Scan_1,
        Scan_2,
        Scan_3,
        Scan_4,
        Scan_5,
        Scan_6,
        Scan_7,
        Scan_8,
        Scan_9,
    };

    /// <summary>
    /// Per-symbol rate for Scan_0 to Scan_9, from setting keys 1005 to 1014; a symbol id minus 16
    /// gives the index.
    /// </summary>
    private int[] scanSymbolRate = new int[10];

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        for (int i = 0; i < 10; i++)
        {
            scanSymbolRate[i] = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1005 + i);
        }
    }

    protected override void CheckUseFunc()
    {
        // Order matters: payouts and the big-win check come before the scan sequence in
        // ShowChangAniAfterGet, which comes before free-spin entry and resource checks.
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
    public override IEnumerator GetGameInData()
    {
        Json data = new Json();
        data["reel"] = Json.Parse("[]");
        data["slot"] = Json.Parse("[]");

        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            // Uses base-game strips at WheelClient keys 1 to the column count, each with a random
            // stop index from 0 to Count-1.
            Json reelData = (Json)CSSettingsV3.Slot020.WheelClient[i]["symbol_list"];
            data["reel"].AddItem(reelData);
            data["slot"].AddItem(RandomEx.GetInt(0, reelData.Count - 1));
        }
        GameInData = data;


        yield break;
    }

    public override IEnumerator GetGameRunData()//向server拿yield return Coroutine內容
    {
        Slot20_SpinRequest request = new Slot20_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    protected override void HandleGameRunData()
    {
        Json slotSymbols = GameRunData["slot"];
        readyHandData = Json.Parse("[]");
        // The 15-slot grid has 5 columns, so index i + j for j = 0, 5, 10 walks column i. Only
        // columns 0, 2 and 4 are checked, and the scan stops at the first one with no Scatter. For
        // example, Scatters at 0 and 7 give [0, 7], and a Scatter at 4 then goes unrecorded.
        for (int i = 0; i < 5; i += 2)
        {
            bool hasIt = false;
            for (int j = 0; j <= 10; j += 5)
            {
                if (slotSymbols[i + j].IntValue == (int)SymbolType.Scatter)
                {
                    readyHandData.AddItem(i + j);
                    hasIt = true;
                }
            }
            if (!hasIt)
            {
                break;
            }
        }

        UnityEngine.Debug.Log(readyHandData);
    }

    protected override IEnumerator ShowResult()
    {
        // Unlike the free-spin state, there is no 0.5 s wait when neither sound plays.
        if (_setting.IsHaveFreeSpin && (CheckGetFreeSpinData() || GameRunData["jp"] != null))
        {
            int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnFreeSpin);
            SlotController.SlotSoundPool.Play(soundId);
            yield return CoroutineV2.WaitTime(2f).Start();
            SlotController.SlotSoundPool.Stop(soundId);
        }
        else if (_setting.IsHaveBonusGame && (GameRunData["bonus"] != null || GameRunData["jp"] != null))
        {
            int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnBonus);
            SlotController.SlotSoundPool.Play(soundId);
            yield return CoroutineV2.WaitTime(2f).Start();
            SlotController.SlotSoundPool.Stop(soundId);
        }

        RollerBase.RemoveAllSymBolAni();
    }

    protected override bool CheckGetMoney()
    {
        // "conv" alone counts as a win so that a scan-only result still goes through the win path.
        if (GameRunData["way"] != null)
            return true;
        if (GameRunData["scatter"] != null)
            return true;
        if (GameRunData["conv"] != null)
            return true;
        if (GameRunData["free"] != null)
            return true;

        return false;
    }

    protected override IEnumerator ShowChangAniBeforGet()
    {
        yield return CheckGetMoneyReturnRunState();
    }

    protected override IEnumerator ShowChangAniAfterGet()
    {
        yield return CoroutineV2.StartCoroutine(ShowScanAni());
    }

    protected override IEnumerator ShowAllRewardWin()
    {
        Json data = GameRunData["way"];
        long money = 0;
        if (data != null)
        {
            RollerBase.RollerMask.SetActive(true);
            foreach (var item in data)
            {
                // Amounts are cast to long here, so any fractional part of a way or scatter amount
                // is dropped before it is summed.
                money += (long)item.Value[1];
            }
            JoinWinMoney(money);

            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllWayWin(data, money)).Start();
        }

        data = GameRunData["scatter"];
        money = 0;
        if (data != null)
        {
            RollerBase.RollerMask.SetActive(true);
            foreach (var item in data)
            {
                money += (long)item.Value[1];
            }
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllScatterWin(data, money)).Start();
        }
    }

    protected override void CheckNoAutoToRewardWin()
    {
        // Runs only when not in auto mode. Line or scatter wins take priority, then the scan win,
        // then way wins, and only one replay starts.
        if ((int)_controller.IsAutoMode != 0)
            return;

        if (GameRunData["line"] != null || GameRunData["scatter"] != null)
        {
            CoroutineV2.Single(ShowLineScatterWin(
                GameRunData["line"],
                GameRunData["scatter"],
                true
            )).Start(this);
        }
        else if (GameRunData["sm"] != null)
        {
            CoroutineV2.Single(ShowScanWin(winNum, GameRunData["sm"].IntValue, true)).Start(this);
        }
        else if (GameRunData["way"] != null)
        {
            CoroutineV2.Single(ShowWayScatterWin(
              GameRunData["way"],
              GameRunData["scatter"],
              true
          )).Start(this);
        }
    }

    protected override IEnumerator CheckGetResoure()
    {
        // With an "sm" win, the mask stays on while the controller checks resources, and a short
        // wait follows.
        if (GameRunData["sm"] != null)
        {
            RollerBase.RollerMask.SetActive(true);
        }
        else
        {
            RollerBase.RollerMask.SetActive(false);
        }
        yield return CoroutineV2.Single(_controller.CheckGetResoure(this)).Start();
        if (GameRunData["sm"] != null)
        {
            yield return CoroutineV2.WaitTime(0.1f);
        }
    }

    protected override bool CheckGetFreeSpinData()
    {
        if (GameRunData["free"] == null)
        {
            return false;
        }
        return true;
    }

    protected override IEnumerator CheckFreeSpin()
    {
        Json freeData = GameRunData["free"];
        if (CheckGetFreeSpinData() == false)
        {
            yield break;
        }
        // The trigger sequence runs in steps: the frog "win" animation with the first free entry's
        // symbols, then 2 s. Two timers start at the same moment: one hides the main reels at 3.33
        // s, and the other turns effect 5 off at 3.6 s. The free round runs, and the reels are
        // shown again when it returns.
        RollerBase.RollerMask.SetActive(true);
        ((Roller_20)_rollerType1).frogObj.GetComponentInChildren<Animator>().Play("win");
        RollerBase.ShowSymBolAni(freeData[0]);
        SlotController.SlotSoundPool.Play(20133);


        yield return CoroutineV2.WaitTime(2f)
                                .Start();
        yield return CoroutineV2.Single(BeforFreeSpinAni()).Start();
        CSAudio.StopMusic();

        TimerEx.Countdown(3.33f)
            .OnCompleted(x =>{
                _controller.HideMainSlotRoller();
            })
            .Start();
        _controller.GetSlotEffect(5).GetChild(0).gameObject.SetActive(true);

        TimerEx.Countdown(3.6f)
            .OnCompleted(x =>
            {
                _controller.GetSlotEffect(5).GetChild(0).gameObject.SetActive(false);
            })
            .Start();

        SlotController.SlotSoundPool.Play(20132);
        yield return CoroutineV2.Single(_controller.OnFreeSpin(int.MaxValue, string.Empty)).Start();

        _controller.ShowMainSlotRoller();
        RollerBase.RemoveAllSymBolAni();

    }

    private IEnumerator ShowScanAni()
    {
        // winNum is reset on every spin, including spins without "conv", so a stale count is never
        // replayed.
        winNum = 0;
        if (GameRunData["conv"] == null)
            yield break;

        int ssIndex = 0;

        // Finds the first SS symbol (id 3); if none is present, ssIndex stays 0 and the animation
        // plays at slot 0.
        for (int i = 0; i < 15; i++)
        {
            if (GameRunData["slot"][i].IntValue == 3)
            {
                ssIndex = i;
                Debug.Log(ssIndex);
                break;
            }
        }

        yield return CoroutineV2.Single(RollerBase.showCurSymbolAni(ssIndex, "1", 0)).Start(this);
        SlotController.SlotSoundPool.Play(20139);

        yield return CoroutineV2.WaitTime(1f);
        RollerBase.RemoveAllSymBolAni();
        RollerBase.RollerMask.SetActive(true);
        ((Roller_20)_rollerType1).scanAniObj.transform.Find("2(Clone)/Scanning").gameObject.SetActive(true);
        SlotController.SlotSoundPool.Play(20140);
        yield return CoroutineV2.WaitTime(1.5f);

        Json convData = GameRunData["conv"];
        bool isSymbolId0Appear = false;
        // Walks the columns left to right. Each "conv" entry maps a symbol id (its key) to grid
        // positions, and a position belongs to column i when it equals i, i + 5 or i + 10. Each
        // hit adds 0.5 s.
        for (int i = 0; i < 5; i++)
        {
            foreach (var item in convData)
            {

                foreach (var iitem in item.Value)
                {
                    if (iitem.Value.IntValue == i || iitem.Value.IntValue == (i + 5) || iitem.Value.IntValue == (i + 10))
                    {
                        // Key 0 marks a position with no converted symbol. Once one has appeared,
                        // later hits still animate but no longer raise winNum.
                        if (int.Parse(item.Key) != 0)
                        {
                            if (isSymbolId0Appear == false)
                            {
                                winNum++;
                            }

                            RollerBase.AddChangeAniObjNoDelay(iitem.Value.IntValue, "1", int.Parse(item.Key));
                            RollerBase.AddChangeAniObjNoDelay(iitem.Value.IntValue, "2", int.Parse(item.Key));
                            ((Roller_20)_rollerType1).SetSymbolToReelMask(i + 1, iitem.Value.IntValue, CommonData.GetTotalBet(_setting.ID) * scanSymbolRate[int.Parse(item.Key) - 16] / 60);
                        }
                        else
                        {
                            isSymbolId0Appear = true;
                        }
                        ((Roller_20)_rollerType1).ShowReelScanEffect(i + 1);
                        yield return CoroutineV2.WaitTime(0.5f);
                    }
                }
            }
        }

        yield return CoroutineV2.WaitTime(0.5f);

        ((Roller_20)_rollerType1).MoveSymbolToMiddle(winNum);
        // Waits for the move animation to finish, plus 0.3 s, before paying the scan win.
        yield return CoroutineV2.WaitTime(((Roller_20)RollerBase).moveToMiddleTime + 0.3f);

        if (GameRunData["sm"] == null)
            yield break;

        Json smData = GameRunData["sm"];
        JoinWinMoney(smData.IntValue);
        yield return CoroutineV2.StartCoroutine(((Roller_20)RollerBase).ScanWin(winNum, smData.IntValue));
        yield return CoroutineV2.Single(CheckScanBigWin());
        yield return CoroutineV2.WaitTime(1f).Start();
    }

    private IEnumerator CheckScanBigWin()
    {
        if (GameRunData["sm"] != null)
            yield return CoroutineV2.Single(_controller.CheckOnBigWin(GameRunData["sm"].IntValue, this)).Start();
    }

    /// <summary>
    /// Replays the final scan-win display. When smMoney is nonzero, it starts a new copy of itself
    /// without the delay and has no other exit, so the replay repeats as long as the coroutine
    /// runs.
    /// </summary>
    private IEnumerator ShowScanWin(int winNum, long smMoney, bool delay = false)
    {
        if (delay)
            yield return CoroutineV2.Single(RollerBase.NoAutoRewardWinDelay()).Start();

        RollerBase.RollerMask.SetActive(true);

        if (smMoney == 0)
            yield break;
        yield return CoroutineV2.Single(((Roller_20)RollerBase).ScanWinFinalRepeat(winNum, smMoney)).Start(this);
        yield return CoroutineV2.Single(ShowScanWin(winNum, smMoney, false)).Start(this);

    }


}
