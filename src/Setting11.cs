/*
 * Declares game 11's slot setting: id 11, free-spin roller 11, with free spins and a slot
 * background.
 */
using Common.Settings;
using UnityEngine;
using UI;
using UnityEngine.UI;
using DG.Tweening;
public class Setting11 : BaseSlotSetting
{
    public override int ID { get { return 11; } }
    public override int FreeSpinRollerID { get { return 11; } }
    public override bool IsHaveFreeSpin { get { return true; } }
    public override bool IsHaveSlotBg { get { return true; } }


    /// <summary> 骨架名稱(預設取遊戲圖片PSD) </summary>
    public override string[] BoneBodys
    {
        // A new one-element array is built on each read.
        get { return new string[] { "SlotMain_11.psd" }; }
    }
}
