public class Setting7 : BaseSlotSetting
{
    public override int ID
    {
        get { return 7; }
    }

    public override bool IsHaveFreeSpin
    {
        get { return true; }
    }

    public override int FreeSpinRollerID
    {
        get { return 7; }
    }

    public override bool IsHaveFreeSpinBg
    {
        get { return true; }
    }

    public override string[] BoneBodys
    {
        get { return new string[] { "SlotMain_7.psd" }; }
    }
}
