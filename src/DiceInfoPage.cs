using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 骰寶規則頁: 各VIP等級的押注上限
/// </summary>
public class DiceInfoPage : MonoBehaviour
{
    [Header("大小單骰上限 (VIP 0~5), 其他押注區上限 (VIP 0~5)")]
    public Text[] numText;

    public void setText()
    {
        for (int i = 0; i < numText.Length / 2; i++)
        {
            numText[i].text = ((double)Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[101 + i].Value).ExFormatNumberWithComma();
            numText[i + numText.Length / 2].text = ((double)Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[201 + i].Value).ExFormatNumberWithComma();
        }
    }
}
