using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 機台54得到免費遊戲的提示: 收集到的代幣、加碼
/// </summary>
public class SlotFreeSpinGetPanel_54 : MonoBehaviour
{
    [HeavyDutyInspector.Comment("收集到的代幣", HeavyDutyInspector.CommentType.Info)]
    public GameObject CollectObj;
    public Text TxCollect;

    [HeavyDutyInspector.Comment("加碼", HeavyDutyInspector.CommentType.Info)]
    public GameObject PayUpObj;
    public Text TxPayUp;

    /// <summary>
    /// 有收集玩法時顯示這次得到的代幣
    /// </summary>
    public void CheckOpenCollect(bool open, int tokenNum = 0)
    {
        CollectObj.SetActive(open);
        TxCollect.text = tokenNum.ExFormatNumberWithComma();
    }

    /// <summary>
    /// 有加碼時顯示加碼的倍數
    /// </summary>
    public void CheckPayUp(bool open, int payUp)
    {
        PayUpObj.SetActive(open);
        TxPayUp.text = payUp.ToString();
    }
}
