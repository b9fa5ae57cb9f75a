/*
 * Fixed configuration for slot 28: free spins and a bonus game are enabled, free spins run on this
 * slot's own roller, and type 1 is the free-spin symbol.
 */
using UnityEngine;
using DG.Tweening;
using Common.Audio;

public class Setting28:BaseSlotSetting
{
	public override int ID { get { return 28;} }
	public override bool IsHaveFreeSpin { get { return true;} }
	public override bool IsHaveBonusGame { get { return true;} }
	public override int FreeSpinRollerID { get {return ID;} }
	public override int FreeSpinSymbolID { get {return 1;} }
	public override bool IsHaveSlotBg {  get { return true; } }
	public override bool IsHaveFreeSpinBg {  get { return true; } }
	public override bool IsHaveLanguageLogoName { get { return false; } }
	public override string[] BoneBodys {
		get{
			// A new array is returned on every read.
			return new string[]{ "SlotMain_28.psd", "SlotBonus_28_BG.jpg", "SlotBonus_28_BG_2.jpg" };
		}
	}
}
