/*
 * Carries the SingleFriendData for FriendInfoPanel as its single show-data entry, together with
 * the prefab path used to create that panel.
 */
using UnityEngine;
using Common;
using Common.Data;

public class UIRequest_FriendInfoPanel : UIRequest
{
    public UIRequest_FriendInfoPanel(SingleFriendData data)
    {
        ShowData = new object[] { data };
    }

    public override string Path
    {
        get { return "prefabs/UI/FriendPanel/FriendInfoPanel"; }
    }
}
