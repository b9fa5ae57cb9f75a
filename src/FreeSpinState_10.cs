/*
 * Runs slot 10's free-spin rounds through a Roller_10, whose cloud and content objects form the
 * top info display. Opening reels are built from wheels 1000 + column, with symbol 2 passed
 * through continuous-picture handling, and every column starts at position 1. Server results get
 * the same handling. The server's bonus and free arrays are then reshaped into the scatter and
 * free entries that later steps read. An extra bead bonus step runs between the result and the
 * jackpot check. On a retrigger the top display fades out, the retrigger plays, and the display
 * comes back.
 */
using System;
using System.Collections;
using Common.Net;
using Common.Settings;
using DG.Tweening;
using EngineU5.NetManagerV2;
using UnityEngine;
using UnityEngine.UI;

public class FreeSpinState_10 : BaseFreeSpinState
{
    /// <summary>
    /// Index of the CloudObj entry that TopUIChange shows and hides.
    /// </summary>
    private readonly int CloubID = 1;

    /// <summary>
    /// Casts on every access, so RollerBase must be a Roller_10 or this throws.
    /// </summary>
    private Roller_10 _freeSpinRoller
    {
        get { return (Roller_10)RollerBase; }
    }

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // Here the limit is setting 1003 alone, with no multiplier as in slot 1.
        SpinLimitRound = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1003);
    }

    protected override void CheckUseFunc()
    {
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),    
            ShowResult(),
            checkExtraBonusGame(),
            CheckJp(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckRetriggerFreeSpin()
        };
    }

    public override IEnumerator GetGameInData()
    {
        // Resets the top animation and shows cloud 1 and both content objects before the reels are
        // built. This restores what the fade-out branch of FreeSpinInfoChangeShow hid.
        _freeSpinRoller.TopAni.Play("Slot10_FadeOut_Stop");
        _freeSpinRoller.CloudObj[1].SetActive(true);
        _freeSpinRoller.CloudObj[0].SetActive(false);
        _freeSpinRoller.contentObj[0].SetActive(true);
        _freeSpinRoller.contentObj[1].SetActive(true);

        Json spinData = new Json();

        spinData["reel"] = Json.Parse("[]");
        spinData["slot"] = Json.Parse("[]");
        for (var i = 1; i <= _freeSpinRoller.RollerColumnNum; i++)
        {
            var rr = Json.Parse((string)new Json(CSSettingsV3.Slot010.WheelClient[1000 + i]["symbol_list"]));
            spinData["reel"].AddItem(HandleClientReelContinuousPic(rr, new[] { 2 }));
            // Every column opens at position 1 rather than at a random position.
            spinData["slot"].AddItem((Json)1);
        }
        GameInData = spinData;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot10_FgSpinRequest();
        yield return NetManager.SendAsync(request);
        var result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            // 一般來說，Message會直接導致重連，這裡純粹提供不會錯誤的Code範例。
            CSMessage.NetError(request.Method, result.Status);
            yield break;
        }
    }

    protected override void HandleGameRunData()
    {
        // The server grid is processed with the same symbol list { 2 } as the client reels, so
        // both use one form.
        GameRunData["slot"] = HandleServerReelContinuousPic(GameRunData["slot"], new[] { 2 });
        // Copies bonus elements 0 and 2 into one pair nested under scatter. For example, bonus [a,
        // b, c] becomes scatter [[a, c]].
        if (GameRunData["bonus"] != null)
        {
            var tJson = new Json();
            tJson.AddItem(GameRunData["bonus"][0]);
            tJson.AddItem(GameRunData["bonus"][2]);
            GameRunData["scatter"] = new Json();
            GameRunData["scatter"].AddItem(tJson);
        }
        if (GameRunData["free"] != null)
        {
            // Rebuilds free as [bonus[0], original free[0]], so the round count moves to index 1,
            // which CheckRetriggerFreeSpin reads.
            var amountOfRound = (int)GameRunData["free"][0];
            GameRunData["free"] = new Json();
            GameRunData["free"].AddItem(GameRunData["bonus"][0]);
            GameRunData["free"].AddItem(amountOfRound);
        }
    }

    private IEnumerator checkExtraBonusGame()
    {
        var bonusData = GameRunData["bonus"];
        // Relies on Json's bool conversion, so the bead game runs only when bonus data exists, and
        // the step waits for it to finish.
        if (bonusData)
        {
            yield return CoroutineV2.Single(_freeSpinRoller.CallBeadGame(bonusData)).Start();
        }
    }

    protected override IEnumerator CheckRetriggerFreeSpin()
    {
        var freeData = GameRunData["free"];
        if (freeData == null)
        {
            yield break;
        }
        // Hides the top info before the retrigger sequence and shows it again once that coroutine
        // completes.
        FreeSpinInfoChangeShow(false);
        yield return CoroutineV2.Single(_controller.OnRetriggerFreeGame((int)freeData[1])).Start();
        FreeSpinInfoChangeShow(true);
    }

    public override void FreeSpinInfoChangeShow(bool show)
    {
        if (!show)
        {
            // The UI objects are hidden only after a timer whose length is taken from the
            // controller's first animation clip, so the fade can play first.
            _freeSpinRoller.TopAni.Play("Slot10_FedOut");
            AnimationClip clip = _freeSpinRoller.TopAni.runtimeAnimatorController.animationClips[0];
            TimerEx.Count(this, clip.length).OnCompleted(AniTimeUp).Start();
        }
        else
        {
            // Showing is immediate: playback stops, the rest state plays, and the objects are
            // shown with no wait.
            _freeSpinRoller.TopAni.StopPlayback();
            _freeSpinRoller.TopAni.Play("Slot10_FadeOut_Stop");
            TopUIChange(show);
        }
    }

    /// <summary>
    /// Matches TimerEx's float-argument completion callback and only hides the top UI.
    /// </summary>
    private void AniTimeUp(float obj)
    {
        TopUIChange(false);
    }

    private void TopUIChange(bool show)
    {
        _freeSpinRoller.CloudObj[CloubID].SetActive(show);
        _freeSpinRoller.contentObj[0].SetActive(show);
        _freeSpinRoller.contentObj[1].SetActive(show);
    }
}
