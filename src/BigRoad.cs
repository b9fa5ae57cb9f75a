/*
 * One big road cell shows the winner's tint, pair markers, and a tie slash with a running tie
 * count. IsDirty marks a cell holding a win; ties alone do not set it, so BeadRoadForm can still
 * place the first win on a tie-only cell. ResetData returns the cell to empty and runs on Awake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BigRoad : MonoBehaviour
{
    private static readonly Color blue = ColorEx.GetColorFromHex32(0x00C0FFFF);
    private static readonly Color red = ColorEx.GetColorFromHex32(0xDD2624FF);

    public Image winnerImg;
    public GameObject bPair;
    public GameObject pPair;
    public GameObject tieSlash;
    public GameObject tieCountObj;
    private int tieCount;

    private bool isDirty;
    public bool IsDirty => isDirty;

    private void Awake()
    {
        ResetData();
    }

    public void ResetData()
    {
        winnerImg.enabled = false;
        bPair.SetActive(false);
        pPair.SetActive(false);
        tieSlash.SetActive(false);
        tieCountObj.SetActive(false);
        tieCount = 0;
        isDirty = false;
    }

    /// <summary>
    /// Marks the cell occupied and applies each bet. A win tints and shows winnerImg, at alpha 0
    /// for ask-road previews so Blinking can fade it in. Pair bets show their marker, and ties are
    /// ignored here and go through AddTie.
    /// </summary>
    public void SetData(CardBet[] bets, bool isAskRoad = false)
    {
        isDirty = true;

        foreach (var bet in bets)
        {
            if (bet == CardBet.BankerWin || bet == CardBet.PlayerWin)
            {
                if (bet == CardBet.BankerWin)
                    winnerImg.color = red;
                else if (bet == CardBet.PlayerWin)
                {
                    winnerImg.color = blue;
                }

                winnerImg.enabled = true;

                if (isAskRoad)
                {
                    var tempColor = winnerImg.color;
                    tempColor.a = 0;
                    winnerImg.color = tempColor;
                }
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
    }

    /// <summary>
    /// The slash and counter appear on the first tie, and each tie raises the number shown in the
    /// counter's Text.
    /// </summary>
    public void AddTie()
    {
        if (tieCount == 0)
        {
            tieSlash.SetActive(true);
            tieCountObj.SetActive(true);
        }

        tieCount++;
        tieCountObj.GetComponent<Text>().text = tieCount.ToString();
    }

    /// <summary>
    /// Fades winnerImg to full alpha over 0.25 s with four yoyo loops, ending at its starting
    /// alpha.
    /// </summary>
    public void Blinking()
    {
        winnerImg.DOFade(1, 0.25f).SetLoops(4, LoopType.Yoyo);
    }
}
