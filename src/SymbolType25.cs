/*
 * Pairs a sprite with a money label computed from the bet. UpdateBetNum must run before any sprite
 * is set. It fills ssNumStr, indexed by type minus one, with bet-scaled amounts for types 13-19
 * and 23-29 and empty text for the other types. For type 2, getSSText draws a weighted random
 * index from the SetProbability weights, turns it into a type from 13 upward, and shows that
 * type's amount. GetNewSprite maps types 20-22 and 30-32 to Symbols[12]-[14] and any other type of
 * 13 or more to Symbols[1].
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>
/// SS用
/// </summary>
public class SymbolType25 : SymbolType1
{
    [HeavyDutyInspector.Comment("文字欄位", HeavyDutyInspector.CommentType.Info)]
    public Text Text;
    public bool bBig; //是否金色SS

    long BetNum; //下注金額
    int symbolType;

    /// <summary>
    /// SS機率
    /// </summary>
    System.Collections.Generic.List<int> ssWeights;

    int ssWeightTotal;

    double num;

    /// <summary>
    /// SS字串
    /// </summary>
    List<string> ssNumStr;

    /// <summary>
    /// 取得新的圖片
    /// </summary>
    /// <returns></returns>
    public override Sprite GetNewSprite(int type)
    {
        symbolType = type;

        if (symbolType != 0)
        {
            if (symbolType == 2)
            {
                // getSSText overwrites symbolType with the drawn type, so the branches below test
                // that type: a draw of 15 falls through to Symbols[1], while a draw of 20 picks
                // Symbols[12].
                Text.text = getSSText();
            }
            else
            {
                Text.text = ssNumStr[symbolType - 1];
            }

            if (symbolType < 13)
            {
                return Symbols[type - 1];
            }
            else if (symbolType == 20 || symbolType == 30)
            {
                return Symbols[12];
            }
            else if (symbolType == 21 || symbolType == 31)
            {
                return Symbols[13];
            }
            else if (symbolType == 22 || symbolType == 32)
            {
                return Symbols[14];
            }
            else
            {
                return Symbols[1];
            }
        }
        else
        {
            if (Text.text != string.Empty)
            {
                Text.text = string.Empty;
            }
            return null;
        }
    }

    public override void ReSetSprite(int type, Sprite pic, Vector2 wh, bool fuzzy = false)
    {
        symbolType = type;
        pic = GetNewSprite(symbolType);
        // After a type-2 draw, symbolType holds the drawn type from getSSText, so the base records
        // that type in NowType instead of 2.
        base.ReSetSprite(symbolType, pic, wh, fuzzy);
    }
    /// <summary>
    /// 更新下注值並計算SS文字
    /// </summary>
    /// <param name="param"></param>
    public void UpdateBetNum(params object[] param)
    {
        BetNum = (long)param[0];

        ssNumStr = new List<string>();
        for (int i = 1; i < 13; i++)
        {
            ssNumStr.Add(string.Empty);
        }

        for (int i = 13; i < 20; i++)
        {
            // Type i reads SlotFixedBvalue(25, 1200 + i - 13), so type 13 uses 1200 and type 19
            // uses 1206; the product with BetNum is truncated to long before formatting.
            long num = (long)(Common.Settings.CSSettingsV3.SlotFixedBvalue(25, 1200 + i - 13) * BetNum);
            ssNumStr.Add(num.ExTransferToBMK());
        }

        for (int i = 20; i <= 22; i++)
        {
            ssNumStr.Add(string.Empty);
        }

        for (int i = 23; i < 30; i++)
        {
            long num = (long)(Common.Settings.CSSettingsV3.SlotFixedBvalue(25, 1210 + i - 23) * BetNum);
            ssNumStr.Add(num.ExTransferToBMK());
        }

        for (int i = 30; i < 33; i++)
        {
            ssNumStr.Add(string.Empty);
        }
    }
    /// <summary>
    /// 設定SS前端排好的機率
    /// </summary>
    /// <param name="weights"></param>
    /// <param name="weightTotal"></param>
    public void SetProbability(List<int> weights, int weightTotal)
    {
        ssWeights = new List<int>(weights);
        ssWeightTotal = weightTotal;
    }
    /// <summary>
    /// 首次取得文字資慌
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public string getSSText(int type = -1)
    {
        int idx = 0;
        if (type == -1)
        {
            // Walks the running weight total until it passes the draw: with weights 5, 3, 2 and a
            // draw of 6, 6 is not below 5 but is below 8, so idx is 1.
            int random = RandomEx.GetInt(0, ssWeightTotal - 1);
            int ts = 0;
            while (true)
            {
                if (random < ssWeights[idx] + ts)
                {
                    break;
                }
                ts += ssWeights[idx];
                idx++;
            }

            if (bBig)
            {
                // The gold flag shifts the draw by ten, into types 23 and up.
                idx += 10;
            }
            type = idx + 13;
            symbolType = idx + 13;
        }

        return ssNumStr[type - 1];
    }

    /// <summary>
    /// Symbol 全部隱藏
    /// </summary>
    public override void HideAll()
    {
        Bg.SetActive(false);
        Mg.SetActive(false);
        Fg.SetActive(false);
        Ani.SetActive(false);
        if (Text.text != string.Empty)
        {
            Text.text = string.Empty;
        }
    }
}
