using UnityEngine;

public class Setting33 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 33;
        }
    }

    public override int FreeSpinRollerID
    {
        get
        {
            return 33;
        }
    }

    public override bool IsHaveFreeSpin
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
                "SlotMain_33.psd"
            };
        }
    }
}
