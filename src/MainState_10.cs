using UnityEngine;
using Common.Settings;
using Common.Net;
using System.Collections;

public class MainState_10 : BaseMainState
{
    public enum SymbolType { Bonus = 1, Wild, Wild_Bonus, Gold7, Silver7, Bar3, Bar2, Bar1, Wild_2, Wild_3, FREE_SPINS_7, EXTRA_SPINS_7, BONUSx3, BONUSx2, BONUSx1 };

    /// <summary>
    /// Never assigned in this class, so it keeps its default of 0 and TopUIChange only toggles
    /// CloudObj[0].
    /// </summary>
    private readonly int CloubID;
    public MainState_10() : base() { }

    /// <summary>
    /// Casts the base roller field on every access, so it throws if that roller is not a Roller_10.
    /// </summary>
    private Roller_10 _roller { get => (Roller_10)_rollerType1; }

    protected override void CheckUseFunc()
    {
        // The per-spin steps in order: the bead bonus game plays after the results are shown and
        // before the jackpot and win totals, and the free-spin check comes after the big-win
        // display.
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
            CheckFreeSpin(),
            CheckGetResoure(),
        };
    }
    public override IEnumerator GetGameInData()
    {
        _roller.TopAni.Play("Slot10_FadeOut_Stop");
        _roller.CloudObj[0].SetActive(true);
        _roller.CloudObj[1].SetActive(false);
        _roller.contentObj[0].SetActive(true);
        _roller.contentObj[1].SetActive(true);

        // Builds the idle reel layout from client settings without a server call: for each column,
        // the configured symbol list is expanded by HandleClientReelContinuousPic with 2, and the
        // slot position starts at 1.
        Json exampleData = new Json();
        exampleData["reel"] = Json.Parse("[]");
        exampleData["slot"] = Json.Parse("[]");
        for (int column = 1; column <= _roller.RollerColumnNum; column++)
        {
            Json symbolList = Json.Parse((string)(Json)CSSettingsV3.Slot010.WheelClient[column]["symbol_list"]);
            exampleData["reel"].AddItem(HandleClientReelContinuousPic(symbolList, 2));

            exampleData["slot"].AddItem((Json)1);
        }

        GameInData = exampleData;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot10_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse response = request.Result;
        if (response.IsValid) { GameRunData = response.Data; }
        else { CSMessage.NetError(request.Method, response.Status, string.Empty); }
    }

    protected override void HandleGameRunData()
    {
        GameRunData["slot"] = HandleServerReelContinuousPic(GameRunData["slot"], 2);

        // A nonzero third bonus value becomes a single scatter entry; for example, bonus [5, x, 3]
        // gives scatter [[5, 3]].
        if (GameRunData["bonus"] != null && (int)GameRunData["bonus"][2] != 0)
        {
            Json _tmpJson = new Json();
            _tmpJson.AddItem(GameRunData["bonus"][0]);
            _tmpJson.AddItem(GameRunData["bonus"][2]);
            GameRunData["scatter"] = new Json();
            GameRunData["scatter"].AddItem(_tmpJson);
        }
        // Rewrites free as [bonus[0], free[0]], so it reads the bonus entry as well; free [8] with
        // bonus [5, …] becomes [5, 8], and CheckFreeSpin takes 8 from index 1.
        if (GameRunData["free"] != null)
        {
            int _cacheResult = (int)GameRunData["free"][0];

            GameRunData["free"] = new Json();

            GameRunData["free"].AddItem(GameRunData["bonus"][0]);
            GameRunData["free"].AddItem((Json)_cacheResult);
        }
    }

    private IEnumerator checkExtraBonusGame()
    {
        Json bonusData = GameRunData["bonus"];
        
        // The bead game runs only when a bonus entry came with the spin.
        if (bonusData)
        {
            yield return _roller.CallBeadGame(bonusData).Single().Start();
        }
    }

    protected override IEnumerator CheckFreeSpin()
    {
        Json freeData = GameRunData["free"];
        if (freeData == null)
            yield break;

        // Masks the reels and waits 2 seconds, then hides the top UI for the free-spin run and
        // shows it again afterwards.
        RollerBase.RollerMask.SetActive(true);

        yield return CoroutineV2.WaitTime(2).Start();

        FreeSpinInfoChangeShow(false);
        yield return _controller.OnFreeSpin((int)freeData[1], string.Empty).Single().Start();

        FreeSpinInfoChangeShow(true);
    }

    public override void FreeSpinInfoChangeShow(bool show)
    {
        // Hiding is delayed: the fade-out plays, and AniTimeUp hides the objects once the timer
        // ends; showing restores them at once.
        if (!show)
        {
            _roller.TopAni.Play("Slot10_FedOut");
            // The delay is the length of the controller's first clip, which need not be the state
            // just played.
            var _clip = _roller.TopAni.runtimeAnimatorController.animationClips[0];
            TimerEx
                .Count(this, _clip.length)
                .OnCompleted(AniTimeUp)
                .Start();
        }
        else
        {
            TopUIChange(show);
            _roller.TopAni.StopPlayback();
            _roller.TopAni.Play("Slot10_FadeOut_Stop");
        }
    }

    protected void AniTimeUp(float time)
    {
        TopUIChange(false);
        SlotController.SlotSoundPool.Play(10135);
    }

    private void TopUIChange(bool show)
    {
        _roller.CloudObj[CloubID].SetActive(show);
        _roller.contentObj[0].SetActive(show);
        _roller.contentObj[1].SetActive(show);
    }
}
