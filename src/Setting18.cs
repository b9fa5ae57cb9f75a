public class Setting18 : BaseSlotSetting
{
    public override int ID
    {
        get { return 18; }
    }

    public override bool IsHaveFreeSpin
    {
        get { return true; }
    }

    public override string[] BoneBodys
    {
        get { return new string[] { "SlotMain_18.psd" }; }
    }
}
