/*
 * Opens the daily mission panel, choosing the portrait or landscape prefab from MainControl's
 * orientation each time Path is read.
 */
using UnityEngine;
using Engine;
using Common.Net;
using Common.Settings;
using Common.Data;

public class UIRequest_DailyMissionPanel : UIRequest
{
    public UIRequest_DailyMissionPanel()
    {

    }

    public override string Path
    {
        get
        {
            return !(MainControl.Instance.IsPortrait) ? "prefabs/Mission/LobbyDailyAwardPanel_N" : "prefabs/Mission/LobbyDailyAwardPanel_Portrait_N";
        }
    }
}
