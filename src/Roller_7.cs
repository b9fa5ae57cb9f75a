using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Roller_7 : RollerType1
{
	/// <summary>
	/// 這一轉出現Wild的軸 (Wild會擴展成整軸)
	/// </summary>
	public List<int> wildReelIndex;

	protected override void SetParams ()
	{
		this.RollerRowNum = 3;
		this.RollerColumnNum = 5;
		this.maskXY = new Vector2 (0.0f, -48.0f);
		this.SymbolContentWH = new Vector2[5] {
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f)
		};
		this.SymbolWH = new Vector2[5] {
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f),
			new Vector2 (150.0f, 150.0f)
		};
		this.SymbolContentSpaceXY = new Vector3[5] {
			new Vector2 (0.0f, 160.0f),
			new Vector2 (0.0f, 160.0f),
			new Vector2 (0.0f, 160.0f),
			new Vector2 (0.0f, 160.0f),
			new Vector2 (0.0f, 160.0f)
		};
		this.ReelXY = new Vector3[5] {
			new Vector2 (-334.0f, 160.0f),
			new Vector2 (-168.0f, 160.0f),
			new Vector2 (0.0f, 160.0f),
			new Vector2 (168.0f, 160.0f),
			new Vector2 (332.0f, 160.0f)
		};
		this.ReadyHandSymbolType = new int[1] { (int)MainState_7.SymbolType.Scatter };
		this.ReadyHandSymbolTypeOfNum = new int[1] { 1 };
		this.WillShowReadyHandSymbolMaximum = new int[5] { 1, 1, 1, 1, 1 };
		this.AllWinFreeGameSymbolNum = 3;
		this.WinFreeGameNum = 3;
		this.FreeGameSoundIsUp = true;
	}

	/// <summary>
	/// 盤面上第reelIndex軸(0起)整軸換成Wild
	/// </summary>
	public Json getChangeSlotData (int reelIndex, Json slotData, int wildId)
	{
		Json changeData = Json.Parse ((string)new Json (slotData));
		for (int i = reelIndex; i < changeData.Count; i += this.RollerColumnNum) {
			changeData [i] = wildId;
		}
		return changeData;
	}

	/// <summary>
	/// 中獎線經過擴展Wild的軸時, 該軸的位置改為線在該軸的那一格 (線的位置依軸排列)
	/// </summary>
	public Json getChangeLineData (int reelIndex, Json lineData)
	{
		foreach (var line in lineData) {
			Json positions = line.Value [0];
			if (positions.Count > reelIndex && (int)positions [reelIndex] % this.RollerColumnNum != reelIndex) {
				positions [reelIndex] = (int)positions [reelIndex] / this.RollerColumnNum * this.RollerColumnNum + reelIndex;
			}
		}
		return lineData;
	}
}
