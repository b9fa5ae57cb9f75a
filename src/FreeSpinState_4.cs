/*
 * Runs the free-spin rounds of slot 4. It builds a random starting screen, requests each round's
 * result from the server and plays the step sequence set in CheckUseFunc. Before the result is
 * shown, the response's wild entries are turned into an index-to-key map, stored in WildData and
 * played column by column; FreeSpinRoller_4 later reads and clears that map. The retrigger step
 * plays its sound and runs the base handling only when the response carries free-spin data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;

public class FreeSpinState_4 : BaseFreeSpinState
{

    /// <summary>
    /// Maps a grid index, as a string, to the wild key it was listed under. It is shared with
    /// FreeSpinRoller_4.ShowSymBolAni, which sets it back to null after use.
    /// </summary>
    public Dictionary<string, string> WildData;
    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The round limit is read from the slot's fixed settings using this slot's ID.
        SpinLimitRound = (int)Common.Settings.CSSettingsV3.SlotFixedBvalue(_setting.ID, 1011);
    }

    protected override void CheckUseFunc()
    {
        // Steps run in array order; free spins end with the retrigger check instead of the main
        // game's free-spin and resource checks.
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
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
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            // Free-spin reel strips are keyed from 1001 upward, 1000 above the main-game keys.
            // Each reel gets a random start position drawn from its own strip length.
            Json reel = (Json)Common.Settings.CSSettingsV3.Slot004.WheelClient[1000 + i]["symbol_list"];
            data["reel"].AddItem(reel);
            data["slot"].AddItem(RandomEx.GetInt(0, reel.Count - 1));
        }

        GameInData = data;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        Slot4_FgSpinRequest request = new Slot4_FgSpinRequest();
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse tResult = request.Result;
        // On failure the error is reported and GameRunData keeps its previous value.
        if (!tResult.IsValid)
        {
            CSMessage.NetError(request.Method, tResult.Status, string.Empty);
        }
        else
        {
            GameRunData = tResult.Data;
        }
    }

    protected override IEnumerator ShowChangAniBeforGet()
    {
        // When CheckGetMoney is false, the step yields SkipRun to the step runner and ends.
        if (!CheckGetMoney())
        {
            yield return BaseMainState.RunState.SkipRun;
            yield break;
        }
        Json data = GameRunData["wild"];
        // Both the wild and the way entries must be present; otherwise no wild animation plays and
        // WildData is left unchanged.
        if (data == null || GameRunData["way"] == null)
        {
            yield break;
        }

        Dictionary<string, string> wildData = new Dictionary<string, string>();
        string wildKey = string.Empty;
        foreach (KeyValuePair<string, Json> wild in data)
        {
            wildKey = wild.Key;
            Json wildCon = data[wildKey];
            // Inverts each key's list of indices; an index listed under several keys ends up with
            // the last key read.
            foreach (KeyValuePair<string, Json> index in wildCon)
            {
                wildData[(string)index.Value] = wildKey;
            }
        }

        // Columns 2 to 5 play in turn, and each waits for its own animations to finish; column 1
        // is never checked.
        for (int i = 2; i <= 5; i++)
        {
            yield return checkWildAni(i, wildData).Single().Start();
        }

        // Removes the change animations only after every column has played.
        GameObjectExtension.ExRemoveAllChildren(RollerBase.ChangeAniObj);
    }

    IEnumerator checkWildAni(int idx, Dictionary<string, string> wildData)
    {
        WildData = wildData;
        for (int i = 0; i < 4; i++)
        {
            // Turns column idx (counted from 1) and row i into a row-major index on the 5-column
            // grid: column 3, row 2 gives 3 + 10 - 1 = 12.
            int wildIdx = idx + i * 5 - 1;
            if (WildData.ContainsKey(wildIdx.ToString()))
            {
                SlotController.SlotSoundPool.Play(4131);
                yield return RollerBase.AddChangeAniObj(wildIdx, WildData[wildIdx.ToString()]).Single().Start();
            }
        }
    }


    protected override IEnumerator CheckRetriggerFreeSpin()
    {
        Json freeData = GameRunData["free"];
        if (freeData == null)
        {
            yield break;
        }

        SlotController.SlotSoundPool.Play(4132);
        // The sound starts first, then the base retrigger handling runs to completion.
        yield return base.CheckRetriggerFreeSpin().Single().Start();
    }

}
