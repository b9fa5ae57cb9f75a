/*
 * A UI request for the BonusPoke_17 prefab path that carries the caller's data as InitData.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_BonusPoke_17 : UIRequest
{
    public UIRequest_BonusPoke_17(object[] SendData)
    {
        InitData = SendData;
    }

    public override string Path
    {
        get { return "Slot/UI/BonusGame/Bonus17/BonusPoke_17"; }
    }
}
