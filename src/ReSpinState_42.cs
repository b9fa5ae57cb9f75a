using System.Collections;
using System.Collections.Generic;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;

/// <summary>
/// 老虎機42 的 Hold Spin: SS 留在盤面上, 其他格子重轉; 出新的 SS 時次數回到 Fixed 30, 盤面滿了就結束, 最後一轉得到所有 SS 的金額
/// </summary>
public class ReSpinState_42 : BaseReSpinState
{
    /// <summary>
    /// 開 Hold Spin 的狀態 (主遊戲或免費遊戲)
    /// </summary>
    private GameType _parentType;

    private Roller_42 _parentRoller;

    /// <summary>
    /// 盤面上已有 SS 的格子
    /// </summary>
    private HashSet<int> _hold = new HashSet<int>();

    public void SetParentParam(GameType type, Roller_42 parentRoller, ReSpinRoller_42 reSpinRoller)
    {
        _parentType = type;
        _parentRoller = parentRoller;
        SetData(_controller, _setting, reSpinRoller);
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

    /// <summary>
    /// 起始盤面: 每格一軸 (wheel_client 2001), "hold": 開 Hold Spin 的盤面上 SS 的金額圖 (主遊戲出 hi2 時, 其他為 0)
    /// </summary>
    public override IEnumerator GetGameInData()
    {
        GameInData = new Json();
        GameInData["reel"] = Json.Parse("[]");
        GameInData["slot"] = Json.Parse("[]");
        GameInData["hold"] = Json.Parse("[]");
        _hold.Clear();

        Json parentData = CommonData.GameRunData(_parentType);
        bool keep = !ReferenceEquals(parentData, null) && parentData.ContainsKey("hi2");
        for (int i = 0; i < 15; i++)
        {
            Json symbolList = (Json)CSSettingsV3.Slot042.WheelClient[2001]["symbol_list"];
            GameInData["reel"].AddItem(symbolList);
            GameInData["slot"].AddItem((Json)RandomEx.GetInt(0, symbolList.Count - 1));
            int id = keep && (int)parentData["slot"][i] >= 13 ? (int)parentData["slot"][i] : 0;
            GameInData["hold"].AddItem((Json)id);
            if (id != 0) _hold.Add(i);
        }
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        Slot42_FgSpinRequest request = new Slot42_FgSpinRequest();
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
                        GameRunData["slot"][(int)position.Value] = (Json)int.Parse(symbolEntry.Key);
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
            SlotController.SlotSoundPool.Play(42408);
            yield return CoroutineV2.WaitTime(1.0f).Start(null);
        }
    }

    /// <summary>
    /// 新的 SS: 加到收集與金額, 次數回到 Fixed 30; 盤面滿了就結束
    /// </summary>
    protected IEnumerator CheckRetriggerReSpin()
    {
        int newNum = 0;
        if ((bool)GameRunData["ho"])
        {
            foreach (KeyValuePair<string, Json> symbolEntry in GameRunData["ho"][0])
            {
                foreach (KeyValuePair<string, Json> position in symbolEntry.Value)
                {
                    if (_hold.Add((int)position.Value))
                    {
                        newNum++;
                        _parentRoller.setHoldSpinMoneyText(_parentRoller.getHoldSpinNum(int.Parse(symbolEntry.Key)));
                    }
                }
            }
        }

        if (newNum > 0)
        {
            _parentRoller.setCollectText(newNum);
            int max = (int)CSSettingsV3.Slot042.Fixed[30].BValue;
            if (SpinRound < max)
            {
                yield return CoroutineV2.Single(_controller.OnRetriggerReSpin(max - SpinRound)).Start(null);
            }
        }

        if (_hold.Count >= _rollerType1.RollerColumnNum)
        {
            SpinRound = 0;
        }
    }
}
