/*
 * Declares slot 54's fixed settings: a slot background, free spins on roller 54 with their own
 * background, no language logo, and two PSD bone bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting54 : BaseSlotSetting
{
    public override int ID { get { return 54; } }

    public override bool IsHaveLanguageLogoName { get { return false; } }

    public override bool IsHaveSlotBg { get { return true; } }

    public override bool IsHaveFreeSpin { get { return true; } }

    public override int FreeSpinRollerID { get { return 54; } }

    public override bool IsHaveFreeSpinBg { get { return true; } }

    public override string[] BoneBodys { get { return new string[] { "SlotMain_54.psd", "Collect_1.psd" }; } }
}
