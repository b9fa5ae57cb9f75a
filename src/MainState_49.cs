/*
 * Runs the slot 49 base game as a fixed step sequence over BaseMainState and defines the symbol
 * ids that both states use. Each spin sends the total bet to the server and applies held symbols
 * from "ho" to "slot". It totals the held payout and takes the re-spin path when "hi" is present,
 * or when every pre-hold cell is 2 (SS) or 0, which is tracked in bSpJp. CheckFreeSpin plays the
 * transition into free spins and afterwards copies the free game's reel values onto the main
 * reels. bSpJp is cleared at the start of every spin and read by the result, money and auto-win
 * checks.
 */
using Common.Audio;
using Common.Data;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;
using System.Collections;
using UnityEngine;

/// <summary>
/// MainState_49
/// </summary>
public class MainState_49 : BaseMainState
{
    /// <summary>
    /// These ids match the values in "slot" and the keys of "ho". StopGetGameRunDataAni prices 14
    /// to 25 by fixed value and 26 to 28 by jackpot.
    /// </summary>
    public enum SymbolType
    {
        Bonus = 1,
        SS = 2,
        Wild = 3,
        SA = 4,
        SB = 5,
        SC = 6,
        SD = 7,
        SE = 8,
        K = 9,
        Q = 10,
        j = 11,
        Num_10 = 12,
        Num_9 = 13,
        SS_1 = 14,
        SS_2 = 15,
        SS_3 = 16,
        SS_4 = 17,
        SS_5 = 18,
        SS_10 = 19,
        SS_15 = 20,
        SS_20 = 21,
        SS_50 = 22,
        SS_100 = 23,
        SS_200 = 24,
        SS_250 = 25,
        SS_big = 26,
        SS_super = 27,
        SS_mega = 28,
    }

    /// <summary>
    /// This is set in StopGetGameRunDataAni when held data exists and each slot value is 2 or 0.
    /// When true, the round takes the same payout and re-spin path as a round with "hi".
    /// </summary>
    private bool bSpJp;

    /// <summary>
    /// The cast expects _rollerType1 to be a Roller_49 and throws otherwise.
    /// </summary>
    protected Roller_49 _SpinRoller
    {
        get { return (Roller_49)_rollerType1; }
    }

    /// <summary>
    /// 設定全部遊戲使用功能
    /// </summary>
    protected override void CheckUseFunc()
    {
        // Unlike the free-spin list, there is no CheckJp step here. CheckFreeSpin runs before
        // CheckReSpin, and CheckGetResoure runs last.
        StepAction = new[] {
                CheckCanRun(),
                StopGetGameRunDataAni(),
                ShowChangAniBeforGet(),
                ShowResult(),
                ShowAllRewardWin(),
                CheckBigWin(),
                ShowChangAniAfterGet(),
                CheckFreeSpin(),
                CheckReSpin(),
                CheckGetResoure()
            };
    }

    /// <summary>
    /// 檢查是否能Spin
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator CheckCanRun()
    {
        // The flag is cleared first so a value from the previous spin never carries into this one.
        bSpJp = false;
        // Without round data, both resource lists are cleared and StopRun is yielded.
        if (GameRunData == null)
        {
            ResourceList = null;
            ExResourceList = null;
            yield return RunState.StopRun;
        }
        else
        {
            // A missing "ext_get" is replaced by an empty array, so the resource lookup always
            // receives a list.
            if (GameRunData["ext_get"]==null)
            {
                GameRunData["ext_get"]=Json.Parse("[]");
            }

            ExResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);
            // Items in "pay" are added to the resource manager, while "ext_get" and "get" are only
            // collected into lists.
            Engine.Resource.ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);
            ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);

            // The controller's spin starts before ready-hand reels are found from the result.
            yield return CoroutineV2.Single(_controller.OnSpin(this)).Start();

            ReadyHandData = this.CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
            ReadyHandData = FindReadyHandReel(ReadyHandData);
        }
    }

    /// <summary>
    /// 取得需要入伺服器的資料
    /// </summary>
    /// <returns></returns>
    public override IEnumerator GetGameInData()
    {
        var gameIn = new Json();
        gameIn["reel"] = Json.Parse("[]");
        gameIn["slot"] = Json.Parse("[]");
        // Wheel entries 1 to RollerColumnNum are used, one per reel, each with a random start
        // index.
        for (int i = 1;  i <= _rollerType1.RollerColumnNum; i++)
        {
            var symbol = (Json)CSSettingsV3.Slot049.WheelClient[i]["symbol_list"];
            gameIn["reel"].AddItem(symbol);
            gameIn["slot"].AddItem(RandomEx.GetInt(0, symbol.Count - 1));
        }
        GameInData = gameIn;
        yield break;
    }

    /// <summary>
    /// 取得RUN用資料
    /// </summary>
    /// <returns></returns>
    public override IEnumerator GetGameRunData()
    {
        var request = new Slot49_SpinRequest(this.CommonData.GetTotalBet(_setting.ID));
        request = new Slot49_SpinRequest(this.CommonData.GetTotalBet(_setting.ID));
        yield return NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            // On failure only the error is reported; GameRunData is not assigned on this path.
            CSMessage.NetError(request.Method, result.Status);
        }
        yield break;
    }

    /// <summary>
    /// 停止轉軸
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator StopGetGameRunDataAni()
    {
        var data = GameRunData["scatter"];
        if (data != null)
        {
            _SpinRoller.resetHoldSpinMoney();
        }
        // bSpJp starts true and turns false at the first slot value other than 2 or 0. This check
        // runs before held symbols overwrite "slot", so it sees the spin's own values.
        if (GameRunData["ho"])
        {
            var rd = GameRunData["ho"][0];
            double holdMoney = 0.0f;
            int count = 0;
            bSpJp = true;
            for (int i = 0; i < GameRunData["slot"].Count; i++)
            {
                if ((int)GameRunData["slot"][i] != 2 && (int)GameRunData["slot"][i] != 0)
                {
                    bSpJp = false;
                    break;
                }
            }

            foreach (var rm in rd)
            {
                foreach (var h in rm.Value)
                {
                    int SlotDataIndex = int.Parse(h.Value);
                    GameRunData["slot"][SlotDataIndex] = int.Parse(rm.Key);
                    // A held symbol is priced when "hi" exists or bSpJp is true. Ids 26 to 28 give
                    // jackpot types 1 to 3 (for example 26 - 26 + 1 = 1). Other ids read fixed
                    // value 1200 + id - 14 times the total bet.
                    if (GameRunData["hi"] || bSpJp)
                    {
                        int multipleIndex = int.Parse(rm.Key);
                        // JACKPOT
                        if (multipleIndex >= 26)
                        {
                            holdMoney += Engine.GameDatas.GameDatasManager.Get<SlotData>().GetJP((SlotJackpotType)(multipleIndex - 26 + 1), 49, SlotController.CommonData.GetBetLevel(49));
                        }
                        else
                        {
                            holdMoney += CSSettingsV3.SlotFixedBvalue(49, (1200 + multipleIndex - 14)) *  this.CommonData.GetTotalBet(49);
                        }
                        count++;
                    }
                }
            }

            // The totals are saved under the same condition used for pricing, which is the
            // condition CheckReSpin later tests.
            if (GameRunData["hi"] || bSpJp)
            {
                GameRunData["hiGetMoney"] = holdMoney;
                GameRunData["hiGetNum"] = count;
            }
        }
        // Ready-hand data is recomputed from "slot" after the held symbols are applied.
        ReadyHandData = this.CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
        ReadyHandData = FindReadyHandReel(ReadyHandData);
        yield return base.StopGetGameRunDataAni();
    }

    protected override IEnumerator ShowResult()
    {
        // A free-spin win takes priority: its sound plays for 2 s and then stops. Only otherwise
        // does a held-symbol round play sound 49401 and wait 1 s.
        if (GameRunData["free"] != null)
        {
            // 播放出現free game的聲音
            int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnFreeSpin);
            SlotController.SlotSoundPool.Play(soundId);
            yield return CoroutineV2.WaitTime(2.0f).Start();
            SlotController.SlotSoundPool.Stop(soundId);
        }
        else if (GameRunData["hi"] != null || bSpJp)
        {
            SlotController.SlotSoundPool.Play(49401);
            yield return new WaitForSeconds(1.0f);
        }

        // Every path then waits for the roller's no-reward pause before symbol animations are
        // removed.
        yield return CoroutineV2.Single(RollerBase.NoRewardResultWait()).Start();
        RollerBase.RemoveAllSymBolAni();	// 移除所有符號動畫
	}

    /// <summary>
    /// 檢查是否有免費遊戲
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator CheckFreeSpin()
    {
        var freeData = GameRunData["free"];

        if (freeData == null)
        {
            yield break;
        }

        // 放慢
        yield return new WaitForSeconds(1.0f);
        // The mask is shown and music stops before freeData[1] is passed to the controller's
        // free-spin entry.
        RollerBase.RollerMask.SetActive(true);
        yield return CoroutineV2.Single(BeforFreeSpinAni()).Start();
		CSAudio.StopMusic ();
		yield return CoroutineV2.Single(_controller.OnFreeSpin((int)freeData[1])).Start();
        // 切房至暫存本機輪帶轉回FREEGAME輪帶
        Json slotData = this.CommonData.GameRunData(GameType.FREESPIN)["slot"];
        // Each cell of the main round's "slot" takes the free game's value and both sprite layers
        // are redrawn. This is skipped when the main round has "hi", so its held layout stays.
        for (int i = 0; i < slotData.Count; i++)
        {
            if(!this.CommonData.GameRunData(GameType.MAIN)["hi"])
            {
                this.CommonData.GameRunData(GameType.MAIN)["slot"][i] = slotData[i];
                _SpinRoller.ReSetSymbolSprit(i, (int)slotData[i]);
                _SpinRoller.ReSetSymbolSpritByOtherLayer(i, (int)slotData[i]);
            }
        }
        RollerBase.RemoveAllSymBolAni();	// 移除所有符號動畫
	}

    /// <summary>
    /// 檢查是否有得分需要報分
    /// </summary>
    /// <returns></returns>
    protected override RunState CheckGetMoneyReturnRunState()
    {
        if (!CheckGetMoney())
        {
            if (GameRunData["hi"] == null && !bSpJp)
            {
                return RunState.SkipRun;
            }
            else
            {
                return RunState.ReSpinRun;
            }
        }
        return RunState.None;
    }

    /// <summary>
    /// 檢查是否有得分需要報分
    /// </summary>
    /// <returns></returns>
    protected override bool CheckGetMoney()
    {
        // bSpJp reports a win just as "hi" does.
        if (GameRunData["hi"] != null || bSpJp)
        {
            return true;
        }

        return base.CheckGetMoney();
    }

    /// <summary>
    /// 檢查re spin功能並報分
    /// </summary>
    protected override IEnumerator CheckReSpin()
    {
        var respinData = GameRunData["hi"];
        // This runs for a "hi" round or when bSpJp is true; "hiGetNum" was written by
        // StopGetGameRunDataAni under that same condition.
        if (respinData == null && !bSpJp)
        {
            yield break;
        }
        _SpinRoller.resetCollectNum();
        _SpinRoller.setCollectText((int)GameRunData["hiGetNum"]);

        yield return CoroutineV2.Single(_SpinRoller.RunReSpin()).Start();
    }

    /// <summary>
    /// 沒有不用自動報分的反紅事件
    /// </summary>
    protected override void CheckNoAutoToRewardWin()
    {
        // This runs only in manual mode (auto mode Stop). Rounds with free spins, "hi" or bSpJp
        // are left to their own steps.
        if (this._controller.IsAutoMode != AutoMode.Stop)
        {
            return;
        }

        if(GameRunData["free"] != null || GameRunData["hi"] != null || bSpJp)
        {
            return;
        }

        // Line wins take precedence over way wins. Scatter-only results go through the line
        // display with GameRunData["line"], which is null in that branch.
        if (GameRunData["line"] != null)
        {
            CoroutineV2.Single(ShowLineScatterWin(GameRunData["line"], GameRunData["scatter"], true)).Start(this);
        }
        else if (GameRunData["way"] != null)
        {
            CoroutineV2.Single(ShowWayScatterWin(GameRunData["way"], GameRunData["scatter"], true)).Start(this);
        }
        else if (GameRunData["scatter"] != null)
        {
            CoroutineV2.Single(ShowLineScatterWin(GameRunData["line"], GameRunData["scatter"], true)).Start(this);
        }
    }

    /// <summary>
    /// 轉軸後啟動的特效 不報錢
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator ShowChangAniAfterGet()
    {
        yield return CheckGetFreeOrBonusRunState49();
    }

    /// <summary>
    /// 檢查免費遊戲流程是否開始 以及Bonus
    /// </summary>
    /// <returns></returns>
    protected RunState CheckGetFreeOrBonusRunState49()
    {
        // Free or bonus wins give None. Otherwise, rounds with "hi" or bSpJp return ReSpinRun and
        // all others return SkipRun.
        if (!CheckGetFreeOrBonus())
        {
            if (GameRunData["hi"] == null && !bSpJp)
            {
                return RunState.SkipRun;
            }
            else
            {
                return RunState.ReSpinRun;
            }
        }
        return RunState.None;
    }
}
