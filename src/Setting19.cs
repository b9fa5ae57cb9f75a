public class Setting19 : BaseSlotSetting
{
    public override int ID
    {
        get { return 19; }
    }

    public override bool IsHaveFreeSpin
    {
        get { return true; }
    }

    public override int FreeSpinRollerID
    {
        get { return 19; }
    }

    public override string[] BoneBodys
    {
        get { return new string[] { "SlotMain_19.psd" }; }
    }
}
