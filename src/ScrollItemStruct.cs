using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用來管理ScrollView的Item
/// </summary>
public class ScrollItemStruct
{
    /// <summary>
    /// ScrollItem的物件
    /// </summary>
    public GameObject Panel { get; set; }
    /// <summary>
    /// ScrollItem的編碼
    /// </summary>
    public int Index { get; set; }
}
