using UnityEngine;

public class Setting34 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 34;
        }
    }

    public override int FreeSpinRollerID
    {
        get
        {
            return 34;
        }
    }

    public override bool IsHaveFreeSpin
    {
        get
        {
            return true;
        }
    }

    public override bool IsHaveReSpin
    {
        get
        {
            return true;
        }
    }

    public override string[] BoneBodys
    {
        get
        {
            return new[]
            {
                "SlotMain_34.psd"
            };
        }
    }
}
