using System.Collections;
using System.Collections.Generic;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;

/// <summary>
/// 老虎機49 的 Hold Spin: 在開啟它的滾輪上轉, SS 留在盤面上; 出新的 SS 時次數回到 Fixed 1961, 最後一轉得到所有 SS 的金額
/// </summary>
public class ReSpinState_49 : BaseReSpinState
{
    private Roller_49 _parentRoller;

    public void SetParentParam(SlotController controller, BaseSlotSetting setting, GameType type, Roller_49 parentRoller)
    {
        _parentRoller = parentRoller;
        SetData(controller, setting, parentRoller);
    }

    protected override void CheckUseFunc()
    {
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowHoldWin(),
            CheckRetriggerReSpin(),
        };
    }

    public override IEnumerator GetGameRunData()
    {
        Slot49_FgSpinRequest request = new Slot49_FgSpinRequest();
        yield return NetManager.SendAsync(request);
        CasinoResponse response = request.Result;

        if (response.IsValid)
        {
            GameRunData = response.Data;
            //SS 換成它的金額圖
            if ((bool)GameRunData["ho"])
            {
                foreach (KeyValuePair<string, Json> symbolEntry in GameRunData["ho"][0])
                {
                    foreach (KeyValuePair<string, Json> position in symbolEntry.Value)
                    {
                        GameRunData["slot"][int.Parse((string)position.Value)] = int.Parse(symbolEntry.Key);
                    }
                }
            }
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    /// <summary>
    /// 最後一轉: 所有 SS 的金額
    /// </summary>
    protected IEnumerator ShowHoldWin()
    {
        double money = 0;
        foreach (KeyValuePair<string, Json> item in GameRunData["get"])
        {
            money += (double)item.Value[2];
        }

        if (money > 0)
        {
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(49401);
            yield return CoroutineV2.WaitTime(1.0f).Start(null);
        }
    }

    /// <summary>
    /// 新的 SS ("new": 位置): 加到收集與金額, 次數回到 Fixed 1961; "end": Hold Spin 結束
    /// </summary>
    protected IEnumerator CheckRetriggerReSpin()
    {
        if ((bool)GameRunData["end"])
        {
            SpinRound = 0;
        }
        Json newData = GameRunData["new"];
        if (newData == null || newData.Count == 0)
            yield break;

        foreach (KeyValuePair<string, Json> position in newData)
        {
            _parentRoller.setHoldSpinMoneyText(_parentRoller.getHoldSpinNum((int)GameRunData["slot"][(int)position.Value]));
        }
        _parentRoller.setCollectText(newData.Count);

        int max = (int)CSSettingsV3.SlotFixedBvalue(49, 1961);
        if (SpinRound < max && !(bool)GameRunData["end"])
        {
            yield return CoroutineV2.Single(_controller.OnRetriggerReSpin(max - SpinRound)).Start(null);
        }
    }
}
