/*
 * Exposes the SymbolType25 component of the symbol at a roller index. CreateReel stores the reel's
 * identity and spacing, resets its symbol maps and bounce flags, then runs IniPosition.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReelByRoller_25 : ReelBase {

	public SymbolType25 GetSymbo4TypeByRollerIndex(int index){
		return GetSymbolObjByRollerIndex(index).GetComponent<SymbolType25>();
	}

	public override void CreateReel(int slotId, int index,int layer ,Vector3 spaceXY, Vector3 iniPos){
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
		// An existing SymbolTable is kept; SetSymbolTable(null) runs only when none is set.
		if(SymbolTable == null){
			SetSymbolTable(null);
		}
		IniPosition();
	}
}
