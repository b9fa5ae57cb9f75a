using UnityEngine;

public class Setting10 : BaseSlotSetting
{
    public override int ID
    {
        get { return 10; }
    }

    public override bool IsHaveFreeSpin
    {
        get { return true; }
    }

    public override string[] BoneBodys
    {
        get { return new string[] { "SlotMain_10.psd", "SlotBonus_10.psd" }; }
    }
}
