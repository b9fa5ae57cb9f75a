using System.Collections;
using UnityEngine;

/// <summary>
/// 機台 27 免費遊戲的 Dragon Spin 滾輪: 收集滿的龍 (Wild) 留在盤面上, 其他格再轉一次
/// </summary>
public class ReSpinRoller_27 : Roller_27
{
    /// <summary>
    /// 觸發 Dragon Spin 的免費遊戲盤面
    /// </summary>
    public Json _FSData;

    /// <summary>
    /// Dragon Spin 的結果 (slot, line)
    /// </summary>
    public Json _DsData;

    public void SetData(Json gameInData)
    {
        SetData(new object[] { _setting.SourceFreeSpinSymbol, _setting.SourceFreeSpinLine, gameInData });
    }
}
