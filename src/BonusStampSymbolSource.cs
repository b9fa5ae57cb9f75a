using UnityEngine;

/// <summary>
/// 紀錄Sprite
/// </summary>
public class BonusStampSymbolSource : MonoBehaviour
{
    /// <summary>
    /// 圖片資源
    /// </summary>
    [HeavyDutyInspector.Comment("Symbols")]
    public Sprite[] Symbols;
}
