using UnityEngine;

public class ReelByRoller_21 : ReelBase {

	protected override int UpdateShowParam(int ans){

		if((IsRunAni || ReadyHandT != -1 || ans == -1)){
			// A 0 answer still advances ShowAnsTimes but shows a random type.
			return GetShowType();
		}else{
			ShowAnsTimes ++;
			if(ans == 0){
				return GetShowType();
			}else{
				return ans;
			}
		}
	}

}
