using System.Collections.Generic;
using Common.Settings;
using UnityEngine;

/// <summary>
/// @file		BGRoller_28.cs
/// @brief		Slot028 背景輪 (金輪) 控制: 與主輪一起轉, 停在 Server 的背景盤 gs
/// </summary>
public class BGRoller_28 : RollerType1 {
    protected override void SetParams() {
        RollerRowNum = 4;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 0);
        SymbolContentWH = new Vector2[] { new Vector2(194, 119), new Vector2(194, 119), new Vector2(194, 119), new Vector2(194, 119), new Vector2(194, 119) };
        SymbolWH = new Vector2[] { new Vector2(194, 119), new Vector2(194, 119), new Vector2(194, 119), new Vector2(194, 119), new Vector2(194, 119) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 119), new Vector2(0, 119), new Vector2(0, 119), new Vector2(0, 119), new Vector2(0, 119) };
        ReelXY = new Vector3[] { new Vector2(-420, 128), new Vector2(-212, 128), new Vector2(-4, 128), new Vector2(204, 128), new Vector2(412, 128) };
        ReadyHandSymbolType = new int[] { (int)Symbol28_0.BetGame_purple };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 3;
    }

    public override void SetData(object[] initData) {
        if (IsInit) {
            return;
        }
        AddSymbolObj((GameObject)initData[0]);
        SetRoller();
        IsInit = true;
    }

    public void SetData(GameObject symbolSource) {
        SetData(new object[] { symbolSource });
    }

    /// <summary>
    /// 金輪用輪帶 2001~2006 (全金), 其他用 3001~3006
    /// </summary>
    public void SetAllReelContent(Json goldReelData, Json wildReelData) {
        Json sp_json = new Json();
        sp_json["reel"] = Json.Parse("[]");
        for (int i = 1; i <= RollerColumnNum; i++) {
            ReelBase mcReelType = GetReelType(i);
            Json reelData;
            if ((int)goldReelData[(i - 1)] == 1) {
                reelData = (Json)CSSettingsV3.Slot028.WheelClient[RandomEx.GetInt(2001, 2006)]["symbol_list"];
            } else {
                reelData = (Json)CSSettingsV3.Slot028.WheelClient[RandomEx.GetInt(3001, 3006)]["symbol_list"];
            }
            sp_json["reel"].AddItem(reelData);
            mcReelType.SetReelContent(reelData);
        }
        RollerData = sp_json;
    }

    protected override void CreateReel(int layer, int index, ReelBase mcReelType) {
        mcReelType.CreateReel(_setting.ID, index, layer, SymbolContentSpaceXY[index - 1], ReelXY[index - 1]);
        mcReelType.SetShowIndex(0);
        ReelDic.Add(index, mcReelType.gameObject);
    }

    protected override void CreateSymbol(int layer, int reelIndex, ReelBase mcReelType) {
        int showSymbolNum = RollerRowNum + 2;
        for (int j = 1; j <= showSymbolNum; j++) {
            GameObject _mcSymbol = mcReelType.AllSymbol.ExAddChild(mcSymbolPrefab);
            SymbolType1 mc = _mcSymbol.GetComponent<SymbolType1>();
            int InReelIndex = ((j - 1) * RollerColumnNum) + (reelIndex - 1) - RollerColumnNum;
            mc.SetIniData(_setting.ID, j, InReelIndex, layer, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
            mcReelType.SymbolDicInRoller.Add(InReelIndex, _mcSymbol);
            mcReelType.SymbolDicInReelByInRollerIndex.Add(j, InReelIndex);
            mc.SetPosData(SymbolContentSpaceXY[reelIndex - 1], SymbolWH[reelIndex - 1], SymbolContentWH[reelIndex - 1], SymbolType1.dir.D);
        }
    }

    /// <summary>
    /// 補上的金輪: 整軸換成金
    /// </summary>
    public void ReSpinGoldWheel(int reelIndex) {
        reelIndex -= 1;
        for (int i = 0; i < RollerRowNum; i++) {
            ReSetSymbolSprit(reelIndex + (i * RollerColumnNum), (int)BGState_28.SymbolType.BG_Gold);
        }
    }
}
