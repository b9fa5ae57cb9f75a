/*
 * Lays out slot 29's three-by-three reels, stops them and plays scatter wins. As each reel is set
 * to stop, CheckMidSymbol reads that reel's middle-row cell from the base state's
 * GameRunData["slot"]. It gives the reel's ReelByRoller_29 the server cell plus an up/down wild
 * result that ChangeSymbol draws from settings weights. GetChangeSymbolWeight packs five
 * consecutive Fixed rows, and MainState_29 calls it with a different start ID.
 */
using Common.Settings;
using Common.Settings.TablesV3;
using DG.Tweening;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Roller_29 : RollerType1
{
    /// <summary>
    /// Seconds each scatter highlight stays up in both scatter methods.
    /// </summary>
    private float ScatterAniTime = 1.9f;

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 3;
        maskXY = new Vector2(0.0f, 0.0f);
        // Symbols are 246 square with a vertical spacing of 123, half that height. Reel x
        // positions step by 324.5. The Vector2 values convert implicitly to Vector3 with z = 0.
        SymbolContentWH = new Vector2[3]
        {
      new Vector2(246f, 246f),
      new Vector2(246f, 246f),
      new Vector2(246f, 246f)
        };
        SymbolWH = new Vector2[3]
        {
      new Vector2(246f, 246f),
      new Vector2(246f, 246f),
      new Vector2(246f, 246f)
        };
        SymbolContentSpaceXY = new Vector3[3]
        {
      new Vector2(0.0f, 123f),
      new Vector2(0.0f, 123f),
      new Vector2(0.0f, 123f)
        };
        ReelXY = new Vector3[3]
        {
      new Vector2(-315f, 73f),
      new Vector2(9.5f, 73f),
      new Vector2(334f, 73f)
        };
        ReadyHandSymbolType = new int[0];
        ReadyHandSymbolTypeOfNum = new int[0];
        WillShowReadyHandSymbolMaximum = new int[3]
        {
      0,
      0,
      0
        };
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 5;
        FreeGameSoundIsUp = true;
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = Resources.Load("Slot/UI/Reel/ReelByRoller_29") as GameObject;
        mcSymbolPrefab = Resources.Load("Slot/UI/Symbol/McSymbolType_1") as GameObject;
    }

    public override IEnumerator ClickStop(Json results)
    {
        SetRollerStopParam(results);
        // Entry 0 of StopOrderReelAndDelay holds the 1-based reel order. CheckMidSymbol runs for
        // every reel, even those CheckUseReel skips, and always before that reel's stop
        // parameters. The method then waits for the answer display and then for all reels to stop.
        Json orderReels = StopOrderReelAndDelay[0];
        for (int i = 0; i < RollerColumnNum; i++)
        {
            int reelIndex = (int)orderReels[i];
            CheckMidSymbol(_baseState.GameRunData["slot"], reelIndex);
            if (!CheckUseReel(reelIndex))
                continue;
            SetReelStopParam(reelIndex);
        }
        yield return CoroutineV2.Single(CheckReelAnsShow(orderReels)).Start();
        yield return CoroutineV2.Single(CheckReelAllStop(orderReels)).Start();
    }

    protected override IEnumerator DelayToStop(int order, Json orderReels, Json delays, List<int> allCheckStopIndex)
    {
        // Fills the reel's middle-cell data just before the base class delays and stops it.
        int reelIndex = (int)orderReels[order];
        CheckMidSymbol((Json)_baseState.GameRunData["slot"], reelIndex);
        yield return base.DelayToStop(order, orderReels, delays, allCheckStopIndex);
    }
    public override IEnumerator AllScatterWin(Json data, double money)
    {
        RollerMask.SetActive(false);
        ShowGetCoin(money);
        MoneyAni(money);
        // Coin and money animations start once. Then, AllLinWinShowTimes times, every entry's
        // cells at Value[0] light up together for ScatterAniTime.
        for (int compleTimes = 0; compleTimes < AllLinWinShowTimes; ++compleTimes)
        {
            foreach (KeyValuePair<string, Json> keyValuePair in data)
                ShowSymBolAni(keyValuePair.Value[0]);
            if (money > 0.0)
                LineMoneyObj.SetActive(true);
            yield return CoroutineV2.WaitTime(ScatterAniTime).Start();
            LineMoneyObj.SetActive(false);
            RemoveAllSymBolAni();
        }
        RemoveAllSymBolAni();
    }

    public override IEnumerator ScatterWin(Json data)
    {
        RollerMask.SetActive(false);
        int index = 0;
        // Each item is [cell indexes, amount]. Items play one after another, each LinWinShowTimes
        // times, and the amount panel shows only for positive amounts.
        while (index < data.Count)
        {
            Json item = null;
            Json indexs = null;
            double money = 0.0;
            item = data[index];
            indexs = item[0];
            money = (double)item[1];
            for (int compleTimes = 0; compleTimes < LinWinShowTimes; ++compleTimes)
            {

                LineMoneyText.text = money.ExFormatNumberWithComma();
                ShowSymBolAni(indexs);
                if (money > 0.0)
                    LineMoneyObj.SetActive(true);
                yield return CoroutineV2.WaitTime(ScatterAniTime).Start(this);
                LineMoneyObj.SetActive(false);
                RemoveAllSymBolAni();
            }
            RemoveAllSymBolAni();
            ++index;
        }
    }

    // ReSharper disable once FunctionComplexityOverflow
    public void CheckMidSymbol(Json data, int reelIndex)
    {
        // Reels 1, 2 and 3 map to cells 3, 4 and 5, the same cells that reelIndex + 2 gives for
        // ServerData; any other reel leaves index at 0.
        int index = 0;
        switch (reelIndex)
        {
            case 1:
                index = 3;
                break;
            case 2:
                index = 4;
                break;
            case 3:
                index = 5;
                break;
        }

        ReelByRoller_29 reelType = (ReelByRoller_29)GetReelType(reelIndex);
        reelType.IsShowAns = false;
        reelType.ServerData = data[reelIndex + 2];
        reelType.BeforeAns = true;
        // Normal symbols (SA to SF) draw with the weights starting at row 2011. An empty cell
        // passes the "empty" marker and a wild passes null, and each of these yields a fixed
        // result.
        if ((int)data[index] != (int)MainState_29.SymbolType.Empty && (int)data[index] != (int)MainState_29.SymbolType.Wild10 && (int)data[index] != (int)MainState_29.SymbolType.Wild3)
        {
            Json symbolWeight = GetChangeSymbolWeight(2011);
            reelType.RandomData = ChangeSymbol(index, symbolWeight);
        }
        else if ((int)data[index] == (int)MainState_29.SymbolType.Empty)
        {
            reelType.RandomData = ChangeSymbol(index, (Json)"empty");
        }
        else
            reelType.RandomData = ChangeSymbol(index, null);
    }

    public Json GetChangeSymbolWeight(int startId)
    {
        // Rows are read as startId up, +1 down, +2 none, +3 wild3 and +4 wild10, so 2011 reads
        // rows 2011 to 2015. Each CValue is parsed as JSON.
        Json json = new Json();
        Slot029Table.FixedTable fixedd = CSSettingsV3.Slot029.Fixed;
        json["upIndexWeight"] = Json.Parse(fixedd[startId].CValue);
        json["downIndexWeight"] = Json.Parse(fixedd[startId + 1].CValue);
        json["noneWeight"] = Json.Parse(fixedd[startId + 2].CValue);
        json["wild3Weight"] = Json.Parse(fixedd[startId + 3].CValue);
        json["wild10Weight"] = Json.Parse(fixedd[startId + 4].CValue);
        return json;
    }

    public Json ChangeSymbol(int index, Json weight)
    {
        // Flag -1 means an empty middle cell, 0 no change, 1 a wild above and 2 a wild below.
        // Symbol is the wild's enum value, or -1 otherwise.
        Json json = new Json();
        if ((string)weight == "empty")
        {
            json["flag"] = -1;
            json["symbol"] = -1;
            return json;
        }
        if (weight == null)
        {
            json["flag"] = 0;
            json["symbol"] = -1;
            return json;
        }
        int totalWeight1 = (int)weight["noneWeight"] + (int)weight["upIndexWeight"] + (int)weight["downIndexWeight"];
        int totalWeight2 = (int)weight["wild3Weight"] + (int)weight["wild10Weight"];
        // Same two draws as MainState_29.ChangeSymbol, but the result is returned instead of being
        // written into GameRunData. With up 5, down 5 and none 90, num1 = 7 gives flag 2.
        int num1 = RandomEx.GetInt(1, totalWeight1);
        int num2 = RandomEx.GetInt(1, totalWeight2);
        if (num1 <= (int)weight["upIndexWeight"])
        {
            json["flag"] = 1;
            json["symbol"] = num2 > (int)weight["wild3Weight"] ? (int)MainState_29.SymbolType.Wild10 : (int)MainState_29.SymbolType.Wild3;
        }
        else if ((int)weight["upIndexWeight"] < num1 && num1 <= (int)weight["upIndexWeight"] + (int)weight["downIndexWeight"])
        {
            json["flag"] = 2;
            json["symbol"] = num2 > (int)weight["wild3Weight"] ? (int)MainState_29.SymbolType.Wild10 : (int)MainState_29.SymbolType.Wild3;
        }
        else
        {
            json["flag"] = 0;
            json["symbol"] = -1;
        }
        return json;
    }
}
