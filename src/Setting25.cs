public class Setting25 : BaseSlotSetting
{
    public override int ID
    {
        get { return 25; }
    }

    public override bool IsHaveFreeSpin
    {
        get { return true; }
    }

    public override bool IsHaveReSpin
    {
        get { return true; }
    }

    public override int FreeSpinRollerID
    {
        get { return 25; }
    }

    public override string[] BoneBodys
    {
        get { return new string[] { "SlotMain_25.psd" }; }
    }
}
