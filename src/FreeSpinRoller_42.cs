/*
 * Sets up a 3-row, 5-column free-spin reel layout on top of Roller_42 and resets its visuals.
 * SetParams fills the layout fields and flags that the base roller reads. InitialUI stops running
 * coroutines, then clears symbol animations, line objects and the line-win amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreeSpinRoller_42 : Roller_42
{
    public GameObject ReelMask;
    private int resetCount;

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, -42);
        // Each per-column array holds five entries, one per column, to match RollerColumnNum 5.
        // The vertical spacing of 173 is smaller than the symbol height of 188, so neighbouring
        // symbols in a reel overlap by 15 units.
        SymbolContentWH = new Vector2[]
        {
          new Vector2(218, 188), new Vector2(218, 188), new Vector2(218, 188), new Vector2(218, 188), new Vector2(218, 188)
        };
        SymbolWH = new Vector2[]
        {
          new Vector2(218, 188), new Vector2(218, 188), new Vector2(218, 188), new Vector2(218, 188), new Vector2(218, 188)
        };
        SymbolContentSpaceXY = new Vector3[]
        {
            new Vector2(0, 173), new Vector2(0, 173), new Vector2(0, 173), new Vector2(0, 173), new Vector2(0, 173)
        };
        ReelXY = new Vector3[]
        {
          new Vector2(-408, 170), new Vector2(-205, 170), new Vector2(-2, 170), new Vector2(201, 170), new Vector2(404, 170)
        };
        SymbolTypeWithWH = new Dictionary<int, Vector2>
        {
            {1, new Vector2( 266, 205) }
        };
        LayerNum = 2;
        SymbolTypeInLayer = new Dictionary<int, int>
        {
            {1,2},
        };
        ReadyHandSymbolType = new int[0];
        ReadyHandSymbolTypeOfNum = new int[0];
        // There are no ready-hand symbol types, and this array holds one zero for each of the five
        // columns.
        WillShowReadyHandSymbolMaximum = new int[5];

        AllWinFreeGameSymbolNum = 15;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = false;
        setProbability();
        setCollectObj(false);
        setHoldSpinMoneyObj(false);
    }

    public override IEnumerator InitialUI()
    {
        // Coroutines owned by the state, this roller and the reel container are stopped before
        // anything is cleared, so none of them can change the objects cleared below.
        CoroutineV2.StopCoroutinesBy(_baseState, true);
        CoroutineV2.StopCoroutinesBy(this, true);
        CoroutineV2.StopCoroutinesBy(AllReelObj, true);
        RollerMask.SetActive(false);
        RemoveAllSymBolAni();
        RemoveAniInSymbol();
        ChangeAniObj.ExRemoveAllChildren();
        HideAllLineObj();

        LineMoneyObj.SetActive(false);
        LineMoneyText.text = "0";
        // All the work runs the first time the coroutine is advanced.
        yield break;
    }
}
