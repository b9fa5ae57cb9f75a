/*
 * Runs one free-spin round for slot 25 as an ordered list of coroutine steps and fits the server
 * result to the sixteen-reel board of FreeSpinRoller_25. GetGameInData builds a random starting
 * board on the client. GetGameRunData fetches the spin and rewrites its slot array so the large
 * centre reel's id is stored at the end. StopGetGameRunDataAni then remaps references to 1 onto 15
 * before the base class stops the animations. The later steps count rounds on the hold-spin label,
 * add up and show line, way and scatter wins, and branch into a re-spin when the result carries hi
 * data.
 */
using Common.Audio;
using Common.Data;
using Common.Net;
using System.Collections;
using UnityEngine;

public class FreeSpinState_25 : BaseFreeSpinState
{
    /// <summary>
    /// Casts the shared roller on every access, so the roller paired with this state must be a
    /// FreeSpinRoller_25.
    /// </summary>
    protected FreeSpinRoller_25 _freeSpinRoller { get { return (FreeSpinRoller_25)_rollerType1; } }

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        //此處可自行更改程式誤差量參數
        SpinLimitRound = (int)(Common.Settings.CSSettingsV3.SlotFixedBvalue(_setting.ID, 1002) * (Common.Settings.CSSettingsV3.SlotFixedBvalue(_setting.ID, 1003) + 1));

    }
    protected override void CheckUseFunc()
    {
        // The array fixes the round order: win display and the ShowChangAniAfterGet branch come
        // before retrigger and re-spin handling.
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),//檢查是否可執行當前狀態
            StopGetGameRunDataAni(),//停止盤面動態特效
            ShowChangAniBeforGet(),//改變盤面_Free(收集)
            ShowResult(),//顯示盤面結果
            CheckJp(),//檢查有無JP
            ShowAllRewardWin(),//顯示全部的贏分(剛開始不能贏獎金，複合算法下會有累積機制，所以每個條件式前都要分一下以免結果不對)
            CheckBigWin(),//看有無大獎
            ShowChangAniAfterGet(),//改變盤面_Free
            CheckRetriggerFreeSpin(),//只有Free有，是否現在出現Free運算
            CheckReSpin(),//只有Free有，若有Re條件(不得小於2條，這是演算法不了解的部分)
        };
    }

    protected override IEnumerator CheckCanRun()
    {
        // Waits for the jackpot data, then shows the hold-spin money panel with its win flag
        // cleared.
        yield return CoroutineV2.Single(_freeSpinRoller.JpState.GetGameInData()).Start(null);

        _freeSpinRoller.setHoldSpinMoneyObj(true);
        _freeSpinRoller.setHoldSpinMoneyObjBoolWin(false);
        // With one round left, the label ticks from (0,1) up to (0,SpinMaxRound) every 0.25 s. For
        // a maximum of 3 with 2 played, it shows three values over 0.75 s and then pauses 0.5 s.
        if (SpinMaxRound - SpinRound == 1)
        {
            SlotController.SlotSoundPool.Play(25133);
            for (int i = SpinMaxRound - SpinRound; i <= SpinMaxRound; i++)
            {
                _freeSpinRoller.setHoldSpinCountText(string.Format(Common.Settings.CSSettingsV3.String.Get(22260), 0, i));
                yield return new WaitForSeconds(.25f);
            }
            yield return new WaitForSeconds(0.5f);
        }
        // Shows the remaining rounds against the maximum, starts the jackpot waiting display
        // without awaiting it, and clears sprites at index 15 before the base checks run.
        _freeSpinRoller.setHoldSpinCountText(string.Format(Common.Settings.CSSettingsV3.String.Get(22260), SpinMaxRound - SpinRound, SpinMaxRound));
        CoroutineV2.Single(UIManager.Instance.Waiting(_freeSpinRoller.JpRoller, null, null)).Start(null);
        _freeSpinRoller.ReSetSymbolSpritClear(15);
        yield return base.CheckCanRun();
    }
    public override IEnumerator GetGameInData()
    {


        Json inData = new Json();
        inData["reel"] = Json.Parse("[]");
        inData["slot"] = Json.Parse("[]");
        // Builds a random board on the client. Column 15 draws from wheel 1002, columns where i%5
        // is 1 or 2 draw from 1003, and the rest from 1001 + i%5. For i = 0 to 4 that gives 1001,
        // 1003, 1003, 1004, 1005.
        for (int i = 0; i < _rollerType1.RollerColumnNum; i++)
        {
            Json reelData;
            if (i != 15)
            {
                if (i % 5 != 1)
                {
                    reelData = (Json)Common.Settings.CSSettingsV3.Slot025.WheelClient[1001 + i % 5]["symbol_list"];
                }
                else
                {
                    reelData = (Json)Common.Settings.CSSettingsV3.Slot025.WheelClient[1003]["symbol_list"];
                }
            }
            else
            {
                reelData = (Json)Common.Settings.CSSettingsV3.Slot025.WheelClient[1002]["symbol_list"];
            }
            inData["reel"].AddItem(reelData);
            // Each reel's stop is RandomEx.GetInt(0, Count-1) over that reel's symbol list.
            inData["slot"].AddItem(RandomEx.GetInt(0, reelData.Count - 1));

        }
        GameInData = inData;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        //向Server成送資料
        Slot25_FgSpinRequest request = new Slot25_FgSpinRequest();
        yield return NetManager.SendAsync(request);
        var result = request.Result;

        //如果連線過程沒問題
        if (result.IsValid)
        {
            GameRunData = result.Data;
            int sum = 0;
            // When ho is present and casts to true, ho[0] maps symbol-id keys to lists of position
            // strings. Each listed position in slot is overwritten with that id and counted. For
            // example, key "23" with ["3","8"] sets slot[3] and slot[8] to 23 and adds 2 to sum.
            if (GameRunData["ho"] != null && (bool)(GameRunData["ho"]))
            {
                var ho = GameRunData["ho"][0];
                foreach (var s in ho)
                {
                    foreach (var i in s.Value)
                    {
                        int j = int.Parse((string)i.Value);
                        GameRunData["slot"][j] = int.Parse(s.Key);
                        sum++;
                    }
                }
            }
            // slot[1] holds the large reel's id: it is copied to big and appended as the last slot
            // entry before it is zeroed, so these steps must stay in this order.
            GameRunData["big"] = GameRunData["slot"][1];
            GameRunData["slot"].AddItem(GameRunData["slot"][1]);
            // Only ids above 22 set hiGetNum, which is the ho count plus 8; two ho positions give
            // 10.
            if ((int)GameRunData["slot"][1] > 22)
            {
                sum += 8;
                GameRunData["hiGetNum"] = sum;
            }
            GameRunData["slot"][1] = 0;
        }
        //如果有錯誤
        else
        {
            // A failed request reports the error, and this method leaves GameRunData unchanged.
            CSMessage.NetError(request.Method, result.Status);
        }
        yield break;
    }
    protected override IEnumerator StopGetGameRunDataAni()
    {

        // In the first list of every line and way item, and in the first list of scatter and free,
        // each entry equal to 1 becomes 15, the index ShowSymBolAni animates as the large reel.
        // Scatter and free entries are compared as strings and rebuilt into new lists.
        var lineData = GameRunData["line"];
        if (lineData != null)
        {
            foreach (var info in lineData)
            {
                for (int i = 0; i < info.Value[0].Count; i++)
                {
                    if ((int)info.Value[0][i] == 1)
                    {
                        info.Value[0][i] = 15;
                    }

                }
            }
            GameRunData["line"] = lineData;
        }
        lineData = GameRunData["way"];
        if (lineData != null)
        {
            foreach (var info in lineData)
            {
                for (int i = 0; i < info.Value[0].Count; i++)
                {
                    if ((int)info.Value[0][i] == 1)
                    {
                        info.Value[0][i] = 15;
                    }

                }
            }
            GameRunData["way"] = lineData;
        }
        lineData = GameRunData["scatter"];
        if (lineData != null)
        {
            var newData = new Json();
            foreach (var info in lineData[0])
            {
                if ((string)info.Value == "1")
                {
                    newData.AddItem("15");
                }
                else
                {
                    newData.AddItem(info.Value);
                }

            }

            lineData[0] = newData;
            GameRunData["scatter"] = lineData;
        }
        lineData = GameRunData["free"];
        if (lineData != null)
        {
            var newData = new Json();
            foreach (var info in lineData[0])
            {
                if ((string)info.Value == "1")
                {
                    newData.AddItem("15");
                }
                else
                {
                    newData.AddItem(info.Value);
                }

            }

            lineData[0] = newData;
            GameRunData["free"] = lineData;
        }
        //停止盤面動態特效
        yield return base.StopGetGameRunDataAni();
    }
    protected override IEnumerator ShowChangAniAfterGet()
    {
        //改變盤面_Free
        yield return CheckGetFreeOrBonusRunState25();
    }
    protected BaseMainState.RunState CheckGetFreeOrBonusRunState25()
    {
        //確認是否觸發Free或Bonus
        if (!CheckGetFreeOrBonus())
        {
            if (GameRunData["hi"] == null)
            {
                if (SpinRound == 0)
                {
                    _freeSpinRoller.setHoldSpinCountText(Common.Settings.CSSettingsV3.String.Get(22261));
                    CSAudio.StopMusic();
                }
                return BaseMainState.RunState.SkipRun;
            }
            else
            {
                return BaseMainState.RunState.ReSpinRun;
            }
        }
        return BaseMainState.RunState.None;
    }
    protected override bool CheckGetMoney()
    {
        // hi data counts as a win even without any line money.
        if (GameRunData["hi"] != null)
            return true;
        else
            return base.CheckGetMoney();
    }
    protected override IEnumerator CheckReSpin()
    {
        // Without hi there is no re-spin. Otherwise the collect counter is reset and set to
        // hiGetNum, which GetGameRunData writes only when the large reel id is above 22, and the
        // re-spin is awaited.
        Json respinData = GameRunData["hi"];
        if (respinData == null)
            yield break;
        _freeSpinRoller.resetCollectNum();
        _freeSpinRoller.setCollectText((int)GameRunData["hiGetNum"]);

        yield return CoroutineV2.Single(_freeSpinRoller.RunReSpin()).Start(this);
        // After the re-spin, SpinRound 0 shows the end text and stops the music; any other round
        // resumes the free-spin background music.
        if (SpinRound == 0)
        {
            _freeSpinRoller.setHoldSpinCountText(Common.Settings.CSSettingsV3.String.Get(22261));
            CSAudio.StopMusic();
        }
        else
        {
            CSAudio.PlaySlotUse(_setting, SlotDefaultSound.FreeSpinBg);
        }
    }
    protected override BaseMainState.RunState CheckGetMoneyReturnRunState()
    {
        //確認是否贏分
        if (!CheckGetMoney())
        {
            if (GameRunData["hi"] == null)
            {
                if (SpinRound == 0)
                {
                    _freeSpinRoller.setHoldSpinCountText(Common.Settings.CSSettingsV3.String.Get(22261));
                    CSAudio.StopMusic();
                }
                return BaseMainState.RunState.SkipRun;
            }
            else
            {
                return BaseMainState.RunState.ReSpinRun;
            }
        }
        return BaseMainState.RunState.None;
    }
    protected override IEnumerator ShowAllRewardWin()
    {
        // Line wins add up item[2], while way and scatter wins add up item[1]. Each kind passes
        // its own total to JoinWinMoney and plays the all-line sound. Lines and ways wait for
        // their full animation.
        var lineData = GameRunData["line"];
        double allMoney = 0;
        if (lineData != null)
        {
            RollerBase.RollerMask.SetActive(true);
            foreach (var info in lineData)
            {
                allMoney += (double)info.Value[2];
            }
            JoinWinMoney(allMoney);
            //撥放全線贏的音效
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllLineWin(lineData, allMoney)).Start(this);
        }
        lineData = GameRunData["way"];
        allMoney = 0;
        if (lineData != null)
        {
            RollerBase.RollerMask.SetActive(true);
            foreach (var info in lineData)
            {
                allMoney += (double)info.Value[1];
            }
            JoinWinMoney(allMoney);
            //撥放全線贏的音效
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllWayWin(lineData, allMoney)).Start(this);
        }
        lineData = GameRunData["scatter"];
        allMoney = 0;
        if (lineData != null)
        {

            RollerBase.RollerMask.SetActive(true);
            foreach (var info in lineData)
            {
                allMoney += (double)info.Value[1];
            }
            JoinWinMoney(allMoney);
            //撥放全線贏的音效
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            // Starts the large reel's type-2 effect with extraID 1, which passes the 1 to 12
            // check, without awaiting it, then holds for 2 s.
            CoroutineV2.Single(_freeSpinRoller.showCurSymbolAni(15, "2", 1)).Start(this);
            yield return new WaitForSeconds(2);
        }
    }
    protected override IEnumerator CheckRetriggerFreeSpin()
    {
        if (!CheckGetFreeSpinData())
        {
            yield break;
        }

        RollerBase.RemoveAllSymBolAni();
        Json freeData = GameRunData["free"];
        //增加新遊戲回數
        yield return CoroutineV2.Single(_controller.OnRetriggerFreeGame((int)freeData[1])).Start(null);

        for (int i = SpinMaxRound - (int)freeData[1]; i <= SpinMaxRound; i++)
        {
            _freeSpinRoller.setHoldSpinCountText(string.Format(Common.Settings.CSSettingsV3.String.Get(22260), SpinMaxRound - SpinRound, i));
            yield return new WaitForSeconds(.25f);
        }
        yield return new WaitForSeconds(0.5f);
    }
}
