using UnityEngine;

public class Setting12 : BaseSlotSetting
{
    public override int ID
    {
        get { return 12; }
    }

    public override bool IsHaveFreeSpin
    {
        get { return true; }
    }

    public override int FreeSpinRollerID
    {
        get { return 12; }
    }

    public override bool IsHaveSlotBg
    {
        get { return true; }
    }

    public override string[] BoneBodys
    {
        get { return new string[] { "SlotMain_12.psd" }; }
    }
}
