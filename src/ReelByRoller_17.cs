/*
 * Exposes the SymbolType3 component on the symbol object at a roller index.
 */
using UnityEngine;

public class ReelByRoller_17 : ReelBase {

	public SymbolType3 GetSymbo3TypeByRollerIndex(int index){
		return GetSymbolObjByRollerIndex(index).GetComponent<SymbolType3>();
	}
}
