/*
 * Runs the 3-by-3 reel grid of slot 39, with two symbol layers and a per-reel choice between the
 * normal spin setting and UpSpinSetting. SetRunReelUp sets that choice for all reels at once. The
 * choice changes how reels start, in which order each column's results reach the stop, and whether
 * the random spin sound plays. HandleRewindShow loads effects into the three AniContent layers,
 * copies the middle-row symbols into shake images and hides the scatter symbols for three seconds.
 * It then shows them again and plays one of two endings, chosen by the response's r value.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Settings;
using EngineU5;
using EngineU5.UI;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

using static EngineU5.UI.ImageExtension;
using static EngineU5.UI.GameObjectExtension;

public class Roller_39 : RollerType1
{
    /// <summary>
    /// Used instead of SpinSettingParam for reels flagged up; such reels ignore click-stop.
    /// </summary>
    public Type1SpinSetting UpSpinSetting;

    public Json ReSpinData;

    [Comment("拿來放動畫層", CommentType.Info)]
    public GameObject[] AniContent;

    /// <summary>
    /// Holds the sound chosen in Spin so that RollerAniEnd stops the same one.
    /// </summary>
    private int SpinSound;

    /// <summary>
    /// One flag per reel, read at reel index minus one; SetRunReelUp sets them all to the same
    /// value.
    /// </summary>
    private bool[] SpinRunReelBoolUp = new bool[5];

    /// <summary>
    /// Row-major indices of the middle row of the 3-by-3 grid.
    /// </summary>
    private readonly int[] ScatterIdx = new int[] { 3, 4, 5 };

    /// <summary>
    /// The cast throws if the roller's state is not MainState_39.
    /// </summary>
    private MainState_39 MainState { get { return (MainState_39)_baseState; } }

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 3;
        maskXY = new Vector2(0, 0);
        SymbolContentWH = new Vector2[] { new Vector2(330, 251), new Vector2(330, 251), new Vector2(330,251)};
        SymbolWH = new Vector2[] { new Vector2(281, 281), new Vector2(281, 281), new Vector2(281, 281)};
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 236), new Vector2(0, 236), new Vector2(0, 236) };
        ReelXY = new Vector3[] { new Vector2(-365, 236), new Vector2(0, 236), new Vector2(365, 236) };
        LayerNum = 2;

        // Symbol types 1 to 8 all go to layer 2, each with a 319 by 319 size.
        SymbolTypeInLayer = new Dictionary<int, int>()
        {
            {1,2},
            {2,2},
            {3,2},
            {4,2},
            {5,2},
            {6,2},
            {7,2},
            {8,2},
        };

        SymbolTypeWithWH = new Dictionary<int, Vector2>()
        {
            {1,new Vector2(319,319)},
            {2,new Vector2(319,319)},
            {3,new Vector2(319,319)},
            {4,new Vector2(319,319)},
            {5,new Vector2(319,319)},
            {6,new Vector2(319,319)},
            {7,new Vector2(319,319)},
            {8,new Vector2(319,319)},

        };

        ReadyHandSymbolType = new int[] { };
        ReadyHandSymbolTypeOfNum = new int[] { };
        WillShowReadyHandSymbolMaximum = new int[3];
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 5;
        FreeGameSoundIsUp = true;
    }

    protected override IEnumerator DelayToStartReel(int reelIndex, float delay)
    {
        var reel = GetReelType(reelIndex);
        // A zero delay starts the reel right away; otherwise the wait runs on the reel itself.
        if (delay != 0)
        {
            yield return CoroutineV2.WaitTime(delay).Start(reel);
        }

        if (SpinRunReelBoolUp[reelIndex - 1])
        {
            reel.RunAni(UpSpinSetting, false);
        }
        else
        {
            reel.RunAni(SpinSettingParam, GetIsClickStop());
        }

    }
    protected override void SetReelStopParam(int reelIndex)
    {
        ReelBase curReel;
        List<int> tempResultList = new List<int>();

        if (!SpinRunReelBoolUp[reelIndex - 1])
        {
            for (int i = 0; i < RollerRowNum; i++)
            {
                // reelIndex - 1 + i + (RollerColumnNum - 1) * i equals reelIndex - 1 + i *
                // RollerColumnNum, the row-major index of row i in this column, so reel 2 reads
                // results 1, 4 and 7.
                tempResultList.Add((int)RollerResult[reelIndex - 1 + i + (RollerColumnNum - 1) * i]);
            }
        }
        else
        {
            // Reels running upward receive the same column bottom row first, for example 7, 4, 1
            // for reel 2.
            for (int i = RollerRowNum - 1; i >= 0; i--)
            {
                tempResultList.Add((int)RollerResult[reelIndex - 1 + i + (RollerColumnNum - 1) * i]);
            }
        }
        int[] tempResult = tempResultList.ToArray();
        // Each layer's reel gets the same stop data. The reel list is switched for each layer,
        // then put back to layer one so that later GetReelType calls see the first layer.
        foreach (KeyValuePair<int, Dictionary<int, GameObject>> layer in AllReelDicByLayer)
        {
            SetUseReelList(layer.Key);
            curReel = GetReelType(reelIndex);
            curReel.SettingStop(tempResult, ReadyHand, ReadyHandRunTime, GetIsClickStop());

        }
        BackReelListToLayerOne();
    }
    public void SetRunReelUp(bool up)
    {
        for (var i = 0; i < SpinRunReelBoolUp.Length; i++) {
            SpinRunReelBoolUp[i] = up;
        }
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/ReelByRoller_39");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");
    }

    public override IEnumerator AllScatterWin(Json data, double money)
    {
        // The extra effect is added before the base scatter handling, so it is showing while that
        // runs.
        if (MainState.CheckReWindShowShake())
        {
            ExAddChild(AniContent[1], _controller.GetSlotEffect(9).GetChild(0).gameObject);
        }

        yield return base.AllScatterWin(data, money);

    }

    public override IEnumerator InitialUI()
    {
        // Clears effects left on the middle animation layer before the base UI reset.
        ExRemoveAllChildren(AniContent[1]);
        yield return base.InitialUI();
    }

    protected override void RollerAniEnd()
    {
        // Stops the sound only under the same condition that made Spin play it.
        if (!SpinRunReelBoolUp[0]) SlotController.SlotSoundPool.Stop(SpinSound);
        base.RollerAniEnd();
    }

    public override IEnumerator Spin()
    {
        // Only reel 1's flag is checked, since SetRunReelUp keeps all flags equal; upward spins
        // play no spin sound.
        if (!SpinRunReelBoolUp[0])
        {
            SpinSound = 39601 + RandomEx.GetInt(0, 3);
            SlotController.SlotSoundPool.Play(SpinSound);
        }

        yield return base.Spin();
    }

    public SymbolType1 GetSymbol(int idx)
    {
        GameObject goSymbol = GetMcSymbol(idx);
        // Returns null when the symbol object has no SymbolType1 component.
        return goSymbol.GetComponent<SymbolType1>();
    }

    public IEnumerator HandleRewindShow(Json GameRunData)
    {
        SlotController.SlotSoundPool.Play(39604);
        ExRemoveAllChildren(AniContent[1]);
        ExAddChild(AniContent[1], _controller.GetSlotEffect(2).GetChild(0).gameObject);
        ExAddChild(AniContent[0], _controller.GetSlotEffect(5).GetChild(0).gameObject);
        ExAddChild(AniContent[2], _controller.GetSlotEffect(8).GetChild(0).gameObject);

        // Shake images are set and scatter symbols hidden before the symbol animations are removed
        // and the three-second wait starts.
        CreateShakeAni(GameRunData);
        RemoveAniInSymbol();
        yield return CoroutineV2.WaitTime(3);

        ResetAniContent();
        // Scatter symbols are shown again before the ending is chosen.
        SymbolShow(true, GameRunData);
        // A missing or zero r plays the short ending, waits 0.84 seconds and then clears. Any
        // other value plays the second ending and returns at once, leaving a 1.2-second timer to
        // clear the layers.
        if (!GameRunData.ContainsKey("r") || (int)GameRunData["r"] == 0)
        {
            RemoveAniInSymbol();
            ExAddChild(AniContent[1], _controller.GetSlotEffect(4).GetChild(0).gameObject);
            ExAddChild(AniContent[0], _controller.GetSlotEffect(7).GetChild(0).gameObject);
            yield return CoroutineV2.WaitTime(.84f);
            ResetAniContent();
        }
        else
        {
            SlotController.SlotSoundPool.Play(39605);
            ExAddChild(AniContent[1], _controller.GetSlotEffect(3).GetChild(0).gameObject);
            ExAddChild(AniContent[0], _controller.GetSlotEffect(6).GetChild(0).gameObject);
            TimerEx.Count("CheckReSpin", 1.2f).OnCompleted(ResetAniContent).Start();
        }
    }

    /// <summary>
    /// The float argument is ignored; it lets the method be passed to OnCompleted as a callback.
    /// </summary>
    void ResetAniContent(float t = 0)
    {
        ExRemoveAllChildren(AniContent[0]);
        ExRemoveAllChildren(AniContent[1]);
        ExRemoveAllChildren(AniContent[2]);
    }

    void CreateShakeAni(Json GameRunData)
    {
        for (int i = 0; i < ScatterIdx.Length; i++)
        {
            // idx % 3 maps indices 3, 4 and 5 to child slots 0, 1 and 2; the id comes from the
            // response's slot array at the same index.
            CreateShakeSymbol(ScatterIdx[i] % 3, (int)GameRunData["slot"][ScatterIdx[i]]);
        }
        SymbolShow(false, GameRunData);
    }

    void SymbolShow(bool show, Json GameRunData)
    {
        // Each entry of GameRunData["scatter"][i][0] is a grid index whose symbol's Mg object is
        // shown or hidden; an empty list changes nothing.
        for (int i = 0; i < GameRunData["scatter"].Count; i++)
            for (int j = 0; j < GameRunData["scatter"][i][0].Count; j++)
                foreach (KeyValuePair<string, Json> tempMc in GameRunData["scatter"][i][0])
                {
                    SymbolType1 symbol = GetSymbol((int)tempMc.Value);
                    symbol.Mg.SetActive(show);
                }
    }

    void CreateShakeSymbol(int idx, int id)
    {
        // Id 0 leaves the image as it was. Other ids count from 1, so id 1 uses Symbols[0].
        if (id == 0)
        {
            return;
        }
        Image temp_Img = AniContent[2].transform.GetChild(0).GetChild(idx).GetComponentInChildren<Image>();
        ImageExtension.ExSetSprite(temp_Img, Symbols[id - 1]);
    }
}
