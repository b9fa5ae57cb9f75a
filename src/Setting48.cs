/// <summary>
/// Fixed setup for slot 48: its ID, which backgrounds and features it has, and the two layered art
/// files it loads. CurTreasureCount is shared, changing state: the roller raises it after each bowl
/// fly and reads it for the bowl stage, and the poke bonus sets it back to zero.
/// </summary>
public class Setting48 : BaseSlotSetting
{
    public override int ID
    {
        get
        {
            return 48;
        }
    }

    public override bool IsHaveSlotBg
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

    public override bool IsHaveLanguageLogoName
    {
        get
        {
            return false;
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

    public override string[] BoneBodys
    {
        get
        {
            return new string[] {
                "SlotMain_48.psd",
                "SlotBonusBg_48.psd"
            };
        }
    }

    public int CurTreasureCount;
}
