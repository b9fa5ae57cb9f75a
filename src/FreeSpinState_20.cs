/*
 * Runs the free-spin round of slot 20, which tracks four enemy counters. SetData reads limits and
 * money tables from settings. GetGameInData resets the counters for each new round. In each spin,
 * the StepAction coroutines run in order. ShowChangAniAfterGet turns the hits in the server's
 * "bomb" data into kills (KillEnemys), then either ends the round or grows every counter
 * (AddEnemyNum). Every counter change goes through UpdateEnemyText, which tweens the on-screen
 * numbers and recomputes each enemy's current reward in enemysCurMoney.
 */
using DG.Tweening;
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
using EngineU5;
using EngineU5.UI;
using Common.Settings;

public class FreeSpinState_20 : BaseFreeSpinState
{

    public int maxBombNum;//炸弹總數
    /// <summary>
    /// Starting count for each of the four enemy types, read from setting keys 1015 to 1018 and
    /// copied into enemysNum at the start of each round.
    /// </summary>
    public int[] enemyStartNum = new int[4];
    /// <summary>
    /// Live enemy counts for the current round, indexed 0 to 3 like the other four-element arrays
    /// here; index 3 is the one KillEnemys clears with BreakBomb.
    /// </summary>
    private int[] enemysNum = new int[4];
    /// <summary>
    /// Cap for each counter, filled in reverse from Limit9, Limit8, Limit7, Limit6 so index 0 pairs
    /// with Limit9 and with the Money9 row of enemysMoneyTable.
    /// </summary>
    public int[] enemysMaxNum = new int[4];
    /// <summary>
    /// Divisor applied to the total bet when scaling table values into enemy rewards; read from
    /// setting key 1001.
    /// </summary>
    private int X;
    /// <summary>
    /// Four rows (Money9 to Money6), each indexed by an enemy count to give that count's base
    /// reward.
    /// </summary>
    private Json enemysMoneyTable = Json.Parse("[]");
    /// <summary>
    /// Reward each enemy type currently carries, recomputed by UpdateEnemysCurMoney on every
    /// counter change and paid out by KillEnemys.
    /// </summary>
    public double[] enemysCurMoney = new double[4];

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        UnityEngine.Debug.LogWarning("TEST AGAIN");
        base.SetData(controller, setting, gameBase);

        // Setting keys 1003, 1002 and 1001 fill the spin limit, the bomb total and the bet divisor
        // X respectively.
        SpinLimitRound = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1003);
        maxBombNum = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1002);
        X = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1001);

        for (int i = 0; i < 4; i++)
        {
            enemyStartNum[i] = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1015 + i);
        }

        enemysMaxNum[0] = CSSettingsV3.Slot020.FreeMoney[1].Limit9;
        enemysMaxNum[1] = CSSettingsV3.Slot020.FreeMoney[1].Limit8;
        enemysMaxNum[2] = CSSettingsV3.Slot020.FreeMoney[1].Limit7;
        enemysMaxNum[3] = CSSettingsV3.Slot020.FreeMoney[1].Limit6;

        enemysMoneyTable.AddItem(CSSettingsV3.Slot020.FreeMoney[1].Money9);
        enemysMoneyTable.AddItem(CSSettingsV3.Slot020.FreeMoney[1].Money8);
        enemysMoneyTable.AddItem(CSSettingsV3.Slot020.FreeMoney[1].Money7);
        enemysMoneyTable.AddItem(CSSettingsV3.Slot020.FreeMoney[1].Money6);

        // Called after the tables are filled, because UpdateEnemyText indexes enemysMoneyTable and
        // divides by X.
        UpdateEnemyText();
    }

    protected override void CheckUseFunc()
    {
        // The iterators are only created here; the base class walks them in this order for each
        // spin, so CheckJp runs before line/way payouts and the enemy kill/grow logic runs after
        // the big-win check.
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            CheckJp(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckRetriggerFreeSpin(),
        };
    }
    public override IEnumerator GetGameInData()
    {


        Json data = new Json();

        data["reel"] = Json.Parse("[]");
        data["slot"] = Json.Parse("[]");

        // Builds the idle reel display from the free-game strips at WheelClient keys 1001 onward,
        // one per column, each with a random stop index drawn from 0 to Count-1.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json reelData = (Json)CSSettingsV3.Slot020.WheelClient[1000 + i]["symbol_list"];
            data["reel"].AddItem(reelData);
            data["slot"].AddItem(RandomEx.GetInt(0, reelData.Count - 1));
        }
        GameInData = data;

        // Resets the counters on every entry so a new round never inherits counts from the
        // previous one.
        for (int i = 0; i < enemysNum.Length; i++)
        {
            enemysNum[i] = enemyStartNum[i];
        }

        CoroutineV2.Single(((FreeSpinRoller_20)_rollerType1).SetFrogStandPos(0, true)).Start(null);
        _controller.GetSlotEffect(6).GetChild(0).gameObject.SetActive(false);

        UpdateEnemyText();
        yield break;
    }

    public override IEnumerator GetGameRunData()//向server拿yield return Coroutine內容
    {
        Slot20_FgSpinRequest request = new Slot20_FgSpinRequest();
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

    protected override IEnumerator ShowChangAniAfterGet()
    {
        int jpNum = 0;
        Json bombData = GameRunData["bomb"];
        // Spins without bomb hits skip both killing and growth, so counters stay as they are.
        if (bombData == null)
            yield break;

        yield return CoroutineV2.WaitTime(0.3f);

        // Counts the bomb entries; each one becomes one kill in KillEnemys.
        foreach (var pair in bombData)
        {
            jpNum++;
        }

        yield return CoroutineV2.Single(((FreeSpinRoller_20)_rollerType1).ShowGetJPEffect(bombData)).Start(null);
        DebugEx.Log("Kill " + jpNum + " Enermys.");
        yield return CoroutineV2.Single(KillEnemys(jpNum)).Start(this);
        // After the kills, the round ends when the fourth counter is 0 or exactly 15; only the 15
        // case plays the closing effect and hides the bird, bomb and bottom UI after 1.25 s,
        // waiting 1.6 s so that timer fires first.
        if (enemysNum[3] == 15 || enemysNum[3] == 0)
        {
            if (enemysNum[3] == 15)
            {
                _controller.GetSlotEffect(6).GetChild(0).gameObject.SetActive(true);
                TimerEx.Countdown(1.25f)
                    .OnCompleted(x =>
                    {
                        ((FreeSpinRoller_20)_rollerType1).CloseAllBirdAndBomb();
                        ((FreeSpinRoller_20)_rollerType1).otherEffect.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                        ((FreeSpinRoller_20)_rollerType1).otherEffect.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
                        ((FreeSpinRoller_20)_rollerType1).freeSpinRollerMask.SetActive(true);
                        _controller.FreeSpinBottomUIContent.transform.GetChild(0).gameObject.SetActive(false);
                    })
                    .Start();
                yield return CoroutineV2.WaitTime(1.6f);
            }
            // Setting SpinRound to 0 here, and returning before AddEnemyNum, stops the counters
            // from growing on the final spin.
            SpinRound = 0;
            yield break;
        }
        yield return CoroutineV2.Single(AddEnemyNum()).Start(this);
        RollerBase.RollerMask.SetActive(false);
        ((FreeSpinRoller_20)_rollerType1).RemoveAllSymBolAni();
        ((FreeSpinRoller_20)_rollerType1).whiteBG.SetActive(false);
        ((FreeSpinRoller_20)_rollerType1).borderAni.SetActive(false);
        yield return null;
    }

    protected override bool CheckGetMoney()
    {
        // Only "way", "bomb" and "free" count as a win here; "line", "scatter" and "jp" alone
        // return false.
        if (GameRunData["way"] != null)
            return true;
        if (GameRunData["bomb"] != null)
            return true;
        if (GameRunData["free"] != null)
            return true;

        return false;
    }

    protected override IEnumerator CheckJp()
    {
        Json jpData = GameRunData["jp"];
        Json bombData = GameRunData["bomb"];
        // A missing "jp" ends this step at once; a missing "bomb" only decides whether the mask is
        // switched on.
        if (jpData == null)
            yield break;

        if (bombData == null)
            RollerBase.RollerMask.SetActive(true);

        RollerBase.ShowSymBolAni(bombData);
        yield return CoroutineV2.WaitTime(2f)
                      .Start();

        // jpData holds an integer at index 0 and the jackpot amount at index 1; the amount is
        // added to the win only after the controller's jackpot sequence finishes.
        yield return CoroutineV2.Single(_controller.OnJackpot(jpData[0].IntValue, jpData[1].DoubleValue, this)).Start();
        JoinWinMoney(jpData[1].DoubleValue);

        ((FreeSpinRoller_20)RollerBase).RemoveSymbolAniButJP();
    }

    public override void FreeSpinInfoChangeShow(bool show)
    {
        // Showing the info needs no action in this state; only hiding it plays sound 20132 and the
        // free-spin exit effect.
        if (show == true)
        {

        }
        else
        {
            SlotController.SlotSoundPool.Play(20132);
            ((FreeSpinRoller_20)RollerBase).ExitFreeSpinEffect();
        }
    }

    protected override IEnumerator ShowResult()
    {
        // Plays the free-spin sound for 2 s when free-spin data or a jackpot exists, otherwise the
        // bonus sound under the same condition for bonus games, otherwise waits 0.5 s.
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
        else
        {
            yield return CoroutineV2.WaitTime(0.5f).Start();
        }

        Json bombData = GameRunData["bomb"];
        if (bombData != null)
        {
            // Each bomb entry's value is a reel position; its animation "2" is started without
            // waiting, so all bomb animations play together with the next steps.
            foreach (var item in bombData)
            {
                ((FreeSpinRoller_20)_rollerType1).RemoveSymbolAniButJP();
                CoroutineV2.Single(((FreeSpinRoller_20)_rollerType1).showCurSymbolAni(item.Value.IntValue, "2", 0)).Start(null);
            }
        }

    }

    protected override IEnumerator ShowAllRewardWin()
    {
        Json data = GameRunData["line"];
        double money = 0;

        if (data != null)
        {
            RollerBase.RollerMask.SetActive(true);
            foreach (var item in data)
            {
                // Line entries hold their amount at index 2, while way and scatter entries hold it
                // at index 1; each group is summed and added to the win separately.
                money += item.Value[2].DoubleValue;
            }
            JoinWinMoney(money);

            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllLineWin(data, money)).Start();
        }

        data = GameRunData["way"];
        money = 0;
        if (data != null)
        {
            // The mask is switched on here only when no bomb was hit, so the bomb animations from
            // ShowResult are not covered.
            if (GameRunData["bomb"] == null)
                RollerBase.RollerMask.SetActive(true);

            foreach (var item in data)
            {
                money += item.Value[1].DoubleValue;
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
                money += item.Value[1].DoubleValue;
            }
            JoinWinMoney(money);

            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllScatterWin(data, money)).Start();
        }
    }

    /// <summary>
    /// Raises every counter by one and clamps it to its cap; for example, a count of 5 with cap 5
    /// stays 5, and 3 with cap 5 becomes 4.
    /// </summary>
    private IEnumerator AddEnemyNum()
    {
        for (int i = 0; i < enemysNum.Length; i++)
        {
            enemysNum[i]++;
            if (enemysNum[i] > enemysMaxNum[i])
            {
                enemysNum[i] = enemysMaxNum[i];
            }
        }
        ((FreeSpinRoller_20)_rollerType1).AddEnermy(enemysNum);
        UpdateEnemyText();
        yield return CoroutineV2.WaitTime(1f);
    }

    /// <summary>
    /// Spends one kill on each nonzero counter from index 0 upward, zeroing it. For counts
    /// {2,0,5,1} and killNum 2, indexes 0 and 2 are cleared, and the loop stops at index 3 because
    /// killNum is 0.
    /// </summary>
    private IEnumerator KillEnemys(int killNum)
    {
        // Fixed from the starting kill count, so every kill animation in this call gets the same
        // flag, for example true for four bombs.
        bool isBreakBomb = killNum >= 4;

        for (int i = 0; i < enemysNum.Length; i++)
        {
            if (enemysNum[i] != 0 && killNum != 0)
            {
                killNum--;
                if (i == 3)
                {
                    yield return CoroutineV2.Single(((FreeSpinRoller_20)_rollerType1).BreakBomb()).Start(this);
                }
                else
                {
                    yield return CoroutineV2.Single(((FreeSpinRoller_20)_rollerType1).KillEnermy(i, isBreakBomb)).Start(this);
                }
                // The reward is paid before the counter is zeroed, because UpdateEnemyText then
                // recomputes enemysCurMoney for the new count of 0.
                JoinWinMoney(enemysCurMoney[i]);
                enemysNum[i] = 0;
                UpdateEnemyText();
                yield return CoroutineV2.WaitTime(0.5f);
            }
            else if (killNum == 0)
                yield break;
        }
    }

    private void UpdateEnemyText()
    {
        // Tweens each displayed number from the text currently shown to the live count over 0.15
        // s, redrawing on every tween step.
        Text[] enemysNumText = ((FreeSpinRoller_20)_rollerType1).enemysNumText;

        for (int i = 0; i < 4; i++)
        {
            int startNum = int.Parse(enemysNumText[i].text);
            int endNum = enemysNum[i];
            // A copy of the loop index is needed because the OnUpdate lambda runs later, and C#
            // closures would otherwise all see the final value of i.
            int num = i;
            DOTween.To(() => startNum, x => startNum = x, endNum, 0.15f)
                   .OnUpdate(() => SetEnemyNumAndEffect(num, startNum));
        }

        UpdateEnemysCurMoney();
    }

    private void UpdateEnemysCurMoney()
    {
        for (int i = 0; i < 4; i++)
        {
            double startMoney = enemysCurMoney[i];

            // Reward equals the table entry for the current count times total bet divided by X;
            // with entry 20, total bet 100 and X 50, that is 20 × 2 = 40. The displayed value
            // tweens there over 0.25 s.
            enemysCurMoney[i] = enemysMoneyTable[i][enemysNum[i]].IntValue * (CommonData.GetTotalBet(_setting.ID) / X);
            double endMoney = enemysCurMoney[i];
            int j = i;
            DOTween.To(() => startMoney, x => startMoney = x, endMoney, 0.25f)
                   .OnUpdate(() => ((FreeSpinRoller_20)_rollerType1).SetEnemysMoneyText(j, startMoney));
        }

    }

    private void SetEnemyNumAndEffect(int index, int num)
    {
        ((FreeSpinRoller_20)_rollerType1).SetEnemysNumberText(index, num);
    
        // The max/normal effects exist only for indexes 0 to 2, and they compare the real count
        // rather than the tweened value, so the effect is set for the final count during the whole
        // tween.
        if (index != 3)
        {
            if (enemysNum[index] == enemysMaxNum[index])
            {
                ((FreeSpinRoller_20)_rollerType1).maxNumEffect[index].SetActive(true);
                ((FreeSpinRoller_20)_rollerType1).normalNumEffect[index].SetActive(false);
            }
            else
            {
                ((FreeSpinRoller_20)_rollerType1).maxNumEffect[index].SetActive(false);
                ((FreeSpinRoller_20)_rollerType1).normalNumEffect[index].SetActive(true);
            }
        }
    }
}
