/*
 * Gives UIManager the prefab path to load for the VIP exclusive panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyrevio.UI;
using Common.Settings;
using HeavyDutyInspector;
using Transform = UnityEngine.Transform;

public class UIRequest_VIPExclusivePanel : UIRequest
{
    public override string Path
    {
        get
        {
            return "prefabs/UI/Payment/VIPExclusivePanel";
        }
    }
}
