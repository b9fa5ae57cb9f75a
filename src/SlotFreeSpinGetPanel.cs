using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 得到免費遊戲 / Bonus 遊戲的提示面板: 開始時顯示次數, 結束時顯示共贏得的金額
/// </summary>
public class SlotFreeSpinGetPanel : BaseSlotFreeSpinGetPanel
{
    // Inspector
    [Comment("開始的元件", CommentType.Info)]
    public GameObject StartObj;
    [Comment("次數文字框", CommentType.Info)]
    public Text CountText;
    [Comment("結束的元件", CommentType.Info)]
    public GameObject EndObj;
    [Comment("贏分文字框", CommentType.Info)]
    public Text WinMoneyText;

    /// <summary>
    /// 開始: 顯示得到的次數 (text 不為空時接在次數後)
    /// </summary>
    public IEnumerator Show(Info info, int count, int slotId, string text)
    {
        DebugEx.Log("機台 ", slotId, " 得到次數: ", count);
        CountText.text = string.IsNullOrEmpty(text) ? count.ToString() : count + " " + text;
        yield return CoroutineV2.Single(Show(info)).Start();
    }

    /// <summary>
    /// 結束: 顯示共贏得的金額
    /// </summary>
    public IEnumerator Show(Info info, double winMoney)
    {
        WinMoneyText.text = ((long)winMoney).ExFormatNumberWithComma();
        yield return CoroutineV2.Single(Show(info)).Start();
    }

    private IEnumerator Show(Info info)
    {
        StartObj.SetActive(info == Info.StartNoClose);
        EndObj.SetActive(info == Info.EndNoClose);
        gameObject.SetActive(true);
        yield return CoroutineV2.WaitTime(1f).Start();
    }
}
