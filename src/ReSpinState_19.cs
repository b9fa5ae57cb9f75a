/*
 * Runs one respin round. GetGameRunData fetches the result and also stores it as free-spin data,
 * and CheckCanRun resets the round win, loads resources and spins. The reward steps pay scatter
 * wins, update the BonusB counter and count up a "cm" award through the unlocked levels.
 * ShowChangAniBeforGet reports through CheckGetMoneyReturnRunState whether the round pays, only
 * highlights SD cells, or continues. CheckRetriggerReSpin passes a new respin count to the
 * controller when "free" is present.
 */
using System.Collections;

using UnityEngine;
using System.Collections.Generic;
using Common.Audio;
using Common.Settings;
using EngineU5.NetManagerV2;
using Common.Net;
using Common.Net.Internal;
using DG.Tweening;
using Const;

public class ReSpinState_19 : BaseReSpinState
{
    public FreeSpinState_19 _freeState;
    protected FreeSpinRoller_19 _freeSpinRoller { get { return (FreeSpinRoller_19)_rollerType1; } }
    private Json CatchSlotData { get; set; }

    protected override void CheckUseFunc()
    {
        // Same step pattern as the base game, without the free-spin and resource steps, and ending
        // with a retrigger check.
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckRetriggerReSpin()
        };
    }

    protected override IEnumerator CheckCanRun()
    {
        //重製spin會贏分
        OneSpinWinMoney = 0;

        if (GameRunData == null)
        {
            ResourceList = null;
            yield return RunState.StopRun;
        }
        else
        {
            // An absent "get" becomes an empty array so the resource lookup always receives an
            // array.
            if (GameRunData["get"] == null) GameRunData["get"] = Json.Parse("[]");

            ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);

            yield return CoroutineV2.Single(_controller.OnSpin(this)).Start();



            // Runs after the spin so the ready-hand lookup matches the stopped reels.
            ReadyHandData = CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
            ReadyHandData = FindReadyHandReel(ReadyHandData);

        }
    }

    protected override IEnumerator ShowResult()
    {
        yield return CoroutineV2.WaitTime(0.5f).Start();
        RollerBase.RemoveAllSymBolAni();
    }

    public override IEnumerator GetGameRunData()
    {
        // No bet is sent with this request. On success the data is also registered under
        // GameType.FREESPIN. On failure GameRunData keeps its previous value.
        var request = new Slot19_FgSpinRequest();

        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
            CommonData.setGameRunData(GameType.FREESPIN, GameRunData);
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    protected override IEnumerator ShowChangAniBeforGet()
    {
        yield return CheckGetMoneyReturnRunState();
    }

    protected override IEnumerator CheckRetriggerReSpin()
    {

        // Index 1 of "free" is the number of respins, and the roller's respin info is reset before
        // the controller starts them.
        Json respinData = GameRunData["free"];
        if (respinData == null)
        {
            yield break;
        }

        //reSpin次數
        int respinTimes = (int)respinData[1];
        //重製Roller(FreespinMode)
        ((FreeSpinRoller_19)RollerBase).resetRespininfo();
        //呼叫retrigger Spin
        yield return CoroutineV2.Single(_controller.OnRetriggerReSpin(respinTimes)).Start();
    }

    protected override IEnumerator ShowAllRewardWin()
    {
        // AllRewardWin is started but not awaited, so the scatter payout runs alongside the BonusB
        // and "cm" handling below.
        IEnumeratorV2 co = CoroutineV2.Single(AllRewardWin());
        co.Start();


        if (_freeSpinRoller.nowMode == FreeSpinRoller_19.FreeSpinMode.BonusB)
        {
            // Counts SC symbols: with three SC among nine cells, 9 - 6 gives 3, which is added to
            // the total when it reaches the Level1 threshold. Below that threshold, SD cells among
            // the first nine are highlighted instead, so the slot data must hold at least nine
            // entries.
            List<int> data = CommonData.GameRunData(GameType.RESPIN)["slot"].ConvertTo<List<int>>();
            int allcount = data.Count;
            data.RemoveAll(x => x == (int)MainState_19.SymbolType.SC);
            int BonusBcount = allcount - data.Count;
            if (BonusBcount >= (int)FreeSpinRoller_19.LevelOptions.Level1)
            {
                _freeSpinRoller.BonusBTotalCountAdd(BonusBcount);
                //秀出UI改變
                yield return CoroutineV2.WaitTime(1f).Start();
                _freeSpinRoller.setBonusBNowText();
            }
            else
            {
                //亮破壞
                List<int> datas = CommonData.GameRunData(GameType.RESPIN)["slot"].ConvertTo<List<int>>();
                List<int> breakSymbol = new List<int>();
                for (int key = 0; key < 9; key++)
                {
                    if (datas[key] == (int)MainState_19.SymbolType.SD)
                    {
                        breakSymbol.Add(key);
                    }
                }
                RollerBase.ShowSymBolAni((Json)breakSymbol);
                yield return CoroutineV2.WaitTime(1f).Start();
            }


        }

        Json jsdata = GameRunData["cm"];
        long money = 0;
        if (jsdata != null)
        {
            money = (long)jsdata;
            //贏
            if (_freeSpinRoller.BonusBShowReard)
            {
                //動畫小猴子
                _freeSpinRoller.BarAni.gameObject.SetActive(true);
                _freeSpinRoller.BarAni.Play("EnergyBar");


                //buff 1 2 3
                if (_freeSpinRoller.BonusBNowLevel != 0)
                {
                    _freeSpinRoller.BonusBAwardAni.SetActive(true);
                    yield return CoroutineV2.WaitTime(1f).Start();
                    // index is the running total shown so far. Level g adds SlotFixedBvalue(19,
                    // 1220 + g) times the total bet, and each tween counts the text from the
                    // previous total up to the new one in 0.5 seconds. If levels 1 and 2 give
                    // values 10 and 20 with a bet of 5, the text runs 0 to 50 and then 50 to 150.
                    // Level g plays sound id FreeSpin_EnergyCollect19_1 + g.
                    double index = 0;
                    for (int g = 1; g <= _freeSpinRoller.BonusBNowLevel; g++)
                    {
                        _freeSpinRoller.BonusBAwardAni.transform.GetChild(g - 1).gameObject.SetActive(true);

                        SlotController.SlotSoundPool.Play((int)SoundFreeMask.FreeSpin_EnergyCollect19_1 + g);

                        yield return CoroutineV2.WaitTime(0.5f).Start();

                        _freeSpinRoller.BonusBPics[g - 1].SetActive(false);
                        //原本的金額
                        _freeSpinRoller.BonusBRewardText.text = money.ToString();
                        //移動的金額
                        Tween _tweenMoney = null;
                        double nowMoney = index + CSSettingsV3.SlotFixedBvalue(19, 1220 + g) * CommonData.GetTotalBet(_setting.ID);
                        double diff = nowMoney - index;
                        if (_tweenMoney != null) _tweenMoney.Kill();
                        _tweenMoney = DOTween.To(() => { return nowMoney - diff; },
                                                v =>
                                                {
                                                    _freeSpinRoller.BonusBRewardText.text = ((double)v).ExFormatNumberWithComma();
                                                },
                                                nowMoney,
                                                0.5f
                                            ).SetAutoKill(false);

                        yield return CoroutineV2.WaitTime(0.5f).Start();
                        //amount collect
                        index = nowMoney;
                    }
                }

                yield return CoroutineV2.WaitTime(2f).Start();
            }

            // The counted-up figures are display only; the amount added to the win is the "cm"
            // value itself.
            JoinWinMoney(money);
            //設定音訊
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));

        }
    }

    /// <summary>
    /// Sums the payout at index 1 of every scatter entry into one win, then plays the combined
    /// scatter animation. With no scatter data, any "free" positions are highlighted for one
    /// second.
    /// </summary>
    IEnumerator AllRewardWin()
    {

        Json jsdata = GameRunData["scatter"];
        long money = 0;
        if (jsdata != null)
        {
            foreach (KeyValuePair<string, Json> item in jsdata)
            {
                money += (long)item.Value[1];
            }

            JoinWinMoney(money);
            //設定音訊
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            //收一個中間得分動畫
            yield return CoroutineV2.Single(RollerBase.AllScatterWin(jsdata, money)).Start();
        }
        else
        {
            jsdata = GameRunData["free"];
            if (jsdata != null)
            {
                RollerBase.ShowSymBolAni(jsdata[0]);
                yield return CoroutineV2.WaitTime(1f).Start();
            }

        }
    }

    /// <summary>
    /// Returns None when the round pays. Returns SkipRun, after highlighting SD cells, when it pays
    /// nothing and has no "free" entry, and ReSpinRun otherwise. Because CheckGetMoney already
    /// counts valid free-spin data, ReSpinRun is only reached when "free" exists but
    /// CheckGetFreeSpinData rejects it.
    /// </summary>
    protected override RunState CheckGetMoneyReturnRunState()
    {
        if (CheckGetMoney() == false)
        {
            if (GameRunData["free"] == null)
            {
                //亮破壞
                List<int> datas = CommonData.GameRunData(GameType.RESPIN)["slot"].ConvertTo<List<int>>();
                List<int> breakSymbol = new List<int>();
                for (int key = 0; key < 9; key++)
                {
                    if (datas[key] == (int)MainState_19.SymbolType.SD)
                    {
                        breakSymbol.Add(key);
                    }
                }
                RollerBase.ShowSymBolAni((Json)breakSymbol);
                return RunState.SkipRun;
            }
            else
                return RunState.ReSpinRun;
        }
        else
            return RunState.None;
    }

    /// <summary>
    /// The round counts as paying when any of these entries is present or the free-spin data passes
    /// CheckGetFreeSpinData.
    /// </summary>
    protected override bool CheckGetMoney()
    {
        if (GameRunData["line"] != null) return true;
        if (GameRunData["way"] != null) return true;
        if (GameRunData["scatter"] != null) return true;
        if (CheckGetFreeSpinData() == true) return true;
        if (GameRunData["bonus"] != null) return true;
        if (GameRunData["jp"] != null) return true;
        if (GameRunData["cm"] != null) return true;
        return false;
    }

    /// <summary>
    /// This method is not an iterator, so SD ids in "slot" are replaced with 0 as soon as it is
    /// called, before the base enumerator is returned.
    /// </summary>
    protected override IEnumerator StopGetGameRunDataAni()
    {
        for (int info = 0; info < GameRunData["slot"].Count; info += 1)
        {
            if ((int)GameRunData["slot"][info] == (int)MainState_19.SymbolType.SD)
            {
                GameRunData["slot"][info] = 0;
            }

        }
        return base.StopGetGameRunDataAni();
    }
}
