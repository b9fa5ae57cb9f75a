using EngineU5; using Common;
using UnityEngine;
using UnityEngine.UI;

public class Setting6 : BaseSlotSetting
{
    /// <summary>
    /// 遊戲版本ID
    /// </summary>
    public override int ID
    {
        // This ID keys the setting lookups and the total bet for this game.
        get { return 6; }
    }
    /// <summary>
    /// 是否有FreeGame
    /// Slot管理器會依此屬性創立FreeSpinState
    /// </summary>
    public override bool IsHaveFreeSpin
    {
        // Returning true makes the slot manager create a FreeSpinState for this game.
        get { return true; }
    }
    /// <summary>
    /// FGID
    /// </summary>
    public override int FreeSpinRollerID
    {
        get { return 6; }
    }
    /// <summary>
    /// 是否有SlotBG特效
    /// </summary>
    public override bool IsHaveSlotBg
    {
        get { return true; }
    }
    /// <summary>
    /// 是否有FreeSpinBG特效
    /// </summary>
    public override bool IsHaveFreeSpinBg
    {
        get { return true; }
    }
    /// <summary>
    /// 骨架名稱
    /// </summary>
    public override string[] BoneBodys
    {
        get
        {
            // A new array is built on every read.
            return new string[] { "SlotMain_6.psd" };
        }
    }
}
