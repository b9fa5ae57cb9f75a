/*
 * Lays out slot 35's 4-row by 5-column board and its oversize symbols, and handles the bonus hooks
 * on the roller side. In the main game, CreatOtherUI builds the bonus state and SlotBonusGame_35
 * by reflection. InitialUI then hands MainState_35 to that panel, so its clicks reach ClickBonus;
 * in the free game it adds the background effect instead. ReelAniEndToRunBeforBounce picks each
 * reel's stop sound and steps through a sound sequence for reels showing symbol 1.
 */
using System;
using System.Collections;
using Common.Audio;
using System.Collections.Generic;
using UnityEngine;
using HeavyDutyInspector;

public class Roller_35 : RollerType1
{
    [Comment("拿來放bonus轉場的容器")]
    public GameObject BonusContent;
    [Comment("拿來放bonus轉場的動畫")]
    public GameObject BonusAniContent;
    [Comment("FreeSpin背景特效")]
    public GameObject FS_AniContent;

    public SlotBonusGame_35 SlotBonusGame;

    /// <summary>
    /// Counts reels that showed symbol 1 since the last InitialUI; it picks the next sound in the
    /// sequence.
    /// </summary>
    int bonusSound = 0;
    
    private MainState_35 _mainState
    {
        get
        {
            return (MainState_35)_baseState;
        }
    }
    protected override void SetParams()
    {
        // Cells are row-major, index = column + row × 5, as ReelAniEndToRunBeforBounce computes.
        RollerRowNum = 4;
        RollerColumnNum = 5;
        maskXY = new Vector2(-7, -20);
        SymbolContentWH = new Vector2[]{
        new Vector2(186, 132),
        new Vector2(186, 132),
        new Vector2(186, 132),
        new Vector2(186, 132),
        new Vector2(186, 132)
        };
        SymbolWH = new Vector2[]{
        new Vector2(186, 151),
        new Vector2(186, 151),
        new Vector2(186, 151),
        new Vector2(186, 151),
        new Vector2(186, 151)
        };
        SymbolContentSpaceXY = new Vector3[]{
        new Vector2(0, 132f),
        new Vector2(0, 132f),
        new Vector2(0, 132f),
        new Vector2(0, 132f),
        new Vector2(0, 132f)
        };
        //程式畫面上的資料
        //盤面的座標 ( x = 最大可動距離 , y (連動範圍) )
        //         ( 間距,間距 )
        ReelXY = new Vector3[] {
            new Vector2(-406 , 120),
            new Vector2(-203 , 192),
            new Vector2(0 , 192),
            new Vector2(203 , 192),
            new Vector2(404 , 120),
        };
        LayerNum = 2;
        // Symbol types drawn on the upper of the two layers.
        SymbolTypeInLayer = new Dictionary<int, int>()
        {
           {(int)MainState_35.SymbolType.Wild, 2},
           {(int)MainState_35.SymbolType.Scatter, 2},
           {(int)MainState_35.SymbolType.SA, 2},
           {(int)MainState_35.SymbolType.SB,2},
        };
        // Sizes that override SymbolWH for these types; e.g. Scatter is 286×286 against the
        // default 186×151.
        SymbolTypeWithWH = new Dictionary<int, Vector2>()
        {
            {(int)MainState_35.SymbolType.Scatter, new Vector2(286,286)},
            {(int)MainState_35.SymbolType.Wild, new Vector2(186,132)},
            {(int)MainState_35.SymbolType.SA, new Vector2(242,167)},
            {(int)MainState_35.SymbolType.SB, new Vector2(242,167)},
        };
        ReadyHandSymbolType = new int[] { };
        ReadyHandSymbolTypeOfNum = new int[] { };
        // One entry per column.
        WillShowReadyHandSymbolMaximum = new int[5];
        AllWinFreeGameSymbolNum = 5;//5連線以上送FreeSpin
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }
    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/ReelByRoller_35");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");

    }
    public override IEnumerator InitialUI()
    {
        // Reset before base.InitialUI, so each board start begins the stop-sound sequence from its
        // first sound.
        bonusSound = 0;
        yield return CoroutineV2.Single(base.InitialUI()).Start();
        if (_baseState.TypeGame == GameType.MAIN)
        {
            // Must run before any card click, since SlotBonusGame_35 calls back through this
            // reference.
            SlotBonusGame.SetData(new object[] { _mainState });
        }
        else
        {
            // The check keeps repeated initialisations from stacking copies of the effect.
            if (FS_AniContent.transform.childCount == 0)
            {
                FS_AniContent.ExAddChild(_controller.GetSlotEffect(3).GetChild(0).gameObject);
            }
            
        }
    }
    void OnDestroy()
    {
        CoroutineV2.StopCoroutinesBy(this);
    }
    public override IEnumerator CreatOtherUI()
    {
        if (_baseState.TypeGame == GameType.MAIN)
        {
            // Builds the type name from the setting ID, e.g. 35 gives BonusGameState_35.
            // Type.GetType returns null for an unknown name, and Activator.CreateInstance then
            // throws.
            BonusGameState_35 BonusState = (BonusGameState_35)Activator.CreateInstance(Type.GetType("BonusGameState_" + _setting.ID));
            yield return CoroutineV2.Single(BaseGameUI.Create(_controller.SlotBonusGameContent, _setting.BonusGamePath, _controller, BonusState, _setting, (x) =>
            {
                // The created panel reaches this field only through the callback, so SlotBonusGame
                // is set only once this coroutine completes.
                SlotBonusGame = (SlotBonusGame_35)x;
            })).Start();
            yield return CoroutineV2.Single(BonusState.GetGameInData()).Start();
        }
    }
  
    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        int idx = 0;
        // The default is the reel's own stop sound, offset by its 1-based index.
        int _sound = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReelStop) + reelIndex - 1;
        bool b = false;
        for (int i = 0; i < RollerRowNum; i++)
        {
            // Example: reel 3 checks cells 2, 7, 12 and 17.
            idx = (reelIndex - 1) + (i * (RollerColumnNum));
            // Skipped when the player stops the reels early, so a quick stop gives only plain stop
            // sounds.
            if ((int)_baseState.GameRunData["slot"][idx] == 1 && GetIsClickStop() == false)
            {
                b = true;
            }
        }
        if (b)
        {
            bonusSound++;
            // Example: symbol 1 on reels 1 and 4 plays the sequence's first and second sounds,
            // while reels 2, 3 and 5 play their own stop sounds.
            _sound = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReadyHandGotNumAndBigGo) + bonusSound - 1;
        }
        SlotController.SlotSoundPool.Play(_sound);
        yield break;
    }
}
