/*
 * Drives each free-spin round of slot 48. It seeds random start positions from the client wheel
 * table and fetches one round result from the server, then replays that result through the ordered
 * StepAction list. GameRunData, filled by GetGameRunData, is the shared state that every later
 * check and display step reads. Win display waits until the roller's treasures list is empty, then
 * sums and shows way and scatter wins. When the result holds bonus data under "b", the treasure
 * bowl animates and the free roller is hidden while the bonus game runs; afterwards the bowl is
 * refreshed and set back to idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5;
using EngineU5.NetManagerV2;
using UnityEngine;

public class FreeSpinState_48 : BaseFreeSpinState
{
    //宝箱總拿的的次數
    private int treasureBowlCurCount;
    //宝箱每種狀態切換的次數
    private int[] treasureBolwEachStateCount = new int[3];

    public FreeSpinState_48()
    {
    }

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        // Runs before the reads below, which look values up by _setting.ID.
        base.SetData(controller, setting, gameBase);
        SpinLimitRound = (int) CSSettingsV3.SlotFixedBvalue(_setting.ID, 1011);

        for (int i = 0; i < treasureBolwEachStateCount.Length; i++)
        {
            // Index i reads C key 1021 + i, so slots 0, 1 and 2 take keys 1021, 1022 and 1023,
            // each truncated to int.
            treasureBolwEachStateCount[i] = (int) CSSettingsV3.SlotFixedCvalue(_setting.ID, 1021 + i);
        }
    }

    protected override void CheckUseFunc()
    {
        // Step order for a free spin. Unlike the main state, this list ends with
        // CheckRetriggerFreeSpin instead of the "rs" and resource steps. The iterator steps shown
        // here, such as ShowAllRewardWin and CheckBonus, do not run their bodies until they are
        // enumerated.
        StepAction = new[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckBonus(),
            CheckRetriggerFreeSpin(),
        };
    }
    public override IEnumerator GetGameInData()
    {
        var j = new Json();

        j["reel"] = Json.Parse("[]");
        j["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            // Free-spin reels use wheel keys offset by 1000, so a five-column roller reads keys
            // 1001 to 1005, while the main state reads 1 to 5.
            var temp = (Json)CSSettingsV3.Slot048.WheelClient[1000 + i]["symbol_list"];
            j["reel"].AddItem(temp);
            // Picks a random start index on each column's symbol list, which is why the opening
            // reels differ on every visit.
            j["slot"].AddItem(RandomEx.GetInt(0, temp.Count - 1));
        }

        GameInData = j;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot48_FgSpinRequest();
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            // On failure GameRunData keeps its previous value; only the error is reported.
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    protected override IEnumerator ShowAllRewardWin()
    {
        var winList = GameRunData["line"];
        double money = 0;

        winList = GameRunData["way"];
        money = 0;
        if (winList != null)
        {
            // Polls once per frame until the roller's treasures list is empty, so win effects
            // never overlap treasure animations.
            while (((Roller_48)_rollerType1).treasures.Count > 0)
                yield return null;
            RollerBase.RollerMask.SetActive(true);
            foreach (var childIndex in winList)
            {
                // Each entry's element [1] is its amount; two entries paying 5 and 12.5 give a
                // total of 17.5.
                money += (double) childIndex.Value[1];
            }
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllWayWin(winList, money)).Start();
        }

        winList = GameRunData["scatter"];
        // Reset so the scatter total counts only scatter entries and not the way wins already
        // joined.
        money = 0;

        if (winList != null)
        {
            while (((Roller_48)_rollerType1).treasures.Count > 0)
                yield return null;
            RollerBase.RollerMask.SetActive(true);
            foreach (var childIndex in winList)
            {
                money += (double) childIndex.Value[1];
            }
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllScatterWin(winList, money)).Start();
        }
    }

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

        // Any one present result key counts as a payout, so the checks return at the first match.
        if (CheckGetFreeSpinData())
        {
            return true;
        }

        if (GameRunData["b"] != null)
        {
            return true;
        }

        if (GameRunData["jp"] != null)
        {
            return true;
        }

        return false;
    }

    protected override bool CheckGetFreeOrBonus()
    {
        // A "free" entry counts only when its second element is positive; [x, 0] is ignored unless
        // "b" is also present.
        if (GameRunData["free"] != null && (int) GameRunData["free"][1] > 0)
        {
            return true;
        }

        if (GameRunData["b"] != null)
        {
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

        var bonusData = GameRunData["b"];

        RollerBase.RollerMask.SetActive(true);
        yield return CoroutineV2.WaitTime(1);
        RollerBase.RemoveAllSymBolAni();
        //顯示動畫

        yield return CoroutineV2.Single(BeforBonusShowAni()).Start();

        // The free roller is hidden during the bonus game and shown again only after the bonus
        // coroutine finishes.
        _controller.HideFreeSlotRoller();
        //開啟ＢＯＮＵＳＧＡＭＥ
        yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] {2, bonusData}, SlotDefaultSound.BonusBg)).Start();
        //關閉ＢＯＮＵＳＧＡＭＥ
        _controller.ShowFreeSlotRoller();

        ((Roller_48)_rollerType1).UpdateTreasureBowlState();
        ((Roller_48)_rollerType1).TreasureBowl.SetActive(true);
        ((Roller_48)_rollerType1).TreasureBowl.GetComponentInChildren<Animator>().Play("Slot48_Bowl_Idle");
    }

    private IEnumerator BeforBonusShowAni()
    {
        SlotController.SlotSoundPool.Play(48132);
        ((Roller_48)_rollerType1).TreasureBowl.GetComponentInChildren<Animator>().Play("Slot48_Bowl_Change");
        // Gives the bowl change animation 1.8 seconds, and the effect below another 0.5 seconds,
        // so the intro lasts about 2.3 seconds in total.
        yield return CoroutineV2.WaitTime(1.8f);

        SlotController.SlotSoundPool.Play(48405);
        _controller.GetSlotEffect(3).GetChild(0).gameObject.SetActive(true);
        yield return CoroutineV2.WaitTime(0.5f);
    }

    /// <summary>
    /// 不知道為什麼在for A中直接關閉寶箱會有問題,所以改用等待true一定時間後執行
    /// </summary>
    private IEnumerator CloseTreasureBowl(int times)
    {
        for (int i = 0; i < times; i++)
        {
            // Waits the given number of end-of-frame points before deactivating the bowl.
            yield return new WaitForEndOfFrame();
        }
        ((Roller_48)_rollerType1).TreasureBowl.SetActive(false);
    }

    protected override bool CheckGetBonusData()
    {
        var bonusData = GameRunData["b"];
        if (bonusData == null)
        {
            return false;
        }

        // Bonus data that is present but empty is treated the same as missing.
        if (bonusData.Count <= 0)
        {
            return false;
        }

        return true;
    }
}
