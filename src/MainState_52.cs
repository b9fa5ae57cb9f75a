/*
 * Runs the base-game round of this slot as a sequence of steps. CheckUseFunc fixes the step order,
 * GetGameInData builds the opening reels from the wheel table, and GetGameRunData fetches a spin
 * result from the server into GameRunData. Later steps read that JSON by key: "pay", "get" and
 * "ext_get" feed resources, and "line", "way" and "scatter" drive the win displays. A truthy "fm"
 * adds a full-win payout and flash, and "bonus" launches the bonus game with a life count worked
 * out from wild positions on the grid.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Common.Settings;
using Common.Net;
using EngineU5.NetManagerV2;
using Common.Net.Internal;
using System.Collections.Generic;
using System;
public class MainState_52 : BaseMainState
{
    public enum SymbolType
    {
        // Wild
        Wild = 1,
        // SA
        SA = 2,
        // SB
        SB = 3,
        // SC
        SC = 4,
        // SD
        SD = 5,
        // SE
        SE = 6,
        // SF
        SF = 7,
        // SG
        SG = 8,
        // SH
        SH = 9,
        // Exit
        Exit = 10,
    }

    /// <summary>
    /// Uses an as cast, so this is null when the roller is not a Roller_52.
    /// </summary>
    protected Roller_52 _roller
    {
        get
        {
            return _rollerType1 as Roller_52;
        }
    }

    protected override void CheckUseFunc()
    {
        // Steps run in this order. Each enumerator is created here, once per call.
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckBonus(),
            CheckGetResoure(),
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json neckAnimData = new Json();
        neckAnimData["reel"] = Json.Parse("[]");
        neckAnimData["slot"] = Json.Parse("[]");
        // Base reels read wheel table rows 1 to RollerColumnNum. GameInData holds the strips under
        // "reel" and a random start per column under "slot".
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json middleArr = (Json)CSSettingsV3.Slot052.WheelClient[i]["symbol_list"];
            neckAnimData["reel"].AddItem(middleArr);
            neckAnimData["slot"].AddItem((Json)RandomEx.GetInt(0, (int)middleArr.Count - 1));
        }
        GameInData = neckAnimData;
        yield break;
    }

    /// <summary>
    /// 取得遊戲資料
    /// </summary>
    /// <returns></returns>
    public override IEnumerator GetGameRunData()
    {
        double totalBet = CommonData.GetTotalBet(_setting.ID);
        Slot52_SpinRequest request = new Slot52_SpinRequest(totalBet);
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        // On failure the error is reported and GameRunData is not assigned here.
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }

        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
    }

    protected override void HandleGameRunData()
    {
        
    }

    protected override IEnumerator CheckCanRun()
    {
        // No result means both resource lists are cleared and the round stops.
        if (GameRunData == null)
        {
            ResourceList = null;
            ExResourceList = null;
            yield return RunState.StopRun;
        }
        else
        {
            Engine.Resource.ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);

            // Missing "get" and "ext_get" are replaced by empty arrays before parsing.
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

            // The spin animation runs first. Ready-hand data is then computed from the roller
            // strips and the result's "slot".
            yield return CoroutineV2.Single(_controller.OnSpin(this)).Start(null);
            ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
            ReadyHandData = FindReadyHandReel(ReadyHandData);
        }
    }

    protected override IEnumerator CheckBigWin()
    {
        double bigwinMoney = OneSpinWinMoney;
        // The reel mask is hidden before the big-win check.
        RollerBase.RollerMask.SetActive(false);
        yield return CoroutineV2.Single(_controller.CheckOnBigWin(OneSpinWinMoney, this)).Start(null);
    }
    protected override IEnumerator ShowLineScatterWin(Json lineData, Json scatterData, bool delay = false)
    {
        if (delay)
        {
            yield return CoroutineV2.Single(RollerBase.NoAutoRewardWinDelay()).Start(this);
        }
        
        RollerBase.RollerMask.SetActive(true);
        // The full-win branch needs the key to be present and truthy.
        if (GameRunData.ContainsKey("fm") && GameRunData["fm"])
        {
			// FullWin is started without waiting, so it runs alongside the symbol animation.
			CoroutineV2.Single(_roller.FullWin()).Start(this);
            //bonusgame有Show過轉軸需要再顯示一次
			yield return CoroutineV2.Single((RollerBase as Roller_52).ShowAllSymbolAni()).Start(this);
            RollerBase.RemoveAllSymBolAni();
            RollerBase.RemoveAniInSymbol();
            RollerBase.RollerMask.SetActive(false);
            // The mask goes off for 0.3 seconds and back on, between the full-win display and the
            // line wins.
            yield return CoroutineV2.WaitTime(0.3f);
            RollerBase.RollerMask.SetActive(true);
        }
        if (lineData != null)
        {
            yield return CoroutineV2.Single(RollerBase.LineWin(lineData)).Start(this);
        }
        if (scatterData != null)
        {
			yield return CoroutineV2.Single(RollerBase.ScatterWin(scatterData)).Start(this);
        }
        _roller.LineWinFirstDynamic = false;
        // Restarts itself without the delay, so the line and scatter display repeats in a cycle.
        yield return CoroutineV2.Single(ShowLineScatterWin(lineData, scatterData)).Start(this);
    }

    protected override void CheckNoAutoToRewardWin()
    {
        // Only runs when auto mode is off.
        if (_controller.IsAutoMode != AutoMode.None)
        {
            return;
        }
        // This check is separate from the chain below, so when both "fm" and "line" are present
        // two displays start.
        if (GameRunData.ContainsKey("fm"))
        {
            CoroutineV2.Single(ShowLineScatterWin(GameRunData["line"], GameRunData["scatter"], true)).Start(this);
        }
        // Line wins take priority over way wins, and way wins over scatter alone.
        if (GameRunData["line"] != null)
        {
			CoroutineV2.Single(ShowLineScatterWin(GameRunData["line"], GameRunData["scatter"], true)).Start(this);
        }
        else if(GameRunData["way"] != null)
        {
			CoroutineV2.Single(ShowWayScatterWin(GameRunData["way"], GameRunData["scatter"], true)).Start(this);
        }
        else if (GameRunData["scatter"] != null)
        {
			CoroutineV2.Single(ShowLineScatterWin(GameRunData["line"], GameRunData["scatter"], true)).Start(this);
        }
    }

    protected override IEnumerator ShowAllRewardWin()
    {
        yield return base.ShowAllRewardWin();
        if (GameRunData["fm"])
        {
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(this._setting.ID, SlotDefaultSound.AllLineWin));
            //bonusgame有Show過轉軸需要再顯示一次

            yield return CoroutineV2.Single((RollerBase as Roller_52).ShowAllSymbolAni()).Start(null);
			RollerBase.RollerMask.SetActive(true);
            // Adds the "fm" amount to the round's win money before the flash.
            JoinWinMoney(GameRunData["fm"].DoubleValue);
			yield return CoroutineV2.Single(ShowFullWin()).Start(null);
        }
    }	   

	IEnumerator ShowFullWin()
	{
		int symbol = GameRunData["slot"][0].IntValue;
        // Shows the flush overlay for 1.5 seconds with its sound.
        SlotController.SlotSoundPool.Play(52604);
		_roller.Flush.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        _roller.Flush.SetActive(false);
    }

    protected override IEnumerator CheckBonus()
    {
        if (GameRunData["bonus"] != null)
        {
            yield return new WaitForSeconds(0.5f);
            RollerBase.RollerMask.SetActive(true);
            RollerBase.RemoveAllSymBolAni();
            // The symbol mask stays hidden while the bonus game runs and comes back afterwards.
            _roller.SymbolMaskObj.SetActive(false);
            // The bonus game receives the server's bonus data and the life count from
            // GetBonusLife.
            yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] { GameRunData["bonus"],GetBonusLife() }, SlotDefaultSound.BonusBg, null)).Start(null);
            _roller.SymbolMaskObj.SetActive(true);               
        }
    }

    int GetBonusLife()
    {
        if (GameRunData["slot"] == null)
        {
            return 0;
        }
        // Value 1 matches SymbolType.Wild.
        int anySymbolInWheel = 1;
        HashSet<int> symbols = new HashSet<int>();
        // Collects the grid positions that hold a wild, not their count.
        for (int i = 0; i < GameRunData["slot"].Count; i++) 
        {
            if (GameRunData["slot"][i].IntValue == anySymbolInWheel)
            {
                symbols.Add(i);
            }
        }
        if (symbols.Count == 0)
        {
            return 0;
        }
        // When every position is wild, the fixed entry 1004 is returned instead of summing line
        // counts.
        if (symbols.Count == GameRunData["slot"].Count)
        {
            return (int)CSSettingsV3.Slot052.Fixed[1004].BValue;
        }
        int[] tempsum = new int[2];
        bool[] tempcheck = new bool[2];
        int checkageNum = 0;
        int checkReel = 0;
        int addTime = 0;
        foreach (Common.Settings.TablesV3.Slot052Table.LineTable.Row item in CSSettingsV3.Slot052.Line)
        {
            checkReel = CSSettingsV3.Line.Line3x5[item.LineId].Grid.Count;
            tempsum[0] = tempsum[1] = 0;
            tempcheck[0] = tempcheck[1] = true;
            // Counts consecutive wild positions along the line from the left and from the right.
            // Each side stops at its first miss, and the loop ends once both have stopped.
            for (int j = 0; j < checkReel; j++)
            {
                if (tempcheck[0])
                {
                    if (symbols.Contains((int)CSSettingsV3.Line.Line3x5[item.LineId].Grid[j]))
                    {
                        tempsum[0]++;
                    }
                    else
                    {
                        tempcheck[0] = false;
                    }
                }
                if (tempcheck[1])
                {
                    if (symbols.Contains((int)CSSettingsV3.Line.Line3x5[item.LineId].Grid[checkReel - 1 - j]))
                    {
                        tempsum[1]++;
                    }
                    else
                    {
                        tempcheck[1] = false;
                    }
                }
                if (!tempcheck[0] && !tempcheck[1])
                {
                    break;
                }
            }
            // Only the longer run counts. For a 5-cell line whose first three cells and last cell
            // are wild, the runs are 3 and 1, so the run used is 3.
            checkageNum = Mathf.Max(tempsum[0], tempsum[1]);
            if (checkageNum >= 3)
            {
                // Runs of 3, 4 and 5 read fixed entries 1001, 1002 and 1003, and the amounts add
                // up across lines.
                addTime += (int)CSSettingsV3.Slot052.Fixed[998 + checkageNum].BValue;
            }
        }
        return addTime;
    }
}
