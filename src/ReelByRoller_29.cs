/*
 * Steers answer symbols from RandomData's flag and symbol entries and from ServerData.
 * CheckContinuousPic arms IsKeepRun, which makes the next UpdateShowParam return GetShowType
 * instead of the answer. At the first answer step (once, guarded by BeforeAns) and at the final
 * step, it asks ChangePic for a reel index.
 */
using UnityEngine;

public class ReelByRoller_29 : ReelBase {

	public bool BeforeAns = true;
	public Json RandomData = null;

	public Json ServerData = null;
	public bool IsShowAns = false;
	private bool IsKeepRun = false;
	
	protected override int UpdateShowParam(int ans){
		
		if(IsKeepRun || IsRunAni || ReadyHandT != -1 || ans == -1){
			IsKeepRun = false;
			return GetShowType();
		}else{
			IsShowAns = true;
			ShowAnsTimes ++;
			return ans;
		}
	}

	
	
	protected override int CheckContinuousPic(SymbolType1 firstSymbol, int newType){
		
		if((int)ServerData == 0 || newType <= 0 || IsShowAns){
			IsKeepRun = false;
		}else{
			IsKeepRun = true;
		}
		
		if(BeforeAns && ShowAnsTimes == 1){
			BeforeAns = false;
			ShowAnsTimes = 0;
			int newCheckType =ChangePic(2);
			return  newCheckType;
		}
		else if(ShowAnsTimes == ShowSymbolNum+1){
			int newCheckType =ChangePic(1);
			return  newCheckType;
		}
					
		return newType;
	}
		
	private int ChangePic(int Pos) {
		int ReturnReelInx =  0 ;
		if( (int)RandomData["flag"] == Pos && (int)RandomData["symbol"] != -1) {
			ReturnReelInx = FindNeedReelIndex((int)RandomData["symbol"],true);	
		}
					  				
		// Flag -1 overrides any earlier pick with FindNeedReelIndex(0, true). For flag 0, or a
		// flag naming the other position, picks are redrawn until they aren't 0, 1 or 2. Example:
		// Pos 2 with flag 2 and symbol 5 keeps FindNeedReelIndex(5, true).
		if ( (int)RandomData["flag"] ==  -1) {
		    ReturnReelInx = FindNeedReelIndex(0,true);
		} else if ( ((int)RandomData["flag"] ==  0) || ((int)RandomData["flag"] != Pos) ) {
			ReturnReelInx = FindNeedReelIndex(0,false);	
			while( ReturnReelInx == 0 || (ReturnReelInx==2 || ReturnReelInx == 1)) {
				ReturnReelInx = FindNeedReelIndex(0,false);		
			}
		}
		return ReturnReelInx;
			
	}     
}
