public class Setting9 : BaseSlotSetting
{
    public override int ID
    {
        get { return 9; }
    }

    public override int FreeSpinRollerID
    {
        get { return 9; }
    }

    public override bool IsHaveFreeSpin
    {
        get
        {
            return true;
        }
    }

    public override bool IsHaveFreeSpinBg
    {
        get
        {
            return true;
        }
    }
    //提早載入 Bundle檔
    public override string[] BoneBodys
    {
        get
        {
            return new string[] { "SlotMain_9.psd" };
        }
    }
}
