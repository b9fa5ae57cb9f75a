/*
 * Runs slot 36, where the spin response holds a 3×3 board plus a wild value "w", while the client
 * shows a 3×4 board with an extra wild column. HandleGameRunData rewrites each result in place.
 * ResetGameRunData widens "slot" to 12 row-major cells, and ResetScatter remaps scatter positions
 * to the wider grid before the base steps show the result. Its step list has no free-spin or
 * jackpot step.
 */
using UnityEngine;
using Common.Settings;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;
using System.Collections;
public class MainState_36 : BaseMainState
{
    public enum SymbolType
    {
        Empty = 0,
        Wild25 = 1,
        Wild10 = 2,
        Wild4 = 3,
        Wild2 = 4,
        SA = 5,
        SB = 6,
        SC = 7,
        SD = 8,
        Bar3 = 9,
        Bar2 = 10,
        Bar1 = 11
    }
    private Roller_36 _roller
    {
        get
        {
            return (Roller_36)_rollerType1;
        }
    }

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
            CheckGetResoure()
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json SlotInitial = new Json();
        SlotInitial["reel"] = Json.Parse("[]");
        SlotInitial["slot"] = Json.Parse("[]");
        // Each reel starts at position 0 of its client symbol list.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json wheelClient = (Json)CSSettingsV3.Slot036.WheelClient[i]["symbol_list"];
            SlotInitial["reel"].AddItem(wheelClient);
            if (i < 4) {
                SlotInitial["slot"].AddItem(0);
            }
            else
            {
                SlotInitial["slot"].AddItem(0);
            }
        }
        GameInData = SlotInitial;
        yield return null;
    }

    public override IEnumerator GetGameRunData()
    {
        //送出請求
        Slot36_SpinRequest request = new Slot36_SpinRequest(
            CommonData.GetTotalBet(_setting.ID));
        yield return NetManager.SendAsync(request);
        CasinoResponse result = request.Result;

        if (result.IsValid) GameRunData = result.Data;
        else CSMessage.NetError(request.Method, result.Status, string.Empty);

        yield break;
    }

    protected override void HandleGameRunData()
    {
        // Must run before the scatter loop, because the index appended there uses the 4-wide
        // numbering that ResetScatter produces.
        GameRunData = ResetGameRunData(GameRunData);
        if (GameRunData.ContainsKey("scatter"))
        {
            for (int i = 0; i < GameRunData["scatter"].Count; i++)
            {
                // Index 7 is row 1, column 3 of the 4-wide board, the middle cell of the wild
                // column, so every scatter entry also includes that cell.
                GameRunData["scatter"][i][0].AddItem(7);
            }
        }
    }

    Json ResetGameRunData(Json datas) {
        Json _newdatas = Json.Parse("[]");
        int[] _nWild = new int[3];
        // Builds three consecutive wild types centred on w and wraps them within 1 to 4, the wild
        // values in SymbolType: w 1 gives [4,1,2], w 4 gives [3,4,1], and w 2 gives [1,2,3].
        int nWildIndex = (int)datas["w"] - 1;
        for (int i = 0; i < 3; i++) {
            _nWild[i] = nWildIndex;
            nWildIndex++;
        }
        if (_nWild[1] == 1) {
            _nWild[0] = 4;
            _nWild[2] = 2;
        } else if (_nWild[1] == 4) {
            _nWild[0] = 3;
            _nWild[2] = 1;
        }
        // Row-major copy: row r, column c of the 3-wide source (index 3r+c) goes to 4r+c. Column 3
        // gets _nWild[row], since i values 3, 7 and 11 mod 3 give 0, 1 and 2. For example, source
        // 5 (row 1, column 2) lands at 6.
        for (int i = 0; i < 12; i++) {
            if (i < 3) {
                _newdatas.AddItem(datas["slot"][i]);
            } else if((i % 4) == 3) {
                _newdatas[i] = _nWild[i % 3];
            } else {
                _newdatas[i] = datas["slot"][((i / 4) * 3) + (i % 4)];
            }
        }
        datas["slot"] = _newdatas;
        if (datas.ContainsKey("scatter"))
        {
            datas["scatter"] = ResetScatter(datas["scatter"]);
        }
        return datas;
    }
    /// <summary>
    /// 要把silex後端的場上位置轉換為方便前端加倍顯示 4顆代表一壓 3顆代表一壓
    /// </summary>
    Json ResetScatter(Json scatterData)
    {
        for (int i = 0; i < scatterData.Count; i++)
        {
            for (int j = 0; j < scatterData[i][0].Count; j++) {
                if ((int)scatterData[i][0][j] > 2)
                {
                    // Adds the row number p/3 to turn 3r+c into 4r+c: 3 becomes 4, 5 becomes 6,
                    // and 8 becomes 10. Positions 0 to 2 are in row 0 and need no shift, which is
                    // why the > 2 test skips them.
                    scatterData[i][0][j] = ((int)scatterData[i][0][j] / 3) + (int)scatterData[i][0][j];
                }
            }
        }
        return scatterData;
    }
}
