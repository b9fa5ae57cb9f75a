using System.Collections.Generic;
using Engine.GameDatas;
using Common.Data;
using UnityEngine;

/// <summary>
/// 老虎機42 Hold Spin 的滾輪: 5x3 的每一格是一軸 (共 15 軸, 每軸 1 格), SS 留在盤面上顯示金額
/// </summary>
public class ReSpinRoller_42 : RollerType1
{
    private Roller_42.UpdateChangeBetEvent changeBetEvent;

    private List<int> ssWeights;

    private int ssWeightTotal;

    protected override void SetParams()
    {
        RollerRowNum = 1;
        RollerColumnNum = 15;
        maskXY = new Vector2(0, -42);

        SymbolContentWH = new Vector2[RollerColumnNum];
        SymbolWH = new Vector2[RollerColumnNum];
        SymbolContentSpaceXY = new Vector3[RollerColumnNum];
        ReelXY = new Vector3[RollerColumnNum];
        float[] reelX = new float[] { -408, -205, -2, 201, 404 };
        for (int i = 0; i < RollerColumnNum; i++)
        {
            SymbolContentWH[i] = new Vector2(218, 188);
            SymbolWH[i] = new Vector2(218, 188);
            SymbolContentSpaceXY[i] = new Vector2(0, 173);
            ReelXY[i] = new Vector2(reelX[i % 5], 170 - 173 * (i / 5));
        }

        LayerNum = 1;

        SymbolTypeInLayer = new Dictionary<int, int>();

        SymbolTypeWithWH = new Dictionary<int, Vector2>();

        ReadyHandSymbolType = new int[] { };

        ReadyHandSymbolTypeOfNum = new int[] { };

        WillShowReadyHandSymbolMaximum = new int[RollerColumnNum];

        AllWinFreeGameSymbolNum = 15;

        WinFreeGameNum = 3;

        FreeGameSoundIsUp = true;
    }

    /// <summary>
    /// SS 的機率與換押注的事件 (建立滾輪前給)
    /// </summary>
    public void setProbability(Roller_42.UpdateChangeBetEvent betEvent, List<int> weights, int weightTotal)
    {
        changeBetEvent = betEvent;
        ssWeights = weights;
        ssWeightTotal = weightTotal;
    }

    /// <summary>
    /// 用 Hold Spin 狀態的起始資料建立滾輪
    /// </summary>
    public void SetData(Json gameInData)
    {
        SetData(new object[] { _setting.SourceMainSymbol, null, gameInData });
    }

    /// <summary>
    /// 開始 Hold Spin: 重設滾輪, 盤面上的 SS (keep: 主遊戲的盤面帶進來時) 顯示它的金額, 其他格子空白
    /// </summary>
    public void ReSetRollerData42(Json gameInData, bool keep)
    {
        ReSetRollerData(gameInData);
        Json hold = gameInData["hold"];
        for (int i = 0; i < RollerColumnNum; i++)
        {
            int id = keep ? (int)hold[i] : 0;
            foreach (KeyValuePair<int, Dictionary<int, GameObject>> layer in AllReelDicByLayer)
            {
                SetUseReelList(layer.Key);
                SymbolType1 symbol = GetMcSymbolNoCheckIdLayer(i).GetComponent<SymbolType1>();
                symbol.SetSprite(symbol.Mg, id);
            }
            BackReelListToLayerOne();
        }
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/ReelByReSpinRoller_42");

        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_42");
    }

    protected override void CreateSymbol(int layer, int reelIndex, ReelBase mcReelType)
    {
        int num = RollerRowNum + 2;

        List<int> lastTypes = mcReelType.GetFirstCreat(num);

        for (int i = 1; i <= num; i++)
        {
            GameObject oneSymbol = mcReelType.AllSymbol.ExAddChild(mcSymbolPrefab);

            SymbolType42 symbolType42 = oneSymbol.GetComponent<SymbolType42>();

            symbolType42.UpdateBetNum(GameDatasManager.Get<SlotData>().GetTotalBet(42));

            symbolType42.SetProbability(ssWeights, ssWeightTotal);

            changeBetEvent.AddCallback(Roller_42.UpdateSlot42Type.ChangeBet, symbolType42.UpdateBetNum);

            int iniIndex = (i - 1) * RollerColumnNum + (reelIndex - 1) - RollerColumnNum;

            symbolType42.SetIniData(_setting.ID, i, iniIndex, layer, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);

            mcReelType.SymbolDicInRoller.Add(iniIndex, oneSymbol);

            mcReelType.SymbolDicInReelByInRollerIndex.Add(i, iniIndex);

            symbolType42.SetPosData(SymbolContentSpaceXY[reelIndex - 1], SymbolWH[reelIndex - 1], SymbolContentWH[reelIndex - 1], SymbolType42.dir.D);

            symbolType42.SetSprite(symbolType42.Mg, lastTypes.ExRemoveAt(0));
        }
    }
}
