using System.Collections;
using Common.Audio;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;

public class MainState_58 : BaseMainState
{
    protected override void CheckUseFunc()
    {
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckFreeSpin(),
            CheckGetResoure()
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json SlotInitial = new Json();
        SlotInitial["reel"] = Json.Parse("[]");
        SlotInitial["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json wheelClient = (Json)CSSettingsV3.Slot058.WheelClient[i]["symbol_list"];
            SlotInitial["reel"].AddItem(wheelClient);
            SlotInitial["slot"].AddItem(RandomEx.GetInt(0, wheelClient.Count - 1));
        }
        GameInData = SlotInitial;
        yield return null;
    }

    public override IEnumerator GetGameRunData()
    {
        //送出請求
        Slot_SpinRequest request = new Slot_SpinRequest(_setting.ID, CommonData.GetTotalBet(_setting.ID));
        yield return NetManager.SendAsync(request);
        CasinoResponse result = request.Result;

        if (result.IsValid) GameRunData = result.Data;
        else CSMessage.NetError(request.Method, result.Status, string.Empty);

        yield break;
    }

    /// <summary>
    /// 三個Scatter: 鳳凰轉盤轉出免費遊戲的次數 (free[1]), 再進免費遊戲
    /// </summary>
    protected virtual IEnumerator CheckFreeSpin()
    {
        if (!CheckGetFreeSpinData()) yield break;
        Json freeData = GameRunData["free"];
        RollerBase.RollerMask.SetActive(true);
        RollerBase.ShowSymBolAni(freeData[0]);
        yield return CoroutineV2.WaitTime(2.0f).Start();
        CSAudio.StopMusic();
        yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] { (int)freeData[1] }, SlotDefaultSound.BonusBg)).Start();
        yield return CoroutineV2.Single(_controller.OnFreeSpin((int)freeData[1])).Start();
        RollerBase.RemoveAllSymBolAni();
    }
}
