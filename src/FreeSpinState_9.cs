/*
 * Runs the free-spin round of game 9. It builds a random opening board from the free-spin reel
 * strips and fetches each spin's result from the server. Converted symbols are swapped on the
 * reels before the results are shown, and a sound plays before a retrigger. The step order matches
 * the main game's, except that a retrigger check replaces the free-spin check at the end.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using EngineU5;
using Common.Settings;
using System.Collections.Generic;
using System;


public class FreeSpinState_9 : BaseFreeSpinState
{
    private Json ChangeIdx;
    
    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The round limit is the setting 1002 value times one more than the 1003 value, truncated
        // to int; for 10 and 2 it is 10 × 3 = 30.
        SpinLimitRound = (int) (CSSettingsV3.SlotFixedBvalue (_setting.ID, 1002) * (CSSettingsV3.SlotFixedBvalue (_setting.ID, 1003) + 1f));
    }

    protected override void CheckUseFunc()
    {
        StepAction = new[]
        {
            CheckCanRun(),//檢查可否執行
            StopGetGameRunDataAni(),//收到伺服器資料可以停止等待
            ShowChangAniBeforGet(),//會影響遊戲數值的先演
            ShowResult(),//顯示中獎線
            CheckJp(),//必要時演出JP
            ShowAllRewardWin(),//演出得分
            CheckBigWin(),//偵測是否有大獎
            ShowChangAniAfterGet(),//演出大獎或是表演情境
            CheckRetriggerFreeSpin()//有免費遊戲判斷有無retrigger
        };
    }

    public override IEnumerator GetGameInData()
    {
        GameInData = new Json();
        GameInData["reel"] = Json.Parse("[]");
        GameInData["slot"] = Json.Parse("[]");
        for (int reelIndex = 1; reelIndex <= _rollerType1.RollerColumnNum; ++reelIndex)
        {
            // Free-spin strips sit under keys offset by 1000, so reel 1 reads key 1001; each reel
            // gets a random start position within its strip.
            Json symbols = (Json)CSSettingsV3.Slot009.WheelClient[1000+reelIndex]["symbol_list"];
            GameInData["reel"].AddItem(symbols);
            GameInData["slot"].AddItem(RandomEx.GetInt(0, symbols.Count - 1));
        }
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Common.Net.Slot9_FgSpinRequest();
        yield return Common.Net.CasinoNet.SendAsync(request);
        var response = request.Result;
        if (response.IsValid)
        {
            GameRunData = response.Data;
        }
        else
        {
            // On failure GameRunData is left as it was and only the network error is reported.
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    protected override IEnumerator ShowChangAniBeforGet()
    {
        if (!CheckGetMoney())
        {
            yield return RunState.SkipRun;
        }

        // With no conv entry there is nothing to swap, so the reels keep their current symbols.
        if (GameRunData["conv"] == null)
        {
            yield break;
        }

        GameObjectExtension.ExRemoveAllChildren(RollerBase.ChangeAniObj);
        _rollerType1.RemoveAllSymBolAni();
        Json convData = GameRunData["conv"];
        //change server data
        foreach (var con in convData)
        {
            //伺服器有正確的SymbolDataIndex就會交換指定索引
            ChangeIdx = changeSlotData(con.Value, con.Key);
        }

        int changeIndex = 0;
        // ChangeIdx holds what the last changeSlotData call returned, and each index in it is
        // redrawn with ReSetSymbolSprit.
        for (int conut = 0; conut < ChangeIdx.Count; conut++)
        {
            changeIndex = (int) ChangeIdx[conut];
            RollerBase.ReSetSymbolSprit(changeIndex,0);
        }
    }
    
    public override void FreeSpinInfoChangeShow(bool show)
    {
        // Only hiding starts the roller's fade-out; showing returns at once.
        if (show)
        {
            return;
        }
        CoroutineV2.Single(((FreeSpinRoller_9) RollerBase).FadeOutAni()).Start();
    }

    protected override IEnumerator CheckRetriggerFreeSpin()
    {
        Json freeData = GameRunData["free"];
        if (freeData == null)
        {
            yield break;
        }
        
        // The sound plays before the base retrigger handling, and only when the result carries
        // free data.
        SlotController.SlotSoundPool.Play(9132);
        yield return CoroutineV2.Single(base.CheckRetriggerFreeSpin()).Start();
    }
}
