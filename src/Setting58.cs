public class Setting58 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 58;
        }
    }

    public override bool IsHaveFreeSpin
    {
        get
        {
            return true;
        }
    }

    public override bool IsHaveBonusGame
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
            return 58;
        }
    }

    public override string[] BoneBodys
    {
        get
        {
            return new[]
            {
                "SlotMain_58.psd"
            };
        }
    }
}
