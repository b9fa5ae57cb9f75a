/*
 * Fills one row of the rank reward list. Ranks 1 to 3 get a badge sprite, and any other rank gets
 * a "start-end" range as text. A listed set of resource types gets an icon, and the amount is
 * always written with thousands separators. The caller passes the start of the rank range as
 * preIndex and its end as postIndex.
 */
using UnityEngine;
using Common;
using Common.Data;
using UnityEngine.UI;
using Common.Settings;


public class RankAwardListObj : MonoBehaviour
{
    [HeavyDutyInspector.Comment("排名徽章", HeavyDutyInspector.CommentType.Info)]
    public Image IndexImg;
    [HeavyDutyInspector.Comment("排名文字", HeavyDutyInspector.CommentType.Info)]
    public Text IndexTxt;
    [HeavyDutyInspector.Comment("資源類型", HeavyDutyInspector.CommentType.Info)]
    public Image ResourceIcon;
    [HeavyDutyInspector.Comment("資源數量", HeavyDutyInspector.CommentType.Info)]
    public Text ResourceNum;
    [HeavyDutyInspector.Comment("徽章圖片", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] Top3Pic;

    public void SetData(int preIndex,ResourceItemType type,int num,int postIndex = 0)
    {
        // Ranks 1 to 3 map to Top3Pic[0] to Top3Pic[2], so at least three sprites must be
        // assigned. For example, preIndex 4 with postIndex 10 shows "4-10"; if postIndex is left
        // at its default, the text ends in "-0".
        if (preIndex <= 3 && preIndex >= 1)
        {
            IndexTxt.gameObject.SetActive(false);
            IndexImg.gameObject.SetActive(true);
            IndexImg.sprite = Top3Pic[preIndex - 1];
        }
        else
        {
            IndexTxt.gameObject.SetActive(true);
            IndexImg.gameObject.SetActive(false);
            IndexTxt.text = preIndex + "-" + postIndex;
        }

        // Only these six types show an icon, looked up by the enum's integer value. Any other type
        // hides the icon and leaves only the number.
        switch (type)
        {
            case ResourceItemType.Money:
            case ResourceItemType.Contribution:
            case ResourceItemType.Exp:
            case ResourceItemType.VipPoint:
            case ResourceItemType.GuestMoney:
            case ResourceItemType.HappyTicket:
                ResourceIcon.gameObject.SetActive(true);
                MainControl.Instance.MainSourceManager.ResourceItemIcon.Set(ResourceIcon, (int)type, false);
                break;
            default:
                ResourceIcon.gameObject.SetActive(false);
                break;
        }
        ResourceNum.text = num.ExFormatNumberWithComma();
    }
}
