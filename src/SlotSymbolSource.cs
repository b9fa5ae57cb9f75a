using UnityEngine;

/// <summary>
/// 機台的圖標資源 (SourceMainSymbol / SourceFreeSpinSymbol 底下): 圖標編號 n 的圖是 Symbols[n - 1], 動畫是 SymbolEffects[n - 1]
/// </summary>
public class SlotSymbolSource : MonoBehaviour
{
    [HeavyDutyInspector.Comment("圖標圖片 (依圖標編號)", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] Symbols;

    [HeavyDutyInspector.Comment("圖標動畫 (依圖標編號, 子物件以特效類型命名)", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] SymbolEffects;
}
