/*
 * Builds the show request for the stamp package panel, wrapping the JSON data as its only show
 * argument and choosing the portrait or landscape prefab path.
 */
using UnityEngine;
using Common;

public class UIRequest_StampPackagePanel : UIRequest
{
    public UIRequest_StampPackagePanel(Json datas)
    {
        ShowData = new object[] { datas };
    }

    public override string Path
    {
        get
        {
            if (MainControl.Instance.IsPortrait)
            {
                return "prefabs/UI/BonusStamp/BonusStampsPackagePanel_Portrait";
            }
            return "prefabs/UI/BonusStamp/BonusStampsPackagePanel";
        }
    }
}
