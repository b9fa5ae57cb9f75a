/*
 * When BonusData is non-zero, CheckSymbol injects symbol 3 once and then resets BonusData to 0. A
 * value of -1 injects it at ShowAnsTimes 0, and 1 injects it at ShowSymbolNum+1.
 */
using UnityEngine;

public class ReelByRoller_16 : ReelBase {
	public int BonusData = 0;
	private bool GetChage = false;

	protected override int UpdateShowParam(int ans){
		if(BonusData == 0){
			return base.UpdateShowParam(ans);
		}else{
			return CheckSymbol(ans);
		}
	}

	private int CheckSymbol(int ans){
		if(BonusData == -1 && ShowAnsTimes == 0){
			BonusData = 0;
			GetChage = true;
			return 3;
		}
		else if(BonusData == 1 && ShowAnsTimes == ShowSymbolNum+1){
			BonusData = 0;
			GetChage = true;
			return 3;
		}else if(ans == -1){
			return GetShowType();
		}else{
			ShowAnsTimes ++;
			return ans;
		}
	}
	/// <summary>
	/// GetChage skips the base shift for the one injected symbol 3 and then clears itself.
	/// </summary>
	protected override void CheckShiftPic(SymbolType1 symbol,int newType){
		if(!GetChage){
			base.CheckShiftPic (symbol, newType);
		}else{
			GetChage = false;
		}
	}
}
