/*
 * Runs the table screen of a three-dice betting game. It turns server table and round events into
 * seat, chip and banner updates, counts down the betting phase, and places, cancels or repeats the
 * player's bets. Each bet is shown at once and then confirmed by the server. ImplementReadyShow
 * must run first: it takes the DiceController and BaseDiceSetting from its show data, attaches the
 * effect objects, registers eight event callbacks, and waits for tableReady, whose success starts
 * resetInfo to load the state, seats and current bets. Most shared state lives on _diceController:
 * NowBets holds confirmed own bets, NowFakeBets holds amounts already passed by the limit check,
 * NowAllBetRecord holds table and own totals per bet, LastSuccessBets is kept for re-betting, and
 * betRecords holds the result history. close and AutoLeaveRoom remove the same eight callbacks,
 * and OnApplicationPause mutes the handlers until resetInfo brings the screen back in line with
 * the server.
 */
using Casino;
using Casino.Dice;
using Common.Audio;
using Common.Data;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Engine.GameDatas;
using Engine.Message;
using Engine.Resource;
using EngineU5;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Dice_3001 : BaseDiceGameUI
{
    /// <summary>
    /// Received as showData[0]. Owns the bet dictionaries, sound pool, seat mapping, masks and
    /// history that every method below reads or writes.
    /// </summary>
    private DiceController _diceController;
    private BaseDiceSetting _baseDiceSetting;
    public Text[] BetsText;
    public DiceBetButton[] BetsObj;
    public TableSeatObj[] Seatobjs;
    public TableChipObj[] Chipbjs;
    public Text totalPlayerNumText;
    public Text winText;
    public GameObject WaitServerObj;
    public GameObject CanBetObj;
    public GameObject RewardObj;
    public Text timeText;
    /// <summary>
    /// Adds up Time.deltaTime. When it reaches one second, Update ticks both countdowns once and
    /// resets it to zero.
    /// </summary>
    private float secCount;
    public GameObject LimitObj;
    public GameObject chipBaseObj;
    public GameObject rewardAniObj;
    private Image rewardAniDice1;
    private Image rewardAniDice2;
    private Image rewardAniDice3;
    public Text NoThriceBetTimeText;
    public DiceResultButton resultObj;
    public DiceResultButton[] resultPageObjs;
    public Text resultPageNoThriceBetTimeText;
    public GameObject bigCrownObj;
    public GameObject[] crownObjs;
    public ButtonEx GMButton;
    public GameObject recordPage;
    /// <summary>
    /// Seconds left in the current phase, set from the server by GetState or resetInfo and lowered
    /// by one on each Update tick; at zero or below Update forces WaitResult.
    /// </summary>
    private int waitSec;
    /// <summary>
    /// Countdown shown on SlotWaitBatText after a resume that lands in the Result state; resetInfo
    /// sets it to 30 and Update lowers it until it reaches zero.
    /// </summary>
    private int returnWaitSec;
    /// <summary>
    /// Set once the coin panel has been opened for an unaffordable bet, so repeated taps do not
    /// open it again; ClickBet and an affordable FakeChip clear it.
    /// </summary>
    public bool bCheckMoneyTip;
    public GameObject emojiController;
    private SlotSymbolSource SlotBundleSource;
    public Text[] mainText;
    public Text[] betText;
    /// <summary>
    /// True from an OnApplicationPause(true) until GetState ends pause mode; while set, the table
    /// and round event handlers return at once, so their events are dropped rather than queued.
    /// </summary>
    private bool bAppPause;
    /// <summary>
    /// Set on resume, before resetInfo runs; GetState clears both flags only when it is called with
    /// exactly three parameters, as resetInfo does.
    /// </summary>
    private bool bAppReturn;
    public GameObject chipPool;
    /// <summary>
    /// One pool shared by this screen and, through SetNum, by every bet button; ImplementReadyShow
    /// sets it up before SetNum hands it out.
    /// </summary>
    private ChipItemController chipItemController = new ChipItemController();
    private sicboState nowState;
    /// <summary>
    /// Length of the history shift in updateRecord; the display loops use a literal 10, so
    /// betRecords must hold at least that many entries.
    /// </summary>
    private int recordMaxNum = 10;
    /// <summary>
    /// One-shot flag for Update's entry cue: ImplementReadyShow clears it, a successful tableReady
    /// sets it, and the next Update plays the cue for the current state and clears it.
    /// </summary>
    private bool bFirstIn = true;
    /// <summary>
    /// Expects showData[0] to be a DiceController and showData[1] a BaseDiceSetting; the casts
    /// throw if the order differs. Every later method depends on the fields set here.
    /// </summary>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        GMButton.enabled = false;
        bFirstIn = false;
        _diceController = (DiceController)showData[0];
        _baseDiceSetting = (BaseDiceSetting)showData[1];
        SlotBundleSource = _baseDiceSetting.SourceDicePic.GetComponent<SlotSymbolSource>();
        // Child 9 of effect 1 goes under the big crown and children 0 to 8 under the nine seat
        // crowns, which Hit indexes by screen seat.
        bigCrownObj.ExAddChild(_diceController.GetDiceEffect(1).GetChild(9).gameObject);
        bigCrownObj.SetActive(false);
        for (int i = 0; i < 9; i++)
        {
            crownObjs[i].ExAddChild(_diceController.GetDiceEffect(1).GetChild(i).gameObject);
            crownObjs[i].SetActive(false);
        }
        rewardAniObj.ExAddChild(_diceController.GetDiceEffect(0).gameObject);
        rewardAniObj.SetActive(false);
        // These paths follow the hierarchy of the effect instance added just above under its
        // "(Clone)" name; if a node is renamed, Find returns null and GetComponent throws.
        rewardAniDice1 = rewardAniObj.transform.Find("0(Clone)/dice/left/1").GetComponent<Image>();
        rewardAniDice2 = rewardAniObj.transform.Find("0(Clone)/dice/center/1").GetComponent<Image>();
        rewardAniDice3 = rewardAniObj.transform.Find("0(Clone)/dice/right/1").GetComponent<Image>();
        // The pool is configured and created here, before SetNum copies the same instance into
        // each bet button.
        chipItemController.baseNum = 50;
        chipItemController.maxNum = 1000;
        chipItemController.poolObjVector = new Vector3(1000, 1000, 0);
        chipItemController.chipsPoolObj = chipPool;
        chipItemController.create(1);
        SetNum();
        resetRecord();
        // These eight registrations must stay in step with the removals in close and
        // AutoLeaveRoom. The events are reached through the SlotData type, so a handler left
        // registered would keep being called after this screen goes away.
        SlotData.TableEvent.AddCallback(UpdateTableType.TableKick, AutoLeaveRoom);
        SlotData.TableEvent.AddCallback(UpdateTableType.TableInByAry, OtherPlayerEnterRoom);
        SlotData.TableEvent.AddCallback(UpdateTableType.TableOut, OtherPlayerLeaveRoom);
        SlotData.SicboEvent.AddCallback(UpdateSicboType.SicboMoneyChage, OtherPlayerChangeMoney);
        SlotData.SicboEvent.AddCallback(UpdateSicboType.SicboState, GetState);
        SlotData.SicboEvent.AddCallback(UpdateSicboType.SicboOtherChip, OtherPlayerChip);
        SlotData.SicboEvent.AddCallback(UpdateSicboType.SicboOtherCancel, OtherPlayerCancelChip);
        SlotData.SicboEvent.AddCallback(UpdateSicboType.SicboResult, Result);
        // Loads the emoji prefab from Resources, adds it under emojiController, and then gives the
        // instance the table's seat mapping and its layout positions.
        GameObjectExtension.ExAddChild(emojiController, Resources.Load<GameObject>(EmojiController.PrefabPath), default(string), true);
        emojiController.GetComponentInChildren<EmojiController>().TableSeat = _diceController.tableSeat;
        emojiController.GetComponentInChildren<EmojiController>().SetPos(new Vector2(-219, 176.5f), new Vector2(0, 5));
        // Passes a nested child of the wait banner to ExAddChild under the same nested slot of
        // SlotWaitBatMask, so that mask shows the banner's visual too.
        GameObject gameObject = WaitServerObj.transform.GetChild(1).GetChild(0).gameObject;
        _diceController.SlotWaitBatMask.transform.GetChild(1).GetChild(0).gameObject.ExAddChild(gameObject);
        // The screen's ready step finishes only after the ready request and its follow-up have
        // been started.
        yield return CoroutineV2.Single((IEnumerator)tableReady()).Start((MonoBehaviour)this);
        yield break;
    }

    /// <summary>
    /// Stops this component's coroutines through a one-step serial chain, then removes the eight
    /// callbacks that ImplementReadyShow registered.
    /// </summary>
    public void close()
    {
        CoroutineV2.Serial(new IEnumerator[]
        {
            CoroutineV2.Action(delegate
            {
                CoroutineV2.StopCoroutinesBy(this);
            })
        }).Start();
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableKick, AutoLeaveRoom);
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableInByAry, OtherPlayerEnterRoom);
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableOut, OtherPlayerLeaveRoom);
        SlotData.SicboEvent.RemoveCallback(UpdateSicboType.SicboMoneyChage, OtherPlayerChangeMoney);
        SlotData.SicboEvent.RemoveCallback(UpdateSicboType.SicboState, GetState);
        SlotData.SicboEvent.RemoveCallback(UpdateSicboType.SicboOtherChip, OtherPlayerChip);
        SlotData.SicboEvent.RemoveCallback(UpdateSicboType.SicboOtherCancel, OtherPlayerCancelChip);
        SlotData.SicboEvent.RemoveCallback(UpdateSicboType.SicboResult, Result);
    }

    /// <summary>
    /// Sends the ready request. Only a valid response arms bFirstIn and starts resetInfo; on
    /// failure nothing is loaded and no error is shown here.
    /// </summary>
    public IEnumerator tableReady()
    {
        Table_ReadyRequest request = new Table_ReadyRequest();
        yield return EngineU5.NetManagerV2.NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            bFirstIn = true;
            CoroutineV2.Single(resetInfo()).Start(this);
        }
    }

    /// <summary>
    /// Shows the "can bet" banner for one second.
    /// </summary>
    public IEnumerator setCanBet()
    {
        CanBetObj.SetActive(true);
        yield return (object)new WaitForSeconds(1.0f);
        CanBetObj.SetActive(false);
    }

    /// <summary>
    /// Does two jobs each frame: a once-per-second countdown tick, and a one-time entry cue after
    /// tableReady succeeds.
    /// </summary>
    public void Update()
    {
        // On a tick frame deltaTime is not added, so the leftover part of the second is dropped.
        if ((double)secCount >= 1.0)
        {
            if (returnWaitSec >= 1)
            {
                returnWaitSec--;
                // Fills string 21 with the remaining seconds while returnWaitSec runs.
                _diceController.SlotWaitBatText.text = string.Format(CSSettingsV3.Sicbo.StringSicBo.Get(21), (object)returnWaitSec);
            }
            // waitSec drops on every tick in every state, so it can go below zero outside the
            // betting phase.
            waitSec--;
            // Example: a server value of 12 becomes 10 in GetState; the ticks then show 9 down to
            // 6 in gold and 5 down to 1 in red, with the warning sound on each red second.
            if (nowState == sicboState.Bat && waitSec > 0)
            {
                timeText.text = waitSec.ToString();
                if (waitSec > 5)
                    timeText.color = new Color(1f, 0.84375f, 0.00390625f, 1f);
                else
                {
                    _diceController.SlotSoundPool.Play(3001020);
                    timeText.color = new Color(1f, 0.1171875f, 0.09765625f, 1f);
                }
            }
            else if (waitSec <= 0)
            {
                this.nowState = sicboState.WaitResult;
                timeText.text = string.Empty;
            }
            else
                timeText.text = string.Empty;
            secCount = 0.0f;
        }
        else
            secCount += Time.deltaTime;
        // Past this point the code runs once after each successful tableReady.
        if (!bFirstIn)
            return;
        // None counts as a betting state for the entry cue.
        if (nowState == sicboState.Bat || nowState == sicboState.None)
        {
            CoroutineV2.Single((IEnumerator)setCanBet()).Start(this);
            _diceController.SlotSoundPool.Play(3001014);
            _diceController.SlotSoundPool.Play(3001015);
        }
        // Entering mid-round shows the wait banner instead of the bet banner.
        if (nowState == sicboState.Result || nowState == sicboState.WaitResult)
        {
            WaitServerObj.SetActive(true);
            _diceController.SlotSoundPool.Play(3001016);
            _diceController.SlotSoundPool.Play(3001017);
        }
        bFirstIn = false;
    }

    /// <summary>
    /// param[0] is the state as an int and param[1] the seconds or null; resetInfo adds a third
    /// element to end pause mode.
    /// </summary>
    public void GetState(object[] param = null)
    {
        // While paused and not yet resumed, server state updates are dropped.
        if (this.bAppPause && !this.bAppReturn)
            return;
        // Only a call with exactly three elements, as resetInfo makes, ends pause mode and hides
        // the wait mask.
        if (this.bAppReturn && param.Length == 3)
        {
            this.bAppPause = false;
            this.bAppReturn = false;
            this._diceController.SlotWaitBatMask.SetActive(false);
        }
        this.nowState = (sicboState)((int)param[0]);
        if (param[1] != null)
            this.waitSec = (int)param[1] - 2;
        // None starts a new round. It clears both masks, the totals, all three bet stores, the
        // banners and the chips on all 62 buttons (bet ids 1 to 62 map to BetsObj indices 0 to
        // 61).
        if (this.nowState == sicboState.None)
        {
            this._diceController.SlotWaitBatMask.SetActive(false);
            this._diceController.SlotMask.SetActive(false);
            this.totalPlayerNumText.text = "$0";
            this.winText.text = "$0";
            this._diceController.NowFakeBets.Clear();
            this._diceController.NowBets.Clear();
            this._diceController.NowAllBetRecord.ClearAll();
            this.WaitServerObj.SetActive(false);
            this.RewardObj.SetActive(false);
            CoroutineV2.Single((IEnumerator)this.setCanBet()).Start((MonoBehaviour)this);
            this._diceController.SlotSoundPool.Play(3001014);
            this._diceController.SlotSoundPool.Play(3001015);
            for (int index = 0; index < 62; ++index)
                this.BetsObj[index].clearAll(false);
        }
        else if (this.nowState == sicboState.WaitResult)
        {
            this.CanBetObj.SetActive(false);
            this.RewardObj.SetActive(false);
            this.WaitServerObj.SetActive(true);
            this._diceController.SlotSoundPool.Play(3001017);
            this._diceController.SlotSoundPool.Play(3001016);
        }
        else if (this.nowState == sicboState.Bat)
        {
            this._diceController.SlotWaitBatMask.SetActive(false);
            this._diceController.SlotMask.SetActive(false);
            this.RewardObj.SetActive(false);
            this.WaitServerObj.SetActive(false);
        }
        else
        {
            // Any state value outside the four handled here is ignored.
            if (this.nowState != sicboState.Result)
                return;
            this.WaitServerObj.SetActive(false);
            // At Result, the round's confirmed bets are copied into a new dictionary for ReChip,
            // so clearing NowBets at None does not empty them. A round with no bets keeps the
            // older snapshot, so re-betting repeats the last round that had bets. The running
            // total is reset either way.
            if (this._diceController.NowBets.Count != 0)
            {
                this._diceController.LastSuccessBets = new Dictionary<DiceBet, double>((IDictionary<DiceBet, double>)this._diceController.NowBets);
                this._diceController.LastSuccessTotalBetNum = this._diceController.NowSuccessTotalBetNum;
            }
            this._diceController.NowSuccessTotalBetNum = 0.0;
        }
    }

    /// <summary>
    /// Starts the history request; GetRecord fills betRecords and the result widgets.
    /// </summary>
    private void resetRecord()
    {
        CoroutineV2.Single((IEnumerator)this.GetRecord()).Start((MonoBehaviour)this);
    }

    /// <summary>
    /// Shifts betRecords down by one, dropping the oldest, and puts newRecord at index 0. With
    /// recordMaxNum 10: index 9 takes 8, and so on down to 1 taking 0.
    /// </summary>
    public void updateRecord(DiceBetRecord newRecord)
    {
        for (int index = this.recordMaxNum - 1; index > 0; --index)
            this._diceController.betRecords[index] = this._diceController.betRecords[index - 1];
        // NoThriceBetTime counts results since the last triple: a triple sets it to 0, anything
        // else adds one. Example: 7 followed by a non-triple becomes 8.
        if (newRecord.bCofferdam)
            this._diceController.NoThriceBetTime = 0;
        else
            ++this._diceController.NoThriceBetTime;
        this._diceController.betRecords[0] = newRecord;
        // Refreshes the latest-result widget and all ten history entries from the shifted array.
        this.resultObj.setData(this.SlotBundleSource, newRecord,false);
        this.NoThriceBetTimeText.text = this._diceController.NoThriceBetTime.ToString();
        for (int index = 0; index < 10; ++index)
            this.resultPageObjs[index].setData(this.SlotBundleSource, this._diceController.betRecords[index],false);
        this.resultPageNoThriceBetTimeText.text = this._diceController.NoThriceBetTime.ToString();
    }


    /// <summary>
    /// BetsText is indexed by bet id from 1 to 62 while BetsObj is indexed from 0, so id n always
    /// maps to BetsObj[n - 1]. Each label reads "1:" followed by the configured odds for that id.
    /// </summary>
    public void SetNum()
    {
        for (int index = 1; index < 63; ++index)
        {
            this.BetsObj[index - 1].lightObj.SetActive(true);
            this.BetsText[index].text = "1:" + CSSettingsV3.Sicbo.Odds[index].Value.ToString();
            this.BetsObj[index - 1].lightObj.SetActive(false);
            this.BetsObj[index - 1].chipItemController = this.chipItemController;
        }
        // All nine seats are cleared. Screen seat 8 is the local player, the same seat used as the
        // starting point of the player's own chip flights.
        for (int index = 0; index < 9; ++index)
            this.Seatobjs[index].reset();
        this.totalPlayerNumText.text = "$0";
        this.winText.text = "$0";
        this.timeText.text = string.Empty;
        this.Seatobjs[8].set(new PlayerData()
        {
            name = GameDatasManager.Get<UserData>().NickName,
            money = (ulong)GameDatasManager.Get<UserData>().Money,
            aid = GameDatasManager.Get<UserData>().Aid,
            fbid = GameDatasManager.Get<LoginData>().FBID
        });
        // Fixed labels are filled from the Sicbo string table in the login language.
        Language language = GameDatasManager.Get<LoginData>().Language;
        this.LimitObj.transform.GetChild(1).GetComponent<Text>().text = CSSettingsV3.Sicbo.StringSicBo.Get(language, 12);
        this.CanBetObj.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = CSSettingsV3.Sicbo.StringSicBo.Get(language, 13);
        this.WaitServerObj.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = CSSettingsV3.Sicbo.StringSicBo.Get(language, 14);
        this.WaitServerObj.transform.GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = CSSettingsV3.Sicbo.StringSicBo.Get(language, 15);
        for (int index = 0; index < 6; ++index)
            this.mainText[index].text = CSSettingsV3.Sicbo.StringSicBo.Get(language, index + 1);
        // mainText[6] reuses string 2, and betText[7] and betText[8] reuse strings 202 and 203.
        this.mainText[6].text = CSSettingsV3.Sicbo.StringSicBo.Get(language, 2);
        for (int index = 0; index < 7; ++index)
            this.betText[index].text = CSSettingsV3.Sicbo.StringSicBo.Get(language, index + 201);
        this.betText[7].text = CSSettingsV3.Sicbo.StringSicBo.Get(language, 202);
        this.betText[8].text = CSSettingsV3.Sicbo.StringSicBo.Get(language, 203);
        // The five chip buttons take values 301 to 305 of FixedSicBo; their order must match the
        // chipType index used by ChangeChipValue and GetPrice.
        for (int index = 0; index < 5; ++index)
            this.Chipbjs[index].setValue(CSSettingsV3.Sicbo.FixedSicBo[301 + index].Value);
        this.chipBaseObj = this._diceController.chipBaseObj;
        // Both running totals start at zero, so ReChip has nothing to repeat until a round with
        // bets reaches Result.
        this._diceController.LastSuccessTotalBetNum = this._diceController.NowSuccessTotalBetNum = 0.0;
        this._diceController.SlotInfoContent.transform.GetChild(0).GetComponent<DiceInfoPage>().setText();
    }

    /// <summary>
    /// Turns off the light on the old chip, stores the new chipId as chipType, and lights the new
    /// chip. chipType indexes both Chipbjs and CommonData.GetPrice, so it also sets the amount of
    /// the next bet.
    /// </summary>
    public void ChangeChipValue(TableChipObj obj)
    {
        CSAudio.Play(3001004);
        this.Chipbjs[this._diceController.chipType].setLightOff();
        this._diceController.chipType = obj.chipId;
        this.Chipbjs[this._diceController.chipType].click();
    }

    /// <summary>
    /// The bet amount is the price of the selected chip; the bet coroutine only starts in the Bat
    /// state.
    /// </summary>
    public void ClickBet(DiceBetButton bet)
    {
        this.bCheckMoneyTip = false;
        IEnumeratorV2 e = CoroutineV2.Single((IEnumerator)this.FakeChip(bet, this._diceController.CommonData.GetPrice(this._diceController.chipType)));
        if (this.nowState != sicboState.Bat)
            return;
        e.Start((MonoBehaviour)this);
    }

    /// <summary>
    /// Same as ClickBet except that bCheckMoneyTip is not cleared, so the coin panel stays closed
    /// during repeated long-press bets once it has been shown.
    /// </summary>
    public void LongClickBet(DiceBetButton bet)
    {
        IEnumeratorV2 e = CoroutineV2.Single((IEnumerator)this.FakeChip(bet, this._diceController.CommonData.GetPrice(this._diceController.chipType)));
        if (this.nowState != sicboState.Bat)
            return;
        e.Start((MonoBehaviour)this);
    }

    /// <summary>
    /// Shows the bet first and confirms it afterwards. The steps are: check the amount against
    /// UserData.Money; run CheckChipLimit, which also records the amount in NowFakeBets; animate
    /// and deduct on the seat display; send the request; on success commit to NowBets,
    /// NowAllBetRecord, the total and UserData.Money; on failure put the seat display and the
    /// button back.
    /// </summary>
    public IEnumerator FakeChip(DiceBetButton bet, double num)
    {
        if (num <= (double)GameDatasManager.Get<UserData>().Money)
        {
            this.bCheckMoneyTip = false;
            if (this.CheckChipLimit(bet.BetId, num))
            {
                // The state is checked again here. If it is no longer Bat, the request is still
                // sent but nothing is animated or deducted on screen.
                if (this.nowState == sicboState.Bat)
                {
                    this._diceController.SlotSoundPool.Play(3001018);
                    this._diceController.SlotSoundPool.Play(3001019);
                    Vector3 seatPosByScreenSeat = (Vector3)this._diceController.tableSeat.GetSeatPosByScreenSeat(8);
                    // Chips start 50 units below the local seat, the same offset ReChip and
                    // OtherPlayerChip use.
                    seatPosByScreenSeat.y = seatPosByScreenSeat.y - 50f;
                    CoroutineV2.Single((IEnumerator)bet.flyBetChip(seatPosByScreenSeat, num, num, 0.25f, true)).Start((MonoBehaviour)this);
                    this.Seatobjs[this._diceController.tableSeat.GetScreenSeat(this._diceController.tableSeat.userRealSeat)].addMoney(-num);
                }
                // The amount is sent as a float, so the double is narrowed.
                Dice_BetRequest request = new Dice_BetRequest(bet.BetId, (float)num);
                yield return EngineU5.NetManagerV2.NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
                CasinoResponse result = request.Result;
                if (result.IsValid)
                {
                    // Adds to an existing entry. Example: a stored 100 plus a bet of 50 becomes
                    // 150. Removing and adding again has the same effect as assigning.
                    if (this._diceController.NowBets.ContainsKey(bet.BetId))
                    {
                        double num1 = num + this._diceController.NowBets[bet.BetId];
                        this._diceController.NowBets.Remove(bet.BetId);
                        this._diceController.NowBets.Add(bet.BetId, num1);
                    }
                    else
                        this._diceController.NowBets.Add(bet.BetId, num);
                    this._diceController.NowAllBetRecord.AddPlayerBetDatas(bet.BetId, num);
                    this._diceController.NowSuccessTotalBetNum += num;
                    this._diceController.SlotMask.SetActive(true);
                    // UserData.Money is lowered only after the server confirms, while the seat
                    // display was lowered before the request.
                    GameDatasManager.Get<UserData>().Money = GameDatasManager.Get<UserData>().Money - num;
                    this.totalPlayerNumText.text = "$" + this._diceController.NowSuccessTotalBetNum.ExFormatNumberWithComma();
                }
                else
                {
                    CSMessage.NetError(request.Method, result.Status);
                    this.Seatobjs[this._diceController.tableSeat.GetScreenSeat(this._diceController.tableSeat.userRealSeat)].addMoney(num);
                    // Redraws the button from NowAllBetRecord, which this failed bet never
                    // changed, so the chip that was animated disappears.
                    bet.updateChip(true, this._diceController.NowAllBetRecord.GetBetDatas(bet.BetId).totalNum, this._diceController.NowAllBetRecord.GetBetDatas(bet.BetId).playerNum, false);
                }
            }
            else
            {
                // A limit breach shows LimitObj over the pressed button for one second.
                CSAudio.Play(3001054);
                LimitObj.transform.position = bet.gameObject.transform.localPosition;
                LimitObj.SetActive(true);
                yield return new WaitForSeconds(1f);
                LimitObj.SetActive(false);
            }
        }
        else
        {
            // Without enough money, the coin panel opens once, asking for the bet amount, until
            // bCheckMoneyTip is cleared.
            if (!this.bCheckMoneyTip)
                GetCoinsPanel.ShowUI(MainControl.NowCanvas, (int)num);
            this.bCheckMoneyTip = true;
        }
    }

    /// <summary>
    /// Ids 29 to 36 use limit FixedSicBo[101 + VipLevel] and every other id uses [201 + VipLevel].
    /// The amount already in NowFakeBets plus num may equal the limit but not go over it. Example:
    /// limit 1000 with 900 recorded lets a bet of 100 through, and the next 100 fails. A passing
    /// call records num in NowFakeBets before the server replies.
    /// </summary>
    public bool CheckChipLimit(DiceBet bet, double num)
    {
        double num1;
        if (bet >= (DiceBet)29 && bet <= (DiceBet)36)
        {
            num1 = CSSettingsV3.Sicbo.FixedSicBo[101 + GameDatasManager.Get<UserData>().VipLevel].Value;
            double num2 = 0.0;
            if (this._diceController.NowFakeBets.ContainsKey(bet))
                num2 = this._diceController.NowFakeBets[bet];
            if (num1 < num + num2)
                return false;
        }
        else
        {
            num1 = CSSettingsV3.Sicbo.FixedSicBo[201 + GameDatasManager.Get<UserData>().VipLevel].Value;
            double num2 = 0.0;
            if (this._diceController.NowFakeBets.ContainsKey(bet))
                num2 = this._diceController.NowFakeBets[bet];
            if (num1 < num + num2)
                return false;
        }
        if (this._diceController.NowFakeBets.ContainsKey(bet))
        {
            double num2 = num + this._diceController.NowFakeBets[bet];
            this._diceController.NowFakeBets.Remove(bet);
            this._diceController.NowFakeBets.Add(bet, num2);
        }
        else
            this._diceController.NowFakeBets.Add(bet, num);
        return true;
    }

    /// <summary>
    /// For each id from 1 to 62, the current NowBets amount plus the LastSuccessBets amount must
    /// stay within that id's VIP limit, using the same two ranges as CheckChipLimit; a single id
    /// over its limit fails the whole re-bet. NowFakeBets is not consulted.
    /// </summary>
    public bool CheckReChipLimit()
    {
        // The value set here is overwritten in every loop pass before it is used.
        double num1 = CSSettingsV3.Sicbo.FixedSicBo[101 + GameDatasManager.Get<UserData>().VipLevel].Value;
        for (int betId = 1; betId <= 62; ++betId)
        {
            if (betId >= 29 && betId <= 36)
            {
                num1 = CSSettingsV3.Sicbo.FixedSicBo[101 + GameDatasManager.Get<UserData>().VipLevel].Value;
                double num2 = 0.0;
                double num3 = 0.0;
                if (this._diceController.LastSuccessBets.ContainsKey((DiceBet)betId))
                    num2 = this._diceController.LastSuccessBets[(DiceBet)betId];
                if (this._diceController.NowBets.ContainsKey((DiceBet)betId))
                    num3 = this._diceController.NowBets[(DiceBet)betId];
                if (num1 < num3 + num2)
                    return false;
            }
            else
            {
                num1 = CSSettingsV3.Sicbo.FixedSicBo[201 + GameDatasManager.Get<UserData>().VipLevel].Value;
                double num2 = 0.0;
                double num3 = 0.0;
                if (this._diceController.LastSuccessBets.ContainsKey((DiceBet)betId))
                    num2 = this._diceController.LastSuccessBets[(DiceBet)betId];
                if (this._diceController.NowBets.ContainsKey((DiceBet)betId))
                    num3 = this._diceController.NowBets[(DiceBet)betId];
                if (num1 < num3 + num2)
                    return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Cancel works only during betting.
    /// </summary>
    public void ClickCancel()
    {
        if (this.nowState != sicboState.Bat)
            return;
        CSAudio.Play(3001006);
        CoroutineV2.Single((IEnumerator)this.CancelChip()).Start((MonoBehaviour)this);
    }

    /// <summary>
    /// Clears the player's chips on each button in NowBets before the server replies. On success it
    /// refunds the sum of NowBets and clears all the player's bet stores. Example: {1: 100, 5: 50}
    /// gives a refund of 150.
    /// </summary>
    public IEnumerator CancelChip()
    {
        foreach (KeyValuePair<DiceBet, double> keyValuePair in this._diceController.NowBets)
            this.BetsObj[(int)keyValuePair.Key - 1].CancelPlayer();
        this.totalPlayerNumText.text = "$0";
        Dice_CancelRequest request = new Dice_CancelRequest();
        yield return EngineU5.NetManagerV2.NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            double num = 0.0;
            foreach (KeyValuePair<DiceBet, double> keyValuePair in this._diceController.NowBets)
            {
                num += keyValuePair.Value;
                // Takes the player's share out of the table totals so that later redraws and the
                // payout difference in Hit do not count it.
                this._diceController.NowAllBetRecord.ReducePlayerBetDatas(keyValuePair.Key, keyValuePair.Value);
            }
            this._diceController.NowSuccessTotalBetNum = 0.0;
            this._diceController.NowBets.Clear();
            this._diceController.NowFakeBets.Clear();
            // bReBet goes back to true, so ReChip can be used again in this round after a cancel.
            this._diceController.bReBet = true;
            GameDatasManager.Get<UserData>().Money = GameDatasManager.Get<UserData>().Money + num;
            this.Seatobjs[this._diceController.tableSeat.GetScreenSeat(this._diceController.tableSeat.userRealSeat)].addMoney(num);
            this.totalPlayerNumText.text = "$" + this._diceController.NowSuccessTotalBetNum.ExFormatNumberWithComma();
            this._diceController.SlotMask.SetActive(false);
        }
        else
            CSMessage.NetError(request.Method, result.Status);
        yield return 0;
    }

    /// <summary>
    /// Re-betting works only during betting.
    /// </summary>
    public void ClickRechip(GameObject obj)
    {
        if (this.nowState != sicboState.Bat)
            return;
        CSAudio.Play(3001005);
        CoroutineV2.Single((IEnumerator)this.ReChip(obj)).Start((MonoBehaviour)this);
    }

    /// <summary>
    /// Repeats LastSuccessBets as a single Dice_ReBetRequest. It requires UserData.Money of at
    /// least LastSuccessTotalBetNum, a passing CheckReChipLimit and bReBet true. bReBet stays false
    /// after a success until CancelChip or Result sets it again, which allows one re-bet per round
    /// unless the player cancels.
    /// </summary>
    public IEnumerator ReChip(GameObject obj)
    {
        double num1 = 0.0;
        if ((double)GameDatasManager.Get<UserData>().Money >= this._diceController.LastSuccessTotalBetNum)
        {
            if (this.CheckReChipLimit())
            {
                // With bReBet false nothing happens, with no sound or message.
                if (this._diceController.bReBet)
                {
                    Dice_ReBetRequest request = new Dice_ReBetRequest();
                    yield return EngineU5.NetManagerV2.NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
                    CasinoResponse result = request.Result;
                    if (result.IsValid)
                    {
                        this._diceController.bReBet = false;
                        this._diceController.SlotSoundPool.Play(3001018);
                        this._diceController.SlotSoundPool.Play(3001019);
                        foreach (DiceBet key in this._diceController.LastSuccessBets.Keys)
                        {
                            // num1 adds up the repeated amounts; it is later taken from
                            // UserData.Money and the seat display.
                            num1 += this._diceController.LastSuccessBets[key];
                            if (this._diceController.NowBets.ContainsKey(key))
                            {
                                // NowFakeBets is set to the new confirmed total rather than added
                                // to. Example: NowBets 100 and last 200 set both entries to 300.
                                this._diceController.NowFakeBets[key] = this._diceController.NowBets[key] + this._diceController.LastSuccessBets[key];
                                this._diceController.NowBets[key] = this._diceController.NowBets[key] + this._diceController.LastSuccessBets[key];
                            }
                            else
                            {
                                this._diceController.NowFakeBets[key] = this._diceController.LastSuccessBets[key];
                                this._diceController.NowBets.Add(key, this._diceController.LastSuccessBets[key]);
                            }
                            this._diceController.NowAllBetRecord.AddPlayerBetDatas(key, this._diceController.LastSuccessBets[key]);
                            Vector3 seatPosByScreenSeat = (Vector3)this._diceController.tableSeat.GetSeatPosByScreenSeat(8);
                            seatPosByScreenSeat.y = seatPosByScreenSeat.y - 50f;
                            // Each repeated bet flies from 50 units below the local seat to its
                            // button, like a single bet.
                            CoroutineV2.Single((IEnumerator)this.BetsObj[(int)key - 1].flyBetChip(seatPosByScreenSeat, this._diceController.LastSuccessBets[key], this._diceController.LastSuccessBets[key], 0.25f, true)).Start((MonoBehaviour)this);
                        }
                        // The running total grows by the stored total of the last round, while the
                        // balance drops by the num1 sum.
                        this._diceController.NowSuccessTotalBetNum += this._diceController.LastSuccessTotalBetNum;
                        GameDatasManager.Get<UserData>().Money = GameDatasManager.Get<UserData>().Money - num1;
                        this.totalPlayerNumText.text = "$" + this._diceController.NowSuccessTotalBetNum.ExFormatNumberWithComma();
                        this.Seatobjs[this._diceController.tableSeat.GetScreenSeat(this._diceController.tableSeat.userRealSeat)].addMoney(-num1);
                        this._diceController.SlotMask.SetActive(true);
                    }
                    else
                        CSMessage.NetError(request.Method, result.Status);
                }
            }
            else
            {
                // Shows the same limit popup as FakeChip, placed at the re-bet button.
                CSAudio.Play(3001054);
                LimitObj.transform.position = obj.transform.localPosition;
                LimitObj.SetActive(true);
                yield return new WaitForSeconds(1f);
                LimitObj.SetActive(false);
            }
        }
        else
            GetCoinsPanel.ShowUI(MainControl.NowCanvas, (long)num1);
    }

    /// <summary>
    /// Results that arrive during a pause are dropped. bReBet is re-armed for the next round before
    /// the result sequence starts.
    /// </summary>
    public void Result(object[] param = null)
    {
        if (this.bAppPause)
            return;
        this._diceController.bReBet = true;
        IEnumeratorV2 e = CoroutineV2.Single((IEnumerator)this.Hit(param));
        e.Start((MonoBehaviour)this);
    }

    /// <summary>
    /// The payload is indexed as follows: data[0] holds the three dice, data[1] maps bet id strings
    /// to winning entries of [seat, amount], data[3] holds resource items or null, and data[4]
    /// holds level-up data or null.
    /// </summary>
    public IEnumerator Hit(object[] param = null)
    {
        Json data = (Json)param;
        Json nowDices = data[0];
        DiceBetRecord newRecord = new DiceBetRecord();
        newRecord.dice1 = (int)nowDices[0];
        newRecord.dice2 = (int)nowDices[1];
        newRecord.dice3 = (int)nowDices[2];
        // A triple means all three dice are equal, and big means a sum above 10. Example: 4, 5, 2
        // sums to 11, which is big; 1, 4, 5 sums to 10, which is not.
        newRecord.bCofferdam = newRecord.dice1 == newRecord.dice2 && newRecord.dice1 == newRecord.dice3;
        newRecord.bBig = newRecord.dice1 + newRecord.dice2 + newRecord.dice3 > 10;
        // Symbols is read as three groups of six, one group per die position: a face v uses index
        // v - 1, v + 5 or v + 11. Example: 3, 3, 5 gives indices 2, 8 and 16.
        this.rewardAniDice1.ExSetSprite(this.SlotBundleSource.Symbols[(int)nowDices[0] - 1]);
        this.rewardAniDice2.ExSetSprite(this.SlotBundleSource.Symbols[(int)nowDices[1] + 5]);
        this.rewardAniDice3.ExSetSprite(this.SlotBundleSource.Symbols[(int)nowDices[2] + 11]);
        this.RewardObj.transform.GetComponent<DiceResultButton>().setData(this.SlotBundleSource, newRecord,true);
        CSAudio.Play(SlotCommonData.GetSoundStartId(_baseDiceSetting.ID, SlotDefaultSound.ExBg1));
        rewardAniObj.SetActive(true);
        // The reveal takes 3.3 + 0.5 + 0.5 + 0.6 + 0.6 + 1.5 = 7.0 seconds before the history is
        // updated.
        yield return new WaitForSeconds(3.3f);
        RewardObj.SetActive(true);
        // The sound ids are computed: one per face (3001022 plus the face) and one for the sum
        // (3001026 plus the sum, for example 11 gives 3001037).
        this._diceController.SlotSoundPool.Play(3001022 + newRecord.dice1);
        yield return new WaitForSeconds(0.5f);
        this._diceController.SlotSoundPool.Play(3001022 + newRecord.dice2);
        yield return new WaitForSeconds(0.5f);
        this._diceController.SlotSoundPool.Play(3001022 + newRecord.dice3);
        yield return new WaitForSeconds(0.6f);
        this._diceController.SlotSoundPool.Play(3001026 + newRecord.dice1 + newRecord.dice2 + newRecord.dice3);
        yield return new WaitForSeconds(0.6f);
        if (newRecord.bCofferdam)
            this._diceController.SlotSoundPool.Play(3001047);
        else if (newRecord.bBig)
            this._diceController.SlotSoundPool.Play(3001045);
        else
            this._diceController.SlotSoundPool.Play(3001046);
        yield return new WaitForSeconds(1.5f);
        rewardAniObj.SetActive(false);
        RewardObj.SetActive(false);
        this.updateRecord(newRecord);
        // playersTotalNum holds each real seat's (0 to 8) winnings for this round. MaxNum and
        // MaxIndex track the highest total, ties included.
        double[] playersTotalNum = new double[9];
        double MaxNum = 0.0;
        List<int> MaxIndex = new List<int>();
        List<int> ResBet = new List<int>();
        foreach (KeyValuePair<string, Json> pair1 in (Json)data[1])
        {
            // Each winning button gets a fading light that runs for two loops.
            this.BetsObj[int.Parse(pair1.Key) - 1].lightObj.gameObject.AddComponent<DOTweenAlpha>().loopCount = 2;
            this.BetsObj[int.Parse(pair1.Key) - 1].lightObj.gameObject.GetComponent<DOTweenAlpha>().EndAlphaValue = 0.0f;
            this.BetsObj[int.Parse(pair1.Key) - 1].lightObj.SetActive(true);
            // ResBet lists the button indices that keep their chips. For an index k from 30 to 35
            // it also keeps k + 6 and k + 12; from 36 to 41, k - 6 and k + 6; from 42 to 47, k -
            // 12 and k - 6. Example: id 33, index 32, keeps 32, 38 and 44.
            ResBet.Add(int.Parse(pair1.Key) - 1);
            if (int.Parse(pair1.Key) - 1 >= 30 && int.Parse(pair1.Key) - 1 < 36)
            {
                ResBet.Add(int.Parse(pair1.Key) - 1 + 6);
                ResBet.Add(int.Parse(pair1.Key) - 1 + 12);
            }
            if (int.Parse(pair1.Key) - 1 >= 36 && int.Parse(pair1.Key) - 1 < 42)
            {
                ResBet.Add(int.Parse(pair1.Key) - 1 - 6);
                ResBet.Add(int.Parse(pair1.Key) - 1 + 6);
            }
            if (int.Parse(pair1.Key) - 1 >= 42 && int.Parse(pair1.Key) - 1 < 48)
            {
                ResBet.Add(int.Parse(pair1.Key) - 1 - 12);
                ResBet.Add(int.Parse(pair1.Key) - 1 - 6);
            }
            foreach (KeyValuePair<string, Json> pair2 in (Json)pair1.Value)
            {
                double num1 = 0.0;
                double num2 = 0.0;
                // Null entries are skipped. Value[0] is the seat as a string and Value[1] the
                // amount.
                if (!pair2.ExIsNull())
                {
                    if (int.Parse((string)pair2.Value[0]) == this._diceController.tableSeat.userRealSeat)
                        num2 += (double)pair2.Value[1];
                    num1 += (double)pair2.Value[1];
                    playersTotalNum[int.Parse((string)pair2.Value[0])] += (double)pair2.Value[1];
                    // The running maximum is kept over each seat's total. Example: seat 2 wins 100
                    // and then seat 5 wins 100, giving [2, 5]; another 50 for seat 5 makes 150 and
                    // gives [5].
                    if (playersTotalNum[int.Parse((string)pair2.Value[0])] > MaxNum)
                    {
                        MaxNum = playersTotalNum[int.Parse((string)pair2.Value[0])];
                        MaxIndex.Clear();
                        MaxIndex.Add(int.Parse((string)pair2.Value[0]));
                    }
                    else if (playersTotalNum[int.Parse((string)pair2.Value[0])] == MaxNum)
                        MaxIndex.Add(int.Parse((string)pair2.Value[0]));
                }
            }
        }
        yield return new WaitForSeconds(1f);
        bool bClear = false;
        // Every other button is cleared with its animation. bClear is set when a cleared button
        // still reports a nonzero totalNum afterwards, and the sound is played once for all of
        // them.
        for (int i = 0; i < 62; i++)
            if (!ResBet.Contains(i))
            {
                this.BetsObj[i].clearAll(true);
                if (this.BetsObj[i].totalNum != 0.0)
                    bClear = true;
            }
            else
                this.BetsObj[i].playerNumObj.SetActive(false);
        if (bClear)
            this._diceController.SlotSoundPool.Play(3001048);
        yield return new WaitForSeconds(1f);
        if (MaxNum != 0.0)
            _diceController.SlotSoundPool.Play(3001049);
        // A second pass adds up each winning bet's payout for everyone (num1) and for the local
        // player (num2). It flies only the part above the amounts stored in NowAllBetRecord,
        // starting 400 units above the button. Example: a payout of 300 on a stake of 100 flies
        // 200.
        foreach (KeyValuePair<string, Json> pair1 in (Json)data[1])
        {
            double num1 = 0.0;
            double num2 = 0.0;
            foreach (KeyValuePair<string, Json> pair2 in (Json)pair1.Value)
            {
                if (!pair2.ExIsNull())
                {
                    if (int.Parse((string)pair2.Value[0]) == this._diceController.tableSeat.userRealSeat)
                        num2 += (double)pair2.Value[1];
                    num1 += (double)pair2.Value[1];
                }
            }
            Vector3 position = this.BetsObj[int.Parse(pair1.Key) - 1].transform.position;
            position.y = position.y + 400f;
            CoroutineV2.Single((IEnumerator)this.BetsObj[int.Parse(pair1.Key) - 1].flyBetChip(position, num1 - this._diceController.NowAllBetRecord.GetBetDatas((DiceBet)int.Parse(pair1.Key)).totalNum, num2 - this._diceController.NowAllBetRecord.GetBetDatas((DiceBet)int.Parse(pair1.Key)).playerNum, 0.6f, false)).Start((MonoBehaviour)this);
        }
        yield return new WaitForSeconds(2f);
        if (MaxNum != 0.0)
            CSAudio.Play(3001050);
        // A third pass clears each winning button and flies each entry's amount to that seat's
        // screen position.
        foreach (KeyValuePair<string, Json> pair1 in (Json)data[1])
        {
            this.BetsObj[int.Parse(pair1.Key) - 1].clearAll(false);
            foreach (KeyValuePair<string, Json> pair2 in (Json)pair1.Value)
            {
                if (!pair2.ExIsNull())
                {
                    Vector3 seatPosByScreenSeat = (Vector3)this._diceController.tableSeat.GetSeatPosByScreenSeat(this._diceController.tableSeat.GetScreenSeat((int)pair2.Value[0]));
                    IEnumeratorV2 e = CoroutineV2.Single((IEnumerator)this.BetsObj[int.Parse(pair1.Key) - 1].flyGetChip(seatPosByScreenSeat, (double)pair2.Value[1]));
                    e.Start((MonoBehaviour)this);
                }
            }
        }
        // Items from data[3] are added to the player's resources. winText shows the count of the
        // last Money item; if there is none, it keeps its previous text.
        if (!data[3].ExIsNull())
        {
            IResourceItem[] items = ResourceManager.GetResoureItemsFromServer(data[3]);
            ResourceManager.AddResourceItems(items);
            for (int index = 0; index < items.Length; index++)
                if (items[index].ResourceType == ResourceItemType.Money)
                    winText.text = "$" + ((MoneyItem)items[index]).Count.ExFormatNumberWithComma();
        }
        else
            winText.text = "$0";
        // Level-up sets the new level from data[4][0], zeroes Exp, raises LvUpUpdate and runs the
        // level-up sequence.
        if (!data[4].ExIsNull())
        {
            GameDatasManager.Get<UserData>().Level = (int)data[4][0];
            GameDatasManager.Get<UserData>().Exp = 0UL;
            GameDatasManager.Get<SlotData>().LvUpUpdate = true;
            CoroutineV2.Single(_diceController.CreateLevleUp(data[4])).Start();
        }
        yield return new WaitForSeconds(0.6f);
        // The next step runs only if someone won. Each winning seat gets a win tag; other players'
        // seats add their winnings, while the local seat is set to UserData.Money so it matches
        // the stored balance.
        if (MaxNum != 0.0)
        {
            CSAudio.Play(3001051);
            for (int index = 0; index < 9; index++)
            {
                if (playersTotalNum[index] != 0.0)
                {
                    IEnumeratorV2 e = CoroutineV2.Single(Seatobjs[_diceController.tableSeat.GetScreenSeat(index)].setWinTag(playersTotalNum[index]));
                    e.Start(this);
                    if (index != _diceController.tableSeat.userRealSeat)
                        Seatobjs[_diceController.tableSeat.GetScreenSeat(index)].addMoney(playersTotalNum[index]);
                    else
                        Seatobjs[_diceController.tableSeat.GetScreenSeat(index)].setMoney(GameDatasManager.Get<UserData>().Money);
                }
            }
            yield return new WaitForSeconds(0.5f);
            _diceController.SlotSoundPool.Play(3001052);
            // The big crown shows for 0.8 seconds, then a crown on each top seat (ties included)
            // for 2 seconds, then all nine are hidden.
            bigCrownObj.SetActive(true);
            yield return new WaitForSeconds(0.8f);
            bigCrownObj.SetActive(false);
            for (int index = 0; index < MaxIndex.Count; index++)
                crownObjs[_diceController.tableSeat.GetScreenSeat(MaxIndex[index])].SetActive(true);
            CSAudio.Play(3001053);
            yield return new WaitForSeconds(2f);
            for (int index = 0; index < 9; index++)
                crownObjs[index].SetActive(false);
        }
    }

    /// <summary>
    /// Handles a kick. It removes the eight callbacks first so nothing updates during the exit,
    /// then runs these steps in order: show the load mask, set it to 100, change to the lobby
    /// scene, hide the mask, and post a message made from strings 302 and 301.
    /// </summary>
    public void AutoLeaveRoom(object[] param = null)
    {
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableKick, this.AutoLeaveRoom);
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableInByAry, this.OtherPlayerEnterRoom);
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableOut, this.OtherPlayerLeaveRoom);
        SlotData.SicboEvent.RemoveCallback(UpdateSicboType.SicboMoneyChage, this.OtherPlayerChangeMoney);
        SlotData.SicboEvent.RemoveCallback(UpdateSicboType.SicboState, this.GetState);
        SlotData.SicboEvent.RemoveCallback(UpdateSicboType.SicboOtherChip, this.OtherPlayerChip);
        SlotData.SicboEvent.RemoveCallback(UpdateSicboType.SicboOtherCancel, this.OtherPlayerCancelChip);
        SlotData.SicboEvent.RemoveCallback(UpdateSicboType.SicboResult, this.Result);
        List<IEnumerator> actions = new List<IEnumerator>();
        actions.Add((IEnumerator)CoroutineV2.Action((System.Action)(() =>
        {
            MainControl.Instance.ShowInGameLoadMask(new object[]
            {
                _baseDiceSetting
            });  
        })));
        actions.Add((IEnumerator)CoroutineV2.Action((System.Action)(() =>
        {
            MainControl.Instance.SetInGameLoadMaskProgress(100);
        })));
        actions.Add((IEnumerator)LobbyController.ChangeScene(false));
        actions.Add((IEnumerator)CoroutineV2.Action((System.Action)(() =>
        {
            MainControl.Instance.HideInGameLoadMask();
        })));
        actions.Add((IEnumerator)CoroutineV2.Action((System.Action)(() =>
        {
            MessageManager.AddMessage(MessageNormalData.CreateYes((string)CSSettingsV3.Sicbo.StringSicBo.Get(302), null, (string)CSSettingsV3.Sicbo.StringSicBo.Get(301), null, null));
        })));
        CoroutineV2.Serial(actions).Start();
    }

    /// <summary>
    /// The parameters are seat, name, money, fbid and aid, in that order. The data is stored under
    /// the real seat and drawn at its mapped screen seat.
    /// </summary>
    public void OtherPlayerEnterRoom(object[] param = null)
    {
        if (this.bAppPause)
            return;
        int seat = (int)param[0];
        PlayerData playerData = new PlayerData();
        playerData.name = (string)param[1];
        playerData.money = (ulong)param[2];
        playerData.fbid = (string)param[3];
        playerData.aid = (int)param[4];
        _diceController.tableSeat.SetPlayerData(seat, playerData);
        Seatobjs[this._diceController.tableSeat.GetScreenSeat(seat)].set(playerData);
    }

    /// <summary>
    /// A blank PlayerData replaces the seat's data and the seat widget is reset.
    /// </summary>
    public void OtherPlayerLeaveRoom(object[] param = null)
    {
        if (this.bAppPause)
            return;
        int seat = (int)param[0];
        PlayerData playerData = new PlayerData();
        _diceController.tableSeat.SetPlayerData(seat, playerData);
        this.Seatobjs[this._diceController.tableSeat.GetScreenSeat(seat)].reset();
    }

    /// <summary>
    /// Adds the change in param[1] to the stored money and redraws the seat. Example: 500 with a
    /// change of -100 becomes 400.
    /// </summary>
    public void OtherPlayerChangeMoney(object[] param = null)
    {
        if (this.bAppPause)
            return;
        int seat = (int)param[0];
        PlayerData playerData = this._diceController.tableSeat.GetPlayerData(this._diceController.tableSeat.GetScreenSeat(seat));
        playerData.money = playerData.money + (double)param[1];
        this._diceController.tableSeat.SetPlayerData(seat, playerData);
        this.Seatobjs[this._diceController.tableSeat.GetScreenSeat(seat)].set(playerData);
    }

    /// <summary>
    /// data[0] is the real seat, data[1] the bet id and data[2] the amount. The amount is added to
    /// the other players' totals and taken off that seat's display, and a chip flies from 50 units
    /// below that seat; the 0.0 leaves the local player's count unchanged.
    /// </summary>
    public void OtherPlayerChip(object[] param = null)
    {
        if (this.bAppPause)
            return;
        Json data = (Json)param;
        int index = (int)data[0];
        DiceBet type = (DiceBet)((int)data[1]);
        this._diceController.NowAllBetRecord.AddOtherBetDatas(type, (double)data[2]);
        this.Seatobjs[this._diceController.tableSeat.GetScreenSeat(index)].addMoney(-(int)data[2]);
        Vector3 seatPosByRealSeat = (Vector3)this._diceController.tableSeat.GetSeatPosByRealSeat(index);
        seatPosByRealSeat.y = seatPosByRealSeat.y - 50f;
        CoroutineV2.Single((IEnumerator)this.BetsObj[(int)type - 1].flyBetChip(seatPosByRealSeat, (double)data[2], 0.0, 0.25f, true)).Start((MonoBehaviour)this);
    }

    /// <summary>
    /// data[1] holds entries with "type" and "num". For each one, the table total is lowered, the
    /// amount goes back to the seat display, and the button is redrawn from the updated totals.
    /// </summary>
    public void OtherPlayerCancelChip(object[] param = null)
    {
        if (this.bAppPause)
            return;
        Json data = (Json)param;
        int seat = (int)data[0];
        Json celJsonData = data[1];
        foreach (KeyValuePair<string, Json> pair in celJsonData)
        {
            DiceBet type = (DiceBet)((int)pair.Value["type"]);
            this._diceController.NowAllBetRecord.ReduceOtherBetDatas(type, (double)pair.Value["num"]);
            this.Seatobjs[this._diceController.tableSeat.GetScreenSeat(seat)].addMoney((double)pair.Value["num"]);
            BetData betDatas = this._diceController.NowAllBetRecord.GetBetDatas(type);
            this.BetsObj[(int)type - 1].updateChip(true, betDatas.totalNum, betDatas.playerNum, false);
        }
    }

    /// <summary>
    /// Opens the info panel with its sound.
    /// </summary>
    public void OpenInfo()
    {
        CSAudio.Play(3001009);
        this._diceController.SlotInfoContent.SetActive(true);
    }

    /// <summary>
    /// Closes the info panel with its sound.
    /// </summary>
    public void CloseInfo()
    {
        CSAudio.Play(3001011);
        this._diceController.SlotInfoContent.SetActive(false);
    }

    /// <summary>
    /// Plays the player-info sound and does nothing else.
    /// </summary>
    public void ClickPlayerInfo()
    {
        CSAudio.Play(3001013);
    }

    /// <summary>
    /// Plays the same sound as ClickPlayerInfo and does nothing else.
    /// </summary>
    public void ClosePlayerInfo()
    {
        CSAudio.Play(3001013);
    }

    /// <summary>
    /// "ntc" sets NoThriceBetTime and "dices" fills betRecords from index 0. The array must not be
    /// longer than betRecords.
    /// </summary>
    public IEnumerator GetRecord()
    {
        Dice_ResultHistoryRequest request = new Dice_ResultHistoryRequest();
        yield return EngineU5.NetManagerV2.NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            this._diceController.NoThriceBetTime = (int)result.Data["ntc"];
            Json json = result.Data["dices"];
            for (int index = 0; index < result.Data["dices"].Count; ++index)
            {
                DiceBetRecord diceBetRecord = new DiceBetRecord();
                // A null entry, or one with a null first die, becomes an all-zero record that is
                // neither triple nor big.
                if (!json[index].ExIsNull() && !json[index][0].ExIsNull())
                {
                    diceBetRecord.dice1 = (int)json[index][0];
                    diceBetRecord.dice2 = (int)json[index][1];
                    diceBetRecord.dice3 = (int)json[index][2];
                    diceBetRecord.bCofferdam = diceBetRecord.dice1 == diceBetRecord.dice2 && diceBetRecord.dice1 == diceBetRecord.dice3;
                    diceBetRecord.bBig = diceBetRecord.dice1 + diceBetRecord.dice2 + diceBetRecord.dice3 > 10;
                }
                else
                {
                    diceBetRecord.dice1 = 0;
                    diceBetRecord.dice2 = 0;
                    diceBetRecord.dice3 = 0;
                    diceBetRecord.bCofferdam = false;
                    diceBetRecord.bBig = false;
                }
                this._diceController.betRecords[index] = diceBetRecord;
            }
            // The widgets read indices 0 to 9, so a short "dices" array leaves the later slots as
            // they were.
            this.resultObj.setData(this.SlotBundleSource, this._diceController.betRecords[0],false);
            this.NoThriceBetTimeText.text = this._diceController.NoThriceBetTime.ToString();
            for (int index = 0; index < 10; ++index)
                this.resultPageObjs[index].setData(this.SlotBundleSource, this._diceController.betRecords[index],false);
            this.resultPageNoThriceBetTimeText.text = this._diceController.NoThriceBetTime.ToString();
        }
        else
            CSMessage.NetError(request.Method, result.Status);
        
    }

    /// <summary>
    /// Opens the record page with its sound.
    /// </summary>
    public void OpenRecord()
    {
        this._diceController.SlotSoundPool.Play(3001012);
        this.recordPage.SetActive(true);
    }

    /// <summary>
    /// Closes the record page with the same sound.
    /// </summary>
    public void CloseRecord()
    {
        this._diceController.SlotSoundPool.Play(3001012);
        this.recordPage.SetActive(false);
    }

    /// <summary>
    /// Opens the GM panel in slot mode on this object.
    /// </summary>
    public void OnClickGM()
    {
        GMPanel.ShowUI(this.gameObject, GMtype.slot);
    }

    /// <summary>
    /// On pause: set bAppPause and show the wait mask with an empty seconds field. On resume: act
    /// only if a pause was recorded, set bAppReturn and run resetInfo. resetInfo's three-element
    /// call to GetState ends pause mode, and the handlers stay muted until then.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            this.bAppPause = true;
            this._diceController.SlotWaitBatMask.SetActive(true);
            this._diceController.SlotWaitBatText.text = string.Format(CSSettingsV3.Sicbo.StringSicBo.Get(21), (object)string.Empty);
        }
        else
        {
            if (!this.bAppPause)
                return;
            this.bAppReturn = true;
            CoroutineV2.Single((IEnumerator)this.resetInfo()).Start((MonoBehaviour)this);
        }
    }

    /// <summary>
    /// Clears all 62 buttons and loads a snapshot of the table. Each section of the response
    /// ("state", "player", "bet", "my"/"bet") is applied only when it is truthy, and a failed
    /// request shows only the error.
    /// </summary>
    public IEnumerator resetInfo()
    {
        for (int index = 0; index < 62; ++index)
            this.BetsObj[index].clearAll(false);
        Dice_InfoRequest request = new Dice_InfoRequest();
        yield return EngineU5.NetManagerV2.NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            // Going through GetState applies the state's side effects and its two-second cut.
            // Example: sec 20 is stored as 18. The wait mask and the 30-second return countdown
            // are shown only in Result.
            if ((bool)result.Data["state"])
            {
                this.nowState = (sicboState)((int)result.Data["state"]["state"]);
                this.waitSec = (int)result.Data["state"]["sec"];
                this.GetState(new object[] { this.nowState, this.waitSec, false });
                this._diceController.SlotWaitBatMask.SetActive(this.nowState == sicboState.Result);
                if (this.nowState == sicboState.Result)
                    this.returnWaitSec = 30;
            }
            if ((bool)result.Data["player"])
            {
                foreach (KeyValuePair<string, Json> player in (Json)result.Data["player"])
                {
                    // Seats with null data are skipped, so empty seats keep whatever they showed
                    // before.
                    if (player.Value["data"].ExIsNull())
                    {
                        continue;
                    }
                    PlayerData playerData = new PlayerData();
                    playerData.name = (string)player.Value["data"]["name"];
                    playerData.money = (double)player.Value["data"]["money"];
                    playerData.fbid = (string)player.Value["data"]["fbId"];
                    playerData.aid = (int)player.Value["data"]["aId"];
                    _diceController.tableSeat.SetPlayerData(int.Parse((string)player.Value["index"]), playerData);
                    Seatobjs[_diceController.tableSeat.GetScreenSeat(int.Parse((string)player.Value["index"]))].set(playerData);
                    // The local seat's money becomes UserData.Money before the player's own bets
                    // are taken off below.
                    if (int.Parse((string)player.Value["index"]) == _diceController.tableSeat.userRealSeat)
                        GameDatasManager.Get<UserData>().Money = playerData.money;
                }
            }
            if ((bool)result.Data["bet"])
            {
                // Table totals per bet id are written to each button's totalNum and redrawn.
                foreach (KeyValuePair<string, Json> keyValuePair in (Json)result.Data["bet"])
                {
                    this.BetsObj[int.Parse(keyValuePair.Key) - 1].totalNum = (double)keyValuePair.Value;
                    this.BetsObj[int.Parse(keyValuePair.Key) - 1].updateChip(false, 0.0, 0.0, false);
                }
            }
            if ((bool)result.Data["my"]["bet"])
            {
                // The player's own bets set each button's playerNum, and each amount is taken off
                // UserData.Money; NowBets is not rebuilt from them.
                foreach (KeyValuePair<string, Json> keyValuePair in (Json)result.Data["my"]["bet"])
                {
                    this.BetsObj[int.Parse(keyValuePair.Key) - 1].playerNum = (double)keyValuePair.Value;
                    this.BetsObj[int.Parse(keyValuePair.Key) - 1].updateChip(false, 0.0, 0.0, false);
                    GameDatasManager.Get<UserData>().Money = GameDatasManager.Get<UserData>().Money - this.BetsObj[int.Parse(keyValuePair.Key) - 1].playerNum;
                }
            }
        }
        else
            CSMessage.NetError(request.Method, result.Status);
        yield return 0;
    }
}
