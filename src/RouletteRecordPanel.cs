using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 輪盤開獎記錄: 由新到舊列出開出的號碼 (紅/黑/綠)
/// </summary>
public class RouletteRecordPanel : MonoBehaviour
{
    [Header("記錄列表")]
    public Transform RecordContent;

    [Header("一筆記錄的樣板(含 Text)")]
    public GameObject RecordItem;

    [Header("最多顯示幾筆")]
    public int MaxRecord = 20;

    private List<int> redNums = new List<int>();

    /// <summary>
    /// 初始化: 清空記錄, 關閉面板
    /// </summary>
    public void Init()
    {
        redNums.Clear();
        foreach (KeyValuePair<string, Json> item in Common.Settings.CSSettingsV3.Roulette.Odds[(int)RouletteBet.Red].Value)
        {
            redNums.Add((int)item.Value);
        }

        RecordContent.ExRemoveAllChildren();
        RecordItem.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 加入一筆開出的號碼 (放在最前面)
    /// </summary>
    public void AddReocrd(int num)
    {
        GameObject item = RecordContent.gameObject.ExAddChild(RecordItem);
        item.name = num.ToString();
        item.SetActive(true);
        item.transform.SetAsFirstSibling();

        Text text = item.GetComponentInChildren<Text>(true);
        text.text = num.ToString();
        text.color = num == 0 ? Color.green : (redNums.Contains(num) ? Color.red : Color.black);

        if (RecordContent.childCount > MaxRecord)
        {
            Destroy(RecordContent.GetChild(RecordContent.childCount - 1).gameObject);
        }
    }

    public void OnClick_Close()
    {
        gameObject.SetActive(false);
    }
}
