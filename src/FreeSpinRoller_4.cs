/*
 * Drives the free-spin reel display for slot 4. It reuses the Roller_4 grid of 4 rows by 5
 * columns, with shorter win display times and a lower free-game number. StartGameAni places two
 * effects under the moon and torch containers, and ImplementHide clears them again. Ready-hand
 * data and the Roller_4 column lights are switched off here. Symbol animations read the wild
 * mapping that FreeSpinState_4 leaves in its WildData field and then clear it, so the state's wild
 * step must run before ShowSymBolAni for wild variants to show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static EngineU5.UI.ImageExtension;
using static EngineU5.UI.GameObjectExtension;

public class FreeSpinRoller_4 : Roller_4
{
    [Comment("天黑動畫", CommentType.Info)]
    public GameObject MoonAniContent;

    [Comment("火把動畫", CommentType.Info)]
    public GameObject FireAniContent;

    protected override float AllLinWinShowTime { get { return 3; } }
    protected override float LinWinShowTime { get { return 3; } }

    protected override void SetParams()
    {
        RollerRowNum = 4;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 2);
        SymbolContentWH = new Vector2[] { new Vector2(176, 140), new Vector2(176, 140), new Vector2(176, 140), new Vector2(176, 140), new Vector2(176, 140) };
        SymbolWH = new Vector2[] { new Vector2(176, 140), new Vector2(176, 140), new Vector2(176, 140), new Vector2(176, 140), new Vector2(176, 140) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 142), new Vector2(0, 142), new Vector2(0, 142),
            new Vector2(0, 142), new Vector2(0, 142) };
        ReelXY = new Vector3[] { new Vector2(-370, 195), new Vector2(-185, 195), new Vector2(0, 195), new Vector2(185, 195), new Vector2(370, 195) };

        ReadyHandSymbolType = new int[] { 2 };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 2;
        FreeGameSoundIsUp = true;
    }

    // --------------- Override -------------------
    public override IEnumerator StartGameAni()
    {
        GameObject ani = _controller.GetSlotEffect(11).GetChild(0).gameObject;
        // Gives the effect's raw image the setting's loading background only when it has no
        // texture yet, so a texture that is already assigned is kept.
        if (ani.transform.Find("Image").GetComponent<RawImage>().texture == null) ani.transform.Find("Image").GetComponent<RawImage>().texture = _setting.LoadBGTexture;
        ani = ExAddChild(MoonAniContent, ani);

        ani = _controller.GetSlotEffect(12).GetChild(0).gameObject;
        ani = ExAddChild(FireAniContent, ani);
        // Holds the sequence for 1.5 seconds after both effects are added, before the caller
        // continues.
        yield return CoroutineV2.WaitTime(1.5f);


    }

    protected override void SetReelStopParam(int reelIndex)
    {
        // Replaces any ready-hand data with an empty array before the base stop setup reads it, so
        // free-spin reels are stopped with no ready-hand entries.
        ReadyHand = Json.Parse("[]");
        base.SetReelStopParam(reelIndex);
    }

    /// <summary>
    /// Left empty so the ready-hand callbacks that Roller_4.Spin registers light no column during
    /// free spins.
    /// </summary>
    protected override void ReadyHandAniRun(object[] param = null)
    {

    }

    protected override void ReadyHandAniStop(object[] param = null)
    {

    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        ExRemoveAllChildren(MoonAniContent);
        ExRemoveAllChildren(FireAniContent);

        yield break;
    }

    public override void ShowSymBolAni(Json indexCon)
    {
        int CurSlotLen = indexCon.Count;
        if (CurSlotLen == 0)
        {
            return;
        }

        // The cast throws if this roller runs under any state other than FreeSpinState_4.
        FreeSpinState_4 temp_State = (FreeSpinState_4)_baseState;

        foreach (KeyValuePair<string, Json> tempMc in indexCon)
        {
            // Each value is a grid index, and its string form is the key into WildData. For
            // example, with WildData {"7": "2"}, index 7 animates with "2" and every other index
            // animates with "1"; a null WildData gives "1" for all.
            if (temp_State.WildData != null && temp_State.WildData.ContainsKey(tempMc.Value.ToString()))
            {
                CoroutineV2.StartCoroutine(showCurSymbolAni((int)tempMc.Value, temp_State.WildData[tempMc.Value.ToString()]));
            }
            else
                CoroutineV2.StartCoroutine(showCurSymbolAni((int)tempMc.Value, "1"));
        }
        // Clearing the mapping after one pass makes later calls fall back to "1" until the state
        // fills WildData again.
        temp_State.WildData = null;

    }
}
