using System.Collections;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class FreeSpinRoller_5 : Roller_5
{
    [Comment("閃電數量", CommentType.Info, 0)]
    public Text LightNum;

    /// <summary>
    /// 每集滿3個閃電, 一種圖標(SB~J 依序)變成Wild (圖標ID + 10)
    /// </summary>
    public bool[] Wild_Change = new bool[4];

    /// <summary>
    /// 免費遊戲中累積的閃電數
    /// </summary>
    public int totalLight;

    public override IEnumerator StartGameAni()
    {
        totalLight = 0;
        Wild_Change = new bool[4];
        LightNum.text = "0";
        yield break;
    }

    /// <summary>
    /// 得到一個閃電
    /// </summary>
    public void showGetLightUI(int count)
    {
        totalLight++;
        LightNum.text = totalLight.ToString();
    }

    /// <summary>
    /// 第idx種圖標變成Wild
    /// </summary>
    public void SetWildChange(int idx)
    {
        if (idx >= 0 && idx < Wild_Change.Length)
        {
            Wild_Change[idx] = true;
        }
    }

    /// <summary>
    /// 滾輪帶上已變成Wild的圖標換成Wild圖
    /// </summary>
    public void ResetRollerData()
    {
        var inData = _baseState.GameInData;
        for (var reel = 0; reel < inData["reel"].Count; reel++)
        {
            var strip = inData["reel"][reel];
            for (var i = 0; i < strip.Count; i++)
            {
                var id = (int)strip[i];
                if (id >= 4 && id < 4 + Wild_Change.Length && Wild_Change[id - 4])
                {
                    strip[i] = id + 10;
                }
            }
        }
        ReSetRollerData(inData);
    }
}
