using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 信件獎勵物件
/// </summary>
public class MailAwardObj : MonoBehaviour
{
  /// <summary>
  /// 資源容器
  /// </summary>
  [HeavyDutyInspector.Comment("資源內容")]
  public GameObject ItemContent;

  /// <summary>
  /// 設定資源
  /// </summary>
  public void SetData(IResourceItem item)
  {
    // Old icons are removed first so a reused object shows only the new item's icon.
    GameObjectExtension.ExRemoveAllChildren(this.ItemContent);
    item.AddIconObj(this.ItemContent);
  }
}
