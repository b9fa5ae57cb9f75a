public class Setting51 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 51;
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
}
