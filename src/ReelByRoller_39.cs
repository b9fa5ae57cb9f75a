/*
 * When the leading symbol's table row has a non-zero same_shift, newType is reworked through
 * CheckNextPic at ShowAnsTimes 1 and at ShowSymbolNum+1. At the final step, BackShowType is also
 * called when the upcoming GetWillShowType value pairs with the new type.
 */
using UnityEngine;

public class ReelByRoller_39 : ReelBase {

	protected override int CheckContinuousPic(SymbolType1 symbol,int newType){
		
		Engine.TableV3.ITableRow symbolTable = CheckSymbolIdExist(symbol.NowType);
		if(symbolTable == null || (int)symbolTable["same_shift"] == 0){
			return newType;
		}
		
		if(ShowAnsTimes == 1 || ShowAnsTimes == ShowSymbolNum+1){
			int nextPic = CheckNextPic(symbol.NowType, newType);
			if(nextPic != -1){
				if(ShowAnsTimes == 1){
					ShowAnsTimes = 0;
				}
				newType = nextPic;
			}
			
			if(ShowAnsTimes == ShowSymbolNum+1){
				nextPic = GetWillShowType();
				nextPic = CheckNextPic(newType,nextPic);
				if (nextPic != -1) {
					BackShowType();
				}
			}
		}
		return newType;
	}
	
	/// <summary>
	/// Both types zero picks FindNeedReelIndex(0, false), both non-zero picks FindNeedReelIndex(0,
	/// true), and a mixed pair returns -1.
	/// </summary>
	private int CheckNextPic(int mcSymbolType,int newSymbolType){
		int selectReelIndex = -1;
		if(mcSymbolType == 0 && newSymbolType == 0){
			selectReelIndex = FindNeedReelIndex(0,false);
		}
		else if(mcSymbolType != 0 && newSymbolType != 0){
			selectReelIndex = FindNeedReelIndex(0,true);
		}
		return selectReelIndex;
	}
}
