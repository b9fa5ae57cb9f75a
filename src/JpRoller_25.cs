/*
 * Runs a one-cell jackpot reel: it lays out one large symbol slot, builds its reel strips from an
 * init Json, spins once through the shared base state, plays a closing sound and closes itself.
 * SetParams fixes the geometry and must run before SetData, which loads symbol assets once, stores
 * the "reel" and "slot" Json and calls SetRoller. Showing starts Run, which clears leftover
 * coroutines and animations through InitialUI before spinning. CreateSymbol builds each reel's
 * symbol objects and hooks them to bet changes.
 */
using Common;
using Common.Data;
using Engine;
using Engine.GameDatas;
using Engine.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class JpRoller_25 : Roller_25
{

    /// <summary>
    /// The grid is one row by one column, so each per-reel array below needs exactly one entry,
    /// indexed by reelIndex - 1 in CreateSymbol.
    /// </summary>
    protected override void SetParams()
    {
        RollerRowNum = 1;
        RollerColumnNum = 1;
        maskXY = new Vector2(0, -42);
        SymbolContentWH = new Vector2[] { new Vector2(534, 480) };
        SymbolWH = new Vector2[] { new Vector2(534, 480) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 480) };
        ReelXY = new Vector3[] { new Vector2(0, 0) };

        // Symbol types 23 to 32 get a 591x531 size instead of the default 534x480.
        Dictionary<int, Vector2> _SymbolTypeWithWH = new Dictionary<int, Vector2>();
        _SymbolTypeWithWH.Add(23, new Vector2(591, 531));
        _SymbolTypeWithWH.Add(24, new Vector2(591, 531));
        _SymbolTypeWithWH.Add(25, new Vector2(591, 531));
        _SymbolTypeWithWH.Add(26, new Vector2(591, 531));
        _SymbolTypeWithWH.Add(27, new Vector2(591, 531));
        _SymbolTypeWithWH.Add(28, new Vector2(591, 531));
        _SymbolTypeWithWH.Add(29, new Vector2(591, 531));
        _SymbolTypeWithWH.Add(30, new Vector2(591, 531));
        _SymbolTypeWithWH.Add(31, new Vector2(591, 531));
        _SymbolTypeWithWH.Add(32, new Vector2(591, 531));
        SymbolTypeWithWH = _SymbolTypeWithWH;
        // Empty ready-hand arrays mean no symbol type triggers the near-win slowdown on this reel.
        ReadyHandSymbolType = new int[] { };
        ReadyHandSymbolTypeOfNum = new int[] { };
        WillShowReadyHandSymbolMaximum = new int[1];
        AllWinFreeGameSymbolNum = 1;
        WinFreeGameNum = 1;
        FreeGameSoundIsUp = false;
        setProbability();
    }

    public override void SetData(object[] initData)
    {
        // IsInit makes repeat calls do nothing, so the symbol source is added and RollerData is
        // set only once.
        if (IsInit) return;

        GameObject mcSymbolSource = gameObject.ExAddChild(_setting.SourceMainSymbol);
        SlotSymbolSource ss = mcSymbolSource.GetComponent<SlotSymbolSource>();

        Symbols = ss.Symbols;
        SymbolEffects = ss.SymbolEffects;

        // The source object is only a container for the Symbols and SymbolEffects lists it hands
        // over, so it is hidden rather than shown.
        mcSymbolSource.SetActive(false);

        Json initJson = (Json)initData[0];

        RollerData = initJson["reel"];
        RollerRow1 = initJson["slot"];

        SetRoller();

        IsInit = true;
    }

    /// <summary>
    /// Run is started without being awaited, so ImplementShow returns at once while the spin, sound
    /// and Close go on in the background.
    /// </summary>
    protected override IEnumerator ImplementShow()
    {
        CoroutineV2.Single(Run()).Start(null);
        yield break;
    }

    /// <summary>
    /// The order matters: InitialUI stops old coroutines before _baseState.Run spins, and Close
    /// comes only after two one-second waits around the sound.
    /// </summary>
    IEnumerator Run()
    {
        yield return CoroutineV2.Single(InitialUI()).Start(null);
        yield return CoroutineV2.Single(_baseState.Run()).Start(null);
        yield return CoroutineV2.WaitTime(1.0f).Start(null);
        SlotController.SlotSoundPool.Play(16405);
        yield return CoroutineV2.WaitTime(1.0f).Start(null);

        Close();
    }

    /// <summary>
    /// Stops coroutines owned by the base state, this roller and every reel object, then clears
    /// symbol animations, so a new spin does not overlap leftovers.
    /// </summary>
    public override IEnumerator InitialUI()
    {
        CoroutineV2.StopCoroutinesBy(_baseState, true);
        CoroutineV2.StopCoroutinesBy(this, true);
        CoroutineV2.StopCoroutinesBy(AllReelObj, true);

        RemoveAllSymBolAni();
        yield break;
    }

    protected override void CreateSymbol(int layer, int reelIndex, ReelBase mcReelType)
    {
        // One visible row plus two gives three symbol objects per reel here.
        int SymbolNum = RollerRowNum + 2;
        List<int> NowRollerData = mcReelType.GetFirstCreat(SymbolNum);
        for (int SymbolIndex = 1; SymbolIndex <= SymbolNum; SymbolIndex++)
        {
            GameObject mcSymbolClone = mcReelType.AllSymbol.ExAddChild(mcSymbolPrefab);
            SymbolType25 mcSymbol = mcSymbolClone.GetComponent<SymbolType25>();
            mcSymbol.UpdateBetNum(new object[] { GameDatasManager.Get<SlotData>().GetTotalBet(25) });
            mcSymbol.SetProbability(ssWeights, ssWeightTotal);
            // Each symbol registers its own UpdateBetNum for UpdateSlot25Type.ChangeBet, so the
            // displayed bet follows later bet changes as well as the one set above.
            ChangeBetEvent.AddCallback(UpdateSlot25Type.ChangeBet, mcSymbol.UpdateBetNum);
            // With one column and reelIndex 1, SymbolIndex 1, 2 and 3 give IDs -1, 0 and 1; the
            // same ID keys SymbolDicInRoller and is looked up from SymbolIndex in
            // SymbolDicInReelByInRollerIndex.
            int ID = (SymbolIndex - 1) * RollerColumnNum + (reelIndex - 1) - RollerColumnNum;
            mcSymbol.SetIniData(_setting.ID, SymbolIndex, ID, layer, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
            mcReelType.SymbolDicInRoller.Add(ID, mcSymbolClone);
            mcReelType.SymbolDicInReelByInRollerIndex.Add(SymbolIndex, ID);
            mcSymbol.SetPosData(SymbolContentSpaceXY[reelIndex - 1], SymbolWH[reelIndex - 1], SymbolContentWH[reelIndex - 1]);
            // ExRemoveAt(0) is called on NowRollerData once per symbol, so the list from
            // GetFirstCreat supplies the symbols in order.
            mcSymbol.SetSprite(mcSymbol.Mg, NowRollerData.ExRemoveAt(0));


            // Every symbol gets slot effect 2 as a child and is flagged big, with its text moved
            // and scaled up to match.
            mcSymbol.gameObject.ExAddChild(_controller.GetSlotEffect(2).gameObject);
            mcSymbol.bBig = true;
			mcSymbol.Text.gameObject.transform.localPosition = new Vector3(30,-110,0);
			mcSymbol.Text.gameObject.transform.localScale = new Vector3(2.7f,2.7f,0);
        }
    }
}
