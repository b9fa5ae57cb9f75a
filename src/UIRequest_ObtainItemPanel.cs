/*
 * Describes the item-obtained popup: its prefab path and a ShowData array of items, auto-close
 * flag, style, second button text and extra callback, in that order.
 */
using Common.Data;
using Common.Settings;
using static Common.Settings.TablesV3.MissionTable;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_ObtainItemPanel : UIRequest
{
    public override string Path { get { return "prefabs/UI/ObtainItemPanel"; } }

    public UIRequest_ObtainItemPanel(IResourceItem[] items, bool isAutoClose, ObtainUIStyle style, string secBtnTxt, System.Action exCallBack)
    {
        ShowData = new object[] { items, isAutoClose, style, secBtnTxt, exCallBack };
    }
}
