public class Setting21 : BaseSlotSetting
{
    public override int ID
    {
        get { return 21; }
    }

    public override bool IsHaveFreeSpin
    {
        get { return true; }
    }

    public override int FreeSpinRollerID
    {
        get { return 21; }
    }

    public override string[] BoneBodys
    {
        get { return new string[] { "SlotMain_21.psd" }; }
    }
}
