/*
 * CreateReel records the slot, index, layer and spacing, and moves the reel to iniPos, saving the
 * stored localPosition as IniPos. It names the reel "Reel"+index, creates empty symbol maps and
 * sets both bounce flags before IniPosition runs.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ReelByRoller_31 : ReelBase {

	

	public override void CreateReel(int slotId, int index ,int layer,Vector3 spaceXY,Vector3 iniPos){

		SlotId = slotId;
		ReelIndex = index;
		NowLayer = layer;
		SpaceXY = spaceXY;
		transform.localPosition = iniPos;
		IniPos = transform.localPosition;
		this.gameObject.name = "Reel"+index;
		SymbolDicInRoller = new Dictionary<int,GameObject>();
		SymbolDicInReelByInRollerIndex = new Dictionary<int,int>();
		
		BeforBounceAniEnd = true;
		AfterBounceAniEnd = true;
		if(SymbolTable == null){
			SetSymbolTable(null);
		}
		IniPosition();
	}

}
