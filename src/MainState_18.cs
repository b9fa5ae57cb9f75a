/*
 * Runs one slot game round. It builds the starting reel layout from the client wheel table and
 * fetches spin and rank data from the casino server through awaited NetManager requests.
 * StepAction sets the order of the round's steps. Spin results are kept in GameRunData, and
 * StopGetGameRunDataAni reads their "slot" part to stop the reels once the roller's coin drop has
 * finished.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Common.Net;
using Common.Net.Internal;
using static Common.Settings.CSSettingsV3;
using EngineU5.NetManagerV2;

/// <summary>
/// SubGame maine logic class
/// </summary>
public class MainState_18 : BaseMainState
{
    /// <summary>
    /// Symbols display type
    /// </summary>
    public enum SymbolType
    {
        Scatter = 1,

        SA = 3,
        SB = 4,
        SC = 5,
        SD = 6,
        SE = 7,
        A = 8,
        K = 9,
        Q = 10,
        J = 11,
        Num_10 = 12,

        JackPot = 13,
        JackPot_B = 14,

        Wild_B = 15,

        /// <summary>
        /// Enum values are explicit and not in declaration order, so Wild_1X is 2, the value
        /// between Scatter and SA.
        /// </summary>
        Wild_1X = 2,
        Wild_2X = 16,
        Wild_3X = 17,
        Wild_4X = 18,
        Wild_5X = 19,

        FS_1 = 20,
        FS_2 = 21,
        FS_3 = 22,
    }

    protected Roller_18 _roller
    {
        get { return (Roller_18)_rollerType1; }
    }

    /// <summary>
    /// Rank data returned by the server.
    /// </summary>
    public Json GameRankData { get; protected set; }

    /// <summary>
    /// Global 存放每輪表演
    /// </summary>
    public Dictionary<int, List<int>> WildDataByReel = new Dictionary<int, List<int>>();

    /// <summary>
    /// Global 存放每輪Wild Scale
    /// </summary>
    public Dictionary<int, int> ScaleDataByIndex = new Dictionary<int, int>();

    /// <summary>
    /// Global 存放每輪變色線數
    /// </summary>
    public Dictionary<int, int> LineDataByIndex = new Dictionary<int, int>();


    protected override void CheckUseFunc()
    {
        // StopGetGameRunDataAni is an iterator, so calling it here only creates its enumerator;
        // its waiting loop runs later, when that entry is iterated.
        StepAction = new[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            CheckJp(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckFreeSpin(),
            CheckGetResoure(),
        };
    }

    /// <summary>
    /// Get the game initial data.
    /// </summary>
    /// <returns></returns>
    public override IEnumerator GetGameInData()
    {
        Json ReelJson = new Json();

        ReelJson["reel"] = Json.Parse("[]");
        ReelJson["slot"] = Json.Parse("[]");
        // Wheel columns in WheelClient are indexed from 1 up to and including RollerColumnNum.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json symbolJson = (Json)Slot018.WheelClient[i]["symbol_list"];
            ReelJson["reel"].AddItem(symbolJson);
            // Picks a random starting stop for each reel; an empty symbol list would pass -1 as
            // the upper argument.
            ReelJson["slot"].AddItem((Json)RandomEx.GetInt(0,symbolJson.Count-1));
        }
        GameInData = ReelJson;

        // The data is already set by now, so this single yield only satisfies the coroutine
        // signature.
        yield return null;
    }

    /// <summary>
    /// All requests and response from server here.
    /// </summary>
    public override IEnumerator GetGameRunData()
    {
        //Request
        var request = new Slot18_SpinRequest(CommonData.GetTotalBet(_setting.ID));

        // Waiting on SendAsync makes sure request.Result is filled before it is read below.
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        CasinoResponse result = request.Result;

        if (result.IsValid)
        {
            // GameRunData is only replaced on a valid response; after an error it keeps the
            // previous round's value.
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    /// <summary>
    /// All requests and response from server here.
    /// </summary>
    public IEnumerator GetGameRankData(int totalBet)
    {
        //Request
        var request = new Slot18_RankRequest(totalBet);

        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        CasinoResponse result = request.Result;

        if (result.IsValid)
        {
            // Same pattern as GetGameRunData, so GameRankData keeps its old value when the request
            // fails.
            GameRankData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    public override IEnumerator FreeSpinChangeBg()
    {
        // Plays transition effect 1, then waits another 1.2 seconds before the coroutine ends.
        yield return CoroutineV2.Single(_roller.RunTransitionAniEffect(1)).ThenWaitTime(1.2f).Start(null);//bg
    }

    protected override IEnumerator StopGetGameRunDataAni()
    {
        // Polls once per frame, so the reels never stop before the coin drop is finished.
        while (!_roller.AllCoinDropDownFlag)
        {
            yield return null;
        }
        Json slotData =GameRunData["slot"];
        // Hand-ready data is passed only when the player hasn't clicked stop, or during free
        // spins; every other case passes null.
        if (!_controller.IsClickStop || TypeGame == GameType.FREESPIN)
        {
            if (ReadyHandData.Count!=0)
            {
                yield return CoroutineV2.Single(_controller.OnStop(this, slotData, ReadyHandData)).Start(null);//載入
            }
            else
            {
                yield return CoroutineV2.Single(_controller.OnStop(this, slotData, null)).Start(null);
            }
        }
        else
        {
            yield return CoroutineV2.Single(_controller.OnStop(this, slotData, null)).Start(null);
        }
    }

}
