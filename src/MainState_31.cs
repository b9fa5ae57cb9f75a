/*
 * Runs the base-game spin state for slot 31: it fixes the order of the spin steps, fills a random
 * opening board from the wheel table, sends the spin request and then works through the response.
 * CheckCanRun stops the round when no data came back; otherwise it books pay and gains and hands
 * off to the controller's spin. Later steps play a free-spin or bonus cue, flash a full-board win
 * for "fm", and enter the bonus game with a life count based on where Wild symbols land on the
 * paylines. GameRunData, written by GetGameRunData, is the shared state every step reads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Audio;
using Common.Settings;
using UnityEngine;
using EngineU5.NetManagerV2;
using Common.Net.Internal;
using Common.Net;
using Common.Settings.TablesV3;

public class MainState_31 : BaseMainState
{
    /// <summary>
    /// These are the symbol ids used in slot data: Wild is 1 and the rest follow on, SA as 2
    /// through SH as 9 and Exit as 10.
    /// </summary>
    public enum SymbolType
    {
        /// <summary>
        /// 萬用
        /// </summary>
        Wild = 1,
        SA,
        SB,
        SC,
        SD,
        SE,
        SF,
        SG,
        SH,
        Exit,
    }

    /// <summary>
    /// The cast throws if _rollerType1 is not a Roller_31.
    /// </summary>
    protected Roller_31 _roller { get { return (Roller_31)_rollerType1; } }

    protected override void CheckUseFunc()
    {
        // Calling each method here only creates its iterator, and no body runs until that iterator
        // is advanced. GameRunData is therefore read at step time, not when this array is built.
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckBonus(),
            CheckGetResoure()
        };
    }


    public override IEnumerator GetGameInData()
    {
        // 產生預設拉霸滾輪
        Json data = new Json();
        data["reel"] = Json.Parse("[]");
        data["slot"] = Json.Parse("[]");

        // Wheel ids 1..RollerColumnNum hold the base-game strips, and slot gets one random start
        // position per reel.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            int index = i;
            var symbols = (Json)CSSettingsV3.Slot031.WheelClient[index]["symbol_list"];
            data["reel"].AddItem(symbols);
            data["slot"].AddItem((Json)RandomEx.GetInt(0, symbols.Count - 1));
        }

        GameInData = data;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        double totalBet = CommonData.GetTotalBet(_setting.ID);

        var request = new Slot31_SpinRequest(totalBet);
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var result = request.Result;
        // On failure GameRunData keeps its previous value and only an error is shown; CheckCanRun
        // treats null as a reason to stop.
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

    }

    protected override IEnumerator CheckCanRun()
    {

        if (GameRunData == null)
        {
            // Without a response the resource lists are cleared and StopRun is yielded instead of
            // spinning.
            ResourceList = null;
            ExResourceList = null;
            yield return RunState.StopRun;
        }
        else
        {
            Engine.Resource.ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);
            // Missing get and ext_get entries become empty lists, so the resource lookups below
            // always receive a list.
            if (GameRunData["get"] == null)
            {
                GameRunData["get"] = Json.Parse("[]");
            }
            if (GameRunData["ext_get"] == null)
            {
                GameRunData["ext_get"] = Json.Parse("[]");
            }
            ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
            ExResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);

            // ReadyHandData is computed only after the controller's spin has finished, from the
            // roller's strips and the result slot.
            yield return _controller.OnSpin(this).Single().Start();
            ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
            ReadyHandData = FindReadyHandReel(ReadyHandData);
        }
    }

    protected override IEnumerator ShowResult()
    {
        bool playedFreeSpin = false;

        if (_setting.IsHaveFreeSpin)
        {
            // A jp entry also triggers this cue. Because playedFreeSpin blocks the bonus branch,
            // at most one 2-second cue plays per round.
            if (CheckGetFreeSpinData() || GameRunData["jp"] != null)
            {
                int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnFreeSpin);
                SlotController.SlotSoundPool.Play(soundId);
                yield return CoroutineV2.WaitTime(2f).Start();
                SlotController.SlotSoundPool.Stop(soundId);
                playedFreeSpin = true;
            }
        }
        if (!playedFreeSpin && _setting.IsHaveBonusGame)
        {
            if (CheckGetBonusData() || GameRunData["jp"] != null)
            {
                SlotController.SlotSoundPool.Play(31404);
                yield return CoroutineV2.WaitTime(2f).Start();
                SlotController.SlotSoundPool.Stop(31404);
            }
        }

        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.Bg); //在ShowResult做最保險,因為服務器是每局call
    }
    protected override IEnumerator ShowAllRewardWin()
    {
        yield return base.ShowAllRewardWin();
        // With fm set and no line wins, the all-symbol animation plays first; with line wins, only
        // the mask, the added win and the flash follow.
        if ((bool)GameRunData["fm"])
        {
            if (GameRunData["line"] == null)
            {
                yield return (RollerBase as Roller_31).ShowAllSymbolAni().Single().Start();
            }
            RollerBase.RollerMask.SetActive(true);
            JoinWinMoney(GameRunData["fm"].DoubleValue);//飆分
            yield return ShowFullWin().Single().Start();
        }
    }
    /// <summary>
    /// Shows Flush for 1.5 s with its sound, then hides it.
    /// </summary>
    IEnumerator ShowFullWin()
    {
        var symbol = GameRunData["slot"][0].IntValue;
        _roller.Flush.SetActive(true);
        SlotController.SlotSoundPool.Play(31604);
        yield return new WaitForSeconds(1.5f);
        _roller.Flush.SetActive(false);
    }
    protected override IEnumerator CheckBonus()
    {
        if (GameRunData["bonus"] != null)
        {
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnBonus));
            yield return new WaitForSeconds(0.5f);
            RollerBase.RollerMask.SetActive(true);
            // Symbol animations are cleared before the bonus game starts; the bonus game receives
            // the bonus data and the life from GetBonusLife.
            RollerBase.RemoveAllSymBolAni();
            yield return _controller.OnBonusGame(new object[] { GameRunData["bonus"], GetBonusLife() }, SlotDefaultSound.ExBg1).Single().Start();
        }
    }

    /// <summary>
    /// 取得Bonus life，在FM時call
    /// </summary>
    /// <returns></returns>
    private int GetBonusLife()
    {
        if (GameRunData["slot"] == null) return 0;

        //有收集到幾個symbolId
        var symbolId = (int)SymbolType.Wild; //symbolId是加成類的(Wild+1和2)
        // Holds the board cell indices (0 to 14) that show Wild, not symbol ids.
        var collect = new HashSet<int>();
        for (int i = 0; i < GameRunData["slot"].Count; i++)
        {
            if (GameRunData["slot"][i].IntValue == symbolId)
            {
                collect.Add(i);//收集到的(0~14)
            }
        }

        //全集滿
        if (collect.Count == 0)
        {
            return 0;
        }
        else if (collect.Count == GameRunData["slot"].Count)
        {
            return (int)CSSettingsV3.Slot031.Fixed[1004].BValue; //飛到滿
        }

        //檢查最大連線數
        var dp = new int[2]; //0為正走，1為反走累計
        var bFind = new bool[2]; //是否中斷(0正走，1反走都做,因為方向線要判斷)
        var fMax = 0; //判斷正走與反走的最大值
        var allDp = 0;
        // For each configured line, the code counts unbroken Wild cells forward from the line's
        // first cell and backward from its last cell. The longer run, if at least 3, adds
        // Fixed[998+run], so runs of 3, 4 and 5 read entries 1001, 1002 and 1003.
        foreach (var eachLine in CSSettingsV3.Slot031.Line)
        {
            var grid = CSSettingsV3.Line.Line3x5[eachLine.LineId].Grid;
            var gridLen = grid.Count;
            dp[0] = 0;
            dp[1] = 0;
            bFind[0] = true;
            bFind[1] = true;

            //檢查 正走
            for (int c = 0; c < gridLen; c++)
            {
                if (bFind[0])
                {
                    if (collect.Contains((int)grid[c]))
                        dp[0]++;
                    else
                        bFind[0] = false;
                }
                if (bFind[1])
                {
                    if (collect.Contains((int)grid[gridLen - 1 - c]))
                        dp[1]++;
                    else
                        bFind[1] = false;
                }

                // Once both directions have hit a non-Wild cell, the rest of the line cannot add
                // to either count.
                if (!bFind[0] && !bFind[1]) break; //當兩方都為0時就能中斷
            }

            fMax = Mathf.Max(dp[0], dp[1]);
            // For example, with Wilds in cells 0, 1 and 2 and a line grid of 0,1,2,3,4, the
            // forward count is 3 and the backward count stops at cell 4, so that line adds
            // Fixed[1001].
            if (fMax >= 3)
            {
                allDp += (int)(CSSettingsV3.Slot031.Fixed[(998 + fMax)].BValue);
            }
        }
        // Values from separate lines add up, so Wild runs along several lines give their sum.
        return allDp;
    }

    Json DataForTest()
    {
        // A fixed sample response carrying the keys this state reads: pay, slot, line, bonus and
        // get.
        Json data = Json.Parse(@"{pay:[[1,-900000]],slot:[1,1,1,1,1,5,9,7,8,6,5,9,7,8,6],line:[[[0,1,2,3,4],1,200000000],[[0,1,7,3,4],10,6000000],[[5,1,2,3],83,3000000],[[9,3,2,1],83,2000000]],bonus:{m:[{slot:[9,3,4,5],index:12,mary:[9,[[0],1800000]]},{slot:[8,2,5,2],index:17},{slot:[9,4,6,2],index:10,mary:[4,[[1],63000000]]},{slot:[9,3,9,2],index:8,mary:[3,[[1],90000000]]},{slot:[8,2,9,2],index:1,mary:[8,[[0],4500000]]},{slot:[9,4,7,4],index:11,mary:[7,[[2],9000000]]},{slot:[8,2,8,4],index:1,mary:[8,[[0,2],9000000]]},{slot:[5,2,7,2],index:2,mary:[7,[[2],9000000]]},{slot:[8,2,6,4],index:19},{slot:[9,2,8,2],index:15},{slot:[6,2,7,4],index:12},{slot:[5,2,9,2],index:3,mary:[5,[[0],45000000]]},{slot:[8,2,8,2],index:9},{slot:[6,2,9,4],index:1},{slot:[8,3,6,4],index:19},{slot:[8,3,7,3],index:12},{slot:[8,6,9,3],index:6,mary:[9,[[2],1800000]]},{slot:[8,2,9,2],index:7,mary:[8,[[0],4500000]]},{slot:[9,3,9,3],index:19,mary:[9,[[0,2],3600000]]},{slot:[9,7,8,2],index:8},{slot:[4,2,9,2],index:14},{slot:[9,3,9,6],index:14},{slot:[8,9,9,2],index:19,mary:[9,[[1,2],3600000]]},{slot:[6,4,9,3],index:5,mary:[6,[[0],18000000]]},{slot:[7,4,8,2],index:6},{slot:[9,2,7,7],index:16},{slot:[8,4,7,2],index:17}]},get:[[1,473800000],[3,900000],[2,45]]}");
        return data;
    }
}
