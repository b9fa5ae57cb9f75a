/*
 * Drives one spin of the main slot game as a coroutine pipeline. Run fetches and prepares the spin
 * result, then RunUI walks the StepAction array, running each step in turn. Steps read the shared
 * GameRunData (keys such as slot, line, way, scatter, free, bonus, jp, rs and respin) and pass
 * animations, win money and feature entry to the SlotController and the roller UI. A step can end
 * by yielding a RunState, which CheckRunState turns into a jump in the step index: stop, skip to
 * the last step, or go to the respin steps. Subclasses override the virtual steps and checks to
 * change per-game behaviour.
 */
using System.Collections;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using DG.Tweening;
using EngineU5.NetManagerV2;
using Engine.Resource;
using UnityEngine;
using System.Collections.Generic;
using Engine.Message;
using Engine;
using Common;

public class BaseMainState : BaseState
{
    // Methods
    public BaseMainState()
    {
    }

    /// <summary>
    /// Reports a win or feature when any of line, way, scatter, bonus, jp or rs data is present, or
    /// when free-spin data has a positive count. Only the presence of the other keys is tested, so
    /// an empty array still counts.
    /// </summary>
    protected virtual bool CheckGetMoney()
    {
        if (this.GameRunData["line"] != null)
        {
            return true;
        }
        if (this.GameRunData["way"] != null)
        {
            return true;
        }
        if (this.GameRunData["scatter"] != null)
        {
            return true;
        }
        if (this.CheckGetFreeSpinData())
        {
            return true;
        }
        if (this.GameRunData["bonus"] != null)
        {
            return true;
        }
        if (this.GameRunData["jp"] != null)
        {
            return true;
        }
        if (this.GameRunData["rs"] != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Maps the win check to a step jump. With no win it gives SkipRun when there is no respin data
    /// and ReSpinRun when there is. With a win it gives None, so RunUI moves on to the next step.
    /// </summary>
    protected virtual BaseMainState.RunState CheckGetMoneyReturnRunState()
    {
        if (!this.CheckGetMoney())
        {
            if (base.GameRunData["respin"] == null)
            {
                return BaseMainState.RunState.SkipRun;
            }
            return BaseMainState.RunState.ReSpinRun;
        }
        return BaseMainState.RunState.None;
    }

    /// <summary>
    /// Groups the flat, row-major slot array by column, collecting the row index of every cell
    /// equal to type. With RollerColumnNum 5, cell 7 is row 1, column 2. Cells are scanned in
    /// order, so each column's rows come out ascending, and ChangeSymbolId relies on that to find
    /// consecutive runs. Returns null, not an empty map, when type never appears.
    /// </summary>
    protected Dictionary<int, List<int>> GetSlotDataMapByCloumn(Json slotData, int type)
    {
        Dictionary<int, List<int>> hashtable = new Dictionary<int, List<int>>();
        for (int i = 0; i < slotData.Count; i++)
        {
            int slotResult = (int )slotData[i];
            if (type != slotResult)
            {
                continue;
            }
            int index = i / this._rollerType1.RollerColumnNum;
            int column = i % this._rollerType1.RollerColumnNum;
            if (!hashtable.ContainsKey(column))
            {
                hashtable[column] = new List<int>();
            }
            hashtable[column].Add(index);
        }
        if (hashtable.Count == 0)
        {
            return null;
        }
        return hashtable;
    }

    /// <summary>
    /// Overwrites GameRunData slot cells in place. Each value in datas is used as a slot index and
    /// set to id parsed as a 16-bit integer, and those indices are returned as a new array. A
    /// non-numeric id throws from Convert.ToInt16.
    /// </summary>
    public virtual Json changeSlotData(Json datas, string id)
    {
        Json index = Json.Parse("[]");
        foreach (KeyValuePair<string, Json> pair in datas)
        {
            base.GameRunData["slot"][(int) pair.Value] = (int) System.Convert.ToInt16(id);
            index.AddItem(pair.Value);
        }
        return index;
    }

    /// <summary>
    /// Waits for GetGameRunData and processes the result only when it is non-null, then runs the
    /// step pipeline either way. With null data, a step that yields StopRun is what ends the run.
    /// </summary>
    public override IEnumerator Run()
    {
        yield return CoroutineV2.Single(this.GetGameRunData()).Start(null);
        if (GameRunData != null)
        {
            HandleGameRunData();
        }
        yield return CoroutineV2.Single(this.RunUI()).Start(null);
    }

    /// <summary>
    /// Asks the server for a result built from symbolsId and gmType at the current total bet. A
    /// valid response replaces GameRunData and is processed. gmType 5 with status 100 shows a
    /// confirmation message and turns auto mode off. Any other failure is reported as a network
    /// error. The step pipeline runs afterwards in every case, on whatever GameRunData now holds.
    /// </summary>
    public virtual IEnumerator RunGM(string symbolsId, int gmType)
    {
        Slot_GMRequest request = new Slot_GMRequest(_setting.SendServerID, CommonData.GetTotalBet(_setting.ID), symbolsId, gmType);
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            this.GameRunData = result.Data;
            this.HandleGameRunData();
        }
        else if ((gmType == 5) && (result.Status == 100))
        {
            MessageManager.AddMessage(MessageNormalData.CreateYes("恭喜完成poollog檢驗!", null, null, null, null));
            this._controller.IsAutoMode = AutoMode.None;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
        yield return CoroutineV2.Single(this.RunUI()).Start(null);
    }

    /// <summary>
    /// Runs StepAction from index 0 until StepNum reaches the array length. After each step
    /// finishes, its last yielded value is read from Current. A RunState is passed to
    /// CheckRunState, which sets the next index, and anything else advances by one. CheckUseFunc is
    /// called before StepAction is read, and BaseState's version throws, so a subclass has to
    /// override it.
    /// </summary>
    protected IEnumerator RunUI()
    {
        this.CheckUseFunc();
        this.StepNum = 0;
        RunState check = RunState.None;
        int allNum = this.StepAction.Length;
        while (this.StepNum < allNum)
        {
            IEnumerator request = this.StepAction[this.StepNum];
            yield return CoroutineV2.Single(request).Start(this.RollerBase.AllReelObj);
            if (request.Current is RunState)
            {
                check = (RunState) request.Current;
                this.CheckRunState(check);
                continue;
            }
            this.StepNum++;
        }
    }

    /// <summary>
    /// Pipeline step that prepares a spin. With no GameRunData it clears both resource lists and
    /// yields StopRun, which ends RunUI. Otherwise it registers the paid resources and makes sure
    /// get and ext_get exist as arrays before they are looked up. It then waits for the
    /// controller's spin start and computes ReadyHandData from the slot data. StopGetGameRunDataAni
    /// reads ReadyHandData.Count, so this step has to run before it.
    /// </summary>
    protected virtual IEnumerator CheckCanRun()
    {
        if (GameRunData == null)
        {
            ResourceList = null;
            ExResourceList = null;
            yield return BaseMainState.RunState.StopRun;
        }
        else
        {
            ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);
            if (GameRunData["get"] == null)
            {
                GameRunData["get"] = Json.Parse("[]");
            }
            if (GameRunData["ext_get"] == null)
            {
                GameRunData["ext_get"] = Json.Parse("[]");
            }
            ResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
            ExResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);
            yield return CoroutineV2.Single(_controller.OnSpin(this)).Start(null);
            Json slotData = this.TagSlotData;
            this.ReadyHandData = this.CommonData.FindSymbolOnRoller(this.RollerBase.RollerData, slotData, this._rollerType1.ReadyHandSymbolType);
            this.ReadyHandData = this.FindReadyHandReel(this.ReadyHandData);
        }
    }

    public override void CheckEndRun()
    {
        this.CheckNoAutoToRewardWin();
    }

    /// <summary>
    /// Only in manual mode, this starts a repeating win display. Line wins take priority over way
    /// wins, and scatter-only results go through the line display with null line data. The
    /// coroutine is started with this state as owner, and the method returns without waiting for
    /// it.
    /// </summary>
    protected virtual void CheckNoAutoToRewardWin()
    {
        if (this._controller.IsAutoMode != AutoMode.None)
        {
            return;
        }
        if (this.GameRunData["line"] != null)
        {
            CoroutineV2.Single(this.ShowLineScatterWin(this.GameRunData["line"], this.GameRunData["scatter"], true)).Start(this);
        }
        else if (this.GameRunData["way"] != null)
        {
            CoroutineV2.Single(this.ShowWayScatterWin(this.GameRunData["way"], this.GameRunData["scatter"], true)).Start(this);
        }
        else if (this.GameRunData["scatter"] != null)
        {
            CoroutineV2.Single(this.ShowLineScatterWin(this.GameRunData["line"], this.GameRunData["scatter"], true)).Start(this);
        }
    }

    /// <summary>
    /// Passes ReadyHandData to the controller's stop animation only when the player has not clicked
    /// stop (or during free spins, where the click is not checked) and at least one reel was
    /// marked. Otherwise it stops with null.
    /// </summary>
    protected virtual IEnumerator StopGetGameRunDataAni()
    {
        Json slotData = this.GameRunData["slot"];
        if (!this._controller.IsClickStop || (this.TypeGame == GameType.FREESPIN))
        {
            if (this.ReadyHandData.Count != 0)
            {
                yield return CoroutineV2.Single(this._controller.OnStop(this, slotData, this.ReadyHandData)).Start(null);
            }
            else
            {
                yield return CoroutineV2.Single(this._controller.OnStop(this, slotData, null)).Start(null);
            }
        }
        else
        {
            yield return CoroutineV2.Single(this._controller.OnStop(this, slotData, null)).Start(null);
        }
    }

    /// <summary>
    /// Yields the win check's RunState last so RunUI can read it from Current. For a no-win SkipRun
    /// it first waits on the roller's no-reward delay, but only in free spins or in main-game auto
    /// play, so manual play goes straight on.
    /// </summary>
    protected virtual IEnumerator ShowChangAniBeforGet()
    {
        RunState type = this.CheckGetMoneyReturnRunState();
        bool checkMain = (this.TypeGame == GameType.MAIN) && (this._controller.IsAutoMode != AutoMode.None);
        bool checkFree = this.TypeGame == GameType.FREESPIN;
        if (type == RunState.SkipRun)
        {
            if (checkMain || checkFree)
            {
                yield return CoroutineV2.Single(this.RollerBase.NoRewardResultWait()).Start(null);
            }
        }
        yield return type;
    }

    /// <summary>
    /// Free spins count as won only when free data exists and its element 1, the spin count, is
    /// above zero.
    /// </summary>
    protected virtual bool CheckGetFreeSpinData()
    {
        Json data = this.GameRunData["free"];
        if (data == null)
        {
            return false;
        }
        int freeSpinCounts = (int) data[1];
        if (freeSpinCounts <= 0)
        {
            return false;
        }
        return true;
    }

    public virtual void FreeSpinInfoChangeShow(bool show)
    {
    }

    /// <summary>
    /// Walks the reels in the first stop order and decides, per reel, whether to set a ready-hand
    /// stop sound in ReelStopSound and whether to mark the reel in the returned object.
    /// symbolNumCon maps a reel to symbol-type keys with counts. Each matching type adds its count
    /// times its ReadyHandSymbolTypeOfNum weight, capped by the reel's maximum. The first reel
    /// where the running total reaches needNum is marked 0. Later reels are marked with the running
    /// total while breakCount stays below 2.
    /// </summary>
    protected Json FindReadyHandReel(Json symbolNumCon)
    {
        Json readyHandReels = Json.Parse("[]");
        if (symbolNumCon.Count == 0)
        {
            return readyHandReels;
        }
        Json stopOrder = this._rollerType1.StopOrderReelAndDelay[0];
        // needNum is one short of a free-game trigger. With WinFreeGameNum 3 it is 2, so after two
        // qualifying symbols the following reels are marked as able to complete the trigger.
        int needNum = this._rollerType1.WinFreeGameNum - 1;
        int reel = 0;
        int totalNum = 0;
        bool isFirst = true;
        int soundIndex = 1;
        // Once breakCount reaches 2 it blocks sounds and later marks. It is set straight to 2 when
        // the first reel in stop order has no ready-hand symbol and NeedReelOneReadyHandSymbol is
        // set. It is also raised per gap reel when NeedContinuousReadyHandSymbol is set.
        int breakCount = 0;
        for (int i = 0; i < stopOrder.Count; i++)
        {
            reel = (int) stopOrder[i];
            int reelReadyHandSymbolMaxNum = this.GetReelReadyHandSymbolMaxNum(reel);
            int reelNum = 0;
            // A reel that can never show the symbol gets an explicit null mark and no sound, and
            // it does not count as a gap for the continuity rule.
            if (reelReadyHandSymbolMaxNum == 0)
            {
                readyHandReels[reel] = null;
                this._rollerType1.ReelStopSound[reel] = 0;
                if (this._rollerType1.NeedReelOneReadyHandSymbol && (i == 0))
                {
                    breakCount = 2;
                }
                continue;
            }
            if (symbolNumCon.ContainsKey(reel))
            {
                Json reelSymbols = symbolNumCon[reel];
                foreach (KeyValuePair<string, Json> current in reelSymbols)
                {
                    for (int j = 0; j < this._rollerType1.ReadyHandSymbolType.Length; j++)
                    {
                        if (System.Convert.ToInt16(current.Key) != this._rollerType1.ReadyHandSymbolType[j])
                        {
                            continue;
                        }
                        reelNum += (int) current.Value * this._rollerType1.ReadyHandSymbolTypeOfNum[j];
                    }
                }
                if (reelNum > reelReadyHandSymbolMaxNum)
                {
                    reelNum = reelReadyHandSymbolMaxNum;
                }
                totalNum += reelNum;
                // Under the continuity rule, a reel with symbols that follows one gap still takes
                // breakCount to 2, so symbols that resume after a break do not restore the
                // build-up.
                if (this._rollerType1.NeedContinuousReadyHandSymbol && (breakCount == 1))
                {
                    breakCount++;
                }
                // The sound plays once the total, plus the reel's count of symbols not shown,
                // reaches the full trigger of needNum + 1. With needNum 2, a total of 2 and 0
                // hidden gives no sound, while a third symbol gives sound. With FreeGameSoundIsUp
                // each such reel takes the next sound index (1, 2, 3 and so on); otherwise all of
                // them use 1.
                if (((totalNum + this._rollerType1.EveryReelReadyHandSymbolNotShowTotalNum[reel]) >= (needNum + 1)) && (breakCount < 2))
                {
                    if (this._rollerType1.FreeGameSoundIsUp)
                    {
                        this._rollerType1.ReelStopSound[reel] = soundIndex;
                        soundIndex++;
                    }
                    else
                    {
                        this._rollerType1.ReelStopSound[reel] = soundIndex;
                    }
                }
                else
                {
                    this._rollerType1.ReelStopSound[reel] = 0;
                }
            }
            else
            {
                this._rollerType1.ReelStopSound[reel] = 0;
                if (this._rollerType1.NeedReelOneReadyHandSymbol && (i == 0))
                {
                    breakCount = 2;
                }
                // A reel without symbols counts as a gap only once symbols have been found or the
                // first mark has been made, so leading empty reels do not break continuity.
                if (this._rollerType1.NeedContinuousReadyHandSymbol && ((totalNum > 0) || !isFirst))
                {
                    breakCount++;
                }
            }
            // Take stop order 1 to 5, needNum 2, and one weight-1 symbol on each of reels 1 and 2.
            // Reel 2 is marked 0. Without the continuity rule, reels 3 to 5 are marked 2. With it,
            // reel 3 is still marked, but reel 4 raises breakCount to 2 and nothing after that is
            // marked.
            if ((totalNum >= needNum) && isFirst)
            {
                isFirst = false;
                readyHandReels[reel] = 0;
            }
            else if ((totalNum >= needNum) && ((breakCount < 2) && !isFirst))
            {
                readyHandReels[reel] = totalNum;
            }
        }
        return readyHandReels;
    }

    /// <summary>
    /// Reel indices here are 1-based: reel 1 reads element 0 of WillShowReadyHandSymbolMaximum.
    /// </summary>
    protected virtual int GetReelReadyHandSymbolMaxNum(int reelIndex)
    {
        int maxNum = this._rollerType1.WillShowReadyHandSymbolMaximum[reelIndex - 1];
        return maxNum;
    }

    /// <summary>
    /// Shows line, way and scatter wins one category after another. Each category that is present
    /// sums its payouts: element 2 of each line entry, or element 1 of each way or scatter entry.
    /// It adds that sum to the win money, plays the all-line-win sound and waits for its roller
    /// animation. The sum is reset between categories, so each animation gets only its own total.
    /// </summary>
    protected virtual System.Collections.IEnumerator ShowAllRewardWin()
    {
        Json data = this.GameRunData["line"];
        double money = 0.0;
        if (data != null)
        {
            this.RollerBase.RollerMask.SetActive(true);
            foreach (KeyValuePair<string, Json> current in data)
            {
                money += (double)current.Value[2];
            }
            this.JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(this.RollerBase.AllLineWin(data, money)).Start(null);
        }
        data = this.GameRunData["way"];
        money = 0.0;
        if (data != null)
        {
            this.RollerBase.RollerMask.SetActive(true);
            foreach (KeyValuePair<string, Json> current in data)
            {
                money += (double)current.Value[1];
            }
            this.JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(this.RollerBase.AllWayWin(data, money)).Start(null);
        }
        data = this.GameRunData["scatter"];
        money = 0.0;
        if (data != null)
        {
            this.RollerBase.RollerMask.SetActive(true);
            foreach (KeyValuePair<string, Json> current in data)
            {
                money += (double)current.Value[1];
            }
            this.JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(this.RollerBase.AllScatterWin(data, money)).Start(null);
        }
    }

    /// <summary>
    /// Jackpot data holds the symbols to animate at index 0, a value passed to OnJackpot as an int
    /// at 1, and the amount at 2. The amount is added to the win money only after the jackpot
    /// presentation has finished.
    /// </summary>
    protected virtual IEnumerator CheckJp()
    {
        Json jpData = this.GameRunData["jp"];
        if (jpData == null)
        {
            yield break;
        }
        this.RollerBase.RollerMask.SetActive(true);
        this.RollerBase.ShowSymBolAni(jpData[0]);
        yield return CoroutineV2.WaitTime(2f).Start(null);
        yield return CoroutineV2.Single(this._controller.OnJackpot((int) jpData[1], (double) jpData[2], this)).Start(null);
        this.JoinWinMoney((double) jpData[2]);
        this.RollerBase.RemoveAllSymBolAni();
    }

    /// <summary>
    /// Hides the roller mask before the big-win check, which is given this spin's total win.
    /// </summary>
    protected virtual IEnumerator CheckBigWin()
    {
        this.RollerBase.RollerMask.SetActive(false);
        yield return CoroutineV2.Single(this._controller.CheckOnBigWin(this.OneSpinWinMoney, this)).Start(null);
    }

    /// <summary>
    /// Yields the free or bonus check's RunState so RunUI can jump once the wins have been shown.
    /// </summary>
    protected virtual IEnumerator ShowChangAniAfterGet()
    {
        yield return this.CheckGetFreeOrBonusRunState();
    }

    /// <summary>
    /// Narrower than CheckGetMoney: only a positive free-spin count, bonus data or rs data count
    /// here. Plain line, way, scatter or jp wins therefore give SkipRun, or ReSpinRun, from
    /// CheckGetFreeOrBonusRunState.
    /// </summary>
    protected virtual bool CheckGetFreeOrBonus()
    {
        if (this.GameRunData["free"] != null && (int)this.GameRunData["free"][1] > 0)
        {
            return true;
        }
        if (this.GameRunData["bonus"] != null)
        {
            return true;
        }
        if (this.GameRunData["rs"] != null)
        {
            return true;
        }
        return false;
    }

    protected BaseMainState.RunState CheckGetFreeOrBonusRunState()
    {
        if (!this.CheckGetFreeOrBonus())
        {
            if (this.GameRunData["respin"] == null)
            {
                return BaseMainState.RunState.SkipRun;
            }
            return BaseMainState.RunState.ReSpinRun;
        }
        return BaseMainState.RunState.None;
    }

    protected virtual IEnumerator CheckReSpin()
    {
        // Element 1 of the respin data is the number of respins handed to the controller.
        Json respinData = this.GameRunData["respin"];
        if (respinData == null)
        {
            yield break;
        }
        int reSpinTime = (int)respinData[1];
        yield return CoroutineV2.Single(this._controller.OnRespin(this, reSpinTime, false)).Start(null);
    }

    protected virtual IEnumerator CheckRetriggerReSpin()
    {
        // Passes the same respin count as CheckReSpin, but to the retrigger handler.
        Json respinData = this.GameRunData["respin"];
        if (respinData == null)
        {
            yield break;
        }
        int respinTimes = (int)respinData[1];
        yield return CoroutineV2.Single(this._controller.OnRetriggerReSpin(respinTimes)).Start(null);
    }

    /// <summary>
    /// Runs HasRsDataRun only when rs data exists. HasRsDataRun is empty in this class, and
    /// subclasses override it.
    /// </summary>
    public IEnumerator CheckRsData()
    {
        if (this.GameRunData["rs"] == null)
        {
            yield break;
        }
        yield return this.HasRsDataRun();
    }

    protected virtual IEnumerator HasRsDataRun()
    {
        yield break;
    }

    /// <summary>
    /// Plays the free-spin sound for 2 seconds when the game has free spins and the result has free
    /// spins, jp or rs. Otherwise it plays the bonus sound when the game has a bonus game and the
    /// result has bonus, jp or rs. Symbol animations are removed in every case.
    /// </summary>
    protected virtual IEnumerator ShowResult()
    {
        if (this._setting.IsHaveFreeSpin && (CheckGetFreeSpinData() || this.GameRunData["jp"] != null || this.GameRunData["rs"] != null))
        {
            int soundId = SlotCommonData.GetSoundStartId(this._setting.ID, SlotDefaultSound.OnFreeSpin);
            SlotController.SlotSoundPool.Play(soundId);
            yield return CoroutineV2.WaitTime(2f).Start(null);
            SlotController.SlotSoundPool.Stop(soundId);
        }
        else if (this._setting.IsHaveBonusGame && (this.CheckGetBonusData() || this.GameRunData["jp"] != null || this.GameRunData["rs"] != null))
        {
            int soundId = SlotCommonData.GetSoundStartId(this._setting.ID, SlotDefaultSound.OnBonus);
            SlotController.SlotSoundPool.Play(soundId);
            yield return CoroutineV2.WaitTime(2f).Start(null);
            SlotController.SlotSoundPool.Stop(soundId);
        }
        this.RollerBase.RemoveAllSymBolAni();
    }

    /// <summary>
    /// The order matters. First come the symbol animation and a 2-second pause, then the
    /// pre-free-spin hook. The music is stopped before the controller enters free spins with the
    /// count from element 1.
    /// </summary>
    protected virtual IEnumerator CheckFreeSpin()
    {
        if (!CheckGetFreeSpinData())
        {
            yield break;
        }
        Json freeData = this.GameRunData["free"];
        this.RollerBase.RollerMask.SetActive(true);
        this.RollerBase.ShowSymBolAni(freeData[0]);
        yield return CoroutineV2.WaitTime(2f).Start(null);
        yield return CoroutineV2.Single(this.BeforFreeSpinAni()).Start(null);
        CSAudio.StopMusic();
        yield return CoroutineV2.Single(_controller.OnFreeSpin((int)freeData[1], string.Empty)).Start(null);
        this.RollerBase.RemoveAllSymBolAni();
    }

    protected virtual IEnumerator BeforFreeSpinAni()
    {
        yield break;
    }

    public virtual IEnumerator FreeSpinChangeBg()
    {
        yield break;
    }

    protected virtual IEnumerator CheckRetriggerFreeSpin()
    {
        if (!CheckGetFreeSpinData())
        {
            yield break;
        }
        Json freeData = GameRunData["free"];
        yield return CoroutineV2.Single(_controller.OnRetriggerFreeGame((int)freeData[1], null)).Start(null);
    }

    /// <summary>
    /// Bonus counts only when its data exists and is non-empty, unlike CheckGetMoney, which accepts
    /// any present bonus key.
    /// </summary>
    protected virtual bool CheckGetBonusData()
    {
        Json data = this.GameRunData["bonus"];
        if (data == null)
        {
            return false;
        }
        if (data.Count <= 0)
        {
            return false;
        }
        return true;
    }

    protected virtual System.Collections.IEnumerator CheckBonus()
    {
        if (!this.CheckGetBonusData())
        {
            yield break;
        }
        Json bonusData = this.GameRunData["bonus"];
        this.RollerBase.RollerMask.SetActive(true);
        this.RollerBase.ShowSymBolAni(bonusData[0]);
        yield return CoroutineV2.WaitTime(2f).Start(null);
        // The whole bonus data is wrapped as the single element of the argument array for the
        // controller's bonus game.
        yield return CoroutineV2.Single(this._controller.OnBonusGame(new object[] {bonusData}, SlotDefaultSound.BonusBg, null)).Start(null);
        this.RollerBase.RemoveAllSymBolAni();
    }

    protected virtual System.Collections.IEnumerator CheckGetResoure()
    {
        this.RollerBase.RollerMask.SetActive(false);
        yield return CoroutineV2.Single(this._controller.CheckGetResoure(this)).Start(null);
    }

    /// <summary>
    /// Plays the line and scatter win animations, then starts itself again with no delay, so the
    /// display repeats with no end condition of its own. The delay applies only to the first pass.
    /// </summary>
    protected virtual System.Collections.IEnumerator ShowLineScatterWin(Json lineData, Json scatterData, bool delay = false)
    {
        if (delay)
        {
            yield return CoroutineV2.Single(this.RollerBase.NoAutoRewardWinDelay()).Start(this);
        }
        this.RollerBase.RollerMask.SetActive(true);
        if (lineData != null)
        {
            yield return CoroutineV2.Single(this.RollerBase.LineWin(lineData)).Start(this);
        }
        if (scatterData != null)
        {
            yield return CoroutineV2.Single(this.RollerBase.ScatterWin(scatterData)).Start(this);
        }
        yield return CoroutineV2.Single(this.ShowLineScatterWin(lineData, scatterData, false)).Start(this);
    }

    /// <summary>
    /// Way-win counterpart of ShowLineScatterWin. It repeats the same way, with the same
    /// first-pass-only delay.
    /// </summary>
    protected virtual System.Collections.IEnumerator ShowWayScatterWin(Json wayData, Json scatterData, bool delay = false)
    {
        if (delay)
        {
            yield return CoroutineV2.Single(this.RollerBase.NoAutoRewardWinDelay()).Start(this);
        }
        this.RollerBase.RollerMask.SetActive(true);
        if (wayData != null)
        {
            yield return CoroutineV2.Single(this.RollerBase.WayWin(wayData)).Start(this);
        }
        if (scatterData != null)
        {
            yield return CoroutineV2.Single(this.RollerBase.ScatterWin(scatterData)).Start(this);
        }
        yield return CoroutineV2.Single(this.ShowWayScatterWin(wayData, scatterData, false)).Start(this);
    }

    /// <summary>
    /// Every win amount in this class is added through here, calling the controller with the flag
    /// set to true.
    /// </summary>
    public void JoinWinMoney(double winMoney)
    {
        this._controller.SetWinMoneyAndRunAni(this, winMoney, true);
    }

    /// <summary>
    /// Turns a step's RunState into the next StepNum. With 10 steps, StopRun sets 10 and RunUI
    /// ends. SkipRun sets 9, so only the last step runs. ReSpinRun sets 7, so the last three run.
    /// None and any other value advance by one. Step lists need the matching steps in these tail
    /// positions.
    /// </summary>
    protected virtual void CheckRunState(RunState check)
    {
        switch (check)
        {
            case RunState.StopRun:
                this.StepNum = this.StepAction.Length;
                break;

            case RunState.SkipRun:
                this.StepNum = this.StepAction.Length - 1;
                break;

            case RunState.ReSpinRun:
                this.StepNum = this.StepAction.Length - 3;
                break;

            case RunState.None:
                this.StepNum++;
                break;

            default:
                this.StepNum++;
                break;
        }
    }

    /// <summary>
    /// For each type id, replaces every matching cell in reelData, in order, with the next piece
    /// from that type's continuous-picture list, wrapping back to the first piece. Pieces [a, b, c]
    /// and four matching cells give a, b, c, a. The array is changed in place and also returned. A
    /// null input gives a new empty array.
    /// </summary>
    protected Json HandleClientReelContinuousPic(Json reelData, params int[] typeIdCon)
    {
        if (reelData.ExIsNull())
        {
            return Json.Parse("[]");
        }
        for (int i = 0; i < typeIdCon.Length; i++)
        {
            int typeId = typeIdCon[i];
            Json continuousPic = Common.Settings.CSSettingsV3.SlotSymbolContinuousPic(this._setting.ID, typeId);
            int count = continuousPic.Count;
            int picIndex = 0;
            for (int j = 0; j < reelData.Count; j++)
            {
                if ((int) reelData[j] != typeId)
                {
                    continue;
                }
                reelData[j] = continuousPic[picIndex];
                picIndex++;
                if (picIndex >= count)
                {
                    picIndex = 0;
                }
            }
        }
        return reelData;
    }

    /// <summary>
    /// Applies ChangeSymbolId for each type id in turn, skipping types that do not appear. The slot
    /// data is changed in place and returned.
    /// </summary>
    protected Json HandleServerReelContinuousPic(Json slotData, params int[] typeIdCon)
    {
        for (int i = 0; i < typeIdCon.Length; i++)
        {
            int type = typeIdCon[i];
            System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> slotDataMap = this.GetSlotDataMapByCloumn(slotData, type);
            if (slotDataMap.ExIsNull())
            {
                continue;
            }
            slotData = this.ChangeSymbolId(slotData, slotDataMap, type);
        }
        return slotData;
    }

    /// <summary>
    /// For each column, groups the type's ascending rows into runs of consecutive rows no longer
    /// than the piece list, and writes pieces into each run when it ends. A run starting at row 0
    /// is filled from the end of the piece list upward, as if the symbol were cut off above the
    /// window. Any other run keeps its first cell and writes piece k into its k-th cell.
    /// </summary>
    private Json ChangeSymbolId(Json slotData, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> slotDataMap, int type)
    {
        Json continuousPic = Common.Settings.CSSettingsV3.SlotSymbolContinuousPic(this._setting.ID, type);
        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<int>> pair in slotDataMap)
        {
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            for (int i = 0; i < pair.Value.Count; i++)
            {
                bool flag = ((i == 0) || ((i > 0) && ((pair.Value[i] - 1) == pair.Value[i - 1]))) && !(list.Count >= continuousPic.Count);
                if (flag)
                {
                    list.Add(pair.Value[i]);
                }
                if (!flag || (i == (pair.Value.Count - 1)))
                {
                    // Take 5 columns, column 2, rows [0, 1, 3, 4] and pieces [p0, p1, p2]. Run [0,
                    // 1] starts at row 0, so slot 7 gets p2 and slot 2 gets p1. Run [3, 4] ends at
                    // the last row, so slot 22 gets p1 and slot 17 keeps its id.
                    int fromEnd = 1;
                    if (list[0] == 0)
                    {
                        for (int j = list.Count - 1; j >= 0; j--)
                        {
                            int slotIndex = (list[j] * this._rollerType1.RollerColumnNum) + pair.Key;
                            slotData[slotIndex] = continuousPic[continuousPic.Count - fromEnd];
                            fromEnd++;
                        }
                    }
                    else
                    {
                        if (list.Count <= 1)
                        {
                            continue;
                        }
                        for (int k = 1; k < list.Count; k++)
                        {
                            int slotIndex = (list[k] * this._rollerType1.RollerColumnNum) + pair.Key;
                            slotData[slotIndex] = continuousPic[k];
                        }
                    }
                    list.Clear();
                    list.Add(pair.Value[i]);
                }
            }
        }
        return slotData;
    }

    // Properties
    public override GameType TypeGame
    {
        // MAIN selects which slot of the shared common data GameRunData reads and writes. The
        // respin state returns its own type and so keeps separate data.
        get
        {
            return GameType.MAIN;
        }
    }

    public BaseMainState OnReSpinState { get; set; }

    public virtual BaseRoller RollerBase
    {
        get
        {
            // RollerBase and _rollerType1 both cast the same game UI, so it has to be both a
            // BaseRoller and a RollerType1, or the cast throws.
            return (BaseRoller)this._gameBase;
        }
    }

    protected virtual RollerType1 _rollerType1
    {
        get
        {
            return (RollerType1)this._gameBase;
        }
    }

    /// <summary>
    /// RunUI reads this right after CheckUseFunc, and CheckRunState's jump targets count back from
    /// its end.
    /// </summary>
    protected IEnumerator[] StepAction { get; set; }

    /// <summary>
    /// Index of the next step to run. CheckRunState can move it anywhere up to StepAction.Length.
    /// </summary>
    protected int StepNum { get; set; }

    /// <summary>
    /// Per-reel ready-hand marks from FindReadyHandReel, set in CheckCanRun.
    /// </summary>
    protected Json ReadyHandData { get; set; }

    /// <summary>
    /// Yielded last by a step to set where RunUI continues.
    /// </summary>
    protected enum RunState
    {
        None,
        StopRun,
        SkipRun,
        ReSpinRun
    }
}
