/*
 * UIRequest_DealPanel picks the portrait or landscape DealPanel prefab path, depending on the
 * current screen orientation.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine;
using Common.Data;
using Common.Settings;
using static Common.Settings.TablesV3.ShopTable;

public class UIRequest_DealPanel : UIRequest
{
    public override string Path
    {
        get
        {
            return MainControl.Instance.IsPortrait ? "prefabs/UI/Deal/DealPanel_Portrait" : "prefabs/UI/Deal/DealPanel";

        }
    }
}
