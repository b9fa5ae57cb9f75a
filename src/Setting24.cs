/*
 * Declares slot 24's fixed flags, IDs and background files, plus CurTreasureCount, which Roller_24
 * increments and SlotBonusGame_24 reads and then resets.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = FishDebug;

public class Setting24 : BaseSlotSetting
{
    public int CurTreasureCount;
    public override int FreeSpinRollerID => 24; //return your free game roller id
    
    public override bool IsHaveFreeSpin => true;

    public override bool IsHaveBonusGame => true;

    public override bool IsHaveSlotBg => true;

    public override bool IsHaveFreeSpinBg => true;

    public override int ID => 24;

    public override string[] BoneBodys
    {
        get { return new[] { "SlotMain_24.psd", "BonusBg.jpg" }; }
    } //主遊戲和free game的psd
}
