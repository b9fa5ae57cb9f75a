using UnityEngine;

/// <summary>
/// 3D圖層中的一個項目 (RollerType2 的Symbol動畫, BonusRoller_52 的物件): 依ID排在同一圖層的項目之間
/// </summary>
public class RectItem3D : MonoBehaviour
{
    /// <summary>
    /// 項目的位置編號 (1開始), 編號小的在下方
    /// </summary>
    public int ID;

    void Start()
    {
        UpdateParent();
    }

    /// <summary>
    /// 依ID重新排在父物件的子物件之間
    /// </summary>
    public void UpdateParent()
    {
        var parent = transform.parent;
        if (parent == null)
        {
            return;
        }
        int index = 0;
        for (int i = 0; i < parent.childCount; i++)
        {
            var other = parent.GetChild(i).GetComponent<RectItem3D>();
            if (other != null && other != this && other.ID <= ID)
            {
                index++;
            }
        }
        transform.SetSiblingIndex(index);
    }
}
