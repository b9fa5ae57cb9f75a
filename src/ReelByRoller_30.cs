/*
 * Emits extra answer symbols derived from SymbolValDown before the real answers, and swaps the
 * final symbol for SymbolValUp minus 3. A newType above 13 arms IsKeepRun in CheckContinuousPic,
 * which holds UpdateShowParam on GetShowType until a shown type of 13 or less clears it. The count
 * field tracks how many extra symbols have been emitted.
 */
using UnityEngine;

public class ReelByRoller_30 : ReelBase {

	private bool IsKeepRun = false;
	public bool IsAddAnsSymbol = true;
	public bool IsShowAns = false;
	public int SymbolValUp = 0;
	public int SymbolValDown = 0;
	public int count = 0;
	protected override int UpdateShowParam(int ans){
		
		int getShowType = GetShowType();
		
		if(IsKeepRun || IsRunAni || ReadyHandT != -1 || ans == -1){
			if(IsKeepRun && getShowType <= 13){
				IsKeepRun = false;
			}
			return getShowType;
		}else{
			IsShowAns = true;
			// Per block of twelve starting at 14, values 14–16 emit +9, +6 and +3 on successive
			// calls, 17–19 emit +6 and +3, and 20–22 emit +3. The same holds for 26–28, 29–31,
			// 32–34 and so on up to 70. None of these calls advance ShowAnsTimes. Example:
			// SymbolValDown 15 yields 24, 21 and 18, then normal answers follow.
			if(IsAddAnsSymbol && ShowAnsTimes == 0 && SymbolValDown > 13){
				if((SymbolValDown >= 20 && SymbolValDown <= 22) || (SymbolValDown >= 32 && SymbolValDown <= 34)|| 
					(SymbolValDown >= 44 && SymbolValDown <= 46)|| (SymbolValDown >= 56 && SymbolValDown <= 58)
					|| (SymbolValDown >= 68 && SymbolValDown <= 70)){
					if(count == 0){
						IsAddAnsSymbol = false;
						return CheckReel(SymbolValDown+3);
					}
				}else if((SymbolValDown >= 17 && SymbolValDown <= 19) || (SymbolValDown >= 29 && SymbolValDown <= 31)|| 
					(SymbolValDown >= 41 && SymbolValDown <= 43)|| (SymbolValDown >= 53 && SymbolValDown <= 55)
					|| (SymbolValDown >= 65 && SymbolValDown <= 67)){
					if(count == 0){
						count ++;
						return CheckReel(SymbolValDown+6);
					}else if(count == 1){
						count ++;
						IsAddAnsSymbol = false;
						return CheckReel(SymbolValDown+3);
					}
				}else if((SymbolValDown >= 14 && SymbolValDown <= 16) || (SymbolValDown >= 26 && SymbolValDown <= 28)|| 
					(SymbolValDown >= 38 && SymbolValDown <= 40)|| (SymbolValDown >= 50 && SymbolValDown <= 52)
					|| (SymbolValDown >= 62 && SymbolValDown <= 64)){
					if(count == 0){
						count ++;
						return CheckReel(SymbolValDown+9);
					}else if(count == 1){
						count ++;
						return CheckReel(SymbolValDown+6);
					}else if(count == 2){
						count ++;
						IsAddAnsSymbol = false;
						return CheckReel(SymbolValDown+3);
					}
				}
			}
		
			ShowAnsTimes ++;
			if(ans == 0){
				return GetShowType();
			}else{
				return ans;
			}
		}
	}
	
	/// <summary>
	/// Negative types become 0; other values pass through unchanged.
	/// </summary>
	private int CheckReel(int picType){
		if(picType < 0 ){
			return 0;
		}else{
			return picType;
		}
	}
	
	protected override int CheckContinuousPic(SymbolType1 firstSymbol, int newType){
		
		if(newType <= 13 || IsShowAns){
			IsKeepRun = false;
		}else{
			IsKeepRun = true;
		}
		
		if(ShowAnsTimes == ShowSymbolNum+1){
			// At the final step, values 17–25 of each block (up to 73) are replaced by SymbolValUp
			// minus 3; for example, 20 becomes 17.
			if((SymbolValUp >= 17 && SymbolValUp <= 25) || (SymbolValUp >= 29 && SymbolValUp <= 37)|| 
				(SymbolValUp >= 41 && SymbolValUp <= 49)|| (SymbolValUp >= 53 && SymbolValUp <= 61)
				|| (SymbolValUp >= 65 && SymbolValUp <= 73)){
				return CheckReel(SymbolValUp - 3);
			}
		}
		
		return newType;
	}
	
}
