using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 珠盤路的一格: 勝方的顏色與字 (莊/閒/和), 對子的標記
/// </summary>
public class BeadPlateRoad : MonoBehaviour
{
    private static readonly Color blue = ColorEx.GetColorFromHex32(0x00C0FFFF);
    private static readonly Color red = ColorEx.GetColorFromHex32(0xDD2624FF);
    private static readonly Color green = ColorEx.GetColorFromHex32(0x2DB04AFF);

    public Image winnerImg;
    public Text winnerText;
    public GameObject bPair;
    public GameObject pPair;

    public void SetData(CardBet[] bets, bool isAskRoad = false)
    {
        bPair.SetActive(false);
        pPair.SetActive(false);

        foreach (var bet in bets)
        {
            if (bet == CardBet.BankerWin || bet == CardBet.PlayerWin || bet == CardBet.Tie)
            {
                winnerImg.color = bet == CardBet.BankerWin ? red : bet == CardBet.PlayerWin ? blue : green;
                winnerText.text = Common.Settings.CSSettingsV3.Baccarat.StringBaccarat.Get(21 + (int)bet);
            }
            else if (bet == CardBet.BankerPair)
            {
                bPair.SetActive(true);
            }
            else if (bet == CardBet.PlayerPair)
            {
                pPair.SetActive(true);
            }
        }

        if (isAskRoad)
        {
            var tempColor = winnerImg.color;
            tempColor.a = 0;
            winnerImg.color = tempColor;
        }
    }

    public void Blinking()
    {
        winnerImg.DOFade(1, 0.25f).SetLoops(4, LoopType.Yoyo);
    }
}
