/*
 * Runs the table screen of a baccarat-style card game. It ties server table and game events to
 * handlers, keeps a per-second betting countdown in Update, and sends the bet, rebet, cancel,
 * history and table-info requests. It also plays the dealing and payout sequence.
 * ImplementReadyShow caches effect objects, subscribes the callbacks and sends the ready request;
 * when that request succeeds it starts ResetInfo and flags a one-time entry cue. The state is
 * shared through nowState, waitSec, the controller's bet dictionaries (NowFakeBets, NowBets,
 * LastSuccessBets) and NowAllBetRecord. While the app is paused, incoming events are dropped, and
 * on resume ResetInfo rebuilds seats, chips and state from the server.
 */
using Casino;
using Casino.Card;
using Common;
using Common.Audio;
using Common.Data;
using DG.Tweening;
using Engine;
using Engine.GameDatas;
using Engine.Message;
using Engine.Resource;
using EngineU5.NetManagerV2;
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Net;
using Common.Net.Internal;
using UnityEngine;
using UnityEngine.UI;

public class Card_3011 : BaseCardGameUI
{
    /// <summary>
    /// Comes from showData[0] in ImplementReadyShow. It supplies the seat mapping, the bet
    /// dictionaries, the masks and the effect objects that almost every method here reads or
    /// changes.
    /// </summary>
    private CardController _controller;
    private BaseCardSetting _setting;

    [Header("所有下注點")]
    public CardBetPoint[] AllBetPoint;

    [Header("所有玩家")]
    public TableSeatObj[] AllTableSeat;

    [Header("下注籌碼按鈕")]
    public TableChipObj[] ChipObjs;

    public HistoryBar HistoryBar;
    public Text TotalBetText, TotalWinText;
    public GameObject WaitServerObj;
    public GameObject CanBetObj, LimitObj;
    public GameObject ShuffleObj;
    public Text TimeText;

    /// <summary>
    /// Adds up Time.deltaTime until it reaches one second, so ComputeTimeAndShow acts once per
    /// second however long each frame is.
    /// </summary>
    private float secCount;

    private GameObject ChipItemPrefab;
    [SerializeField]
    private ChipItemController chipPool;

    private GameObject BigCrownObj;
    private GameObject[] CrownObjs;

    public GameObject OperationMask;

    public ButtonEx GMButton;
    /// <summary>
    /// Seconds left in the current server phase. It is set to the server value minus 2 and lowered
    /// by one each second; when it reaches 0, the local state is forced to WaitResult.
    /// </summary>
    private int waitSec;
    /// <summary>
    /// Countdown shown on the wait-bet mask after resuming during a Result phase. ResetInfo sets it
    /// to 30 and ComputeTimeAndShow lowers it while it is at least 1.
    /// </summary>
    private int returnWaitSec;
    /// <summary>
    /// Stops the get-coins panel from being opened again on every repeated bet attempt made without
    /// enough money. OnClick_Bet and an affordable FakeChip clear it.
    /// </summary>
    [HideInInspector]
    public bool hasShowGetCoinsPanel;

    public GameObject EmojiContent;

    private SlotSymbolSource SlotBundleSource;

    /// <summary>
    /// While true, the next Update runs OnFirstIn once. TableReady sets it only after the ready
    /// request succeeds.
    /// </summary>
    private bool isFirstIn = true;

    protected override void ImplementAwake()
    {

    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        GMButton.enabled = false;

        // Cleared here so that Update does not play the entry cues before the table-ready request
        // has finished.
        isFirstIn = false;
        _controller = (CardController)showData[0];
        _setting = (BaseCardSetting)(showData[1]);

        // This effect object holds a child named "crown" used as the big crown, and its first nine
        // children are the per-seat crowns. They are indexed by screen seat, like AllTableSeat.
        _controller.GetCardEffect(CardAction._3011_Start_Draw).gameObject.SetActive(true);

        BigCrownObj = _controller.GetCardEffect(CardAction._3011_Start_Draw).Find("crown").gameObject;
        BigCrownObj.SetActive(false);

        CrownObjs = new GameObject[9];
        for (int index = 0; index < 9; index++)
        {
            CrownObjs[index] = _controller.GetCardEffect(CardAction._3011_Start_Draw).GetChild(index).gameObject;
            CrownObjs[index].SetActive(false);
        }

        // The pool is set up before any bet point flies chips. Pooled objects are parked far off
        // screen at (3000, 3000).
        chipPool.baseNum = 10;
        chipPool.maxNum = 100;
        chipPool.poolObjVector = new Vector3(3000, 3000, 0);
        chipPool.create(2);

        // Child 0 of the send-card effect is the dealing machine animator. Children 1 to 6 become
        // SendCardAniObj[0..5], which are played in the same slot order Hit uses for drawCard.
        DrawCardAni = ShowUpObjContent.ExAddChild(_controller.GetCardEffect(CardAction._3011_SendCard).GetChild(0).gameObject).GetComponent<Animator>();
        for (int index = 0; index < 6; index++)
        {
            SendCardAniObj[index] = ShowUpObjContent.ExAddChild(_controller.GetCardEffect(CardAction._3011_SendCard).GetChild(index + 1).gameObject);
            SendCardAniObj[index].SetActive(false);
        }
        FlipCardAniObj = ShowUpObjContent.ExAddChild(_controller.GetCardEffect(CardAction._3011_FlipCard).GetChild(0).gameObject);
        FlipCardAniObj.SetActive(false);

        // Card images are fetched by position. Hit uses a card value minus 1 as the index, so
        // values 1 to 53 map to these 53 children.
        for (int index = 0; index < 53; index++)
            pokerObjs[index] = _controller.GetCardEffect(CardAction._3011_CardSetting).GetChild(index).gameObject;

        HistoryBar.beadRoadForm.Initialize();
        HistoryBar.ResetData();

        SetNum();

        // Each callback added here has a matching RemoveCallback in ImplementHide and
        // AutoLeaveRoom. A handler added in one list and missing from the others would stay
        // subscribed after the screen closes.
        SlotData.TableEvent.AddCallback(UpdateTableType.TableKick, AutoLeaveRoom);
        SlotData.TableEvent.AddCallback(UpdateTableType.TableInByAry, OtherPlayerEnterRoom);
        SlotData.TableEvent.AddCallback(UpdateTableType.TableOut, OtherPlayerLeaveRoom);
        SlotData.BaccaratEvent.AddCallback(UpdateBaccaratType.BaccaratMoneyChange, OtherPlayerChangeMoney);
        SlotData.BaccaratEvent.AddCallback(UpdateBaccaratType.BaccaratState, GetState);
        SlotData.BaccaratEvent.AddCallback(UpdateBaccaratType.BaccaratInit, InitGame);
        SlotData.BaccaratEvent.AddCallback(UpdateBaccaratType.BaccaratOtherChip, OtherPlayerChip);
        SlotData.BaccaratEvent.AddCallback(UpdateBaccaratType.BaccaratOtherCancel, OtherPlayerCancelChip);
        SlotData.BaccaratEvent.AddCallback(UpdateBaccaratType.BaccaratResult, ShowResult);

        // Loads the emoji prefab under EmojiContent and gives it the controller's seat mapping, so
        // emojis can be placed per seat.
        EmojiContent.ExAddChild(Resources.Load<GameObject>(EmojiController.PrefabPath));
        EmojiContent.GetComponentInChildren<EmojiController>().TableSeat = _controller.TableSeat;
        EmojiContent.GetComponentInChildren<EmojiController>().SetPos(new Vector2(-218, 171), new Vector2(0, 0));

        // Moves the waiting message out of WaitServerObj into the controller's wait-bet mask, so
        // the same text shows on that mask.
        GameObject WaitServerMessage = WaitServerObj.transform.GetChild(1).GetChild(0).gameObject;
        _controller.SlotWaitBetMask.transform.GetChild(1).GetChild(0).gameObject.ExAddChild(WaitServerMessage);
        // The close button inside the info panel is found by child index and wired to
        // OnClick_CloseInfo.
        _controller.SlotInfoContent.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(OnClick_CloseInfo);

        // Showing waits until the ready request finishes. ResetInfo itself is started separately
        // by TableReady and is not awaited here.
        yield return CoroutineV2.Single(TableReady()).Start(this);
    }

    protected override IEnumerator ImplementShow()
    {
        // Starts fetching the history in the background, so showing is not held up by the request.
        GetRecord();

        yield return null;
    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        // Stops every coroutine owned by this component, including any Hit, FakeChip or ResetInfo
        // still running. It is wrapped in a serial action that has no owner.
        CoroutineV2.Serial(new IEnumerator[]
        {
            CoroutineV2.Action(new Action(() => { CoroutineV2.StopCoroutinesBy(this, true); }), 0.0f)
        }).Start(null);

        // Removes the same callbacks that ImplementReadyShow added, so no event reaches this
        // hidden screen.
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableKick, AutoLeaveRoom);
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableInByAry, OtherPlayerEnterRoom);
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableOut, OtherPlayerLeaveRoom);
        SlotData.BaccaratEvent.RemoveCallback(UpdateBaccaratType.BaccaratMoneyChange, OtherPlayerChangeMoney);
        SlotData.BaccaratEvent.RemoveCallback(UpdateBaccaratType.BaccaratState, GetState);
        SlotData.BaccaratEvent.RemoveCallback(UpdateBaccaratType.BaccaratInit, InitGame);
        SlotData.BaccaratEvent.RemoveCallback(UpdateBaccaratType.BaccaratOtherChip, OtherPlayerChip);
        SlotData.BaccaratEvent.RemoveCallback(UpdateBaccaratType.BaccaratOtherCancel, OtherPlayerCancelChip);
        SlotData.BaccaratEvent.RemoveCallback(UpdateBaccaratType.BaccaratResult, ShowResult);

        yield break;
    }

    private void SetNum()
    {
        // Clears all nine seat displays and labels the five chip buttons with prices 1 to 5 from
        // the common data.
        for (int index = 0; index < 9; index++)
            AllTableSeat[index].reset();

        for (int index1 = 0; index1 < 5; index1++)
            ChipObjs[index1].setValue((float)CardController.CommonData.GetPrice(index1 + 1));

        TotalBetText.text = "$0";
        TotalWinText.text = "$0";
        TimeText.text = string.Empty;

        // The local user always sits on screen seat 8. FakeChip and ReChip fly chips from that
        // seat's position.
        PlayerData playerdata = new PlayerData();

        playerdata.name = GameDatasManager.Get<UserData>().NickName;
        playerdata.money = (ulong)GameDatasManager.Get<UserData>().Money;
        playerdata.aid = GameDatasManager.Get<UserData>().Aid;
        playerdata.fbid = GameDatasManager.Get<LoginData>().FBID;
        AllTableSeat[8].set(playerdata);

        // Resets both the running total and the last successful total, so a rebet right after
        // entering repeats nothing.
        _controller.LastSuccessTotalBet = _controller.NowTotalBet = 0;

        ChipItemPrefab = _controller.ChipItemPrefab;
    }

    public IEnumerator TableReady()
    {
        var request = new Table_ReadyRequest();
        // Waits for the server to accept the table-ready request. On failure nothing more happens,
        // so neither the first-entry cue nor ResetInfo runs.
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var result = request.Result;
        if (result.IsValid)
        {
            // The next Update plays the first-entry cue for whatever nowState holds at that
            // moment, while ResetInfo syncs the table in parallel.
            isFirstIn = true;
            CoroutineV2.Single(ResetInfo()).Start(this);
        }
    }

    public IEnumerator SetCanBet()
    {
        // Shows the can-bet banner for one second and then hides it.
        CanBetObj.SetActive(true);
        yield return new WaitForSeconds(1f);
        CanBetObj.SetActive(false);
    }

    private void Update()
    {
        // Runs the countdown every frame, then the one-shot entry cue if TableReady has armed it.
        ComputeTimeAndShow();

        if (isFirstIn)
            OnFirstIn();
    }

    private void ComputeTimeAndShow()
    {
        // On the frame where a full second has built up, that frame's deltaTime is dropped when
        // the counter resets. The countdown therefore runs slightly slower than real time.
        if (secCount >= 1.0f)
        {
            if (returnWaitSec >= 1)
            {
                // Counts the resume wait down and rewrites the mask text each second, for example
                // 30, 29, 28.
                returnWaitSec--;

                _controller.SlotWaitBetText.text = string.Format(StringBaccarat.Get(10), returnWaitSec);
            }

            waitSec--;

            // During Bet, the remaining seconds are shown. From 6 upward the first color is used;
            // at 5 or fewer the second color is used and a tick sound plays each second.
            if (nowState == BaccaratState.Bet && waitSec > 0)
            {
                TimeText.text = waitSec.ToString();

                if (waitSec > 5)
                    TimeText.color = new Color(1f, 0.84375f, 0.00390625f, 1f);
                else
                {
                    CSAudio.Play(3011023);
                    TimeText.color = new Color(1f, 0.1171875f, 0.09765625f, 1f);
                }
            }
            else if (waitSec <= 0)
            {
                // When the countdown runs out, the state is switched locally to WaitResult without
                // waiting for the server state event.
                nowState = BaccaratState.WaitResult;
                TimeText.text = string.Empty;
            }
            else
                TimeText.text = string.Empty;

            // Resets the counter so the next second starts building from zero.
            secCount = 0f;
        }
        else
            secCount += Time.deltaTime;
    }

    private void OnFirstIn()
    {
        // In Bet or Default the can-bet banner and its sounds play. In Result or WaitResult the
        // waiting panel is shown instead.
        if (nowState == BaccaratState.Bet || nowState == BaccaratState.Default)
        {
            CoroutineV2.Single(SetCanBet()).Start(this);
            CSAudio.Play(3011017);
            CSAudio.Play(3011018);
        }

        if (nowState == BaccaratState.Result || nowState == BaccaratState.WaitResult)
        {
            WaitServerObj.SetActive(true);
            CardController.SlotSoundPool.Play(3011019);
            CardController.SlotSoundPool.Play(3011020);
        }

        // Cleared so the cue plays only once for each successful ready request.
        isFirstIn = false;
    }

    private void AutoLeaveRoom(object[] param = null)
    {
        // Unsubscribes first, so no table or game event reaches this screen during the scene
        // change.
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableKick, AutoLeaveRoom);
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableInByAry, OtherPlayerEnterRoom);
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableOut, OtherPlayerLeaveRoom);
        SlotData.BaccaratEvent.RemoveCallback(UpdateBaccaratType.BaccaratMoneyChange, OtherPlayerChangeMoney);
        SlotData.BaccaratEvent.RemoveCallback(UpdateBaccaratType.BaccaratState, GetState);
        SlotData.BaccaratEvent.RemoveCallback(UpdateBaccaratType.BaccaratInit, InitGame);
        SlotData.BaccaratEvent.RemoveCallback(UpdateBaccaratType.BaccaratOtherChip, OtherPlayerChip);
        SlotData.BaccaratEvent.RemoveCallback(UpdateBaccaratType.BaccaratOtherCancel, OtherPlayerCancelChip);
        SlotData.BaccaratEvent.RemoveCallback(UpdateBaccaratType.BaccaratResult, ShowResult);

        // The steps run one after another: show the load mask at full progress, change scene, hide
        // the mask, then queue a message built from StringBaccarat entries 402 and 401.
        List<IEnumerator> list = new List<IEnumerator>();

        list.Add(CoroutineV2.Action(new Action(() => { MainControl.Instance.ShowInGameLoadMask(_setting); }), 0.0f));
        list.Add(CoroutineV2.Action(new Action(() => { MainControl.Instance.SetInGameLoadMaskProgress(100); }), 0.0f));

        list.Add(LobbyController.ChangeScene(false));

        list.Add(CoroutineV2.Action(new Action(() => { MainControl.Instance.HideInGameLoadMask(null); }), 0.0f));
        list.Add(CoroutineV2.Action(new Action(() =>
        {
            MessageManager.AddMessage(
                MessageNormalData.CreateYes(
                    StringBaccarat.Get(402),
                    null,
                    StringBaccarat.Get(401),
                    null,
                    null)
                );
        }), 0.0f));

        // Started with a null owner, unlike most coroutines here, which are started with this
        // component.
        CoroutineV2.Serial(list).Start(null);
    }

    #region Card set

    /// <summary>
    /// One send-card animation per dealt slot. Slots 0, 2 and 4 are the player's cards and 1, 3 and
    /// 5 the banker's, matching drawCard in Hit.
    /// </summary>
    private GameObject[] SendCardAniObj = new GameObject[6];
    /// <summary>
    /// Card image source indexed by card value minus 1.
    /// </summary>
    private GameObject[] pokerObjs = new GameObject[53];
    public GameObject[] Cards;
    private Animator DrawCardAni;
    private GameObject FlipCardAniObj;
    public GameObject ShowUpObjContent, ShowResultUI;
    public GameObject[] winners;
    public GameObject superSixObj;
    public Text PlayerPoint, BankerPoint;

    #endregion

    /// <summary>
    /// Set when the app goes to background. While set, the event handlers return at once and drop
    /// their events.
    /// </summary>
    private bool bAppPause;
    /// <summary>
    /// Set when the app comes back from a pause. It stays set until a GetState call with a
    /// three-element array, which ResetInfo makes, clears both flags.
    /// </summary>
    private bool bAppReturn;
    /// <summary>
    /// Local copy of the game phase. Handlers and the click methods check it, for example bets are
    /// only placed in Bet.
    /// </summary>
    private BaccaratState nowState;

    /// <summary>
    /// Handles a state event: param[0] is the new BaccaratState and param[1] the seconds left, or
    /// null to keep the current countdown. Each state then sets up its own set of masks, panels and
    /// sounds.
    /// </summary>
    private void GetState(object[] param = null)
    {
        // After a pause but before the app has returned, server state events are ignored, because
        // ResetInfo will resync everything.
        if (bAppPause && !bAppReturn)
            return;

        // Only the three-element array passed by ResetInfo leaves pause mode. After that, the
        // other handlers accept events again.
        if (bAppReturn && param.Length == 3)
        {
            bAppPause = false;
            bAppReturn = false;

            _controller.SlotWaitBetMask.SetActive(false);
        }

        nowState = (BaccaratState)param[0];

        // Two seconds are taken off the server value. For example, 15 becomes a countdown of 13.
        // ResetInfo also passes its raw seconds through here, so they are shortened the same way.
        if (param[1] != null)
            waitSec = (int)param[1] - 2;

        // Default starts a new round. It clears the bet totals, all three bet records and the
        // chips on every bet point, then shows the can-bet banner.
        if (nowState == BaccaratState.Default)
        {
            _controller.SlotWaitBetMask.SetActive(false);

            _controller.TopBarMask.SetActive(false);
            TotalBetText.text = "$0";
            TotalWinText.text = "$0";

            _controller.NowFakeBets.Clear();
            _controller.NowBets.Clear();
            _controller.NowAllBetRecord.ClearAll();

            WaitServerObj.SetActive(false);
            ShuffleObj.SetActive(false);
            CoroutineV2.Single(SetCanBet()).Start(this);
            CSAudio.Play(3011017);
            CSAudio.Play(3011018);

            //reset bet Point
            foreach (CardBetPoint cardBetPoint in AllBetPoint)
                cardBetPoint.ClearAll();
        }
        else if (nowState == BaccaratState.WaitResult)
        {
            // Betting is blocked by the operation mask, and the waiting panel is shown until the
            // result arrives.
            OperationMask.SetActive(true);
            CanBetObj.SetActive(false);
            ShuffleObj.SetActive(false);
            WaitServerObj.SetActive(true);
            CSAudio.Play(3011019);
            CSAudio.Play(3011020);
        }
        else if (nowState == BaccaratState.Bet)
        {
            // Removes every mask so the user can bet again.
            _controller.SlotWaitBetMask.SetActive(false);
            OperationMask.SetActive(false);
            _controller.TopBarMask.SetActive(false);
            WaitServerObj.SetActive(false);
            ShuffleObj.SetActive(false);
        }
        else if (nowState == BaccaratState.Result)
        {
            WaitServerObj.SetActive(false);

            ShuffleObj.SetActive(false);
            // When this round had bets, they are copied as the rebet template. When it had none,
            // the previous template is kept, so rebet still repeats the last round that had bets.
            if (_controller.NowBets.Count != 0)
            {
                _controller.LastSuccessBets = new Dictionary<CardBet, double>(_controller.NowBets);
                _controller.LastSuccessTotalBet = _controller.NowTotalBet;
            }
            _controller.NowTotalBet = 0;
        }
        else if (nowState == BaccaratState.Shuffle)
        {
            // Shows the shuffle panel and empties the history road, because a shuffle starts a new
            // record.
            ShuffleObj.SetActive(true);
            HistoryBar.ResetData();
        }
    }

    #region player event

    /// <summary>
    /// param carries the real seat index, name, money, fbid and aid in that order. The data is
    /// stored by real seat and drawn at the matching screen seat.
    /// </summary>
    private void OtherPlayerEnterRoom(object[] param = null)
    {
        if (bAppPause)
            return;

        int aIndex = (int)param[0];

        PlayerData playerdata1 = new PlayerData();

        playerdata1.name = (string)param[1];
        playerdata1.money = (ulong)param[2];
        playerdata1.fbid = (string)param[3];
        playerdata1.aid = (int)param[4];

        _controller.TableSeat.SetPlayerData(aIndex, playerdata1);
        AllTableSeat[_controller.TableSeat.GetScreenSeat(aIndex)].set(playerdata1);
    }

    /// <summary>
    /// An empty PlayerData is stored for the real seat that was left, and that screen seat is
    /// reset.
    /// </summary>
    private void OtherPlayerLeaveRoom(object[] param = null)
    {
        if (bAppPause)
            return;

        int aIndex = (int)param[0];

        PlayerData playerdata = new PlayerData();

        _controller.TableSeat.SetPlayerData(aIndex, playerdata);
        AllTableSeat[_controller.TableSeat.GetScreenSeat(aIndex)].reset();
    }

    /// <summary>
    /// param[0] is a real seat index and param[1] a money change that is added to the stored
    /// amount. The seat display is then refreshed with the new total.
    /// </summary>
    public void OtherPlayerChangeMoney(object[] param = null)
    {
        if (bAppPause)
            return;

        int index = (int)param[0];
        PlayerData playerData = _controller.TableSeat.GetPlayerData(_controller.TableSeat.GetScreenSeat(index));
        playerData.money += (double)param[1];
        _controller.TableSeat.SetPlayerData(index, playerData);
        AllTableSeat[_controller.TableSeat.GetScreenSeat(index)].set(playerData);
    }

    private void InitGame(object[] param = null)
    {
        
    }

    /// <summary>
    /// The payload is a Json array: real seat, 1-based bet type and amount. The amount is added to
    /// the shared bet record, taken from the seat's shown money, and flown as chips.
    /// </summary>
    private void OtherPlayerChip(object[] param = null)
    {
        if (bAppPause)
            return;

        Json json = (Json)param;
        int aIndex = (int)json[0];
        // Bet types arrive 1-based, so subtracting 1 gives the CardBet value. For example, 1
        // becomes value 0.
        CardBet aType = (CardBet)((int)json[1] - 1);

        _controller.NowAllBetRecord.AddOtherBetDatas(aType, (double)json[2]);
        AllTableSeat[_controller.TableSeat.GetScreenSeat(aIndex)].addMoney(-(int)json[2]);

        // Chips start 50 units below the bettor's seat position.
        Vector3 TableSeatPos = (Vector3)_controller.TableSeat.GetSeatPosByRealSeat(aIndex);
        TableSeatPos.y = TableSeatPos.y - 50f;

        CoroutineV2.Single(AllBetPoint[(int)aType].FlyBetChip(TableSeatPos, (double)json[2])).Start(this);
    }

    /// <summary>
    /// json[1] lists the bets this seat cancelled. Each entry has a 1-based "type" string and a
    /// "num" amount; for each one the record is reduced, the seat is refunded and that bet point's
    /// chips are redrawn from the new totals.
    /// </summary>
    private void OtherPlayerCancelChip(object[] param = null)
    {
        if (bAppPause)
            return;

        Json json = (Json)param;

        int aIndex = (int)json[0];
        Json aCancelJson = json[1];
        foreach (var item in aCancelJson)
        {
            CardBet cardBetType = (CardBet)(int.Parse((string)item.Value["type"]) - 1);

            _controller.NowAllBetRecord.ReduceOtherBetDatas(cardBetType, (double)item.Value["num"]);

            AllTableSeat[_controller.TableSeat.GetScreenSeat(aIndex)].addMoney((double)item.Value["num"]);
            BetData nBetData = _controller.NowAllBetRecord.GetBetDatas(cardBetType);

            DebugEx.Log($"type : {cardBetType}" + $"new total num is : {nBetData.totalNum}");
            DebugEx.Log($"type : {cardBetType}" + $"new player num is : {nBetData.playerNum}");

            AllBetPoint[(int)cardBetType].UpdateChips(true, nBetData.totalNum, nBetData.playerNum);
        }
    }

    #endregion

    /// <summary>
    /// Re-enables rebet for the next round and hands the result payload to the Hit sequence.
    /// </summary>
    private void ShowResult(object[] param = null)
    {
        if (bAppPause) return;

        _controller.IsCanReBet = true;
        CoroutineV2.Single(Hit(param)).Start(this);
    }

    #region Record

    private void GetRecord()
    {
        CoroutineV2.Single(GetRecordCoroutine()).Start(this);
    }

    #endregion

    #region betfunction

    /// <summary>
    /// Places one chip bet. It checks the balance and the table limit, shows the chip flying and
    /// debits the seat at once, then confirms with the server. On success the bet records are
    /// updated; on failure the seat display is restored.
    /// </summary>
    public IEnumerator FakeChip(CardBetPoint bet,double num)
    {

        // When the balance is too low, the get-coins panel opens, but only once until
        // hasShowGetCoinsPanel is cleared again. Long-press repeats do not clear it, so they do
        // not reopen the panel.
        if (num <= GameDatasManager.Get<UserData>().Money)
        {
            hasShowGetCoinsPanel = false;

            // A passing CheckChipLimit has already added num to NowFakeBets before the server
            // answers.
            if (CheckChipLimit(bet.BetType, num))
            {
                // The animation and the seat debit only happen in Bet. The request below is sent
                // either way.
                if (nowState == BaccaratState.Bet)
                {
                    CSAudio.Play(3011021);
                    CSAudio.Play(3011022);

                    Vector3 TableSeatPos = (Vector3)_controller.TableSeat.GetSeatPosByScreenSeat(8);
                    TableSeatPos.y = TableSeatPos.y - 50f;

                    CoroutineV2.Single(bet.FlyBetChip(TableSeatPos, num, num)).Start(this);

                    AllTableSeat[_controller.TableSeat.GetScreenSeat(_controller.TableSeat.userRealSeat)].addMoney(-num);
                }
                var request = new Baccarat_BetRequest(bet.BetType, (float)num);
                yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
                var result = request.Result;

                if (result.IsValid)
                {
                    // Adds to an existing entry instead of replacing it. For example, 100 already
                    // on Banker plus a 50 chip stores 150.
                    if (_controller.NowBets.ContainsKey(bet.BetType))
                    {
                        double tempTotal = num + _controller.NowBets[bet.BetType];
                        _controller.NowBets.Remove(bet.BetType);
                        _controller.NowBets.Add(bet.BetType, tempTotal);
                    }
                    else
                    {
                        _controller.NowBets.Add(bet.BetType, num);
                    }

                    _controller.NowAllBetRecord.AddPlayerBetDatas(bet.BetType, num);
                    _controller.NowTotalBet += (num);
                    _controller.TopBarMask.SetActive(true);

                    // The user balance is lowered only after the server confirms. The seat display
                    // was already lowered before the request.
                    GameDatasManager.Get<UserData>().Money -= num;
                    TotalBetText.text = "$" + _controller.NowTotalBet.ExFormatNumberWithComma();
                }
                else
                {
                    // On failure the seat money is given back and the chips are redrawn from
                    // NowAllBetRecord, which this bet did not change.
                    CSMessage.NetError(request.Method, result.Status);
                    AllTableSeat[_controller.TableSeat.GetScreenSeat(_controller.TableSeat.userRealSeat)].addMoney(num);
                    bet.UpdateChips(true, _controller.NowAllBetRecord.GetBetDatas(bet.BetType).totalNum, _controller.NowAllBetRecord.GetBetDatas(bet.BetType).playerNum);
                }
            }
            else
            {
                // Over the limit: a warning sound plays and the limit badge shows at the bet point
                // for one second.
                CSAudio.Play(3011030);

                LimitObj.transform.position = bet.gameObject.transform.localPosition;
                LimitObj.SetActive(true);
                yield return new WaitForSeconds(1f);
                LimitObj.SetActive(false);
            }
        }
        else
        {
            if (!hasShowGetCoinsPanel)
            {
                GetCoinsPanel.ShowUI(MainControl.NowCanvas, (int)num);
                hasShowGetCoinsPanel = true;
            }
        }
    }

    /// <summary>
    /// Returns whether num can be added to one bet type without going over that type's limit. On
    /// success it also adds num to NowFakeBets, so calling it is not free of side effects.
    /// </summary>
    public bool CheckChipLimit(CardBet bet, double num)
    {
        short iVipLevel = (short)GameDatasManager.Get<UserData>().VipLevel;
        double tBValue;
        // Banker and PlayerWin read their limit from Fixed[11 + VIP level], and every other type
        // from Fixed[18 + VIP level]. For example, with a limit of 1000 and 800 already pending, a
        // 300 chip gives 1100 and is refused.
        if (bet == CardBet.Banker || bet == CardBet.PlayerWin)
        {
            tBValue = Fixed[11 + iVipLevel].BValue;
            double tBetNum = 0;
            if (_controller.NowFakeBets.ContainsKey(bet))
                tBetNum = _controller.NowFakeBets[bet];

            if (tBValue < num + tBetNum)
                return false;
        }
        else
        {
            tBValue = Fixed[18 + iVipLevel].BValue;
            double tBetNum = 0;
            if (_controller.NowFakeBets.ContainsKey(bet))
                tBetNum = _controller.NowFakeBets[bet];

            if (tBValue < num + tBetNum)
                return false;
        }

        // Adds the accepted amount to the pending total, for example 800 + 100 stores 900.
        if (_controller.NowFakeBets.ContainsKey(bet))
        {
            double tAllNumber = num + _controller.NowFakeBets[bet];
            _controller.NowFakeBets.Remove(bet);
            _controller.NowFakeBets.Add(bet, tAllNumber);
        }
        else
            _controller.NowFakeBets.Add(bet, num);

        return true;
    }

    /// <summary>
    /// Repeats last round's successful bets once. It needs a balance of at least
    /// LastSuccessTotalBet, every type within its limit, and IsCanReBet set. On success each stored
    /// bet is added to the current records and flown from the user's seat.
    /// </summary>
    public IEnumerator ReChip(GameObject obj)
    {
        double temp = 0;
        if (GameDatasManager.Get<UserData>().Money >= _controller.LastSuccessTotalBet)
        {
            if (CheckReChipLimit())
            {
                // When rebet is already used this round, nothing happens and no message is shown.
                if (_controller.IsCanReBet)
                {
                    var _request = new Baccarat_ReBetRequest();
                    yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(_request);
                    var _result = _request.Result;

                    if (_result.IsValid)
                    {
                        // Blocks a second rebet until ShowResult or CancelAllChip sets the flag
                        // again.
                        _controller.IsCanReBet = false;

                        CSAudio.Play(3011021);
                        CSAudio.Play(3011022);

                        // temp adds up the amounts actually replayed. It is charged to the balance
                        // and to the seat display after the loop.
                        foreach (CardBet cardBetType in _controller.LastSuccessBets.Keys)
                        {
                            temp += _controller.LastSuccessBets[cardBetType];

                            if (_controller.NowBets.ContainsKey(cardBetType))
                            {
                                // NowFakeBets is set to the combined amount, so later
                                // CheckChipLimit calls include the rebet amounts.
                                _controller.NowFakeBets[cardBetType] = _controller.NowBets[cardBetType] + _controller.LastSuccessBets[cardBetType];
                                _controller.NowBets[cardBetType] = _controller.NowBets[cardBetType] + _controller.LastSuccessBets[cardBetType];
                            }
                            else
                            {
                                _controller.NowFakeBets[cardBetType] = _controller.LastSuccessBets[cardBetType];
                                _controller.NowBets.Add(cardBetType, _controller.LastSuccessBets[cardBetType]);
                            }

                            _controller.NowAllBetRecord.AddPlayerBetDatas(cardBetType, _controller.LastSuccessBets[cardBetType]);

                            Vector3 TableSeatPos = (Vector3)_controller.TableSeat.GetSeatPosByScreenSeat(8);
                            TableSeatPos.y = TableSeatPos.y - 50f;

                            CoroutineV2.Single(AllBetPoint[(int)cardBetType].FlyBetChip(TableSeatPos, _controller.LastSuccessBets[cardBetType], _controller.LastSuccessBets[cardBetType])).Start(this);
                        }

                        // The total grows by the stored last total, which GetState set from the
                        // same round's NowTotalBet.
                        _controller.NowTotalBet += _controller.LastSuccessTotalBet;
                        GameDatasManager.Get<UserData>().Money -= temp;
                        TotalBetText.text = "$" + _controller.NowTotalBet.ExFormatNumberWithComma();
                        AllTableSeat[_controller.TableSeat.GetScreenSeat(_controller.TableSeat.userRealSeat)].addMoney(-temp);
                        _controller.TopBarMask.SetActive(true);
                    }
                    else
                        CSMessage.NetError(_request.Method, _result.Status);
                }
            }
            else
            {
                CSAudio.Play(3011030);

                LimitObj.transform.position = obj.transform.localPosition;
                LimitObj.SetActive(true);
                yield return new WaitForSeconds(1f);
                LimitObj.SetActive(false);
            }
        }
        else
        {
            GetCoinsPanel.ShowUI(MainControl.NowCanvas, (long)temp);
        }
    }

    /// <summary>
    /// Checks every CardBet value: the current bet plus last round's bet must stay within that
    /// type's limit. The limits come from the same two Fixed rows as CheckChipLimit, and any single
    /// breach fails the whole rebet.
    /// </summary>
    public bool CheckReChipLimit()
    {
        short iVipLevel = (short)GameDatasManager.Get<UserData>().VipLevel;
        double tBankerBValue = Fixed[11 + iVipLevel].BValue;
        double tAnotherBValue = Fixed[18 + iVipLevel].BValue;
        foreach (int iBetType in Enum.GetValues(typeof(CardBet)))
        {
            double lastTemp = 0;
            double nowTemp = 0;
            if (iBetType == (int)CardBet.Banker || iBetType == (int)CardBet.PlayerWin)
            {
                if (_controller.LastSuccessBets.ContainsKey((CardBet)iBetType))
                    lastTemp = _controller.LastSuccessBets[(CardBet)iBetType];
                if (_controller.NowBets.ContainsKey((CardBet)iBetType))
                    nowTemp = _controller.NowBets[(CardBet)iBetType];

                if (tBankerBValue < (nowTemp + lastTemp))
                    return false;
            }
            else
            {
                if (_controller.LastSuccessBets.ContainsKey((CardBet)iBetType))
                    lastTemp = _controller.LastSuccessBets[(CardBet)iBetType];
                if (_controller.NowBets.ContainsKey((CardBet)iBetType))
                    nowTemp = _controller.NowBets[(CardBet)iBetType];

                if (tAnotherBValue < (nowTemp + lastTemp))
                    return false;
            }
        }
        return true;
    }

    #endregion

    public IEnumerator Hit(object[] param = null)
    {
        // Payload layout: data[0] is the banker cards, data[1] the player cards, data[2] the
        // winning bets keyed by 1-based type with per-seat payouts, data[4] reward items, data[5]
        // level-up data and data[6] further payout entries.
        Json data = (Json)param;

        int bCardCount = data[0].Count;
        int pCardCount = data[1].Count;
        int playerPoint = 0;
        int bankerPoint = 0;
        int[] drawCard = new int[6];

        //計算玩家得分
        foreach (var item in data[1])
        {
            // A value mod 13 below 10 counts at face, and everything else counts 0. The sum is
            // taken mod 10. For example, values 7 and 21 give 7 + 8 = 15, which is 5 points.
            int point = item.Value.IntValue % 13;
            playerPoint += point < 10 ? point : 0;
        }
        playerPoint %= 10;

        //計算莊家得分
        foreach (var item in data[0])
        {
            int point = item.Value.IntValue % 13;
            bankerPoint += point < 10 ? point : 0;
        }
        bankerPoint %= 10;

        DebugEx.Log("Player Point is " + playerPoint);
        DebugEx.Log("Banker Point is " + bankerPoint);

        //要抽的牌有幾張
        drawCard[0] = data[1][0].IntValue - 1;
        // Slots alternate player, banker, player, banker, then the third player card and the third
        // banker card. Values are lowered by 1 to index pokerObjs, and a missing third card is
        // marked -1 so its slot is skipped.
        drawCard[1] = data[0][0].IntValue - 1;
        drawCard[2] = data[1][1].IntValue - 1;
        drawCard[3] = data[0][1].IntValue - 1;
        drawCard[4] = pCardCount == 3 ? data[1][2].IntValue - 1 : -1;   //如果只有兩張牌就寫-1
        drawCard[5] = bCardCount == 3 ? data[0][2].IntValue - 1 : -1;   //如果只有兩張牌就寫-1


        for (int index = 0; index < 6; index++)
            DebugEx.Log(drawCard[index]);

        // For each dealt slot: play the dealing machine, show the send animation, move the flip
        // animation onto the card with its face image, then reveal the card itself.
        for (int index = 0; index < 6; index++)
        {
            if (drawCard[index] != -1)
            {
                DrawCardAni.Play("Slot3011_SendMachine");
                CardController.SlotSoundPool.Play(3011032);

                yield return CoroutineV2.WaitTime(0.3f).Start(null);

                SendCardAniObj[index].SetActive(true);

                // The first four cards wait 0.2664 s for the send animation, and the third cards
                // wait 0.333 s.
                if (index <= 3)
                    yield return CoroutineV2.WaitTime(0.2664f).Start(null);
                else
                    yield return CoroutineV2.WaitTime(0.333f).Start(null);

                // The flip effect takes the target card's position and rotation, so it plays in
                // place.
                FlipCardAniObj.transform.position = Cards[index].transform.position;
                FlipCardAniObj.transform.rotation = Cards[index].transform.rotation;
                FlipCardAniObj.transform.Find("Num").GetComponent<Image>().sprite = pokerObjs[drawCard[index]].GetComponent<Image>().sprite;

                SendCardAniObj[index].SetActive(false);
                FlipCardAniObj.SetActive(true);
                CardController.SlotSoundPool.Play(3011033);

                yield return CoroutineV2.WaitTime(0.4f).Start(null);

                Cards[index].GetComponent<Image>().sprite = pokerObjs[drawCard[index]].GetComponent<Image>().sprite;
                Cards[index].SetActive(true);

                FlipCardAniObj.SetActive(false);

                // After the fourth card and each third card there is a one-second pause, and after
                // earlier cards 0.3 s.
                if (index >= 3)
                    yield return CoroutineV2.WaitTime(1f).Start(null);
                else
                    yield return CoroutineV2.WaitTime(0.3f).Start(null);
            }
        }

        //抽牌演出時間
        yield return CoroutineV2.WaitTime(1f);

        // Winning bet types are collected from data[2] keys minus 1 and sorted ascending, so
        // result[0] is the lowest CardBet value. History gets this sorted list.
        List<CardBet> result = new List<CardBet>();

        foreach (var item in data[2])
            result.Add((CardBet)(int.Parse(item.Key) - 1));

        result.Sort();

        HistoryBar.AddRecord(result.ToArray());

        PlayerPoint.text = playerPoint.ToString();
        BankerPoint.text = bankerPoint.ToString();

        ShowResultUI.SetActive(true);
        yield return CoroutineV2.WaitTime(1f);

        CSAudio.Play(3011031);
        // Only the winner banner of the lowest winning type is shown. When SuperSix is among the
        // results, the super six banner replaces it.
        winners[(int)result[0]].SetActive(true);

        if (result.Contains(CardBet.SuperSix))
        {
            superSixObj.SetActive(true);
            winners[(int)result[0]].SetActive(false);
        }

        yield return CoroutineV2.WaitTime(3f);
        ShowResultUI.SetActive(false);
        winners[(int)result[0]].SetActive(false);
        superSixObj.SetActive(false);

        // Payouts are added up per real seat from data[2] and data[6]. Each entry's Value[0] is a
        // seat index as text and Value[1] an amount.
        double[] allPlayersWinNum = new double[9];
        double theBigestWinNum = 0;
        List<int> bigestWinPlayerIndex = new List<int>();
        List<int> resultBet = new List<int>();

        foreach (var item in data[2])
        {
            resultBet.Add(int.Parse(item.Key) - 1);
            AllBetPoint[int.Parse(item.Key) - 1].DoLightAlpha();

            foreach (var resultItem in item.Value)
            {
                if (resultItem.ExIsNull() == false)
                    allPlayersWinNum[int.Parse((string)resultItem.Value[0])] += (double)resultItem.Value[1];
            }
        }

        // data[6] payouts count toward seat winnings and mark their bets as not lost. They are not
        // lit and not added to history.
        if (data[6].ExIsNull() == false)
        {
            foreach (var item in data[6])
            {
                resultBet.Add(int.Parse(item.Key) - 1);

                foreach (var resultItem in item.Value)
                {
                    if (resultItem.ExIsNull() == false)
                        allPlayersWinNum[int.Parse((string)resultItem.Value[0])] += (double)resultItem.Value[1];
                }
            }
        }


        // Finds the largest payout among seats 0 to 7, keeping every seat tied at that value. For
        // example, payouts 0, 500, 500, 200 give 500 for seats 1 and 2. If all are zero, every
        // seat ties at 0, but crowns only show when the maximum is non-zero.
        for (int index = 0; index < 8; index++)
        {
            if (allPlayersWinNum[index] > theBigestWinNum)
            {
                theBigestWinNum = allPlayersWinNum[index];
                bigestWinPlayerIndex.Clear();
                bigestWinPlayerIndex.Add(index);
            }
            else if (allPlayersWinNum[index] == theBigestWinNum)
            {
                bigestWinPlayerIndex.Add(index);
            }
        }



        yield return new WaitForSeconds(1f);

        // Bet points that carry chips but are in neither payout list lose their chips. The clear
        // sound plays once if any did.
        bool bPPlayClearSound = false;
        foreach (CardBetPoint item in AllBetPoint)
            if (!resultBet.Contains((int)item.BetType) && item.totalNum != 0)
            {
                item.ClearAll(true);
                bPPlayClearSound = true;
                
            }
        if (bPPlayClearSound)
            CSAudio.Play(3011024);

        yield return new WaitForSeconds(1f);

        if (theBigestWinNum != 0)
            CSAudio.Play(3011025);

        // For each winning bet, the payout above the recorded stake flies in from 400 units above
        // the point. For example, a total payout of 300 against a 100 stake flies 200; the user's
        // share is worked out the same way.
        foreach (var item in data[2])
        {
            double resultTotal = 0;
            double resultPlayer = 0;

            foreach (var resultItem in item.Value)
            {
                if (resultItem.ExIsNull() == false)
                {
                    if (int.Parse((string)resultItem.Value[0]) == _controller.TableSeat.userRealSeat)
                        resultPlayer += (double)resultItem.Value[1];

                    resultTotal += (double)resultItem.Value[1];
                }
            }

            Vector3 flyBetFormPos = AllBetPoint[int.Parse(item.Key) - 1].transform.position;
            flyBetFormPos.y = flyBetFormPos.y + 400f;

            int BetID = int.Parse(item.Key) - 1;

            CoroutineV2.Single(AllBetPoint[BetID].FlyBetChip(flyBetFormPos, resultTotal - _controller.NowAllBetRecord.GetBetDatas((CardBet)BetID).totalNum, resultPlayer - _controller.NowAllBetRecord.GetBetDatas((CardBet)BetID).playerNum, 0.6f, false)).Start(this);
        }

        yield return new WaitForSeconds(2f);

        if (theBigestWinNum != 0)
            CSAudio.Play(3011026);

        // The winning points are then cleared, and each seat's payout flies from the point to that
        // seat.
        foreach (var item in data[2])
        {
            AllBetPoint[int.Parse(item.Key) - 1].ClearAll(false);

            foreach (var resultItem in item.Value)
            {
                if (resultItem.ExIsNull() == false)
                {
                    Vector3 TableSeatPos = (Vector3)_controller.TableSeat.GetSeatPosByRealSeat((int)resultItem.Value[0]);
                    CoroutineV2.Single(AllBetPoint[int.Parse(item.Key) - 1].FlyGetChip(TableSeatPos, (double)resultItem.Value[1])).Start(this);
                }
            }
        }

        if (data[6].ExIsNull() == false)
        {
            foreach (var item in data[6])
            {
                AllBetPoint[int.Parse(item.Key) - 1].ClearAll(false);

                foreach (var resultItem in item.Value)
                {
                    if (resultItem.ExIsNull() == false)
                    {
                        Vector3 TableSeatPos = (Vector3)_controller.TableSeat.GetSeatPosByRealSeat((int)resultItem.Value[0]);
                        CoroutineV2.Single(AllBetPoint[int.Parse(item.Key) - 1].FlyGetChip(TableSeatPos, (double)resultItem.Value[1])).Start(this);
                    }
                }
            }
        }

        // Reward items are added to the resources. The win label shows the money item's count, or
        // "$0" when no rewards came.
        if (data[4].ExIsNull() == false)
        {
            var resourceItems = ResourceManager.GetResoureItemsFromServer(data[4]);
            ResourceManager.AddResourceItems(resourceItems);

            for (int index = 0; index < resourceItems.Length; index++)
            {
                if (resourceItems[index].ResourceType == ResourceItemType.Money)
                    TotalWinText.text = "$" + ((MoneyItem)resourceItems[index]).Count.ExFormatNumberWithComma();
            }
        }
        else
        {
            TotalWinText.text = "$0";
        }



        // On level-up the user level is taken from data[5][0], experience is reset to 0, and the
        // level-up flow is started without an owner.
        if (data[5].ExIsNull() == false)
        {
            GameDatasManager.Get<UserData>().Level = (int)data[5][0];
            GameDatasManager.Get<UserData>().Exp = 0;
            GameDatasManager.Get<SlotData>().LvUpUpdate = true;

            CoroutineV2.Single(_controller.CreateLevleUp(data[5])).Start(null);
        }



        yield return new WaitForSeconds(0.6f);

        // The win tags and seat money are updated for every seat with a payout. Other seats add
        // their payout; the user's seat shows the current balance.
        if (theBigestWinNum != 0)
        {
            CSAudio.Play(3011027);

            /////設定贏家玩家金錢
            for (int index = 0; index < 8; index++)
            {
                if (allPlayersWinNum[index] != 0)
                {
                    CoroutineV2.Single(AllTableSeat[_controller.TableSeat.GetScreenSeat(index)].setWinTag(allPlayersWinNum[index])).Start(this);

                    if (index != _controller.TableSeat.userRealSeat)
                    {
                        AllTableSeat[_controller.TableSeat.GetScreenSeat(index)].addMoney(allPlayersWinNum[index]);
                    }
                    else
                    {
                        AllTableSeat[_controller.TableSeat.GetScreenSeat(index)].setMoney(GameDatasManager.Get<UserData>().Money);
                    }
                }
            }
            /////

            yield return new WaitForSeconds(0.5f);

            CardController.SlotSoundPool.Play(3011028);

            // The big crown shows for 0.8 s, then crowns appear over every tied top winner's
            // screen seat for two seconds.
            BigCrownObj.SetActive(true);

            yield return new WaitForSeconds(0.8f);

            BigCrownObj.SetActive(false);

            foreach (int item in bigestWinPlayerIndex)
            {
                DebugEx.Log(item);
                CrownObjs[_controller.TableSeat.GetScreenSeat(item)].SetActive(true);

            }

            CSAudio.Play(3011029);

            yield return new WaitForSeconds(2f);

            for (int index = 0; index < 9; index++)
            {
                CrownObjs[index].SetActive(false);
            }
        }

        // The card group slides off to x = -1200 over one second. Then the cards are hidden and
        // the group is moved back to the origin for the next deal.
        ShowUpObjContent.transform.Find("CardGroup").DOMoveX(-1200, 1.0f);
        yield return new WaitForSeconds(1f);

        foreach (GameObject item in Cards)
        {
            item.SetActive(false);
        }
        ShowUpObjContent.transform.Find("CardGroup").position = Vector3.zero;
    }

    #region Set OnClick

    /// <summary>
    /// The user's chips are removed from every bet point and the bet label is zeroed before the
    /// server answers. On success the stake is refunded, the records are reduced and rebet is
    /// allowed again.
    /// </summary>
    public IEnumerator CancelAllChip()
    {
        foreach (var item in _controller.NowBets)
            AllBetPoint[(int)item.Key].CancelPlayer();

        TotalBetText.text = "$0";
        var _request = new Baccarat_CancelRequest();
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(_request);
        var _result = _request.Result;
        if (_result.IsValid)
        {
            double tempTotal = 0;
            // Adds up every current bet to refund, for example 100 on one type plus 50 on another
            // refunds 150.
            foreach (var cardBetType in _controller.NowBets)
            {
                tempTotal += cardBetType.Value;
                _controller.NowAllBetRecord.ReducePlayerBetDatas(cardBetType.Key, cardBetType.Value);
            }
            _controller.NowTotalBet = 0;
            _controller.NowBets.Clear();
            _controller.NowFakeBets.Clear();
            _controller.IsCanReBet = true;
            GameDatasManager.Get<UserData>().Money += (tempTotal);
            AllTableSeat[_controller.TableSeat.GetScreenSeat(_controller.TableSeat.userRealSeat)].addMoney(tempTotal);

            TotalBetText.text = "$" + _controller.NowTotalBet.ExFormatNumberWithComma();
            _controller.TopBarMask.SetActive(false);
        }
        else
        {
            CSMessage.NetError(_request.Method, _result.Status);
        }

        yield return null;
    }

    /// <summary>
    /// Rebuilds the history road from the server. Each round is either a list of 1-based results or
    /// a single value; it is converted to CardBet, sorted and added as one record.
    /// </summary>
    public IEnumerator GetRecordCoroutine()
    {
        var _request = new Baccarat_ResultHistoryRequest();
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(_request);
        var _result = _request.Result;
        if (_result.IsValid)
        {
            List<CardBet> record = new List<CardBet>();
            foreach (var roundRecord in _result.Data)
            {
                DebugEx.Log(roundRecord.Value);
                // A non-empty entry is read as a list of results, and an empty one is read as a
                // single value.
                if (roundRecord.Value.Count > 0)
                {
                    DebugEx.Log("Count is : " + roundRecord.Value.Count);
                    foreach (var recordData in roundRecord.Value)
                    {
                        DebugEx.Log(recordData.Value.IntValue - 1);
                        record.Add((CardBet)(recordData.Value.IntValue - 1));
                    }
                }
                else
                {
                    record.Add((CardBet)(roundRecord.Value.IntValue - 1));
                }

                // The buffer is sorted like Hit's results and then cleared, so each round becomes
                // its own record.
                record.Sort();
                HistoryBar.AddRecord(record.ToArray());
                record.Clear();
            }
        }
        else
        {
            CSMessage.NetError(_request.Method, _result.Status);
        }

        yield break;
    }

    /// <summary>
    /// A single tap clears the coin-panel guard before betting, so a new tap can open the panel
    /// again.
    /// </summary>
    public void OnClick_Bet(CardBetPoint betPoint)
    {
        hasShowGetCoinsPanel = false;
        if (nowState == BaccaratState.Bet)
            CoroutineV2.Single(FakeChip(betPoint, CardController.CommonData.GetPrice(_controller.chipType + 1))).Start(this);
    }

    public void OnLongClick_Bet(CardBetPoint betPoint)
    {
        // A long press bets like a tap but keeps the coin-panel guard, so holding it does not
        // reopen the panel.
        if (nowState == BaccaratState.Bet)
            CoroutineV2.Single(FakeChip(betPoint, CardController.CommonData.GetPrice(_controller.chipType + 1))).Start(this);
    }

    public void OnClick_CancelAllChip()
    {
        if (nowState == BaccaratState.Bet)
        {
            CSAudio.Play(3011006);
            CoroutineV2.Single(CancelAllChip()).Start(this);
        }
    }

    public void OnClick_ReChip(GameObject obj)
    {
        if (nowState == BaccaratState.Bet)
        {
            CSAudio.Play(3011005);
            CoroutineV2.Single(ReChip(obj)).Start(this);
        }
    }

    public void OnClick_ChangeChipValue(TableChipObj tableChipObj)
    {
        CSAudio.Play(3011004);
        // The previous chip button's highlight is turned off before chipType changes, so only one
        // button stays lit.
        ChipObjs[_controller.chipType].setLightOff();
        _controller.chipType = tableChipObj.chipId;
        ChipObjs[_controller.chipType].click();
    }

    public void OnClick_GM()
    {
        // Opens the GM panel on this screen's object. The GM button is disabled in
        // ImplementReadyShow.
        GMPanel.ShowUI(this.gameObject, GMtype.slot);
    }

    public void OnClick_OpenInfo()
    {
        CSAudio.Play(3011010);
        _controller.SlotInfoContent.SetActive(true);
    }

    public void OnClick_CloseInfo()
    {
        CSAudio.Play(3011012);
        _controller.SlotInfoContent.SetActive(false);
    }

    #endregion

    #region OnApplicationPause

    void OnApplicationPause(bool pause)
    {
        // Going to background blocks handlers and covers the table with the wait mask. Returning
        // after a pause starts ResetInfo to resync.
        if (pause)
        {
            bAppPause = true;
            _controller.SlotWaitBetMask.SetActive(true);
        }
        else
        {
            if (bAppPause)
            {
                bAppReturn = true;
                CoroutineV2.Single(ResetInfo()).Start(this);
            }
        }
    }

    /// <summary>
    /// Resyncs the table from the server: state and countdown, seated players, chip totals on each
    /// bet point and the user's own bets. The user's balance is then set to their seat money minus
    /// their current bets.
    /// </summary>
    public IEnumerator ResetInfo()
    {
        // Clears the first five bet points before the server's totals are redrawn.
        for (int index = 0; index < 5; index++)
            AllBetPoint[index].ClearAll();

        double PlayerTempMoney = 0;
        var _request = new Baccarat_TableInfoRequest();
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(_request);
        var _result = _request.Result;
        if (_result.IsValid)
        {
            if ((bool)_result.Data["state"])
            {
                // Passing three values through GetState also ends the pause-return mode that
                // OnApplicationPause began.
                nowState = (BaccaratState)(int)_result.Data["state"]["state"];
                waitSec = (int)_result.Data["state"]["sec"];

                GetState(new object[] { nowState, waitSec, false });

                // The wait mask stays up only when the table is mid-result. Then a 30-second
                // countdown is shown on it.
                _controller.SlotWaitBetMask.SetActive(nowState == BaccaratState.Result);
                if (nowState == BaccaratState.Result)
                    returnWaitSec = 30;
            }

            if ((bool)_result.Data["player"])
            {
                foreach (var playerItem in _result.Data["player"])
                {
                    // Seats with no data are skipped. The others are stored by real seat and drawn
                    // at the matching screen seat.
                    if (playerItem.Value["data"].ExIsNull())
                        continue;

                    PlayerData playerData = new PlayerData();

                    playerData.name = (string)playerItem.Value["data"]["name"];
                    playerData.money = (double)playerItem.Value["data"]["money"];
                    playerData.fbid = (string)playerItem.Value["data"]["fbId"];
                    playerData.aid = (int)playerItem.Value["data"]["aId"];

                    _controller.TableSeat.SetPlayerData(int.Parse((string)playerItem.Value["index"]), playerData);
                    AllTableSeat[_controller.TableSeat.GetScreenSeat(int.Parse((string)playerItem.Value["index"]))].set(playerData);

                    // The user's seat money is the starting balance, and the user's bets are taken
                    // from it below. For example, 1000 with 200 bet gives 800.
                    if (int.Parse((string)playerItem.Value["index"]) == _controller.TableSeat.userRealSeat)
                        PlayerTempMoney = playerData.money;
                }
            }

            if ((bool)_result.Data["bet"])
            {
                foreach (var item in _result.Data["bet"])
                {
                    // Server bet keys are 1-based. Each point's total is set and its chips are
                    // redrawn without animation.
                    AllBetPoint[int.Parse(item.Key) - 1].totalNum = (double)item.Value;
                    AllBetPoint[int.Parse(item.Key) - 1].UpdateChips(false, 0, 0);
                }
            }

            if ((bool)_result.Data["my"]["bet"])
            {
                foreach (var item in _result.Data["my"]["bet"])
                {
                    PlayerTempMoney -= (double)item.Value;
                    // Sets the user's own amount on each bet point and lowers the balance by it.
                    AllBetPoint[int.Parse(item.Key) - 1].playerNum = (double)item.Value;
                    AllBetPoint[int.Parse(item.Key) - 1].UpdateChips(false, 0, 0);
                }
            }

            // The stored user balance is replaced even when no seat entry matched the user, in
            // which case it becomes 0 minus any bets.
            GameDatasManager.Get<UserData>().Money = PlayerTempMoney;
        }
        else
            CSMessage.NetError(_request.Method, _result.Status);

        yield return 0;
    }
    #endregion
}
