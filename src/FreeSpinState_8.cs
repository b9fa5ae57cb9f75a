using System;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;

public class FreeSpinState_8 : BaseFreeSpinState
{
    public Dictionary<int, int> ScaleDataByIndex = new Dictionary<int, int>();//key=index value=scale

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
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
            Json symbols = (Json)CSSettingsV3.Slot008.WheelClient[1000 + reelIndex]["symbol_list"];
            GameInData["reel"].AddItem(symbols);
            GameInData["slot"].AddItem(RandomEx.GetInt(0, symbols.Count - 1));
        }
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Common.Net.Slot8_FgSpinRequest();
        yield return Common.Net.CasinoNet.SendAsync(request);
        var response = request.Result;
        if (response.IsValid)
        {
            GameRunData = response.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    //表演Wild倍數
    protected override IEnumerator ShowChangAniBeforGet()
    {
        ScaleDataByIndex = new Dictionary<int, int>();
        if (!CheckGetMoney())
        {
            yield return RunState.SkipRun;
            yield break;
        }

        Json wildData = GameRunData["wild"];
        if (wildData == null)
        {
            yield break;
        }

        foreach (var slot in wildData)
        {
            int scale = Convert.ToInt16(slot.Key);
            if (scale == 1)
            {
                continue;
            }
            foreach (var idx in slot.Value)
            {
                ScaleDataByIndex[(int)idx.Value] = scale;
                SlotController.SlotSoundPool.Play(8133);
                yield return CoroutineV2.Single(RollerBase.showCurSymbolAni((int)idx.Value, scale.ToString())).Start();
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

        SlotController.SlotSoundPool.Play(8134);
        yield return CoroutineV2.Single(base.CheckRetriggerFreeSpin()).Start();
    }
}
