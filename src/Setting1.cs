/// <summary>
/// Fixed settings for slot 1: ID 1 and free spins on roller 1 with their own background. It also
/// names two layout source files, one for the main view and one for the free-spin view.
/// </summary>
public class Setting1 : BaseSlotSetting
{
    public override int ID
    {
        get { return 1; }
    }

    public override bool IsHaveFreeSpin
    {
        get { return true; }
    }

    public override int FreeSpinRollerID
    {
        get { return 1; }
    }

    public override bool IsHaveFreeSpinBg
    {
        get { return true; }
    }

    public override string[] BoneBodys
    {
        get { return new string[] { "SlotMain_1.psd", "SlotFreeSpin_1.psd" }; }
    }
}
