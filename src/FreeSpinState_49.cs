/*
 * Runs one free-spin round of slot 49 as a fixed sequence of steps on top of BaseFreeSpinState.
 * GetGameRunData fetches the round from the server and writes held symbols from "ho" into "slot".
 * StopGetGameRunDataAni repeats that write and, when "hi" is present, totals the held payout into
 * "hiGetMoney" and "hiGetNum". CheckReSpin starts the roller's re-spin with that count, and the
 * run-state checks return ReSpinRun rather than SkipRun whenever "hi" exists. The remaining-rounds
 * text is refreshed before each spin and after a retrigger, and the end text appears once
 * SpinRound reaches 0.
 */
using Common.Audio;
using Common.Data;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;
using System.Collections;
using UnityEngine;

/// <summary>
/// FreeSpinState_49
/// </summary>
public class FreeSpinState_49 : BaseFreeSpinState
{
    /// <summary>
    /// The cast expects _rollerType1 to hold a FreeSpinRoller_49; any other roller type makes it
    /// throw InvalidCastException.
    /// </summary>
    protected FreeSpinRoller_49 _freeSpinRoller
    {
        get { return (FreeSpinRoller_49)_rollerType1; }
    }

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The limit is set after the base setup so the base value is overridden, not the reverse.
        SpinLimitRound = 9999;
    }

    /// <summary>
    /// 設定FreeGame使用功能
    /// </summary>
    protected override void CheckUseFunc()
    {
        // Order matters here: CheckReSpin reads "hiGetNum", which StopGetGameRunDataAni writes
        // earlier in this same list.
        StepAction = new[] {
				CheckCanRun(),
				StopGetGameRunDataAni(),
				ShowChangAniBeforGet(),
				ShowResult(),
				CheckJp(),
				ShowAllRewardWin(),
				CheckBigWin(),
				ShowChangAniAfterGet(),
                CheckRetriggerFreeSpin(),
                CheckReSpin()
			};
    }

    /// <summary>
    /// 檢查是否能Spin
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator CheckCanRun()
    {
        _freeSpinRoller.setHoldSpinMoneyObj(true);
        _freeSpinRoller.setHoldSpinMoneyObjBoolWin(false);
        // When SpinMaxRound - SpinRound is 1, the counter animates first. With SpinMaxRound 3 and
        // SpinRound 2, i runs 1, 2, 3, so string 22302 is formatted with (0, 1), (0, 2) and (0,
        // 3), 0.25 s apart, followed by a 0.5 s pause.
        if (SpinMaxRound - SpinRound == 1)
        {
            for (int i = SpinMaxRound - SpinRound; i <= SpinMaxRound; i++)
            {
                _freeSpinRoller.setHoldSpinCountText(string.Format(CSSettingsV3.String.Get(22302), 0, i));
                yield return new WaitForSeconds(0.25f);
            }
            yield return new WaitForSeconds(0.5f);
        }
        // The counter then settles on SpinMaxRound - SpinRound and SpinMaxRound, which is (1, 3)
        // in that example.
        _freeSpinRoller.setHoldSpinCountText(string.Format(CSSettingsV3.String.Get(22302), SpinMaxRound - SpinRound, SpinMaxRound));


        yield return base.CheckCanRun();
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
        // Free-game reels use wheel entries 1001 upward (1001 to 1005 for five reels), while
        // MainState_49 uses 1 to 5. Each reel gets its symbol list and a random start index.
        for (int i = 0; i < _rollerType1.RollerColumnNum; i++)
        {
            var symbol = (Json)CSSettingsV3.Slot049.WheelClient[1001 + i]["symbol_list"];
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
        var request = new Slot49_FgSpinRequest();
        yield return NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
            int count = 0;
            // "ho" is read as an object whose keys are symbol ids and whose values list slot
            // indices, and only its first element is used. For example, {"19":["4","7"]} sets
            // slot[4] and slot[7] to 19 (SS_10).
            if (GameRunData["ho"])
            {
                var holdData = GameRunData["ho"][0];

                foreach (var reelMember in holdData)
                {
                    foreach (var hold in reelMember.Value)
                    {
                        int holdListIndex = int.Parse(hold.Value);
                        GameRunData["slot"][holdListIndex] = int.Parse(reelMember.Key);
                        count++;
                    }
                }
            }
        }
        else
        {
            // On failure only the error is reported; GameRunData is not assigned on this path.
            CSMessage.NetError(request.Method, result.Status);
        }
        yield break;
    }

    /// <summary>
    /// 轉軸後啟動的特效 不報錢
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator ShowChangAniAfterGet()
    {
        // The step hands back the RunState chosen by CheckGetFreeOrBonusRunState49 instead of
        // running a nested coroutine.
        yield return CheckGetFreeOrBonusRunState49();
    }

    /// <summary>
    /// 檢查免費遊戲流程是否開始 以及Bonus
    /// </summary>
    /// <returns></returns>
    protected RunState CheckGetFreeOrBonusRunState49()
    {
        // This branch runs only when neither free spins nor a bonus were won. Without "hi" the
        // round is skipped, and on the last round (SpinRound 0) the end text 22303 is shown and
        // music stops. With "hi" present the result is ReSpinRun.
        if (!CheckGetFreeOrBonus())
        {
            if (GameRunData["hi"] == null)
            {
                if (SpinRound == 0)
                {
                    _freeSpinRoller.setHoldSpinCountText(CSSettingsV3.String.Get(22303));
                    CSAudio.StopMusic();
                }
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
        // A present "hi" counts as a win even when the base check finds none.
        if (GameRunData["hi"] != null)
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
        if (respinData == null)
        {
            yield break;
        }
        // The collect counter is cleared first, then it shows the held count computed in
        // StopGetGameRunDataAni.
        _freeSpinRoller.resetCollectNum();
        _freeSpinRoller.setCollectText((int)GameRunData["hiGetNum"]);

        yield return CoroutineV2.Single(_freeSpinRoller.RunReSpin()).Start(this);



        // After the re-spin, the last round shows the end text and stops music; any other round
        // restarts the free-spin background music.
        if (SpinRound == 0)
        {
            _freeSpinRoller.setHoldSpinCountText(CSSettingsV3.String.Get(22303));
            CSAudio.StopMusic();
        }
        else
        {
            CSAudio.PlaySlotUse(_setting, SlotDefaultSound.FreeSpinBg);
        }
    }

    /// <summary>
    /// 檢查是否有得分需要報分
    /// </summary>
    /// <returns></returns>
    protected override RunState CheckGetMoneyReturnRunState()
    {
        if (!CheckGetMoney())
        {
            if (GameRunData["hi"] == null)
            {
                // 如果免費遊戲結束(SpinRound=0)直接把提示出來 要直接等待幾秒
                if (SpinRound == 0)
                {
                    _freeSpinRoller.setHoldSpinCountText(CSSettingsV3.String.Get(22303));
                    CSAudio.StopMusic();
                }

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
    /// 檢查是否開始免費遊戲-有
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator CheckRetriggerFreeSpin()
    {
        // Retrigger handling runs only when CheckGetFreeSpinData finds free-spin data in this
        // round.
        if (!CheckGetFreeSpinData())
        {
            yield break;
        }

        // 移除所有符號動畫
        RollerBase.RemoveAllSymBolAni();

        // 進入免費遊戲_換場景
        var freeData = GameRunData["free"];
        // freeData[1] goes to the controller, and the counter then counts up from SpinMaxRound
        // minus that same value. With SpinMaxRound 15, freeData[1] 5 and SpinRound 12, the text is
        // formatted with (3, 10) through (3, 15) in six steps, 0.25 s apart.
        yield return CoroutineV2.Single(_controller.OnRetriggerFreeGame((int)freeData[1])).Start();
        for (int i = SpinMaxRound - (int)freeData[1]; i <= SpinMaxRound; i++)
        {
            _freeSpinRoller.setHoldSpinCountText(string.Format(CSSettingsV3.String.Get(22302), SpinMaxRound - SpinRound, i));
            yield return new WaitForSeconds(0.25f);
        }
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// 停止轉軸
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator StopGetGameRunDataAni()
    {
        // A scatter result clears the accumulated hold-spin money before the new total is
        // computed.
        var data = GameRunData["scatter"];
        if (data != null)
        {
            _freeSpinRoller.resetHoldSpinMoney();
        }
        // Held symbols are written into "slot" again, and each is priced only when "hi" is
        // present. Ids 26 to 28 (SS_big, SS_super, SS_mega) map to jackpot types 1 to 3 at the
        // current bet level. Lower ids use fixed value 1200 + id - 14 times the total bet, so SS_1
        // (14) reads 1200 and SS_250 (25) reads 1211.
        if (GameRunData["ho"])
        {
            var rd = GameRunData["ho"][0];
            double holdMoney = 0.0f;
            int count = 0;
            foreach (var rm in rd)
            {
                foreach (var h in rm.Value)
                {
                    int SlotDataIndex = int.Parse(h.Value);
                    GameRunData["slot"][SlotDataIndex] = int.Parse(rm.Key);
                    if (GameRunData["hi"])
                    {
                        int multipleIndex = int.Parse(rm.Key);
                        // JACKPOT
                        if (multipleIndex >= 26)
                        {
                            holdMoney += Engine.GameDatas.GameDatasManager.Get<SlotData>().GetJP((SlotJackpotType)(multipleIndex - 26 + 1), 49, SlotController.CommonData.GetBetLevel(49));
                        }
                        else
                        {
                            holdMoney += CSSettingsV3.SlotFixedBvalue(49, (1200 + multipleIndex - 14)) * this.CommonData.GetTotalBet(49);
                        }

                        count++;
                    }
                }
            }

            if (GameRunData["hi"])
            {
                // The totals are stored on the round data for CheckReSpin; the count includes
                // jackpot symbols.
                GameRunData["hiGetMoney"] = holdMoney;
                GameRunData["hiGetNum"] = count;
            }
        }
        // Ready-hand data is rebuilt from the updated "slot", so held symbols are taken into
        // account.
        ReadyHandData = this.CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
        ReadyHandData = FindReadyHandReel(ReadyHandData);
        yield return base.StopGetGameRunDataAni();
    }
}
