/*
 * Runs the free-spin round of game 6. It sets the round limit from the slot settings table and
 * builds the opening reels from the wheel set for the free-game type found in the main round's
 * "free" data. It then fetches each spin's result from the server. Compared with MainState_6, its
 * step list adds a jackpot check and a retrigger check and drops the free-spin entry step.
 */
using System.Collections;
using Common;
using Common.Audio;
using Common.Net;
using Common.Settings;
using EngineU5;
using EngineU5.NetManagerV2;

public class FreeSpinState_6 : BaseFreeSpinState
{
    int FreeGameType;
    #region 繼承方法
    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        SpinLimitRound = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1014);
    }
    protected override void CheckUseFunc()
    {
        StepAction = new IEnumerator[] { CheckCanRun(), StopGetGameRunDataAni(), ShowChangAniBeforGet(), ShowResult(), CheckJp(), ShowAllRewardWin(),
                                         CheckBigWin(), ShowChangAniAfterGet(), CheckRetriggerFreeSpin() };
    }
    public override IEnumerator GetGameInData()
    {
        Json mainData = CommonData.GameRunData(GameType.MAIN);
        // Falls back to type 1 when the main result has no "free" array or that array holds fewer
        // than three items; item 2 is the type.
        if (mainData == null || mainData["free"] == null || mainData["free"].Count < 3)
            FreeGameType = 1;
        else
            FreeGameType = (int)mainData["free"][2];

        Json TEMP = new Json();
        TEMP["reel"] = Json.Parse(@"[]");
        TEMP["slot"] = Json.Parse(@"[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; ++i)
        {
            // Wheel keys are type * 1000 + column, so type 2, column 3 reads wheel 2003.
            Json rollerdata = (Json)CSSettingsV3.Slot006.WheelClient[FreeGameType * 1000 + i]["symbol_list"];

            TEMP["reel"].AddItem(rollerdata);
            TEMP["slot"].AddItem((Json)RandomEx.GetInt(0, rollerdata.Count - 1));
        }

        GameInData = TEMP;
        yield break;
    }
    public override IEnumerator GetGameRunData()
    {
        // 真機使用正式送單
        Slot6_FgSpinRequest request = new Slot6_FgSpinRequest();
        yield return NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        // On failure GameRunData is left unchanged, since it is only assigned when the result is
        // valid.
        CasinoResponse result = request.Result;
        //送單成功更新GameRunData
        if (result.IsValid)
            GameRunData = result.Data;
        //送單失敗使用CSMessage處理
        else
            CSMessage.NetError(request.Method, result.Status);
    }
    #endregion

    #region 客制化方法
    #endregion

    #region 子物件方法
    #endregion

    #region 額外方法
    #endregion
}
