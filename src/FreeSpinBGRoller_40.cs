/*
 * Free-spin background reel that keeps all of BGRoller_40's building and filling logic and applies
 * the same 3x5 configuration through its own SetParams.
 */
using System.Collections.Generic;
using Common.Settings;
using UnityEngine;

/// <summary>
/// @file FreeSpinBGRoller_40.cs
/// @brief 小玩法股票元素控制器
/// </summary>
public class FreeSpinBGRoller_40 : BGRoller_40 {
    protected override void SetParams() {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 0);
        SymbolContentWH = new Vector2[] { new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148) };
        SymbolWH = new Vector2[] { new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148) };
		// The dictionary is replaced, not merged, so type 18 is the only size override here.
		SymbolTypeWithWH = new Dictionary<int, Vector2>{
			{18,  new Vector2(202, 150)},
		};
		SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 148), new Vector2(0, 148), new Vector2(0, 148), new Vector2(0, 148), new Vector2(0, 148) };
        // Reel centres sit 218 apart on x around zero, so the 202-wide cells leave a 16-unit gap
        // between columns.
        ReelXY = new Vector3[] { new Vector2(-436, 83), new Vector2(-218, 83), new Vector2(0, 83), new Vector2(218, 83), new Vector2(436, 83) };
        ReadyHandSymbolType = new int[] { 2 };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
		AllWinFreeGameSymbolNum = 5;
		WinFreeGameNum = 3;
    }
}
