/*
 * Fills one VIP set row with a title from the settings strings and one value text per VIP level.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaymentVipSetObj : MonoBehaviour
{
    [HeavyDutyInspector.Comment("標題",HeavyDutyInspector.CommentType.Info)]
    public Text UITitle;
    [HeavyDutyInspector.Comment("各VIP對應數值",HeavyDutyInspector.CommentType.Info)]
    public Text[] UIVipValues;
    public void SetData(VipSet set)
    {
        // In portrait the title is read 20 rows further on: a set value of 3 reads row 23 in
        // portrait and row 3 otherwise.
        int rowIndex = (MainControl.Instance.IsPortrait) ? 20 + (int)set : (int)set;
        UITitle.text = Common.Settings.CSSettingsV3.String.Get(rowIndex);

        // Text i-1 shows VIP level i, so the texts start at level 1.
        for (int i = 1; i <= UIVipValues.Length; i++)
        {
            UIVipValues[i - 1].text = Common.Settings.CSSettingsV3.Level.LevelVip[i].GetSetValueStr(set);
        }

    }
}
