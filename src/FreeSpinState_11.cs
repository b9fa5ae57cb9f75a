/// <summary>
/// Runs one free-game spin as a fixed sequence of steps. It builds a random client reel layout for
/// the opening display and fetches the spin result from the server. Before wins are shown, it picks
/// one wild per column from the winning lines and free data, has the roller play that column's
/// effect, and waits for its measured length. Line, way and scatter wins are then totalled and
/// shown in turn, with a character reaction chosen by the win multiple. The wild checks here are
/// also used by FreeSpinRoller_11.
/// </summary>
public class FreeSpinState_11 : BaseFreeSpinState
{
    /// <summary>
    /// Wild symbol ids; only the first and last entries have column animations, and the rest count
    /// as wild without one.
    /// </summary>
    public System.Collections.Generic.List<int> WildIdList = new System.Collections.Generic.List<int>() { 2, 12, 13, 14 };

    protected FreeSpinRoller_11 _freeSpinRoller { get { return (FreeSpinRoller_11)_rollerType1; } }

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The round limit comes from a fixed setting looked up by this slot's ID.
        SpinLimitRound = (int)Common.Settings.CSSettingsV3.SlotFixedBvalue(_setting.ID, 1005);
    }

    protected override void CheckUseFunc()
    {
        // Steps run in this order, so wild effects play after the result arrives and before any
        // win is shown, and the retrigger and respin checks come last.
        StepAction = new System.Collections.IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckRetriggerFreeSpin(),
            CheckReSpin()
        };
    }

    public override System.Collections.IEnumerator GetGameInData()
    {
        Json inData = new Json();
        inData["reel"] = Json.Parse("[]");
        inData["slot"] = Json.Parse("[]");

        // Columns are numbered from 1 here, reading client wheel entries 1001 to 1005, and each
        // column gets a random start position on its strip.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json column = (Json)Common.Settings.CSSettingsV3.Slot011.WheelClient[1000 + i]["symbol_list"];
            inData["reel"].AddItem(HandleClientReelContinuousPic(column, new int[] { 2 }));
            inData["slot"].AddItem((Json)RandomEx.GetInt(0, column.Count - 1));
        }
        GameInData = inData;
        yield break;
    }

    public override System.Collections.IEnumerator GetGameRunData()
    {
        var request = new Common.Net.Slot11_FgSpinRequest();
        yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.SendAsync(request);
        var response = request.Result;
        // On an invalid response GameRunData keeps its previous value and only an error is
        // reported.
        if (response.IsValid)
            GameRunData = response.Data;
        else
            CSMessage.NetError(request.Method, response.Status, string.Empty);
    }

    protected override void HandleGameRunData()
    {
        GameRunData["slot"] = HandleServerReelContinuousPic(GameRunData["slot"], new int[] { 2 });
    }

    protected override System.Collections.IEnumerator ShowChangAniBeforGet()
    {
        // With no slot data there are no positions for the map, so the step ends without the money
        // check below.
        if (!GameRunData.ContainsKey("slot"))
            yield break;

        // Maps a column index to the slot index of the wild chosen for that column's effect.
        System.Collections.Generic.Dictionary<int, int> wildAnimIndexMap = new System.Collections.Generic.Dictionary<int, int>();
        if (GameRunData.ContainsKey("line"))
        {
            foreach (System.Collections.Generic.KeyValuePair<string, Json> each in GameRunData["line"])
            {
                GetWildIndexInLineData(each.Value, ref wildAnimIndexMap);
            }
        }

        if (GameRunData.ContainsKey("free"))
        {
            GetWildIndexInLineData(GameRunData["free"], ref wildAnimIndexMap);
        }

        if (wildAnimIndexMap.ExDoesHaveContents())
        {
            // Iterates a copy because map entries are overwritten inside the loop.
            var clone = wildAnimIndexMap.DeepClone();
            foreach (System.Collections.Generic.KeyValuePair<int, int> eachWild in clone)
            {
                // If the chosen wild has no animation, an animated wild elsewhere in the same
                // column replaces it, e.g. column 2 checks indexes 2, 7, 12 and 17; if none is
                // found the plain wild keeps its entry.
                int symbol = GameRunData["slot"][eachWild.Value].IntValue;
                if (IsSymbolWildAndHaveAnim(symbol))
                    continue;

                foreach (int eachIndex in GetIndexInSpecificReel(eachWild.Key))
                {
                    if (eachWild.Value == eachIndex)
                        continue;
                    symbol = GameRunData["slot"][eachIndex].IntValue;
                    if (IsSymbolWildAndHaveAnim(symbol))
                    {
                        wildAnimIndexMap[eachWild.Key] = eachIndex;
                        break;
                    }
                }
            }
        }

        if (wildAnimIndexMap.ExDoesHaveContents())
        {
            // Resets the time to -1 so the first animated wild started below measures the length
            // used for the wait.
            _freeSpinRoller.ClearChangeAnimTimeForWild();

            foreach (System.Collections.Generic.KeyValuePair<int, int> eachWild in wildAnimIndexMap)
            {
                CoroutineV2.Single(_freeSpinRoller.AddChangeAniObj(eachWild.Value, "2", 0)).Start(_freeSpinRoller);
            }

            // Waits only when a measured length is available; otherwise the step moves straight
            // on.
            if (_freeSpinRoller.WildChangeAnimTime > 0)
            {
                yield return new UnityEngine.WaitForSeconds(_freeSpinRoller.WildChangeAnimTime);
            }
        }

        yield return CheckGetMoneyReturnRunState();
    }

    /// <summary>
    /// Records each index in the result's first element that holds any wild under its column,
    /// replacing the column's entry unless it already points at an animated wild. Example: wild 13
    /// at index 7 is stored for column 2, wild 2 at index 12 then replaces it, and a later wild at
    /// 17 does not.
    /// </summary>
    private void GetWildIndexInLineData(Json eachResult, ref System.Collections.Generic.Dictionary<int, int> wildIndexMap)
    {
        foreach (Json eachIndex in eachResult[0].Values)
        {
            int symbol = (int)GameRunData["slot"][eachIndex.IntValue];
            if (!IsSymbolWild(symbol))
                continue;

            int reelIndex = eachIndex.IntValue % _freeSpinRoller.RollerColumnNum;
            if (!wildIndexMap.ContainsKey(reelIndex))
                wildIndexMap.Add(reelIndex, -1);
            if (!IsSymbolWildAndHaveAnim((int)GameRunData["slot"][wildIndexMap[reelIndex]]))
                wildIndexMap[reelIndex] = eachIndex.IntValue;
        }
    }

    protected override System.Collections.IEnumerator ShowAllRewardWin()
    {
        // Each category is handled only when present: line wins take money from element 2, way and
        // scatter wins from element 1, and only line and scatter wins play the character reaction
        // first.
        Json data = GameRunData["line"];
        double money = 0;
        if (data != null)
        {
            RollerBase.RollerMask.SetActive(true);
            foreach (System.Collections.Generic.KeyValuePair<string, Json> each in data)
                money += (double)each.Value[2];
            JoinWinMoney(money);

            yield return CoroutineV2.Single(CheckAndPlayWinAnimation(money)).Start(this);

            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllLineWin(data, money)).Start();
        }

        data = GameRunData["way"];
        money = 0;
        if (data != null)
        {
            RollerBase.RollerMask.SetActive(true);
            foreach (System.Collections.Generic.KeyValuePair<string, Json> each in data)
                money += (double)each.Value[1];
            JoinWinMoney(money);

            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllWayWin(data, money)).Start();
        }

        data = GameRunData["scatter"];
        money = 0;
        if (data != null)
        {
            RollerBase.RollerMask.SetActive(true);
            foreach (System.Collections.Generic.KeyValuePair<string, Json> each in data)
                money += (double)each.Value[1];
            JoinWinMoney(money);

            yield return CoroutineV2.Single(CheckAndPlayWinAnimation(money)).Start(this);

            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllScatterWin(data, money)).Start();
        }
    }

    private System.Collections.IEnumerator CheckAndPlayWinAnimation(double money)
    {
        // The win is turned into a multiple of the total bet, rounded down; e.g. 600 on a bet of
        // 50 gives 12, which is 10 or more and picks BigWin.
        int multiple = UnityEngine.Mathf.FloorToInt((float)(money / this.CommonData.GetTotalBet(_setting.ID)));
        IntractWithAnimator.Enum_AnimTiming timing = multiple < 10 ? IntractWithAnimator.Enum_AnimTiming.Win : IntractWithAnimator.Enum_AnimTiming.BigWin;
        // Both kinds wait one second, while the character animation itself runs on without being
        // awaited.
        float waitTime = timing == IntractWithAnimator.Enum_AnimTiming.Win ? 1 : 1;

        CoroutineV2.Single(_freeSpinRoller.IntractAnim.PlayFreeGameAnim(timing)).Start(this);
        yield return new UnityEngine.WaitForSeconds(waitTime);
    }

    /// <summary>
    /// True only for the first and last entries of WildIdList.
    /// </summary>
    public bool IsSymbolWildAndHaveAnim(int symbolID)
    {
        return symbolID == WildIdList[0] || symbolID == WildIdList[WildIdList.Count - 1];
    }

    public bool IsSymbolWild(int symbolID)
    {
        return WildIdList.Contains(symbolID);
    }

    /// <summary>
    /// A wild fills its column when the first wild sits on row 0, or the last wild sits on the last
    /// row (row 3 with four rows).
    /// </summary>
    public bool IsSymbolWildAndFillReel(int symbolID, int index)
    {
        int indexInReel = index / _freeSpinRoller.RollerColumnNum;
        return ((symbolID == WildIdList[0] && indexInReel == 0) ||
                (symbolID == WildIdList[WildIdList.Count - 1] && indexInReel == _freeSpinRoller.RollerRowNum - 1));
    }

    /// <summary>
    /// Slot indexes of one column in row order; with five columns, column 2 gives 2, 7, 12 and 17.
    /// </summary>
    private System.Collections.Generic.List<int> GetIndexInSpecificReel(int columnIndex)
    {
        System.Collections.Generic.List<int> indexList = new System.Collections.Generic.List<int>();
        for (int i = 0, max = _freeSpinRoller.RollerRowNum * _freeSpinRoller.RollerColumnNum; i < max; i++)
        {
            int parityI = i % _freeSpinRoller.RollerColumnNum;
            if (parityI != columnIndex)
                continue;
            indexList.Add(i);

            if (indexList.Count == _freeSpinRoller.RollerRowNum)
                break;
        }
        return indexList;
    }
}
