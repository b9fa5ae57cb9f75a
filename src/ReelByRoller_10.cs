/*
 * Reworks the base CheckContinuousPic result at ShowAnsTimes 1 and at ShowSymbolNum+1. When
 * CheckContinuousTable returns -1 for the leading symbol, CheckNextPic may supply a replacement.
 * At the final step, if the upcoming type from GetWillShowType pairs with the result, BackShowType
 * is called.
 */
using UnityEngine;

public class ReelByRoller_10 : ReelBase {

	protected override int CheckContinuousPic(SymbolType1 firstSymbol,int newType){
		
		int resultType = base.CheckContinuousPic(firstSymbol,newType);

		if(ShowAnsTimes == 1 || ShowAnsTimes == ShowSymbolNum+1){
			int findResult = CheckContinuousTable(firstSymbol.NowType,false);
			if(findResult == -1){
				int nextPic = CheckNextPic(firstSymbol.NowType, resultType);
				if(nextPic != -1){
					if(ShowAnsTimes == 1){
						ShowAnsTimes = 0;
					}
					return nextPic;
				}
			}


			if(ShowAnsTimes == ShowSymbolNum+1){
				int mcSymboType = FindLastContinuousPic (resultType);
				if(mcSymboType != -1){
					FindNeedReelIndex (resultType, true);
				}else{
					int willSymbolType = GetWillShowType();
					willSymbolType = CheckNextPic(resultType,willSymbolType);
					if (willSymbolType != -1) {
						 BackShowType();
					}
				}
			}
		}

		return resultType;
	}

	private int CheckNextPic(int mcSymbolType,int newSymbolType){
		int selectReelIndex = -1;
		// Two zero types redraw until CheckContinuousTable(index, true) is no longer above -1. Two
		// non-zero types take a single FindNeedReelIndex(0, true). A mixed pair returns -1.
		if(mcSymbolType == 0 && newSymbolType == 0){
			selectReelIndex = FindNeedReelIndex(0,false);
			while(CheckContinuousTable(selectReelIndex,true) > -1){
				selectReelIndex = FindNeedReelIndex(0,false);
			}
		}
		else if(mcSymbolType != 0 && newSymbolType != 0){
			selectReelIndex = FindNeedReelIndex(0,true);
		}
		return selectReelIndex;
	}

}
