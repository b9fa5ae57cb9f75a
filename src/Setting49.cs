public class Setting49 : BaseSlotSetting
{
    public override int ID
    {
        get { return 49; }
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
        get { return 49; }
    }
}
