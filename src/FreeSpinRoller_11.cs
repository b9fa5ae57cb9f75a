/// <summary>
/// Drives the free-game reel grid of a 4-row, 5-column slot: it sets the grid layout, and when the
/// state class asks for wild animations it places at most one animated wild effect per column.
/// Normal win animations for symbols in those columns are then skipped. The state class calls
/// ClearChangeAnimTimeForWild before a batch of AddChangeAniObj calls, so the first animated wild
/// measures the clip length that the state then waits on. ImplementShow calls ResetCustomValue,
/// which clears the per-column record and the measured time for a new free game.
/// </summary>
public class FreeSpinRoller_11 : RollerType1
{
    public IntractWithAnimator IntractAnim;
    /// <summary>
    /// Format for the push effect child name; AddChangeAniObj fills it with "D" or "U" and looks it
    /// up in the slot effect transform.
    /// </summary>
    private const string WILD_PUSH_EFFECT_NAME = "Column_{0}";

    /// <summary>
    /// Height of one symbol cell, 146 as set in SetParams, used to offset wild effects by row.
    /// </summary>
    public float SymboHeight { get { return SymbolContentWH[0].y; } }
    public float ReelHeight { get { return ReelXY[0].y; } }

    /// <summary>
    /// Column indexes that already carry a wild effect in the current spin; this keeps one effect
    /// per column and tells ShowSymBolAni which columns to skip.
    /// </summary>
    private System.Collections.Generic.List<int> _reelHaveWildAnimList = new System.Collections.Generic.List<int>();
    private FreeSpinState_11 _freeSpinState { get { return (FreeSpinState_11)_baseState; } }

    /// <summary>
    /// Summed clip length of the wild effect in seconds; -1 means the next animated wild must
    /// measure it.
    /// </summary>
    public float WildChangeAnimTime { get; private set; }

    protected override void SetParams()
    {
        // Slot indexes run row by row, so index % 5 is the column and index / 5 is the row across
        // the 20 cells.
        RollerRowNum = 4;
        RollerColumnNum = 5;
        maskXY = new UnityEngine.Vector2(0, -7);
        SymbolContentWH = new UnityEngine.Vector2[]
        {
            new UnityEngine.Vector2(146f, 146f),
            new UnityEngine.Vector2(146f, 146f),
            new UnityEngine.Vector2(146f, 146f),
            new UnityEngine.Vector2(146f, 146f),
            new UnityEngine.Vector2(146f, 146f)
        };
        SymbolWH = new UnityEngine.Vector2[]
        {
            new UnityEngine.Vector2(146f, 146f),
            new UnityEngine.Vector2(146f, 146f),
            new UnityEngine.Vector2(146f, 146f),
            new UnityEngine.Vector2(146f, 146f),
            new UnityEngine.Vector2(146f, 146f)
        };
        SymbolContentSpaceXY = new UnityEngine.Vector3[]
        {
            new UnityEngine.Vector2(0,146),
            new UnityEngine.Vector2(0,146),
            new UnityEngine.Vector2(0,146),
            new UnityEngine.Vector2(0,146),
            new UnityEngine.Vector2(0,146)
        };
        // GetWildAnimInitPos uses x offsets from the first reel, e.g. reel 2 sits 254 - (-54) =
        // 308 to the right.
        ReelXY = new UnityEngine.Vector3[]
        {
            new UnityEngine.Vector2(-54f, 217f),
            new UnityEngine.Vector2(102f, 217f),
            new UnityEngine.Vector2(254f, 217f),
            new UnityEngine.Vector2(406f, 217f),
            new UnityEngine.Vector2(562f, 217f)
        };
        ReadyHandSymbolType = new int[] { 1 };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = false;
    }

    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);
        // Passing false attaches only the character animator, so AnimPresent stays unset in the
        // free game.
        IntractAnim.Init(false, _controller);
    }

    protected override System.Collections.IEnumerator ImplementShow()
    {
        IntractAnim.AnimGirl.gameObject.SetActive(true);
        // Drops wild effects from a previous free game before the per-spin record is cleared.
        ChangeAniObj.ExRemoveAllChildren();
        ResetCustomValue();
        yield return base.ImplementShow();
    }

    public override System.Collections.IEnumerator InitialUI()
    {
        CoroutineV2.StopCoroutinesBy(_baseState, true);
        CoroutineV2.StopCoroutinesBy(this, true);
        CoroutineV2.StopCoroutinesBy(AllReelObj, true);
        RollerMask.SetActive(false);
        RemoveAllSymBolAni();
        RemoveAniInSymbol();
        CoroutineV2.StopCoroutinesBy(ChangeAniObj, true);
        // Keeps WildAnimation_11 effects and destroys other children; Destroy takes effect at the
        // end of the frame, so childCount and GetChild indexes stay stable during the loop.
        for (int i = 0, length = ChangeAniObj.transform.childCount; i < length; i++)
        {
            WildAnimation_11 wildAnim = ChangeAniObj.transform.GetChild(i).GetComponent<WildAnimation_11>();
            if (wildAnim == null)
                UnityEngine.Object.Destroy(ChangeAniObj.transform.GetChild(i).gameObject);
        }
        HideAllLineObj();
        LineMoneyObj.SetActive(false);
        LineMoneyText.text = "0";
        yield break;
    }

    public override System.Collections.IEnumerator AddChangeAniObj(int idx, string effectType = "1", int extraID = 0)
    {
        // Only the first and last WildIdList entries get a column effect; any other symbol falls
        // through to the base animation.
        int symbolID = (int)_baseState.GameRunData["slot"][idx];
        if (_freeSpinState.IsSymbolWildAndHaveAnim(symbolID))
        {
            int reelIndex = idx % RollerColumnNum;
            // A second animated wild in the same column adds nothing, because one effect covers
            // the column.
            if (_reelHaveWildAnimList.Contains(reelIndex))
                yield break;

            var obj = CloneSymbolEffect(ChangeAniObj, symbolID, GetWildAnimInitPos(symbolID, idx), effectType);
            obj.name = SymbolType1.aniName + idx + "_" + effectType;
            WildAnimation_11 wildAnim = obj.GetComponent<WildAnimation_11>();
            UnityEngine.GameObject pushObj = null;
            // A wild already at its column end (the first wild on row 0, the last wild on the last
            // row) gets no push effect; otherwise Column_D is attached for the first wild and
            // Column_U for any other.
            if (!_freeSpinState.IsSymbolWildAndFillReel(symbolID, idx))
            {
                UnityEngine.Transform slotEffectPool = _controller.GetSlotEffect(4);
                string upDownStr = symbolID == _freeSpinState.WildIdList[0] ? "D" : "U";
                pushObj = slotEffectPool.Find(string.Format(WILD_PUSH_EFFECT_NAME, upDownStr)).gameObject;
                wildAnim.AddPushEffectObj(pushObj);
            }

            // Measured only after ClearChangeAnimTimeForWild set -1, so one batch measures once:
            // the sum of every clip in the animator controller.
            if (WildChangeAnimTime < 0)
            {
                UnityEngine.AnimationClip[] animationClip = obj.GetComponentInChildren<UnityEngine.Animator>().runtimeAnimatorController.animationClips;
                WildChangeAnimTime = 0;
                for (int i = 0; i < animationClip.Length; i++)
                    WildChangeAnimTime += animationClip[i].length;
            }
            wildAnim.PlayWildAnimInFreeGame(true, pushObj != null);
            // Recorded after the effect starts, so later calls for this column and ShowSymBolAni
            // skip it.
            _reelHaveWildAnimList.Add(reelIndex);
        }
        else
        {
            yield return base.AddChangeAniObj(idx, effectType, extraID);
        }
    }

    public override void ShowSymBolAni(Json indexCon)
    {
        if (indexCon.Count == 0)
            return;
        foreach (System.Collections.Generic.KeyValuePair<string, Json> each in indexCon)
        {
            // Symbols in a column covered by a wild effect get no separate win animation.
            if (IsSymbolInSameReelWithWild(each.Value.IntValue))
                continue;

            CoroutineV2.Single(showCurSymbolAni(each.Value.IntValue, "1", 0)).Start(AllSymbolAniObj);
        }
    }

    /// <summary>
    /// Computes the effect's local position relative to the first reel: x is the column's offset,
    /// and y shifts by row, downward for the first wild and upward from the last row for the last
    /// wild. Example with 146 cells: index 12 is column 2, row 2, giving (308, -292) for the first
    /// wild and (308, (3 - 2) * 146 = 146) for the last; z comes from a Vector2, so it is 0.
    /// </summary>
    private UnityEngine.Vector3 GetWildAnimInitPos(int symbolId, int symbolIndex)
    {
        if (!_freeSpinState.IsSymbolWildAndHaveAnim(symbolId))
            return UnityEngine.Vector3.zero;

        int addRollerLocation = 1;
        float yPos = 0;
        int columnIndex = symbolIndex % RollerColumnNum;
        if (symbolId == _freeSpinState.WildIdList[0])
        {
            addRollerLocation = -1; //反向排列
            yPos = symbolIndex / RollerColumnNum * SymboHeight * addRollerLocation;
        }
        else if (symbolId == _freeSpinState.WildIdList[_freeSpinState.WildIdList.Count - 1])
        {
            yPos = (RollerRowNum - 1 - symbolIndex / RollerColumnNum) * SymboHeight * addRollerLocation;
        }
        return new UnityEngine.Vector3(ReelXY[columnIndex].x - ReelXY[0].x, yPos, ReelXY[0].z);
    }

    public void ClearChangeAnimTimeForWild()
    {
        // Marks the time as unmeasured, so the next animated wild in AddChangeAniObj sums its clip
        // lengths.
        WildChangeAnimTime = -1;
    }

    private bool IsSymbolInSameReelWithWild(int index)
    {
        return _reelHaveWildAnimList.Contains(index % RollerColumnNum);
    }

    public void ResetCustomValue()
    {
        // Zero rather than -1, so no clip length is measured until ClearChangeAnimTimeForWild
        // runs.
        WildChangeAnimTime = 0;
        _reelHaveWildAnimList.Clear();
    }
}
