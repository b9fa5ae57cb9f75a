public class Setting43 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 43;
        }
    }

    public override bool IsHaveFreeSpin
    {
        get
        {
            return true;
        }
    }

    public override int FreeSpinRollerID
    {
        get
        {
            return 43;
        }
    }

    public override bool IsHaveSlotBg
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
                "SlotMain_43.psd",
                "HQ_SlotMain_43.psd"
            };
        }
    }
}
