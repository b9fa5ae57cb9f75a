using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shows either a wild-rate or a free-spin-count badge on a cloned symbol, mapping the value to a
/// sprite index and hiding the other badge.
/// </summary>
public class SymbolController_28 : MonoBehaviour {

	public Sprite[] wildSprites;
	public Sprite[] freeSprites;
	/// <summary>
	/// Rates 2 to 5 map to sprites 0 to 3; any other rate throws KeyNotFoundException.
	/// </summary>
	private Dictionary<int,int> wildDic = new Dictionary<int, int>{
		{2 , 0},
		{3 , 1},
		{4 , 2},
		{5 , 3}
	};
	/// <summary>
	/// Only these seven counts have sprites.
	/// </summary>
	private Dictionary<int,int> freeDic = new Dictionary<int, int>{
		{3 , 0},
		{5 , 1},
		{7 , 2},
		{8 , 3},
		{10 , 4},
		{12 , 5},
		{15 , 6}
	};
	public Image Wild;
	public Image Free;
	public void SetWild(int wildRate){
		if (Free != null) {
			Free.gameObject.SetActive (false);
		}
		Wild.sprite = wildSprites [wildDic [wildRate]];
		Wild.gameObject.SetActive (true);
	}

	public void SetFree(int freeTimes){
		if (Wild != null) {
			Wild.gameObject.SetActive (false);
		}
		Free.sprite = freeSprites [freeDic [freeTimes]];
		Free.gameObject.SetActive (true);
	}

}
