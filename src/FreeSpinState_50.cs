/*
 * Runs each free spin for this game as an ordered list of coroutine steps and reconciles server
 * results with the fixed six-row reel grid. SetData loads limits from fixed settings,
 * GetGameRunData fetches the spin result, and HandleGameRunData shifts the slot list and win
 * positions when the free game shows fewer than six rows. Later steps read the GameRunData keys
 * way, scatter, free, b and respin to pay wins, start bonus games, retrigger free spins and choose
 * the next run state. The row count comes from the roller, so ImplementReadyShow must have set it
 * before results are handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Data;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;
public class FreeSpinState_50 : BaseFreeSpinState
{
    
    /// <summary>
    /// Three treasure thresholds, loaded from fixed setting keys 1021 to 1023.
    /// </summary>
    int[] treasureBolwEachStateCount = new int[3];
    /// <summary>
    /// Assumes RollerBase is a FreeSpinRoller_50; the cast throws an InvalidCastException for any
    /// other roller type.
    /// </summary>
    private int Rows => ((FreeSpinRoller_50) RollerBase).Rows;

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The spin limit comes from fixed setting 1011.
        SpinLimitRound = (int) CSSettingsV3.SlotFixedBvalue(_setting.ID, 1011);
      
        for (int i = 0; i < treasureBolwEachStateCount.Length; i++)
        {
            treasureBolwEachStateCount[i] = (int)CSSettingsV3.SlotFixedCvalue(_setting.ID, 1021+i);
        }
    }
    protected override void CheckUseFunc()
    {
        // Steps are listed in run order: wins are paid and big wins checked before the bonus
        // check, and the retrigger check comes last, after any bonus game.
        StepAction = new IEnumerator[]
        {
            //跑輪前狀態判斷
            CheckCanRun(), StopGetGameRunDataAni(), ShowChangAniBeforGet(), ShowResult(), 
            //跑輪後狀態判斷
            ShowAllRewardWin(),CheckBigWin()  ,ShowChangAniAfterGet(), CheckBonus(), CheckRetriggerFreeSpin(),
        };
    }
    #region Private Method
    public override IEnumerator GetGameInData()
    {
        Json data = new Json();
        data["reel"] = Json.Parse("[]");
        data["slot"] = Json.Parse("[]");
        // Builds a random idle board: each column takes its symbol strip from client wheel 1000
        // plus the column number, and a random stop index within that strip.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json reelData =
                (Json) CSSettingsV3.Slot050.WheelClient[1000 + i]["symbol_list"];
            data["reel"].AddItem(reelData);
            data["slot"].AddItem(RandomEx.GetInt(0, reelData.Count - 1));
        }

        GameInData = data;
        yield break;
    }
    public override IEnumerator GetGameRunData()
    {
        Slot50_FgSpinRequest request = new Slot50_FgSpinRequest();
        yield return NetManager<global::Common.Net.Internal.CasinoConnector,CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse response = request.Result;
        // On an invalid response a network error is shown and the coroutine ends, leaving
        // GameRunData unchanged.
        if (response.IsValid)
            GameRunData = response.Data;
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
            yield break;
        }
        yield break;
    }
    protected override void HandleGameRunData()
    {
        // Server data only covers the visible rows, while the reel grid always has six rows of
        // five. Padding with (6 - Rows) * 5 leading zeros and adding the same offset to every win
        // position maps server cells onto the last Rows rows of the grid. For Rows 4, ten zeros
        // are added and position 3 becomes 13. With six rows nothing changes.
        if (Rows != 6)
        {
            Json newData = new Json();

            int addCount = (6 - Rows) * 5;
            for (int i = 0; i < addCount; i++)
            {
                newData.AddItem(0);
            }

            foreach (var item in TagSlotData)
            {
                newData.AddItem(item.Value.IntValue);
            }

            TagSlotData = newData;
            DebugEx.Log("<color=yellow>修改後SLOT" + TagSlotData.ToString() + "</color>");

            // Each scatter entry's first element is its position list; only the positions are
            // shifted, and the other elements are left as they are.
            if (GameRunData["scatter"] != null)
            {
                var scatter = GameRunData["scatter"];
                for (int i = 0; i < scatter.Count; i++)
                {
                    Json data = new Json();
                    for (int j = 0; j < scatter[i][0].Count; j++)
                    {
                        data.AddItem(scatter[i][0][j].IntValue + (6 - Rows) * 5);
                    }
                    scatter[i][0] = data;
                }
                DebugEx.Log("<color=yellow>修改後scatter" + scatter.ToString() + "</color>");
            }

            // Way entries are shifted the same way, so AllWayWin highlights cells in the padded
            // grid.
            if (GameRunData["way"] != null)
            {
                var way = GameRunData["way"];
                for (int i = 0; i < way.Count; i++)
                {
                    Json data = new Json();
                    for (int j = 0; j < way[i][0].Count; j++)
                    {
                        data.AddItem(way[i][0][j].IntValue + (6 - Rows) * 5);
                    }
                    way[i][0] = data;
                }
                DebugEx.Log("<color=yellow>修改後Way" + way.ToString() + "</color>");
            }

            // Only the position list in free[0] is shifted; free[1] stays the value read by the
            // retrigger and run-state checks.
            if (GameRunData["free"] != null)
            {
                DebugEx.Log("free data : "+ (GameRunData["free"]).ToString());

                var freeData = GameRunData["free"][0];
                Json data = new Json();
              
                foreach (var item in freeData)
                {
                    data.AddItem(item.Value.IntValue + (6 - Rows) * 5);
                    DebugEx.Log(item.Value.IntValue + (6 - Rows) * 5);

                }
                GameRunData["free"][0] = data;
                freeData = data;
                DebugEx.Log("<color=yellow>修改後free" + freeData.ToString() + "</color>");

            }
            
            DebugEx.Log("<color=green>"+GameRunData.ToString()+"</color>");
        }
    }

    protected override IEnumerator ShowAllRewardWin()
    {
        var data = GameRunData["way"];
        double money = 0;
        
        if (data!=null)
        {
            // Waits frame by frame until the roller's treasures list is empty before showing way
            // wins.
            while (((FreeSpinRoller_50)_rollerType1).treasures.Count>0)
            {
                yield return null;
            }
            
            
            RollerBase.RollerMask.SetActive(true);
        
        
            // Sums the second element of each way entry as its payout. The total is joined before
            // the big-win check, so OneSpinWinMoney already includes it.
            foreach (var item in data)
            {
                money += item.Value[1];
            }
        
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));

            // Big-win spins play the great-award background animation, others the line-win one;
            // the free-spin background animation resumes after AllWayWin finishes.
            if (_controller.checkBigWinType(OneSpinWinMoney) > 0)
            {
                ((FreeSpinRoller_50)_rollerType1).BgEffect.GetComponent<Animator>().Play("03_GreatAward");
            }
            else
            {
                ((FreeSpinRoller_50)_rollerType1).BgEffect.GetComponent<Animator>().Play("01_lineWin");
            }
            yield return CoroutineV2.Single(RollerBase.AllWayWin(data, money)).Start();
            ((FreeSpinRoller_50)_rollerType1).BgEffect.GetComponent<Animator>().Play("02_FSbg");
        }
        
        data = GameRunData["scatter"];
        // Scatter pay is totalled separately from way pay and shown after the way wins, again only
        // once the treasures list is empty.
        money = 0;
        if (data != null)
        {
            while (((FreeSpinRoller_50)_rollerType1).treasures.Count>0)
            {
                yield return null;
            }
            
            RollerBase.RollerMask.SetActive(true);
            foreach (var item in data)
            {
                money += item.Value[1];
            }

            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllScatterWin(data, money)).Start();
        }
    }
    
    protected override IEnumerator CheckRetriggerFreeSpin()
    {
        // Without free-spin data nothing happens; otherwise free[1] is passed to
        // OnRetriggerFreeGame.
        if (!CheckGetFreeSpinData())
            yield break;
        Json freeData = GameRunData["free"];
        yield return CoroutineV2.Single(_controller.OnRetriggerFreeGame(freeData[1].IntValue)).Start();

    }
    protected override IEnumerator ShowChangAniBeforGet()
    {
        yield return base.ShowChangAniBeforGet();
    }
    /// <summary>
    /// True as soon as any payout or feature key is present in the result; only an empty result
    /// returns false.
    /// </summary>
    protected override bool CheckGetMoney()
    {
        if (GameRunData["line"] != null)
        {
            return true;
        }
        if (GameRunData["way"] != null)
        {
            return true;
        }
        if (GameRunData["scatter"] != null)
        {
            return true;
        }
        if (CheckGetFreeSpinData())
        {
            return true;
        }
        if (GameRunData["b"] != null)
        {
            Debug.Log("CheckGetMoney");
            return true;
        }
        if (GameRunData["jp"] != null)
        {
            return true;
        }

        return false;
    }
    protected override IEnumerator ShowChangAniAfterGet()
    {
        // Yields the chosen run state as a single value instead of waiting on another coroutine.
        yield return CheckGetFreeOrBonusRunState();
    }
    /// <summary>
    /// Free data with free[1] above zero, or any bonus key, gives None; otherwise a missing respin
    /// key gives SkipRun and a present one gives ReSpinRun.
    /// </summary>
    protected BaseMainState.RunState CheckGetFreeOrBonusRunState()
    {
        if (CheckGetFreeOrBonus())
        {
            return BaseMainState.RunState.None;
        }
        if (GameRunData["respin"] == null)
        {
            return BaseMainState.RunState.SkipRun;
        }

        return BaseMainState.RunState.ReSpinRun;
    }
    protected bool CheckGetFreeOrBonus()
    {
        if (GameRunData["free"] != null)
        {
            if ((int) GameRunData["free"][1] > 0) return true;
        }

        if (GameRunData["b"] != null)
        {
            Debug.Log("CheckGetFreeOrBonus");
            return true;
        }

        return false;
    }
    protected override IEnumerator CheckBonus()
    {
        if (!CheckGetBonusData())
        {
            yield break;
        }
        Json bonusData = GameRunData["b"];
        // The mask covers the reels, then the bowl change animation and sound play, followed by a
        // fixed 1.96 second wait before the bonus game.
        RollerBase.RollerMask.SetActive(true);
        
        
        //播放圍木結算
        ((FreeSpinRoller_50)_rollerType1).TreasureBowl.GetComponentInChildren<Animator>().Play("Slot50_Bowl_Change");
        SlotController.SlotSoundPool.Play(50132);
        
        
        yield return new WaitForSeconds(1.96f);
        var playBgSoundId = SlotDefaultSound.BonusBg;
        // The bonus game receives the bonus data together with the row count. After it returns,
        // the bowl state is refreshed and the bowl shown again before symbol animations are
        // cleared.
        yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] { bonusData,Rows},
            playBgSoundId,this)).Start();

        ((FreeSpinRoller_50)_rollerType1).UpdateTreasureBowlState();
        
        ((FreeSpinRoller_50)_rollerType1).TreasureBowl.SetActive(true);
        RollerBase.RemoveAllSymBolAni();
    }
    protected override bool CheckGetBonusData()
    {
        Json bonusData = GameRunData["b"];
        Debug.Log("CheckGetBonusData");
        // Null or empty bonus data means there is no bonus.
        if (bonusData == null)
        {
            return false;
        }
        if (bonusData.Count <= 0)
        {
            return false;
        }
        return true;
    }
    #endregion
}
