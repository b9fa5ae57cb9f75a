/// <summary>
/// Settings for slot 13: ID 13, with respin, bonus game and slot background enabled, and its asset
/// file list.
/// </summary>
public class Setting13 : BaseSlotSetting
{
    public override int ID => 13;
    public override bool IsHaveReSpin => true;
    public override bool IsHaveBonusGame => true;
    public override bool IsHaveSlotBg => true;
    public override string[] BoneBodys => new[] { "SlotBonus_13.psd", "SlotBonus_13_BG.jpg", "SlotMain_13.psd" };
}
