using UnityEngine;

/// <summary>
/// 百家樂的路紙: 每局的結果記到珠盤路與大路 (含大眼仔路、小路、蟑螂路)
/// </summary>
public class HistoryBar : MonoBehaviour
{
    public BeadRoadForm beadRoadForm;

    /// <summary>
    /// 記一局的結果 (排序過, 第一個為勝方)
    /// </summary>
    public void AddRecord(CardBet[] bets)
    {
        beadRoadForm.AddRecord(bets);
    }

    /// <summary>
    /// 清除路紙 (洗牌後重新記錄)
    /// </summary>
    public void ResetData()
    {
        beadRoadForm.Clear();
    }
}
