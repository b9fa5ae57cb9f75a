using System.Collections;
using UnityEngine;

/// <summary>
/// 主Panel 內部需分類之Panel
/// </summary>
public class BonusStampSubPanel : MonoBehaviour
{
    /// <summary>
    /// Panel開啟
    /// </summary>
    /// <param name="param"></param>
    public virtual IEnumerator Open(object[] param = null)
    {
        // Opening only activates the GameObject; subclasses override Open and Close for more.
        this.gameObject.SetActive(true);
        yield break;
    }

    public virtual void Close(object[] param = null)
    {
        this.gameObject.SetActive(false);
    }
}
