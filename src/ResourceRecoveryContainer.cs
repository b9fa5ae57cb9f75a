using UnityEngine;

/// <summary>
/// 資源顯示物件(Icon、卡片)的外層容器: IResourceItem.AddIconObj 等回傳此元件;
/// BaseResourceObj.OnDestroyObj 看到外層有此元件時連同容器一起銷毀
/// </summary>
public class ResourceRecoveryContainer : MonoBehaviour
{
}
