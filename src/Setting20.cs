/*
 * Sets fixed values for slot 20: its ID, free-spin roller ID and bottom UI ID are all 20, free
 * spin is enabled, and two bone files are listed.
 */
using UnityEngine;

public class Setting20 : BaseSlotSetting
{
	public override int FreeSpinRollerID { get { return 20; } }

	public override bool IsHaveFreeSpin { get { return true; } }

	public override int FreeSpinBottomUIID { get { return 20; } }

	public override int ID { get { return 20; } }

	public override string[] BoneBodys {
		get {
			return new [] {	"SlotMain_20.psd" ,
							"SlotFree_20.psd" };
		}
	}
}
