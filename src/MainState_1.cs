using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;
using UnityEngine.UI;

/// <summary>
/// Runs slot 1's main-game spins. Its step list ends with the free-spin trigger and resource checks
/// instead of a retrigger check. Opening reels are random positions on client wheels 1 to N. Each
/// server spin request carries the player's total bet for this setting. The free-spin background
/// change also fills in the background texture when it is missing.
/// </summary>
public class MainState_1 : BaseMainState
{
    /// <summary>
    /// Values start at 1 and rise by one: Wild is 2, Scatter is 3, and Num9 is 14. Roller_1 uses 3
    /// as its ready-hand symbol type.
    /// </summary>
    public enum SymbolType
    {
        JackPot = 1,
        Wild,
        Scatter,
        M1,
        M2,
        M3,
        M4,
        M5,
        A,
        K,
        Q,
        J,
        Num10,
        Num9
    }

    protected override void CheckUseFunc()
    {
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
            CheckFreeSpin(),
            CheckGetResoure()
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json spinData = new Json();
        spinData["reel"] = Json.Parse("[]");
        spinData["slot"] = Json.Parse("[]");
        for (var i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            // Main-game wheels are keyed by the column number alone, 1 to N, unlike the 1000 +
            // column keys used in free spins.
            var rr = (Json)CSSettingsV3.Slot001.WheelClient[i]["symbol_list"];
            spinData["reel"].AddItem(rr);
            spinData["slot"].AddItem((Json)RandomEx.GetInt(0, rr.Count - 1));
        }
        GameInData = spinData;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        // The request carries CommonData's total bet for this slot's setting ID.
        var request = new Slot1_SpinRequest(CommonData.GetTotalBet(_setting.ID));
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

    public override IEnumerator FreeSpinChangeBg()
    {
        SlotController.SlotSoundPool.Play(1131);
        _controller.GetSlotEffect(SlotController.AniType.BgEffect).GetChild(0).gameObject.SetActive(true);
        GameObject Ani = _controller.GetSlotEffect(SlotController.AniType.BgEffect).GetChild(0).gameObject;
        Ani.SetActive(true);
        // Only an empty RawImage on child "back01" gets the setting's free-spin texture, so an
        // existing texture is kept.
        if (Ani.transform.GetChild(0).transform.Find("back01").gameObject.GetComponent<RawImage>().texture == null)
        {
            Ani.transform.GetChild(0).transform.Find("back01").gameObject.GetComponent<RawImage>().texture =
                _setting.FreeSpinBGTexture;
        }
        // Waits 1.5 seconds so the background change can play before control returns.
        yield return CoroutineV2.WaitTime(1.5f).Start();
    }
}
