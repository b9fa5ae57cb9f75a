/*
 * Places a bet on every listed point by pointing Roller.nowBetPoint at it and calling OnClick_Bet,
 * the same path RouletteBetPoint.Bet uses. The two coroutines differ only in the pause between
 * points: 0.1 seconds or 0.01 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RouletteOneClickAllBet : MonoBehaviour {
    public RouletteBetPoint[] AllBetPoint;
    public Roulette_3021 Roller;
    #region 輪盤操作
    //全圍
    public void OnClick_AllBetDelay()
    {
        StartCoroutine(AllBetDelay());
    }
    public void OnClick_AllBet()
    {
        StartCoroutine(AllBet());
    }

    /// <summary>
    /// 全圍有顯示球滾動結果
    /// </summary>
    /// <returns></returns>
    IEnumerator AllBetDelay()
    {

        foreach (var betPoint in AllBetPoint)
        {
            // nowBetPoint is set first so OnClick_Bet uses this point; after the loop it stays on
            // the last point.
            Roller.nowBetPoint = betPoint;
            Roller.OnClick_Bet();
            yield return new WaitForSeconds(0.1f);
        }
        yield return null;
    }

    /// <summary>
    /// 全圍無顯示球滾動結果
    /// </summary>
    /// <returns></returns>
    IEnumerator AllBet()
    {
        foreach (var betPoint in AllBetPoint)
        {
            Roller.nowBetPoint = betPoint;
            Roller.OnClick_Bet();
            // With 0.01 seconds per point, the loop still takes at least one frame per point.
            yield return new WaitForSeconds(0.01f);
        }
        yield return null;
    }
    #endregion
}
