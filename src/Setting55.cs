/// <summary>
/// Fixed configuration of slot 55: its ID, a bonus game but no free spin, free-spin background,
/// logo or language logo name, and the asset file names returned by BoneBodys as a new array on
/// each read.
/// </summary>
public class Setting55 : BaseSlotSetting
{
    public override int ID { get { return 55; } }
    public override bool IsHaveFreeSpin { get { return false; } }
    public override bool IsHaveFreeSpinBg { get { return false; } }
    public override bool IsHaveBonusGame { get { return true; } }
    public override bool IsHaveLogo { get { return false; } }
    public override bool IsHaveLanguageLogoName { get { return false; } }

    public override string[] BoneBodys
    {
        get
        {
            return new string[]
            {
            "SlotMain_55.psd",
            "Bonusgame_55.psd",
            "Bonusgame_BG_55.png",
            "SlotBonusBg_55_1.jpg",
            "SlotBonusBg_55_2.jpg",
            "SlotBonusGamePanel_bg_55.jpg",
            "Collect_2.psd",
            };
        }
    }
}
