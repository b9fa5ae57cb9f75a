using System.Collections;
using System.Collections.Generic;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;

/// <summary>
/// 老虎機25 的 Hold Spin: 在開啟它的滾輪上轉, SS 留在盤面上; 出新的 SS 時次數回到 Fixed 1961, 最後一轉得到所有 SS 的金額
/// </summary>
public class ReSpinState_25 : BaseReSpinState
{
    /// <summary>
    /// 開 Hold Spin 的狀態 (主遊戲或免費遊戲)
    /// </summary>
    private GameType _parentType;

    private Roller_25 _parentRoller;

    public void SetParentParam(SlotController controller, BaseSlotSetting setting, GameType type, Roller_25 parentRoller)
    {
        _parentType = type;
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
        Slot25_FgSpinRequest request = new Slot25_FgSpinRequest();
        yield return NetManager.SendAsync(request);
        CasinoResponse response = request.Result;

        if (response.IsValid)
        {
            GameRunData = response.Data;
            Json parentSlot = CommonData.GameRunData(_parentType)["slot"];
            //5軸的盤面放到開啟它的滾輪上 (主遊戲: 第6軸不動), SS 換成它的金額圖
            Json slot = new Json();
            for (int i = 0; i < parentSlot.Count; i++)
            {
                slot.AddItem(parentSlot[i]);
            }
            for (int i = 0; i < GameRunData["slot"].Count; i++)
            {
                slot[ToParentIndex(i)] = GameRunData["slot"][i];
            }
            if ((bool)GameRunData["ho"])
            {
                foreach (KeyValuePair<string, Json> symbolEntry in GameRunData["ho"][0])
                {
                    foreach (KeyValuePair<string, Json> position in symbolEntry.Value)
                    {
                        slot[ToParentIndex(int.Parse((string)position.Value))] = int.Parse(symbolEntry.Key);
                    }
                }
            }
            GameRunData["slot"] = slot;
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    private int ToParentIndex(int index)
    {
        return _rollerType1.RollerColumnNum == 6 ? index / 5 * 6 + index % 5 : index;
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
            SlotController.SlotSoundPool.Play(25405);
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
            int index = ToParentIndex((int)position.Value);
            _parentRoller.setHoldSpinMoneyText(_parentRoller.getHoldSpinNum((int)GameRunData["slot"][index]));
        }
        _parentRoller.setCollectText(newData.Count);

        int max = (int)CSSettingsV3.SlotFixedBvalue(25, 1961);
        if (SpinRound < max && !(bool)GameRunData["end"])
        {
            yield return CoroutineV2.Single(_controller.OnRetriggerReSpin(max - SpinRound)).Start(null);
        }
    }
}
