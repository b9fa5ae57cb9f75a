/*
 * Draws a symbol whose types 14 to 25 carry a value label. UpdateBetNum builds a 28-entry label
 * table, indexed by type - 1, and SetProbability stores the weights for type 2's random label.
 * Each sprite entry point first hides the fire, stop and pot animations, then picks the sprite and
 * label for the type. UpdateBetNum must run before any nonzero type is shown, and SetProbability
 * must run before type 2 is shown.
 */
using System.Collections.Generic;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class SymbolType49 : SymbolType1
{
    [Comment("文字欄位", CommentType.Info)]
    public Text Text;

    private long BetNum;
    private int symbolType;
    /// <summary>
    /// Weight i belongs to type 14 + i. ssWeightTotal is used as the range of the draw.
    /// </summary>
    private List<int> ssWeights;
    private int ssWeightTotal;
    private long num;
    private List<string> ssNumStr;

    public GameObject fireAni;
    public GameObject stopAni;
    public GameObject normalAni;
    public GameObject bigpotAni;
    public GameObject superpotAni;
    public GameObject megapotAni;

    public override void SetSprite(GameObject obj, int type)
    {
        if (fireAni)
        {
            // The fire effect is shrunk to a scale of 0.001 rather than deactivated.
            fireAni.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        }
        if (stopAni)
        {
            stopAni.SetActive(false);
        }
        if (normalAni)
        {
            normalAni.SetActive(false);
        }
        if (bigpotAni)
        {
            bigpotAni.SetActive(false);
        }
        if (superpotAni)
        {
            superpotAni.SetActive(false);
        }
        if (megapotAni)
        {
            megapotAni.SetActive(false);
        }
        base.SetSprite(obj, type);
    }

    public override Sprite GetNewSprite(int type)
    {
        if (fireAni)
        {
            fireAni.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        }
        if (stopAni)
        {
            stopAni.SetActive(false);
        }
        if (normalAni)
        {
            normalAni.SetActive(false);
        }
        if (bigpotAni)
        {
            bigpotAni.SetActive(false);
        }
        if (superpotAni)
        {
            superpotAni.SetActive(false);
        }
        if (megapotAni)
        {
            megapotAni.SetActive(false);
        }
        symbolType = type;
        // Type 0 clears the label and returns no sprite.
        if (symbolType != 0)
        {
            if (symbolType == 2)
            {
                // getSSText changes symbolType to the drawn type (14 to 25), so type 2 falls
                // through to Symbols[1] below.
                Text.text = getSSText();
            }
            else
            {
                // Types 1 to 13 and 26 to 28 get an empty label. Type 19 reads index 18, which is
                // 10 * 50 = "500".
                Text.text = ssNumStr[symbolType - 1];
            }
            // Sprite choice: types 1 to 13 use Symbols[type - 1], and 26, 27 and 28 use
            // Symbols[13], [14] and [15]. Any other nonzero type, including drawn types 14 to 25,
            // uses Symbols[1].
            if (symbolType < 14)
            {
                return Symbols[type - 1];
            }
            else if (symbolType == 26)
            {
                return Symbols[13];
            }
            else if (symbolType == 27)
            {
                return Symbols[14];
            }
            else if (symbolType == 28)
            {
                return Symbols[15];
            }
            return Symbols[1];
        }
        if (Text.text != string.Empty)
            Text.text = string.Empty;
        return null;
    }

    public override void ReSetSprite(int type, Sprite pic, Vector2 wh, bool fuzzy = false)
    {
        if (fireAni)
        {
            fireAni.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        }
        if (stopAni)
        {
            stopAni.SetActive(false);
        }
        if (normalAni)
        {
            normalAni.SetActive(false);
        }
        if (bigpotAni)
        {
            bigpotAni.SetActive(false);
        }
        if (superpotAni)
        {
            superpotAni.SetActive(false);
        }
        if (megapotAni)
        {
            megapotAni.SetActive(false);
        }
        symbolType = type;
        // The pic passed in is replaced by the sprite chosen for the type, which also updates the
        // label.
        pic = GetNewSprite(symbolType);
        base.ReSetSprite(symbolType, pic, wh, fuzzy);
    }

    public void UpdateBetNum(object[] param)
    {
        BetNum = (long)param[0];
        ssNumStr = new List<string>();
        // Result layout: indices 0 to 12 are empty, 13 to 24 hold the values, and 25 to 27 are
        // empty, so type t reads index t - 1.
        for (var i = 1; i < 14; i++)
        {
            ssNumStr.Add(string.Empty);
        }
        for (var i = 14; i < 26; i++)
        {
            long[] uhsize = new long[] { 1, 2, 3, 4, 5, 10, 15, 20, 50, 100, 200, 250 };
            // Value is multiplier * 50: type 14 gives "50", and type 25 gives 250 * 50 = "12500".
            ssNumStr.Add((uhsize[i - 14] * 50).ToString());
        }
        for (var i = 26; i <= 28; i++)
        {
            ssNumStr.Add(string.Empty);
        }
    }

    public void SetProbability(List<int> weights, int weightTotal)
    {
        ssWeights = new List<int>(weights);
        ssWeightTotal = weightTotal;
    }

    public string getSSText(int type = -1)
    {
        int id = 0;
        if (type == -1)
        {
            // Weighted draw. With weights [5, 3, 2], total 10 and a draw of 6: 6 < 5 fails, then 6
            // < 5 + 3 holds, so id is 1 and the type is 15, labelled "100". The draw must stay
            // below the sum of ssWeights for the loop to stop inside the list.
            int ssSetIndex = RandomEx.GetInt(0, ssWeightTotal - 1);
            int base_r = 0;
            while (true)
            {
                if (ssSetIndex < ssWeights[id] + base_r)
                    break;
                base_r += ssWeights[id];
                id++;
            }
            type = id + 14;
            symbolType = id + 14;
        }
        // An explicit type skips the draw and only looks up its label.
        return ssNumStr[type - 1];
    }

    public override void HideAll()
    {
        Bg.SetActive(false);
        Mg.SetActive(false);
        Fg.SetActive(false);
        Ani.SetActive(false);
        // Clears the label as well as the four layers, so a hidden symbol shows no stale value.
        if (Text.text != string.Empty)
            Text.text = string.Empty;
    }
}
