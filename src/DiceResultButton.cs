using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一局骰寶結果的顯示 (開獎畫面與開獎紀錄): 三顆骰子、點數和、大/小/圍
/// </summary>
public class DiceResultButton : MonoBehaviour
{
    [Header("左、中、右三顆骰子")]
    public Image[] diceImgs;

    [Header("點數和")]
    public Text sumText;

    public GameObject bigObj;
    public GameObject smallObj;
    [Header("圍骰")]
    public GameObject cofferdamObj;

    /// <summary>
    /// 顯示一局的結果 (沒有紀錄的骰子為 0: 全部隱藏)
    /// </summary>
    /// <param name="source">骰子圖 (左、中、右各六面)</param>
    /// <param name="bReward">開獎畫面 (true) 或紀錄 (false)</param>
    public void setData(SlotSymbolSource source, DiceBetRecord record, bool bReward)
    {
        bool bHave = record != null && record.dice1 > 0;
        int[] dices = bHave ? new int[] { record.dice1, record.dice2, record.dice3 } : new int[3];
        for (int i = 0; i < diceImgs.Length; i++)
        {
            diceImgs[i].gameObject.SetActive(bHave);
            if (bHave)
            {
                diceImgs[i].ExSetSprite(source.Symbols[i * 6 + dices[i] - 1]);
            }
        }
        sumText.text = bHave ? (dices[0] + dices[1] + dices[2]).ToString() : string.Empty;
        cofferdamObj.SetActive(bHave && record.bCofferdam);
        bigObj.SetActive(bHave && !record.bCofferdam && record.bBig);
        smallObj.SetActive(bHave && !record.bCofferdam && !record.bBig);
    }
}
