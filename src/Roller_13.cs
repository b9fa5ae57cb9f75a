/*
 * Drives a 5-column, 4-row reel grid that holds a second, hidden reel per column for the respin
 * mode. Reels are swapped into ReelDic by ChangeReel. UpdateBonus turns the results for symbol 2
 * into per-cell and per-column bitmasks. Those masks then feed the ready-hand dragon trigger, the
 * bonus counts and the reward playback. PlayRespinInterludeAni runs a three-stage per-cell
 * animation; each symbol coroutine raises a shared done counter, and the method waits on that
 * counter before moving to the next stage. ResetReelsToBaseGame swaps the unlocked reels back and
 * restores the base-game sprites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Roller_13 : RollerType1
{
    /// <summary>
    /// The numeric values (Spin = 0, ReSpin = 1) are used directly as the index into each Reels
    /// entry, so their order must match the order in which CreatRoller fills the pair.
    /// </summary>
    public enum SpinType
    {
        Spin,
        ReSpin
    }
    
    /// <summary>
    /// Any value set in the inspector is replaced in SetChangeReelAni by the "Change" child of slot
    /// effect 7.
    /// </summary>
    public GameObject ChangeReelBgAniObj;

    [HeavyDutyInspector.Comment("全部的場景物件", HeavyDutyInspector.CommentType.Info)]
    public GameObject AllSceneAniObj;

    /// <summary>
    /// The four animators are looked up and reparented under AllSceneAniObj in SetSceneAni, so they
    /// are null until CreatRoller has run.
    /// </summary>
    private Animator LeftFlower;
    private Animator RightFlower;
    private Animator LeftDragon;
    private Animator RightDragon;

    /// <summary>
    /// Key is the 1-based column; element 0 is the base-game reel and element 1 is the respin reel,
    /// which stays inactive until ChangeReel selects it.
    /// </summary>
    private Dictionary<int, ReelBase[]> Reels = new Dictionary<int, ReelBase[]>();
    
    //recored
    private long RespinAniDoneNum;
    /// <summary>
    /// Completion counter and target for the stages of PlayRespinInterludeAni; each per-symbol
    /// coroutine adds one to RespinAniDoneNum when it ends, and the stage waits until the counter
    /// reaches TotalRespinAniDone.
    /// </summary>
    private long TotalRespinAniDone;

    /// <summary>
    /// Stops every coroutine owned by the base state and by this roller, then hides the mask, the
    /// win lines and the line money before a respin starts.
    /// </summary>
    public override IEnumerator InitialUIByReSpin()
    {
        CoroutineV2.StopCoroutinesBy(_baseState);
        CoroutineV2.StopCoroutinesBy(this);
        RollerMask.SetActive(false);
        HideAllLineObj();
        LineMoneyObj.SetActive(false);
        yield break;
    }

    protected override void CreatRoller()
    {
        // ReelDic is rebuilt for every layer and also stored in AllReelDicByLayer, so after the
        // loop the field holds the last layer's dictionary.
        for (var i = 1; i <= LayerNum; i++)
        {
            ReelDic = new Dictionary<int, GameObject>();
            for (var j = 1; j <= RollerColumnNum; j++)
            {
                Reels.Add(j, new ReelBase[2]);
                Reels[j][0] = CreateReel(i, j, j - 1);
                // Respin strips sit five entries after the base strips in RollerData, so column 2
                // uses entry 1 for its base reel and entry 6 for its respin reel.
                Reels[j][1] = CreateReel(i, j, j - 1 + 5);
                Reels[j][1].name = "Reel" + j + "_Respin";
                ReelDic.Add(j, Reels[j][0].gameObject);
                Reels[j][1].gameObject.SetActive(false);
            }
            AllReelDicByLayer.Add(i, ReelDic);
        }

        //設置圖層
        BackReelListToLayerOne();
        SetChangeReelAni();
        SetSceneAni();
    }

    private void SetChangeReelAni()
    {
        // The effect is inserted as the lowest-order child, which is why the next line can reach
        // it as child 0 of AllReelObj.
        AllReelObj.ExAddChildLowestOrder(_controller.GetSlotEffect(7).gameObject);
        ChangeReelBgAniObj = AllReelObj.transform.GetChild(0).Find("Change").gameObject;
        // Moving the container to its local position and zeroing the child's local position
        // centres the reel-change background over the reels.
        ChangeReelBgAniObj.transform.parent.position = ChangeReelBgAniObj.transform.parent.localPosition;
        ChangeReelBgAniObj.transform.localPosition = Vector3.zero;      //讓畫面都置中
        ChangeReelBgAniObj.SetActive(false);
    }

    private ReelBase CreateReel(int layer, int reelIndex, int rollerDataIndex)
    {
        //add滾輪
        var tr = AllReelObj.ExAddChild(mcReelPrefab);
        var reelBase = tr.GetComponent<ReelBase>();
        reelBase.CreateReel(_setting.ID, reelIndex, layer, SymbolContentSpaceXY[reelIndex - 1], ReelXY[reelIndex - 1]);
        reelBase.SetReelContent(RollerData[rollerDataIndex]);
        reelBase.SetShowIndex((int) RollerRow1[rollerDataIndex]);

        //add圖標
        var symbolCount = RollerRowNum + 2;
        var randomSourceArray = reelBase.GetFirstCreat(symbolCount);
        for (var j = 1; j <= symbolCount; j++)
        {
            var TR = reelBase.AllSymbol.ExAddChild(mcSymbolPrefab);

            var type2 = TR.GetComponent<SymbolType2>();
            type2.SymbolTypeToSourceIndex = new Dictionary<int, int> {{0, 13}};
            // Gives a row-major grid index with the visible rows at j = 2..5; for reel 3 the
            // values are j=1 → -3, j=2 → 2, j=5 → 17 and j=6 → 22, so the buffer symbols fall
            // outside 0..19 and later loops filter them out by that range.
            var idx = (j - 1) * RollerColumnNum + (reelIndex - 1) - RollerColumnNum;
            type2.SetIniData(_setting.ID, j, idx, layer, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
            reelBase.SymbolDicInRoller.Add(idx, TR);
            reelBase.SymbolDicInReelByInRollerIndex.Add(j, idx);
            type2.SetPosData(SymbolContentSpaceXY[reelIndex - 1], SymbolWH[reelIndex - 1], SymbolContentWH[reelIndex - 1], SymbolType1.dir.D);
            // Each symbol consumes the next entry of the initial random source array, in creation
            // order.
            type2.SetSprite(type2.Mg, randomSourceArray.ExRemoveAt(0));
        }
        return reelBase;
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/McReelType_1");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_2");
    }

    protected override void SetParams()
    {
        // 4 rows by 5 columns gives the 20 cells addressed by the bonus bitmasks and by the
        // animation loops.
        RollerRowNum = 4;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, -57);
        SymbolWH = new Vector2[]
        {
            new Vector2(154, 116), new Vector2(154, 116), new Vector2(154, 116), new Vector2(154, 116),
            new Vector2(154, 116)
        };
        SymbolContentWH = new Vector2[]
        {
            new Vector2(154, 116), new Vector2(154, 116), new Vector2(154, 116), new Vector2(154, 116),
            new Vector2(154, 116)
        };
        SymbolContentSpaceXY = new Vector3[]
        {
            new Vector2(0, 117), new Vector2(0, 117), new Vector2(0, 117), new Vector2(0, 117), new Vector2(0, 117)
        };
        ReelXY = new Vector3[]
        {
            new Vector2(-337, 176), new Vector2(-168, 176), new Vector2(0, 176), new Vector2(168, 176),
            new Vector2(337, 176)
        };

        // Symbol 2 is the bonus symbol: each one counts as 1 toward its reel, and at most 1 is
        // counted per reel.
        ReadyHandSymbolType = new[] { 2 };
        ReadyHandSymbolTypeOfNum = new[] { 1 };
        WillShowReadyHandSymbolMaximum = new[] { 1, 1, 1, 1, 1 };

        // AllWinFreeGameSymbolNum and WinFreeGameNum are set to 5 and 3.
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }

    protected override float AllLinWinShowTime => 1.5f;
    protected override float LinWinShowTime => 1.5f;

    public IEnumerator WinNotice()
    {
        if (_baseState.TypeGame != GameType.MAIN)
            yield break;

        // The chance is 5% unless the base-game win is at least 5 times the total bet, in which
        // case it is 100%; for example, a win of 600 on a bet of 100 gives a ratio of 6 and always
        // plays, while a win of 200 gives 2 and plays 5% of the time.
        var noticeRate = !((float)((MainState_13)_baseState).GetBaseGameWinMoney() / CommonData.GetTotalBet(_setting.ID) >= 5)
            ? 0.05f
            : 1;

        if (RandomEx.GetFloat(0f, 1f) <= noticeRate)
        {
            SlotController.SlotSoundPool.Play(13501);
            // Plays the second clip of the left flower, waits for its length, then switches back
            // to the first clip.
            var clip = LeftFlower.runtimeAnimatorController.animationClips[1];
            LeftFlower.Play(clip.name);
            yield return CoroutineV2.WaitTime(clip.length).Start();

            // Toggling the object off and on around Play restarts the Animator on the first clip.
            LeftFlower.gameObject.SetActive(false);
            clip = LeftFlower.runtimeAnimatorController.animationClips[0];
            LeftFlower.Play(clip.name);
            LeftFlower.gameObject.SetActive(true);
        }
    }
    
    public override IEnumerator Spin()
    {
        // The ready-hand callbacks are registered before base.Spin runs, so the column highlights
        // react to ready-hand events raised during this spin.
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);

        return base.Spin();
    }

    private void ReadyHandAniRun(params object[] param)
    {
        // param[0] is the column number used to pick the "Column" child of slot effect 1.
        var idx = (int)param[0];
        var effect = _controller.GetSlotEffect(1).Find("Column" + idx);
        effect.gameObject.SetActive(true);
    }

    private void ReadyHandAniStop(params object[] param)
    {
        var idx = (int)param[0];
        var effect = _controller.GetSlotEffect(1).Find("Column" + idx);
        effect.gameObject.SetActive(false);
    }

    public override IEnumerator Stop(Json results, Json readyHand = null)
    {
        // In respin mode the reels keep running for an extra 2 seconds before the normal stop
        // sequence begins.
        if (_baseState.TypeGame == GameType.RESPIN)
            yield return CoroutineV2.WaitTime(2);
        yield return base.Stop(results, readyHand);
    }

    protected override IEnumerator ReadyHandGotNumToRun(int reelIndex)
    {
        //如果收集到一個sacred symbol -> 動畫展示
        for (var j = 0; j < RollerRowNum; j++)
        {
            // Grid index of row j in this reel; for reel 2 the indices are 1, 6, 11 and 16.
            var idx = (reelIndex - 1) + (j * RollerColumnNum);
            var newSymbol = (int)_baseState.GameRunData["slot"][idx];
            // The per-symbol highlight is skipped once the player has clicked stop.
            if (newSymbol == 2 && !GetIsClickStop())
                CoroutineV2.Single(showAniInSymbol(idx, "1")).Start();
        }
        if (_baseState.TypeGame != GameType.MAIN)
            yield break;
        // Gets the 0-based column where the third bonus reel appears. The dragons play only when
        // that column is this reel and it is not the last column; for example, with bonus reels at
        // columns 0, 2 and 3 the value is 3 and the animation starts when reel 4 stops.
        var compare = GetReelWhenNBonusAppear(3);
        if (compare < RollerColumnNum - 1
            && reelIndex - 1 == compare)
        {
            //開始播鳳凰動畫
            LeftDragon.gameObject.SetActive(false);
            RightDragon.gameObject.SetActive(false);
            LeftDragon.gameObject.SetActive(true);
            RightDragon.gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();
        }
    }
    
    #region 資料處理
    /// <summary>
    /// In respin mode UpdateBonus reads element 1 of this as the grid results; while it is
    /// non-null, a main-game update keeps ReSpinBonusNum.
    /// </summary>
    public Json ReSpinData { get; set; }

    public int BaseGameBonusNum { get; private set; }

    public int ReSpinBonusNum { get; private set; }

    public int BonusTotalNum => BaseGameBonusNum + ReSpinBonusNum;

    /// <summary>
    /// One bit per grid cell, at bit column + row * 5, set where a bonus symbol was seen.
    /// </summary>
    public long BonusAppearFlag { get; private set; }
    
    /// <summary>
    /// One bit per column, set when that column holds at least one bonus symbol.
    /// </summary>
    public int BonusAppearReelFlag { get; private set; }

    public void UpdateBonus(GameType gameType)
    {
        // A main-game update reads the slot results and clears both masks; a respin update keeps
        // them and adds to them.
        var results = new Json();
        if (gameType == GameType.MAIN)
        {
            results = _baseState.GameRunData["slot"];
            BonusAppearFlag = 0;
            BonusAppearReelFlag = 0;
        }
        else if (gameType == GameType.RESPIN)
        {
            results = ReSpinData[1];
        }

        if (results != null)
        {
            for (var i = 0; i < RollerColumnNum; i++)
            {
                // In respin mode, columns that already hold a bonus are not rescanned, so their
                // cells are never counted twice.
                if (gameType == GameType.RESPIN && (BonusAppearReelFlag & (int) Math.Pow(2, i)) > 0)
                {
                    continue;
                }
                var showSymbolNum = 0;
                for (var j = 0; j < RollerRowNum; j++)
                {
                    var idx = i + j * RollerColumnNum;
                    var symbol = (int)results[idx];
                    for (var k = 0; k < ReadyHandSymbolType.Length; k++)
                    {
                        if (symbol == ReadyHandSymbolType[k])
                        {
                            showSymbolNum += ReadyHandSymbolTypeOfNum[k];

                            // The cell bit is set before the per-reel cap is checked, so every
                            // bonus cell is recorded even though showSymbolNum stops at 1.
                            BonusAppearFlag |= (long) Math.Pow(2d, idx);
                            
                            if (showSymbolNum >= WillShowReadyHandSymbolMaximum[i])
                            {
                                showSymbolNum = WillShowReadyHandSymbolMaximum[i];
                                // This break only leaves the symbol-type loop; the row loop still
                                // goes on through the remaining cells of the column.
                                break;
                            }
                        }
                    }
                }
                //設定這個reel是否有bonus
                if (showSymbolNum > 0)
                {
                    BonusAppearReelFlag |= (int) Math.Pow(2, i);
                }
            }
        }

        // Counts the set bits over all 20 cells. For example, with base-game bonus cells at 0 and
        // 7 and a respin bonus at cell 9, the count is 3, BaseGameBonusNum stays 2 and
        // ReSpinBonusNum becomes 1.
        var appearNum = 0;
        for (var i = 0; i < RollerColumnNum * RollerRowNum; i++)
        {
            if ((BonusAppearFlag & (long) Math.Pow(2, i)) > 0)
            {
                appearNum++;
            }
        }
        
        if (gameType == GameType.MAIN)
        {
            BaseGameBonusNum = appearNum;
            if (ReSpinData == null)
                ReSpinBonusNum = 0;
        }
        else if (gameType == GameType.RESPIN)
        {
            // The respin count is the total minus the cells already present in the base game.
            ReSpinBonusNum = appearNum - BaseGameBonusNum;
        }
    }

    /// <summary>
    /// Returns the 0-based column at which the number of bonus columns reaches n, or -1 if it never
    /// does; with columns 0, 2 and 3 flagged and n = 3 it returns 3, and n = 0 returns 0 at once.
    /// </summary>
    public int GetReelWhenNBonusAppear(int n)
    {
        var reelIndex = 0;
        for (var i = 0; i < RollerColumnNum; i++)
        {
            if ((BonusAppearReelFlag & (int) Math.Pow(2, i)) > 0)
                reelIndex++;
            if (reelIndex >= n)
                return i;
        }

        return -1;
    }
    

    public bool IsReelLockedOnRespin(int index)
    {
        // The lock list is the first element of the bonus "r" data; it holds 0-based column
        // numbers, and a missing or null list means no column is locked.
        if (((MainState_13)_baseState).GameRunData["bonus"]["r"] == null)
            return false;
        var lockList = ((MainState_13)_baseState).GameRunData["bonus"]["r"][0];
        if (lockList.ExIsNull())
            return false;
        foreach (var search in lockList)
        {
            if ((int)search.Value == index)
            {
                return true;
            }
        }

        return false;
    }

    //因為bonus swhich 因為是在開獎結果輸出後才換
    public void ResetReelsToBaseGame()
    {
        // Locked columns keep whichever reel they currently show; all other columns go back to
        // their base-game reel.
        for (var i = 0; i < RollerColumnNum; i++)
        {
            if (!IsReelLockedOnRespin(i))
            {
                ChangeReel(i + 1, SpinType.Spin);
            }
        }
        
        //回蓋原本的類型
        for (var i = 1; i <= RollerColumnNum; i++)
        {
            var reelBase = ReelDic[i].GetComponent<ReelBase>();
            // Puts back the sprite from the base-game result on each visible cell, replacing
            // sprites that the respin animations changed.
            foreach (var symbolPair in reelBase.SymbolDicInRoller)
            {
                var idxInRoller = symbolPair.Key;
                if (idxInRoller >= 0 && idxInRoller < RollerColumnNum * RollerRowNum)
                {
                    if (symbolPair.Key >= 0 && symbolPair.Key < RollerColumnNum * RollerRowNum)
                    {
                        var symbol = symbolPair.Value.GetComponent<SymbolType2>();
                        var originalSource = (int)((MainState_13)_baseState).GameRunData["slot"][symbolPair.Key];
                        symbol.SetSprite(symbol.Mg, originalSource);
                    }
                }
            }
        }

        ChangeReelBgAniObj.gameObject.SetActive(false);

    }

    public void ChangeReel(int reelIndex, SpinType spinType)
    {
        // reelIndex is 1-based; a column missing from ReelDic is ignored.
        if (!ReelDic.ContainsKey(reelIndex) || ReelDic[reelIndex] == null)
            return;
        // Coroutines on the outgoing reel are stopped before it is hidden, so a running spin does
        // not keep driving a reel that is no longer shown.
        CoroutineV2.StopCoroutinesBy(ReelDic[reelIndex].GetComponent<ReelBase>());
        ReelDic[reelIndex].SetActive(false);
        ReelDic[reelIndex] = Reels[reelIndex][((int)spinType)].gameObject;

        if (spinType == SpinType.ReSpin)
        {
            var reeBase = ReelDic[reelIndex].GetComponent<ReelBase>();
            // A respin reel reloads its strip and shows fresh random sprites each time it is
            // swapped in, instead of keeping the symbols from its last use.
            reeBase.SetReelContent(RollerData[reelIndex - 1 + 5]);
            reeBase.SetShowIndex((int) RollerRow1[reelIndex - 1 + 5]);
            //add圖標
            var symbolCount = RollerRowNum + 2;
            var randomSourceArray = reeBase.GetFirstCreat(symbolCount);
            for (var i = 1; i <= symbolCount; i++)
            {
                // Uses the row-to-grid mapping built in CreateReel to reach each of the six
                // symbols on this reel.
                var idxInRoller = reeBase.SymbolDicInReelByInRollerIndex[i];
                var symbol = (SymbolType2)reeBase.GetSymbolTypeByRollerIndex(idxInRoller);
                symbol.SetSprite(symbol.Mg, randomSourceArray.ExRemoveAt(0));
            }
        }

        
        ReelDic[reelIndex].SetActive(true);
    }
    #endregion

    #region respin 動畫
    
    public void SetSceneAni()
    {
        LeftFlower = _controller.GetSlotEffect(4).Find("L").GetComponent<Animator>();
        // The flowers and dragons are moved under AllSceneAniObj so they sit with the other scene
        // animations.
        LeftFlower.gameObject.transform.SetParent(AllSceneAniObj.transform);
        LeftFlower.gameObject.SetActive(true);
        RightFlower = _controller.GetSlotEffect(4).Find("R").GetComponent<Animator>();
        RightFlower.gameObject.transform.SetParent(AllSceneAniObj.transform);
        RightFlower.gameObject.SetActive(true);

        LeftDragon = _controller.GetSlotEffect(3).Find("L").Find("01").GetComponent<Animator>();
        LeftDragon.gameObject.transform.SetParent(AllSceneAniObj.transform);
        // After the reparenting, the parent is AllSceneAniObj, so this call activates the scene
        // container.
        LeftDragon.transform.parent.gameObject.SetActive(true);
        RightDragon = _controller.GetSlotEffect(3).Find("R").Find("01").GetComponent<Animator>();
        RightDragon.gameObject.transform.SetParent(AllSceneAniObj.transform);
        RightDragon.transform.parent.gameObject.SetActive(true);
    }
    
    public IEnumerator PlayRespinInterludeAni()
    {
        RespinAniDoneNum = 0;
        // Stage one expects one completion from every visible cell: 20 cells, each starting either
        // the lock or the fade-out coroutine.
        TotalRespinAniDone = RollerColumnNum * RollerRowNum;
        for (var i = 0; i < RollerColumnNum; i++)
        {
            if (!IsReelLockedOnRespin(i))
            {
                ChangeReel(i + 1, SpinType.ReSpin);
            }
        }

        //劇本1:Bonus固定 -> Yundrawon
        for (var i = 1; i <= RollerColumnNum; i++)
        {
            var reelBase = ReelDic[i].GetComponent<ReelBase>();
            foreach (var symbolPair in reelBase.SymbolDicInRoller)
            {
                var idxInRoller = symbolPair.Key;
                if (idxInRoller >= 0 && idxInRoller < RollerColumnNum * RollerRowNum)
                {
                    var symbol = symbolPair.Value.GetComponent<SymbolType2>();
                    var originalSource = (int)((MainState_13)_baseState).GameRunData["slot"][symbolPair.Key];
                    // Cells whose base-game result is the bonus symbol 2 play the lock animation;
                    // every other cell fades out.
                    if (originalSource == 2)
                    {
                        CoroutineV2.Single(RespinBonusLockAni(idxInRoller)).Start();
                    }
                    else
                    {
                        CoroutineV2.Single(RespinAniExpectBonuFadeOut(idxInRoller)).Start();                    
                    }
                }
            }
        }
        // The interlude banner plays in full first; the loop below then waits for any per-cell
        // animations still running.
        yield return RespinInterlude();
        while (RespinAniDoneNum < TotalRespinAniDone)
        {
            yield return null;
        }

        //劇本2: 其他圖標消失轉移為yundrawon
        RespinAniDoneNum = 0;
        // Stage two expects one completion for each non-bonus cell; for example, 20 - 3 = 17 when
        // three bonus cells are on the grid.
        TotalRespinAniDone = RollerColumnNum * RollerRowNum - BonusTotalNum;
        for (var i = 1; i <= RollerColumnNum; i++)
        {
            var reelBase = ReelDic[i].GetComponent<ReelBase>();
            foreach (var symbolPair in reelBase.SymbolDicInRoller)
            {
                var symbolIndex = symbolPair.Key;
                if (symbolIndex >= 0 && symbolIndex < RollerColumnNum * RollerRowNum)
                {
                    var symbol = symbolPair.Value.GetComponent<SymbolType2>();
                    var originalSource = (int)((MainState_13)_baseState).GameRunData["slot"][symbolPair.Key];
                    if (originalSource == 2)
                        continue;

                    CoroutineV2.Single(RespinAniExpectBonusFadeIn(symbolIndex)).Start();

                }
            }
        }
        // The 0.5 s reel-background reveal overlaps the fade-in coroutines started above.
        yield return RespinChangeReelBg();
        
        while (RespinAniDoneNum < TotalRespinAniDone)
        {
            yield return null;
        }

        //劇本3: 拿掉expect bonus
        for (var i = 1; i <= RollerColumnNum; i++)
        {
            var reelBase = ReelDic[i].GetComponent<ReelBase>();
            foreach (var symbolPair in reelBase.SymbolDicInRoller)
            {
                var idxInRoller = symbolPair.Key;
                if (idxInRoller >= 0 && idxInRoller < RollerColumnNum * RollerRowNum)
                {
                    var symbol = symbolPair.Value.GetComponent<SymbolType2>();
                    var originalSource = (int)((MainState_13)_baseState).GameRunData["slot"][symbolPair.Key];
                    if (originalSource != 2)
                    {
                        // Clears the effect left on every non-bonus cell; bonus cells keep theirs.
                        RemoveAniInSymbolAtIdx(idxInRoller);
                    }
                }
            }
        }
    }

    private IEnumerator RespinInterlude()
    {
        SlotController.SlotSoundPool.Play(13502);
        // The second sound is timed to start 1.16 s into the interlude clip.
        CoroutineV2.Single(RespinInterludeSound(1.16f)).Start();
        var obj = _controller.GetSlotEffect(6).Find("respin").gameObject;
        obj.SetActive(true);
        var ani = obj.GetComponent<Animator>();
        var clip = ani.runtimeAnimatorController.animationClips[0];
        ani.Play(clip.name);
        // Hides the banner once its first clip has played through.
        yield return new WaitForSeconds(clip.length);
        obj.SetActive(false);
    }

    private IEnumerator RespinInterludeSound(float delay)
    {
        yield return new WaitForSeconds(delay);
        SlotController.SlotSoundPool.Play(13503);
    }

    private IEnumerator RespinChangeReelBg()
    {
        for (var i = 0; i < RollerColumnNum; i++)
        {
            // Child i of the reel-change background belongs to column i; it is shown for columns
            // that will spin and hidden for locked ones.
            var changeReelImg = ChangeReelBgAniObj.transform.GetChild(i).gameObject;
            if (!IsReelLockedOnRespin(i))
            {
                changeReelImg.SetActive(true);
            }
            else
            {
                // Locked columns are registered as unused for the respin.
                AddNoUseReelIndex(i);
                changeReelImg.SetActive(false);
            }
            
        }
        
        ChangeReelBgAniObj.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
    }

    private IEnumerator RespinBonusLockAni(int idx)
    {
        // The symbol image is shown again after the effect is removed, so the bonus stays visible
        // under the closing effect "4".
        yield return showAniInSymbol(idx, "2");
        yield return new WaitForSeconds(1.5f);
        RemoveAniInSymbolAtIdx(idx);
        var targetRoll = GetMcSymbol(idx);
        var symbol = targetRoll.GetComponent<SymbolType1>();
        symbol.Mg.SetActive(true);
        yield return showAniInSymbol(idx, "4");
        RespinAniDoneNum++;
    }
    
    private IEnumerator RespinAniExpectBonuFadeOut(int idx)
    {
        yield return showAniInSymbol(idx, "2");
        // The 3.5 s hold keeps non-bonus cells on effect "2" while the bonus cells go through
        // their longer lock sequence.
        yield return new WaitForSeconds(3.5f);
        RemoveAniInSymbolAtIdx(idx);
        RespinAniDoneNum++;
    }

    private IEnumerator RespinAniExpectBonusFadeIn(int idx)
    {
        var targetRoll = GetMcSymbol(idx);
        var symbol = targetRoll.GetComponent<SymbolType2>();
        var targetType = 2;
        var targetEffect = "5";
        // If the respin reel's current symbol is 2, the cell shows type 2 with effect "5";
        // otherwise it shows type 0 with effect "2".
        if (symbol.NowType != 2)
        {
            targetType = 0;
            targetEffect = "2";
        }
        symbol.SetSprite(symbol.Mg, targetType);
        symbol.Mg.SetActive(true);
        yield return showAniInSymbol(idx, targetEffect, symbol.GetChangedSourceType(targetType));
        RespinAniDoneNum++;
    }
    #endregion

    #region BonusToFreeGame
    public IEnumerator PlayBonusReward()
    {
        // Plays effect "3" on each flagged bonus cell one after another in grid-index order,
        // waiting for each before the next.
        for (var i = 0; i < RollerColumnNum * RollerRowNum; i++)
        {
            if ((BonusAppearFlag & (long) Math.Pow(2, i)) > 0)
            {
                var targetRoll = GetMcSymbol(i);
                var symbol = targetRoll.GetComponent<SymbolType1>();
                symbol.Mg.SetActive(true);
                RemoveAniInSymbolAtIdx(i);
                yield return showAniInSymbol(i, "3");    
            }
        }

        // Holds on the last effect for 1.5 s, then clears all symbol effects.
        yield return new WaitForSeconds(1.5f);
        RemoveAniInSymbol();
    }
    

    
    #endregion

    #region Utility
    private void RemoveAniInSymbolAtIdx(int idx)
    {
        var targetRoll = GetMcSymbol(idx);
        var symbol = targetRoll.GetComponent<SymbolType1>();
        // Only an effect layer that is active in the hierarchy is cleared and hidden; inactive
        // ones are left alone.
        if (symbol.Ani.activeInHierarchy)
        {
            symbol.Ani.ExRemoveAllChildren();
            symbol.Ani.SetActive(false);    
        }

    }

    #endregion

}
