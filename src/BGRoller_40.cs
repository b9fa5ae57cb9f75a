/*
 * Sets up and fills a 3-row by 5-column background reel grid. SetParams fixes its geometry, and
 * SetData builds the reels and symbol objects once, through the CreateReel and CreateSymbol hooks.
 * SetAllReelContent then loads every reel with a symbol strip chosen by a per-column flag and
 * records all strips in RollerData. ReSpinGoldWheel later repaints the three visible cells of one
 * column with symbol type 18.
 */
using System.Collections.Generic;
using Common.Settings;
using UnityEngine;

/// <summary>
/// @file		BGRoller_40.cs
/// @brief		Slot040 selected圖示關卡控制
/// @date		created:2018/12/20
/// </summary>
public class BGRoller_40 : RollerType1 {
    protected override void SetParams() {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 0);
        SymbolContentWH = new Vector2[] { new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148) };
        SymbolWH = new Vector2[] { new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148) };
		// Symbol type 18 is drawn at 202x150 rather than the 202x148 cell size; it is the type
		// ReSpinGoldWheel paints.
		SymbolTypeWithWH = new Dictionary<int, Vector2>{

			{18,  new Vector2(202, 150)},

        };
		SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 148), new Vector2(0, 148), new Vector2(0, 148), new Vector2(0, 148), new Vector2(0, 148) };
        ReelXY = new Vector3[] { new Vector2(-436, 83), new Vector2(-218, 83), new Vector2(0, 83), new Vector2(218, 83), new Vector2(436, 83) };
        ReadyHandSymbolType = new int[] { 2 };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
		AllWinFreeGameSymbolNum = 5;
		WinFreeGameNum = 3;
    }

    public override void SetData(object[] initData) {
        // The grid is built once; later calls return here and leave it unchanged.
        if (IsInit) {
            return;
        }
        // A non-empty array must hold a GameObject at index 0, or the cast throws; an empty array
        // takes the TestCode path instead.
        if (initData.Length > 0) {
            AddSymbolObj((GameObject)initData[0]);
            SetRoller();
        } else {
            TestCode();
        }
        IsInit = true;
    }

    public void SetAllReelContent(Json goldReelData,Json wildReelData)
    {
        Json sp_json = new Json();
        sp_json["reel"] = Json.Parse("[]");
        for(int i=1;i<=RollerColumnNum;i++)
        {
            Json reelData = new Json();
            ReelBase mcReelType = GetReelType(i);
            // goldReelData is indexed from zero while i runs from 1. Flag 1 picks a random
            // WheelClient entry from the 2001–2006 range and flag 0 from the 3001–3006 range. Any
            // other value leaves reelData as an empty Json, which is still appended and set on the
            // reel.
            if ((int)goldReelData[(i - 1)]==1)
            {
                reelData = (Json)CSSettingsV3.Slot040.WheelClient[RandomEx.GetInt(2001, 2006)]["symbol_list"];
            }
            else if((int)goldReelData[(i - 1)] == 0)
            {
                reelData = (Json)CSSettingsV3.Slot040.WheelClient[RandomEx.GetInt(3001, 3006)]["symbol_list"];
            }
            sp_json["reel"].AddItem(reelData);
            mcReelType.SetReelContent(reelData);
        }
        // RollerData ends up as {"reel": [...]}, holding one strip per column in reel order.
        RollerData = sp_json;
    }

    protected override void CreateReel(int layer, int index, ReelBase mcReelType) {
        mcReelType.CreateReel(_setting.ID, index, layer, SymbolContentSpaceXY[index - 1], ReelXY[index - 1]);
        mcReelType.SetShowIndex(0);
        // ReelDic is keyed by the 1-based reel index. Dictionary.Add throws if the same index is
        // added twice.
        ReelDic.Add(index, mcReelType.gameObject);
    }

    protected override void CreateSymbol(int layer, int reelIndex, ReelBase mcReelType) {
        // Each reel holds two more symbol objects than it has visible rows.
        int showSymbolNum = RollerRowNum + 2;
        for (int j = 1; j <= showSymbolNum; j++) {
            GameObject _mcSymbol = mcReelType.AllSymbol.ExAddChild(mcSymbolPrefab);
            SymbolType1 mc = _mcSymbol.GetComponent<SymbolType1>();
            // The index is row-major over the 5-column grid, shifted up one row. For reelIndex 2,
            // j=1 gives -4, j=2..4 give 1, 6 and 11, and j=5 gives 16. Only the middle three fall
            // inside the visible range 0..14.
            int InReelIndex = ((j - 1) * RollerColumnNum) + (reelIndex - 1) - RollerColumnNum;
            mc.SetIniData(_setting.ID, j, InReelIndex, layer, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
            mcReelType.SymbolDicInRoller.Add(InReelIndex, _mcSymbol);
            mcReelType.SymbolDicInReelByInRollerIndex.Add(j, InReelIndex);
            //座標和圖片大小
            mc.SetPosData(SymbolContentSpaceXY[reelIndex - 1], SymbolWH[reelIndex - 1], SymbolContentWH[reelIndex - 1], SymbolType1.dir.D);
        }
    }

    public void ReSpinGoldWheel(int reelIndex){
        // The reel index becomes a zero-based column. Adding 0, 5 and 10 reaches its three rows,
        // so reelIndex 3 repaints cells 2, 7 and 12.
        reelIndex -= 1;
        for (int i = 0; i < 3; i++)
        {
            ReSetSymbolSprit(reelIndex + (i * 5), 18);
        }
    }
}
