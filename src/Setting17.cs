public class Setting17 : BaseSlotSetting
{
    public override int ID
    {
        get { return 17; }
    }

    public override bool IsHaveFreeSpin
    {
        get { return true; }
    }

    public override bool IsHaveBonusGame
    {
        get { return true; }
    }

    public override int FreeSpinRollerID
    {
        get { return 17; }
    }

    public override string[] BoneBodys
    {
        get { return new string[] { "SlotMain_17.psd" }; }
    }
}
