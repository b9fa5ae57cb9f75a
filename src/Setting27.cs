using UnityEngine;

public class Setting27 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 27;
        }
    }

    public override int FreeSpinRollerID
    {
        get
        {
            return 27;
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
                "SlotMain_27.psd"
            };
        }
    }
}
