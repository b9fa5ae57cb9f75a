using UnityEngine;

/// <summary>
/// 得到免費遊戲 / Bonus 遊戲的提示面板
/// </summary>
public abstract class BaseSlotFreeSpinGetPanel : MonoBehaviour
{
    /// <summary>
    /// 面板顯示的內容 (NoClose: 不自己關閉, 由呼叫的遊戲關閉)
    /// </summary>
    public enum Info
    {
        /// <summary>
        /// 開始: 得到的次數
        /// </summary>
        StartNoClose,
        /// <summary>
        /// 結束: 共贏得的金額
        /// </summary>
        EndNoClose,
    }
}
