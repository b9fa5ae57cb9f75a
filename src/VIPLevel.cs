/*
 * Keeps only the child whose name ends in the digit equal to keepLv and destroys the rest; a
 * non-digit last character throws.
 */
using System;
using Common.Data;
using Common.Resource;
using Common.Settings;
using Engine.GameDatas;
using UnityEngine;
using UnityEngine.UI;

using UniLinq;

public class VIPLevel : MonoBehaviour {
	public GameObject[] Levels;

	public void UpdateUI(int keepLv) {
		ArrayExtension.ForEach( Levels, x => { 
			var selectLV= Convert.ToInt16(x.name.Substring( x.name.Length -1,1 ));
			if (keepLv != (selectLV)) {
				Destroy ( x );
			} 
		});
	}


}
