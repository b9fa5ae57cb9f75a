/*
 * Runs one multiplayer roulette table screen in Unity: it builds the 3D wheel, ball and crown
 * effects, keeps the seat and bet-point views in step with server table events, and sends the
 * local player's bets to the casino server. ImplementReadyShow clones the scene objects and
 * registers eight SlotData callbacks. ImplementShow fills the bet-point dictionary and seats, then
 * sends the ready request, which starts ResetInfo to load the current state, players and bets.
 * GetState sets nowState and waitSec, which gate every bet action and drive the per-second
 * countdown in Update. FakeChip, ReChip, CancelTheChip and CancelAllChip animate chips first and
 * then update the controller's NowBets, NowFakeBets, NowTotalBet and the user's money once the
 * server accepts. Hit plays a result by replaying a recorded ball path, clearing losing piles,
 * paying winners and crowning the biggest winners; ImplementHide and AutoLeaveRoom remove the same
 * callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Casino.Roulette;
using Common.Settings;
using Engine.GameDatas;
using Common.Data;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;
using Engine.Message;
using Engine.Resource;

public class Roulette_3021 : BaseRouletteGameUI
{
    public GameObject PointLight;
    public GameObject DirectionLight;

    public void OnToggleChange_PointLight(bool sw)
    {
        PointLight.SetActive(sw);
    }

    public void OnToggleChange_DirectionLight(bool sw)
    {
        DirectionLight.SetActive(sw);
    }

    public void OnToggleChange_RouletteMold(bool sw)
    {
        // Children 0 to 2 of the wheel root are switched together; child 1 is also the object that
        // ImplementReadyShow gives the RouletteRoller, so hiding the mold hides the spinning part
        // as well.
        rouletteObj.transform.GetChild(0).GetChild(0).gameObject.SetActive(sw);
        rouletteObj.transform.GetChild(0).GetChild(1).gameObject.SetActive(sw);
        rouletteObj.transform.GetChild(0).GetChild(2).gameObject.SetActive(sw);
    }
    public Text sliderTEXT;
    /// <summary>
    /// chipOffset is the world-space upward lift that ShowFingerChip adds to the dragged chip; the
    /// label shows the raw float value.
    /// </summary>
    public void OnSliderChange_ChipOffset(float s)
    {
        chipOffset = s;
        sliderTEXT.text = chipOffset.ToString();
    }

    public void OnToggleChange_PoolNotSetParent(bool sw)
    {
        chipPool.bChangeParent = sw;
    }


    #region Controller Variable

    private RouletteController _controller;
    private BaseRouletteSetting _setting;

    #endregion

    #region Public Variable

    [Header("所有下注點")]
    public RouletteBetPoint[] AllBetPoint;

    [Header("所有玩家")]
    public TableSeatObj[] AllTableSeat;

    [Header("下注籌碼按鈕")]
    public TableChipObj[] ChipObjs;

    public Text TotalBetText;
    public Text TotalWinText;
    public GameObject WaitServerObj;
    public GameObject CanBetObj;
    public GameObject LimitObj;
    public RouletteRecordPanel RecordPanel;
    public Text TimeText;
    public GameObject OperationMask;
    /// <summary>
    /// Accumulates frame time until one second has passed; ComputeTimeAndShow then runs one
    /// countdown tick and resets it to zero.
    /// </summary>
    private float secCount = 0;
    #endregion

    #region HideInInspector Variable

    [HideInInspector] public GameObject ChipItemPrefab;
    [HideInInspector] public GameObject BigCrownObj;
    [HideInInspector] public GameObject[] CrownObjs;
    /// <summary>
    /// Filled once in SetNum and keyed by the integer value of each point's BetType. Every bet,
    /// cancel, preview and result lookup goes through it, so a key with no matching point throws
    /// KeyNotFoundException.
    /// </summary>
    [HideInInspector] public Dictionary<int, RouletteBetPoint> BetPointDic = new Dictionary<int, RouletteBetPoint>();

    #endregion

    #region Private Variable

    [UnityEngine.SerializeField]
    private GameObject showRouletteGroup;
    private GameObject showMask;
    private GameObject showObjContent;
    [UnityEngine.SerializeField]
    private Vector3 showObjContentUpPos = new Vector3(0, 415, 600);

    private GameObject rouletteObj;
    private GameObject digiboardObj;
    private GameObject ballObj;
    [UnityEngine.SerializeField]
    private float rouletteMoveTime;

    /// <summary>
    /// Numbers that light the red marker on the digiboard; SetNum fills this list from settings.
    /// </summary>
    private List<int> redNums = new List<int>();
    private RouletteRoller rouletteRoller;
    private bool isPlayingBallPath = false;
    private Json json_BallData;
    /// <summary>
    /// Seconds between two consecutive samples of a ball path; PlayPositionByLerp divides elapsed
    /// time by this value to find the current sample.
    /// </summary>
    private static readonly float pathTimeGap = 0.04f;
    private float startTime;
    private float time;
    private int posCount;
    private int posIndex;
    private Vector3 ballPos;
    private Vector3 tempPos1;
    private Vector3 tempPos2;
    private int pathIndex;
    /// <summary>
    /// When the ball is within this distance of the roller's local position, BallSound's rolling
    /// sound is muted.
    /// </summary>
    public float noBallSoundDist;

    /// <summary>
    /// Undo stack. Each accepted single bet pushes its type and amount, and each accepted rebet
    /// pushes (None, -1) as a marker that stands for all of LastSuccessBets. CancelTheChip pops one
    /// entry per call; the Init state and CancelAllChip clear it.
    /// </summary>
    private Stack<KeyValuePair<RouletteBet, double>> betRecord = new Stack<KeyValuePair<RouletteBet, double>>();

    public ButtonEx GMButton;
    /// <summary>
    /// Seconds left in the current phase. GetState sets it from the server and ComputeTimeAndShow
    /// counts it down.
    /// </summary>
    private int waitSec;
    /// <summary>
    /// Countdown shown in the wait-bet mask text after the app returns during a result; ResetInfo
    /// sets it to 30.
    /// </summary>
    private int returnWaitSec;
    [HideInInspector]
    public bool hasShowGetCoinsPanel = false;
    public GameObject EmojiContent;
    private SlotSymbolSource SlotBundleSource;
    #endregion

    #region Others

    // 是否切出遊戲
    private bool bAppPause = false;
    // 是否返回遊戲
    private bool bAppReturn = false;

    private RouletteState nowState;
    /// <summary>
    /// When true, other players' chips are not animated or counted in pile totals; only the local
    /// player's amounts are drawn.
    /// </summary>
    private bool isHideOtherBet;
    // 是否是第一次進來 runble問題
    private bool isFirstIn = true;

    /// <summary>
    /// Default lift of 70 units for the dragged chip, replaced whenever the slider changes.
    /// </summary>
    private float chipOffset = 70f;
    #endregion

    #region Finger Chip Variable

    /// <summary>
    /// True while the pointer is held for a drag bet; on release ShowFingerChip places the bet at
    /// nowBetPoint and clears this flag.
    /// </summary>
    public bool IsMouseDown;
    private GameObject[] fingerChip;
    public GameObject fingerChipContent;
    private GameObject nowFingerChip;
    public RouletteBetPoint nowBetPoint;
    /// <summary>
    /// Numbers currently highlighted by SetPreview, kept so the next call can switch them off
    /// again.
    /// </summary>
    private int[] nowPreviewNums;
    public Transform BetLightGroups;
    [UnityEngine.SerializeField]
    private ChipItemController chipPool;

    #endregion

    #region Override Function

    protected override void ImplementAwake()
    {
        Debug.Log("Roulette 3021 Awake");
    }

    /// <summary>
    /// Expects showData[0] to be a RouletteController and showData[1] a BaseRouletteSetting; any
    /// other type makes the casts throw.
    /// </summary>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        GMButton.enabled = false;

        // Keeps Update from running OnFirstIn before the ready reply arrives; TableReady sets it
        // true again on success.
        isFirstIn = false;
        _controller = (RouletteController)showData[0];
        _setting = (BaseRouletteSetting)showData[1];

        // Moves the record panel and the wait overlay under the controller's overlap content and
        // centres them. Sibling index 0 puts the wait overlay first, so later siblings are drawn
        // over it.
        RecordPanel.transform.parent = _controller.OtherOverlapRouletteContent.transform;
        RecordPanel.transform.localPosition = Vector3.zero;
        WaitServerObj.transform.parent = _controller.OtherOverlapRouletteContent.transform;
        WaitServerObj.transform.localPosition = Vector3.zero;
        WaitServerObj.transform.SetSiblingIndex(0);

        _controller.GetRouletteEffect(1).gameObject.SetActive(true);
        BigCrownObj = _controller.GetRouletteEffect(1).Find("crown").gameObject;
        BigCrownObj.SetActive(false);
        // Effect 1 needs at least eight children: child i becomes the crown for screen seat i,
        // matching the eight AllTableSeat entries, and every crown starts hidden.
        CrownObjs = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            CrownObjs[i] = _controller.GetRouletteEffect(1).GetChild(i).gameObject;
            CrownObjs[i].SetActive(false);
        }

        showMask = showRouletteGroup.transform.Find("Mask").gameObject;
        showObjContent = _controller.Roulette3DCanvas;
        // Clones the wheel, digiboard and ball from effect 0's children 2, 1 and 3 into the 3D
        // canvas. The scale of 6.6 is the same value Hit restores after its zoom-in.
        rouletteObj = showObjContent.ExAddChild(_controller.GetRouletteEffect(0).GetChild(2).gameObject, null, true);
        rouletteObj.transform.GetChild(0).transform.localScale = Vector3.one * 6.6f;
        // The roller sits on the wheel's second child and is set to 5 turns over 20 seconds with
        // linear easing, moved by transform rather than by a Rigidbody.
        rouletteRoller = rouletteObj.transform.GetChild(0).GetChild(1).gameObject.AddComponent<RouletteRoller>();
        rouletteRoller.circle = 5;
        rouletteRoller.time = 20;
        rouletteRoller.ease = DG.Tweening.Ease.Linear;
        rouletteRoller.UseRigidbody = false;

        digiboardObj = showObjContent.ExAddChild(_controller.GetRouletteEffect(0).GetChild(1).gameObject, null, true);
        // The ball is parented under the wheel's first child, so ball path samples are local
        // positions in that space; BallSound gets the controller it plays sounds through.
        ballObj = rouletteObj.transform.GetChild(0).gameObject.ExAddChild(_controller.GetRouletteEffect(0).GetChild(3).gameObject, null, true);
        ballObj.AddComponent<BallSound>();
        ballObj.GetComponent<BallSound>()._controller = _controller;
        showMask.SetActive(false);
        digiboardObj.SetActive(false);

        showObjContent.transform.localPosition = showObjContentUpPos;

        // Replaces the inspector references with the lights inside the cloned wheel, so the light
        // toggles act on these objects.
        PointLight = rouletteObj.transform.GetChild(1).GetChild(0).gameObject;
        DirectionLight = rouletteObj.transform.GetChild(1).GetChild(1).gameObject;

        #region Load Finger Chip
        // Loads drag-chip prefabs TableChip1 to TableChip5. ShowFingerChip indexes them by
        // chipType, so chipType must stay within 0 to 4.
        fingerChip = new GameObject[5];
        for(int i=0;i<5;i++)
        {
            fingerChip[i] = Resources.Load<GameObject>("prefabs/Chip/Type1/TableChip" + (i + 1).ToString());
        }
        #endregion

        // Eight callbacks are registered here. ImplementHide and AutoLeaveRoom remove exactly the
        // same eight, so any callback added here must be removed in both places.
        SlotData.TableEvent.AddCallback(UpdateTableType.TableKick, AutoLeaveRoom);
        SlotData.TableEvent.AddCallback(UpdateTableType.TableInByAry, OtherPlayerEnterRoom);
        SlotData.TableEvent.AddCallback(UpdateTableType.TableOut, OtherPlayerLeaveRoom);
        SlotData.RouletteEvent.AddCallback(UpdateRouletteType.RouletteMoneyChange, OtherPlayerChangeMoney);
        SlotData.RouletteEvent.AddCallback(UpdateRouletteType.RouletteState, GetState);
        SlotData.RouletteEvent.AddCallback(UpdateRouletteType.RouletteOtherChip, OtherPlayerChip);
        SlotData.RouletteEvent.AddCallback(UpdateRouletteType.RouletteOtherCancel, OtherPlayerCancelChip);
        SlotData.RouletteEvent.AddCallback(UpdateRouletteType.RouletteResult, ShowResult);

        EmojiContent.ExAddChild(Resources.Load<GameObject>(EmojiController.PrefabPath), null, true);
        EmojiContent.GetComponentInChildren<EmojiController>().TableSeat = _controller.TableSeat;
        EmojiContent.GetComponentInChildren<EmojiController>().SetPos(new Vector2(-218f, 171f), new Vector2(0, 0));

        // Copies the wait text from the wait overlay into the controller's wait-bet mask, so both
        // overlays show it.
        GameObject waitText = WaitServerObj.transform.GetChild(1).GetChild(0).gameObject;
        GameObjectExtension.ExAddChild(_controller.SlotWaitBetMask.transform.GetChild(1).GetChild(0).gameObject, waitText, null, true);

        _controller.SlotInfoContent.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(OnClick_CloseInfo);

        #region Create ChipPool
        chipPool.baseNum = (int)CSSettingsV3.Roulette.FixedRoulette[401].Value;
        chipPool.maxNum = (int)CSSettingsV3.Roulette.FixedRoulette[402].Value;
        // Pooled chips are parked at (3000, 3000, 0) while they are not in use.
        chipPool.poolObjVector = new Vector3(3000f, 3000f, 0);
        chipPool.create(1);
        #endregion

        yield break;
    }

    protected override IEnumerator ImplementShow()
    {
        // The order matters. The record panel is initialised before the history request can add
        // records, and SetNum fills BetPointDic before TableReady starts ResetInfo, which looks
        // bet points up in it.
        RecordPanel.Init();

        GetRecord();

        SetNum();

        yield return CoroutineV2.Single(TableReady()).Start(this);
    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        // Kills the tweens Hit starts on these three transforms, so they do not keep running on
        // hidden objects.
        DOTween.Kill(showObjContent.transform);
        DOTween.Kill(rouletteObj.transform);
        DOTween.Kill(rouletteObj.transform.GetChild(0));

        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableKick, AutoLeaveRoom);
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableInByAry, OtherPlayerEnterRoom);
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableOut, OtherPlayerLeaveRoom);
        SlotData.RouletteEvent.RemoveCallback(UpdateRouletteType.RouletteMoneyChange, OtherPlayerChangeMoney);
        SlotData.RouletteEvent.RemoveCallback(UpdateRouletteType.RouletteState, GetState);
        SlotData.RouletteEvent.RemoveCallback(UpdateRouletteType.RouletteOtherChip, OtherPlayerChip);
        SlotData.RouletteEvent.RemoveCallback(UpdateRouletteType.RouletteOtherCancel, OtherPlayerCancelChip);
        SlotData.RouletteEvent.RemoveCallback(UpdateRouletteType.RouletteResult, ShowResult);

        // Ball playback raises the frame rate to 60, so restoring 30 here covers a hide during a
        // spin. Stopping coroutines owned by this component and its GameObject ends Hit, pending
        // bet coroutines and banners.
        Application.targetFrameRate = 30;
        CoroutineV2.StopCoroutinesBy(this);
        CoroutineV2.StopCoroutinesBy(gameObject);

        yield break;
    }

    #endregion


    public void SetNum()
    {
        foreach (RouletteBetPoint betPoint in AllBetPoint)
        {
            // Dictionary.Add throws on a duplicate key. Every point therefore needs a distinct
            // BetType, and SetNum must run only once per instance.
            BetPointDic.Add((int)betPoint.BetType, betPoint);
            betPoint.SetLight(false);
            betPoint.chipItemController = chipPool;
        }

        // Assumes exactly eight seats and five chip buttons; chip button i shows the controller's
        // price i.
        for (int i = 0; i < 8; i++)
        {
            AllTableSeat[i].reset();
        }

        for (int i = 0; i < 5; i++)
        {
            ChipObjs[i].setValue((float)_controller.CommonData.GetPrice(i));
        }

        TotalBetText.text = "$0";
        TotalWinText.text = "$0";
        TimeText.text = string.Empty;

        {
            // Screen seat 7 is the local player's seat; FakeChip and ReChip also fly chips from
            // GetSeatPosByScreenSeat(7).
            PlayerData me = new PlayerData();
            me.name = GameDatasManager.Get<UserData>().NickName;
            me.money = (ulong)GameDatasManager.Get<UserData>().Money;
            me.aid = GameDatasManager.Get<UserData>().Aid;
            me.fbid = GameDatasManager.Get<LoginData>().FBID;
            AllTableSeat[7].set(me);

            redNums = new List<int>();
            {
                // Each value in Odds entry 701 is read as one red number.
                var redList = CSSettingsV3.Roulette.Odds[701].Value;
                foreach (KeyValuePair<string, Json> item in redList)
                {
                    redNums.Add((int)item.Value);
                }

                // Starts with a previous total of zero, so ReChip's money check passes trivially
                // before any result has been saved.
                _controller.LastSuccessTotalBet = _controller.NowTotalBet = 0;

                ChipItemPrefab = _controller.ChipItemPrefab;
            }
        }
    }

    public IEnumerator TableReady()
    {
        // On a valid reply, sets isFirstIn so the next Update plays the entry banner and sounds,
        // and starts ResetInfo with a null owner instead of this component.
        var res = new Table_ReadyRequest();

        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(res);
        var result = res.Result;

        if (result.IsValid)
        {
            isFirstIn = true;

            CoroutineV2.Single(ResetInfo()).Start(null);
        }
    }

    public IEnumerator SetCanBet()
    {
        // Shows the "can bet" banner for one second.
        CanBetObj.SetActive(true);
        yield return new WaitForSeconds(1f);
        CanBetObj.SetActive(false);
    }



    private void Update()
    {
        // Each frame this handles the dragged chip first, then the one-second countdown, then one
        // ball-path step if a spin is playing, then the one-time entry effects.
        ShowFingerChip();
        ComputeTimeAndShow();

        if (isPlayingBallPath)
            PlayPositionByLerp();

        if (isFirstIn)
            OnFirstIn();
    }

    private void ComputeTimeAndShow()
    {
        if (secCount >= 1f)
        {
            // After a return during a result, returnWaitSec starts at 30 and each tick lowers it
            // and formats string 14 with the remaining seconds, stopping at 0.
            if (returnWaitSec >= 1)
            {
                returnWaitSec -= 1;
                _controller.SlotWaitBetText.text = string.Format(CSSettingsV3.Roulette.StringRoulette.Get(14), returnWaitSec);
            }

            // GetState stores the server seconds minus one: 15 becomes 14, and the first tick here
            // shows 13. Above 5 the text uses one colour; at 5 or below it uses another and plays
            // a tick sound each second.
            waitSec -= 1;
            if (nowState == RouletteState.Bet && waitSec > 0)
            {
                TimeText.transform.parent.gameObject.SetActive(true);
                TimeText.text = waitSec.ToString();
                if (waitSec > 5)
                    TimeText.color = new Color(1f, 0.84375f, 0.00390625f, 1f);
                else
                {
                    CSAudio.Play(3021023);
                    TimeText.color = new Color(1f, 0.1171875f, 0.09765625f, 1f);
                }
            }
            else if (waitSec <= 0)
            {
                // At zero only nowState changes to WaitResult, which blocks further bets; the
                // masks of GetState's WaitResult branch are applied only when the server's state
                // arrives.
                nowState = RouletteState.WaitResult;

                TimeText.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                TimeText.transform.parent.gameObject.SetActive(false);
            }
            secCount = 0;
        }
        else
            secCount += Time.deltaTime;
    }

    private void OnFirstIn()
    {
        // nowState equal to 0 covers the default value when no state has been received yet.
        if (nowState == RouletteState.Bet || nowState == 0)
        {
            CoroutineV2.Single(SetCanBet()).Start(this);
            CSAudio.Play(3021017);
            CSAudio.Play(3021018);
        }

        if (nowState == RouletteState.Result || nowState == RouletteState.WaitResult)
        {
            WaitServerObj.SetActive(true);

            CSAudio.Play(3021019);
            CSAudio.Play(3021020);
        }
        isFirstIn = false;
    }

    private void ShowFingerChip()
    {
        // A release while a drag is active places a bet at nowBetPoint, then ends the drag and
        // clears the preview.
        if (Input.GetMouseButtonUp(0))
        {
            if (IsMouseDown)
            {
                OnClick_Bet();
                IsMouseDown = false;
                SetPreview(null);
            }
        }

        if (IsMouseDown)
        {
            // Outside the Bet state the drag chip is neither created nor moved, but IsMouseDown
            // stays set until release.
            if (nowState != RouletteState.Bet)
                return;

            if (nowFingerChip == null)
            {
                // Created once per drag from the current chip type. The circle collider and
                // zero-gravity Rigidbody2D give it 2D physics contacts without letting it fall.
                nowFingerChip = Instantiate(fingerChip[_controller.chipType], fingerChipContent.transform) as GameObject;
                nowFingerChip.AddComponent<CircleCollider2D>();
                var rt = nowFingerChip.AddComponent<Rigidbody2D>();
                rt.gravityScale = 0;
            }

            if (nowFingerChip != null)
            {
                // Follows the pointer converted to a world point and lifted by chipOffset, so the
                // chip sits above the finger.
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                pos.y += chipOffset;
                nowFingerChip.transform.position = pos;
            }
        }
        else
        {
            if (nowFingerChip != null)
            {
                // Unity's == treats a destroyed object as null, so from the next frame
                // nowFingerChip reads as null and the next drag creates a fresh chip.
                Destroy(nowFingerChip);
            }
        }
    }

    /// <summary>
    /// Numbers map to bet keys by adding one: number 0 lights BetPointDic[1] and number 17 lights
    /// BetPointDic[18]. The old set is switched off before the new set is stored, and passing null
    /// only clears.
    /// </summary>
    public void SetPreview(int[] previewNums)
    {
        if (nowPreviewNums != null)
        {
            foreach (int num in nowPreviewNums)
            {
                BetPointDic[num + 1].SetPreview(false);
            }
        }

        nowPreviewNums = previewNums;
        if (nowPreviewNums != null)
        {
            foreach (int num in nowPreviewNums)
            {
                BetPointDic[num + 1].SetPreview(true);
            }
        }
    }

    private void CloseAllPreview()
    {
        // Clears the preview on every point whatever nowPreviewNums holds; nowPreviewNums itself
        // is left unchanged.
        foreach (var item in AllBetPoint)
        {
            item.SetPreview(false);
        }
    }


    /// <summary>
    /// 被踢出去
    /// </summary>
    public void AutoLeaveRoom(object[] param = null)
    {
        // Unregistering first stops further table and roulette events from reaching this view
        // while the scene changes.
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableKick, AutoLeaveRoom);
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableInByAry, OtherPlayerEnterRoom);
        SlotData.TableEvent.RemoveCallback(UpdateTableType.TableOut, OtherPlayerLeaveRoom);
        SlotData.RouletteEvent.RemoveCallback(UpdateRouletteType.RouletteMoneyChange, OtherPlayerChangeMoney);
        SlotData.RouletteEvent.RemoveCallback(UpdateRouletteType.RouletteState, GetState);
        SlotData.RouletteEvent.RemoveCallback(UpdateRouletteType.RouletteOtherChip, OtherPlayerChip);
        SlotData.RouletteEvent.RemoveCallback(UpdateRouletteType.RouletteOtherCancel, OtherPlayerCancelChip);
        SlotData.RouletteEvent.RemoveCallback(UpdateRouletteType.RouletteResult, ShowResult);
        // Runs in order: show the load mask, set its progress to 100, change scene back, hide the
        // mask, then queue a yes-message built from roulette strings 402 and 401.
        CoroutineV2.Serial(new List<IEnumerator> {
             CoroutineV2.Action(
                 delegate ()
                 {
                     MainControl.Instance.ShowInGameLoadMask(_setting);
                 }
                 , 0
             ),
             CoroutineV2.Action(
                 delegate ()
                 {
                     MainControl.Instance.SetInGameLoadMaskProgress(100);
                 }
                 , 0
             ),
             LobbyController.ChangeScene(false),
             CoroutineV2.Action(
                delegate ()
                {
                    MainControl.Instance.HideInGameLoadMask(null);
                }
                , 0
            ),
            CoroutineV2.Action(
               delegate ()
               {
                   MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.Roulette.StringRoulette.Get(402), null, CSSettingsV3.Roulette.StringRoulette.Get(401), null, null));
               }
               , 0
           )
        }).Start(null);
    }

    #region 遊戲內容重置，斷線重連狀態

    public void GetState(object[] param = null)
    {
        // While paused, state events are dropped. Once the app returns, only a three-element call
        // clears the pause flags and the wait mask; ResetInfo makes that call.
        if (bAppPause && !bAppReturn)
            return;

        if (bAppReturn)
        {
            if (param.Length == 3)
            {
                bAppPause = false;
                bAppReturn = false;
                _controller.SlotWaitBetMask.SetActive(false);
            }
        }


        // param[0] is the state as an int; param[1] is the phase length in seconds, and null
        // leaves waitSec unchanged.
        nowState = (RouletteState)((int)param[0]);

        if (param[1] != null)
        {
            // Stored as one less than the server value, which lines the first countdown tick up
            // with the server's seconds.
            waitSec = (int)param[1] - 1;
        }
       

        // Init starts a new round: masks and totals are reset, current bets, fake bets, the table
        // record and the undo stack are cleared, the "can bet" banner is shown and every pile is
        // emptied without animation.
        if (nowState == RouletteState.Init)
        {
            _controller.SlotWaitBetMask.SetActive(false);
            _controller.TopBarMask.SetActive(false);
            TotalBetText.text = "$0";
            TotalWinText.text = "$0";
            _controller.NowFakeBets.Clear();
            _controller.NowBets.Clear();
            _controller.NowAllBetRecord.ClearAll();
            WaitServerObj.SetActive(false);
            betRecord.Clear();
            CoroutineV2.Single(SetCanBet()).Start(this);

            CSAudio.Play(3021017);
            CSAudio.Play(3021018);

            foreach (RouletteBetPoint betPoint in AllBetPoint)
                betPoint.ClearAll(false);

        }
        else if (nowState == RouletteState.WaitResult)
        {
            // WaitResult ends any drag in progress and clears previews, then blocks input with the
            // operation mask and shows the waiting overlay.
            IsMouseDown = false;
            nowBetPoint = null;
            CloseAllPreview();

            OperationMask.SetActive(true);
            CanBetObj.SetActive(false);
            WaitServerObj.SetActive(true);

            CSAudio.Play(3021019);
            CSAudio.Play(3021020);
        }
        else if (nowState == RouletteState.Bet)
        {
            _controller.SlotWaitBetMask.SetActive(false);
            OperationMask.SetActive(false);
            _controller.TopBarMask.SetActive(false);
            WaitServerObj.SetActive(false);
        }
        else if (nowState == RouletteState.Result)
        {
            // Result saves NowBets into LastSuccessBets for rebets only if this round had bets, so
            // a round without bets keeps the previous rebet. NowTotalBet is zeroed, while NowBets
            // stays until the next Init.
            WaitServerObj.SetActive(false);

            //save lastBet (continue)
            if (_controller.NowBets.Count != 0)
            {
                _controller.LastSuccessBets = new Dictionary<RouletteBet, double>(_controller.NowBets);
                _controller.LastSuccessTotalBet = _controller.NowTotalBet;
            }

            _controller.NowTotalBet = 0;
        }
    }
    #endregion

    public void OtherPlayerEnterRoom(object[] param = null)
    {
        if (bAppPause)
            return;

        // param holds the real seat, name, money, fbid and aid in that order; the seat is stored
        // by real index and drawn at its screen index.
        int realSeat = (int)param[0];
        PlayerData playerData = new PlayerData();
        playerData.name = (string)param[1];
        playerData.money = (ulong)param[2];
        playerData.fbid = (string)param[3];
        playerData.aid = (int)param[4];

        _controller.TableSeat.SetPlayerData(realSeat, playerData);

        AllTableSeat[_controller.TableSeat.GetScreenSeat(realSeat)].set(playerData);
    }

    public void OtherPlayerLeaveRoom(object[] param = null)
    {
        if (bAppPause)
            return;

        int realSeat = (int)param[0];
        PlayerData playerData = new PlayerData();
        // Leaving stores an empty PlayerData for the seat and resets its view.
        _controller.TableSeat.SetPlayerData(realSeat, playerData);

        AllTableSeat[_controller.TableSeat.GetScreenSeat(realSeat)].reset();
    }

    public void OtherPlayerChangeMoney(object[] param = null)
    {
        if (bAppPause)
            return;

        // param[0] is the real seat and param[1] the money change added to that seat's stored
        // money.
        int realSeat = (int)param[0];
        PlayerData playerData = _controller.TableSeat.GetPlayerData(_controller.TableSeat.GetScreenSeat(realSeat));
        playerData.money += (double)param[1];

        _controller.TableSeat.SetPlayerData(realSeat, playerData);

        AllTableSeat[_controller.TableSeat.GetScreenSeat(realSeat)].set(playerData);
    }

    public void OtherPlayerChip(object[] param = null)
    {
        if (bAppPause)
            return;

        // data[0] is the real seat, data[1] the bet type and data[2] the amount. The table record
        // is updated even when other bets are hidden, so switching them back on shows correct
        // totals.
        Json data = (Json)param;
        int realSeat = (int)data[0];
        RouletteBet bet = (RouletteBet)(int)data[1];

        //Add allBetData
        _controller.NowAllBetRecord.AddOtherBetDatas(bet, (double)data[2]);



        AllTableSeat[_controller.TableSeat.GetScreenSeat(realSeat)].addMoney(-(int)data[2]);
        Vector3 toPos = _controller.TableSeat.GetSeatPosByRealSeat(realSeat);
        // The chip flies from 50 units below the seat, using this object's z so it stays in the
        // same plane.
        toPos.y -= 50;
        toPos.z = transform.position.z;

        if (!isHideOtherBet)
            CoroutineV2.Single(BetPointDic[(int)bet].BetChip(toPos, (double)data[2],0,0.25f)).Start(this);
    }

    public void OtherPlayerCancelChip(object[] param = null)
    {
        if (bAppPause)
            return;

        Json data = (Json)param;
        int realSeat = (int)data[0];
        // data[1] holds entries with type and num. For each one the seat is refunded, the record
        // reduced, and the pile redrawn with the player-only or the full total depending on
        // isHideOtherBet.
        Json bets = (Json)data[1];

        foreach (KeyValuePair<string, Json> bet in bets)
        {
            RouletteBet type = (RouletteBet)(((int)bet.Value["type"]));

            _controller.NowAllBetRecord.ReduceOtherBetDatas(type, (double)bet.Value["num"]);
            AllTableSeat[_controller.TableSeat.GetScreenSeat(realSeat)].addMoney((double)bet.Value["num"]);


            BetData ABetData = _controller.NowAllBetRecord.GetBetDatas(type);

            if (isHideOtherBet)
                BetPointDic[(int)type].UpdateChip(true, ABetData.playerNum, ABetData.playerNum, false);
            else
                BetPointDic[(int)type].UpdateChip(true, ABetData.totalNum, ABetData.playerNum, false);
        }
    }

    public void ShowResult(object[] param = null)
    {
        if (bAppPause)
            return;

        // Re-enables the rebet for the coming round before the result animation starts.
        _controller.IsCanReBet = true;
        CoroutineV2.Single(Hit(param)).Start(this);
    }


    #region Bet
    private void GetRecord()
    {
        CoroutineV2.Single(GetRecordCoroutine()).Start(this);
    }
    public IEnumerator FakeChip(RouletteBetPoint bet, double num)
    {
        // Compares the amount with the local money. Short of money, the get-coins panel opens once
        // until a later call resets hasShowGetCoinsPanel.
        if (num <= GameDatasManager.Get<UserData>().Money)
        {
            hasShowGetCoinsPanel = false;

            // Besides checking the limit, CheckChipLimit adds num to NowFakeBets when it passes.
            if (CheckChipLimit(bet.BetType, num))
            {

                // The chip animation and the seat's money drop happen before the reply, and only
                // in the Bet state; the request is sent either way.
                if (nowState == RouletteState.Bet)
                {
                    CSAudio.Play(3021021);
                    CSAudio.Play(3021022);
                    Vector3 newPos = _controller.TableSeat.GetSeatPosByScreenSeat(7);
                    newPos.y -= 50f;
                    newPos.z = transform.position.z;
                    CoroutineV2.Single(bet.BetChip(newPos, num, num, 0.25f)).Start(null);
                    AllTableSeat[_controller.TableSeat.GetScreenSeat(_controller.TableSeat.userRealSeat)].addMoney(-(num));
                }

                var req = new Roulette_BetRequest(bet.BetType, (float)num);

                yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(req);

                var result = req.Result;
                if (result.IsValid)
                {

                    // Only bets the server accepted enter the undo stack.
                    betRecord.Push(new KeyValuePair<RouletteBet, double>(bet.BetType, num));

                    // Adds the amount to any existing entry for this type; removing and re-adding
                    // has the same effect as adding to the value.
                    if (_controller.NowBets.ContainsKey(bet.BetType))
                    {
                        double newValue = num + _controller.NowBets[bet.BetType];
                        _controller.NowBets.Remove(bet.BetType);
                        _controller.NowBets.Add(bet.BetType, newValue);
                    }
                    else
                        _controller.NowBets.Add(bet.BetType, num);



                    _controller.NowAllBetRecord.AddPlayerBetDatas(bet.BetType, num);
                    _controller.NowTotalBet += num;

                    _controller.TopBarMask.SetActive(true);

                    // Local money is reduced only after the server accepts; the seat display was
                    // already reduced before the request.
                    GameDatasManager.Get<UserData>().Money -= num;
                    TotalBetText.text = "$" + _controller.NowTotalBet.ExFormatNumberWithComma();
                }
                else
                {
                    CSMessage.NetError(req.Method, result.Status, string.Empty);

                    // On rejection the seat money is restored and the pile is redrawn from the
                    // table record, which removes the chip shown before the request.
                    AllTableSeat[_controller.TableSeat.GetScreenSeat(_controller.TableSeat.userRealSeat)].addMoney(num);
                    
                    bet.UpdateChip(true, _controller.NowAllBetRecord.GetBetDatas(bet.BetType).totalNum, _controller.NowAllBetRecord.GetBetDatas(bet.BetType).playerNum, false);
                }
            }
            else
            {
                CSAudio.Play(3021030);
                // Shows the limit marker at the bet point for one second, with a sound.
                LimitObj.transform.position = bet.gameObject.transform.localPosition;
                LimitObj.SetActive(true);

                yield return new WaitForSeconds(1);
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


    public bool CheckChipLimit(RouletteBet bet, double num)
    {
        double recv;

        // Bet types 501 to 902 use the limit FixedRoulette[101 + VipLevel]; all others use
        // FixedRoulette[201 + VipLevel]. Example: VIP level 3 reads entry 104; with a limit of
        // 1000, 800 already placed and 300 more requested, 1100 exceeds 1000 and the bet is
        // refused.
        if ((int)bet >= 501 && (int)bet <= 902)
        {
            recv = CSSettingsV3.Roulette.FixedRoulette[101 + GameDatasManager.Get<UserData>().VipLevel].Value;

            double Ori = 0;
            if (_controller.NowFakeBets.ContainsKey(bet))
            {
                Ori = _controller.NowFakeBets[bet];
            }
            if (recv < num + Ori)
                return false;
        }
        else
        {
            recv = CSSettingsV3.Roulette.FixedRoulette[201 + GameDatasManager.Get<UserData>().VipLevel].Value;

            double Ori = 0;
            if (_controller.NowFakeBets.ContainsKey(bet))
            {
                Ori = _controller.NowFakeBets[bet];
            }
            if (recv < num + Ori)
                return false;
        }
        // Side effect on success: the amount is added to NowFakeBets, which later limit checks
        // count as already placed.
        if (_controller.NowFakeBets.ContainsKey(bet))
        {
            double newValue = num + _controller.NowFakeBets[bet];
            _controller.NowFakeBets.Remove(bet);
            _controller.NowFakeBets.Add(bet, newValue);
        }
        else
            _controller.NowFakeBets.Add(bet, num);

        return true;
    }

    public IEnumerator ReChip(GameObject obj)
    {
        double resum = 0;
        // The money check uses the previous round's total. A rebet must also pass the limit check
        // and be allowed by IsCanReBet, which ShowResult and the cancels set and an accepted rebet
        // clears.
        if (GameDatasManager.Get<UserData>().Money >= _controller.LastSuccessTotalBet)
        {
            if (CheckReChipLimit())
            {
                if (_controller.IsCanReBet)
                {
                    var req = new Roulette_ReBetRequest();

                    yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(req);

                    var result = req.Result;
                    if (result.IsValid)
                    {
                        // Marker entry: undoing it makes CancelTheChip cancel every
                        // LastSuccessBets entry in one request.
                        betRecord.Push(new KeyValuePair<RouletteBet, double>(RouletteBet.None, -1));

                        _controller.IsCanReBet = false;
                        CSAudio.Play(3021021);
                        CSAudio.Play(3021022);
                        // Each previous bet is added to NowBets, NowFakeBets is set to the merged
                        // amount so CheckChipLimit counts it, the table record grows and a chip
                        // flies from the player's seat.
                        foreach (RouletteBet betTypeKey in _controller.LastSuccessBets.Keys)
                        {
                            resum += _controller.LastSuccessBets[betTypeKey];
                            if (_controller.NowBets.ContainsKey(betTypeKey))
                            {
                                _controller.NowFakeBets[betTypeKey] = _controller.NowBets[betTypeKey] + _controller.LastSuccessBets[betTypeKey];
                                _controller.NowBets[betTypeKey] = _controller.NowBets[betTypeKey] + _controller.LastSuccessBets[betTypeKey];
                            }
                            else
                            {
                                _controller.NowFakeBets[betTypeKey] = _controller.LastSuccessBets[betTypeKey];
                                _controller.NowBets.Add(betTypeKey, _controller.LastSuccessBets[betTypeKey]);
                            }

                            _controller.NowAllBetRecord.AddPlayerBetDatas(betTypeKey, _controller.LastSuccessBets[betTypeKey]);

                            Vector3 newPos = _controller.TableSeat.GetSeatPosByScreenSeat(7);
                            newPos.y -= 50;
                            newPos.z = transform.position.z;
                            CoroutineV2.Single(BetPointDic[(int)betTypeKey].BetChip(newPos, _controller.LastSuccessBets[betTypeKey], _controller.LastSuccessBets[betTypeKey], 0.25f)).Start(null);
                        }

                        // The round total grows by the saved LastSuccessTotalBet, while money and
                        // the seat display drop by resum, the sum of the replayed amounts.
                        _controller.NowTotalBet += _controller.LastSuccessTotalBet;

                        GameDatasManager.Get<UserData>().Money -= resum;

                        TotalBetText.text = "$" + _controller.NowTotalBet.ExFormatNumberWithComma();

                        AllTableSeat[_controller.TableSeat.GetScreenSeat(_controller.TableSeat.userRealSeat)].addMoney(-resum);

                        _controller.TopBarMask.SetActive(true);
                    }
                    else
                        CSMessage.NetError(req.Method, result.Status, string.Empty);
                }
            }
            else
            {
                CSAudio.Play(3021030);
                LimitObj.transform.position = obj.transform.localPosition;
                LimitObj.SetActive(true);

                yield return new WaitForSeconds(1);
                LimitObj.SetActive(false);
            }
        }
        else
        {
            // resum is still 0 on this path, so that is the amount passed to the panel.
            GetCoinsPanel.ShowUI(MainControl.NowCanvas, (long)resum);
        }
    }

    public bool CheckReChipLimit()
    {
        double recvForNumber;
        double recvForLockNumber;

        recvForNumber = CSSettingsV3.Roulette.FixedRoulette[101 + GameDatasManager.Get<UserData>().VipLevel].Value;
        recvForLockNumber = CSSettingsV3.Roulette.FixedRoulette[201 + GameDatasManager.Get<UserData>().VipLevel].Value;

        // Checks every RouletteBet value: the previous round's amount plus what is already bet now
        // must stay within the number limit for types 501 to 902 and within the lock-number limit
        // for the rest. Example: limit 1000, 600 bet now and 500 last round gives 1100, so the
        // whole rebet is refused.
        foreach (RouletteBet bet in Enum.GetValues(typeof(RouletteBet)))
        {
            double Ori = 0;
            double newBet = 0;

            if ((int)bet >= 501 && (int)bet <= 902)
            {
                if (_controller.LastSuccessBets.ContainsKey(bet))
                {
                    Ori = _controller.LastSuccessBets[bet];
                }

                if (_controller.NowBets.ContainsKey(bet))
                {
                    newBet = _controller.NowBets[bet];
                }

                if (recvForNumber < newBet + Ori)
                    return false;
            }
            else
            {
                if (_controller.LastSuccessBets.ContainsKey(bet))
                {
                    Ori = _controller.LastSuccessBets[bet];
                }

                if (_controller.NowBets.ContainsKey(bet))
                {
                    newBet = _controller.NowBets[bet];
                }

                if (recvForLockNumber < newBet + Ori)
                    return false;
            }
        }
        return true;
    }
    #endregion

    #region Hit
    public IEnumerator Hit(object[] param = null)
    {
        // data[0] is the winning number. data[1] is a one-based path index, turned into the
        // zero-based pathIndex used for PathData.
        Json data = (Json)param;
        int newRecord = (int)data[0];
        pathIndex = (int)data[1] - 1;


        #region check path cheat
        // The path settings entry at pathIndex + 1 must list the announced number. If it does not,
        // a message is queued whose confirm logs out; the spin still plays.
        if (CSSettingsV3.Roulette.Path[pathIndex + 1].Num != newRecord)
        {
            MessageManager.AddMessage(
                MessageNormalData.CreateYes(DefaultString.Get(4001), (obj) =>
                {
                    CoroutineV2.Single(MainControl.Instance.Logout(SID.LoginController, null)).Start(null);
                }, null, null, null)
            );
        }
        #endregion
        showMask.SetActive(true);

        SetDigiboard(newRecord);
        // Zooms in: the content drops to (0, 0, 600), the wheel tilts 40 degrees and its root
        // scales from 6.6 to 11 over rouletteMoveTime.
        showObjContent.transform.DOLocalMove(new Vector3(0, 0, 600), rouletteMoveTime);
        rouletteObj.transform.DOLocalRotate(new Vector3(40, 0, 0), rouletteMoveTime);
        rouletteObj.transform.GetChild(0).DOScale(11, rouletteMoveTime);

        yield return CoroutineV2.WaitTime(rouletteMoveTime);
        
        // Resets the ball sound, then the wheel starts turning from angle 0 while the recorded
        // path plays from its first sample.
        ballObj.GetComponent<BallSound>().Reset();

        json_BallData = GetBallData(newRecord, pathIndex);

        rouletteRoller.StartRotateWithStartAngle(0);
        StartPlayBallPath();

        // PlayPositionByLerp clears isPlayingBallPath after the last sample; the ball's Rigidbody
        // velocity is then zeroed.
        yield return new WaitUntil(() => !isPlayingBallPath);

        ballObj.GetComponent<Rigidbody>().velocity = Vector3.zero;
        yield return CoroutineV2.WaitTime(0.5f);

        digiboardObj.SetActive(true);

        CSAudio.Play(3021033);

        yield return CoroutineV2.WaitTime(2f);

        // Reverses the zoom with the same duration so the wheel is back at the raised position,
        // angle and scale 6.6.
        showObjContent.transform.DOLocalMove(showObjContentUpPos, rouletteMoveTime);
        rouletteObj.transform.DOLocalRotate(new Vector3(0, 0, 0), rouletteMoveTime);
        rouletteObj.transform.GetChild(0).DOScale(6.6f, rouletteMoveTime);

        yield return CoroutineV2.WaitTime(rouletteMoveTime);

        // Puts the roller's y rotation back to 0 so the next spin starts from the same angle, and
        // parks the ball far away until then.
        rouletteRoller.transform.localRotation = Quaternion.Euler(rouletteRoller.transform.localRotation.eulerAngles.x, 0, rouletteRoller.transform.localRotation.eulerAngles.z);
        ballObj.transform.position = new Vector3(10000, 10000, 10000);
        ballObj.GetComponent<Rigidbody>().velocity = Vector3.zero;
        digiboardObj.SetActive(false);
        showMask.SetActive(false);

        // The result enters the history panel only after the wheel has returned.
        RecordPanel.AddReocrd(newRecord);

        double[] allPlayersWinNum = new double[8];
        double theBigestWinNum = 0;
        List<int> bigestWinPlayerIndex = new List<int>();

        //check data from first to end, calculate the bet result
        #region CalcBetResult
        List<int> resultBet = new List<int>();
        // data[2] is keyed by each winning bet type as a string; each value holds entries of [real
        // seat, payout]. Payouts are summed per seat into an 8-slot array, so seats must be 0 to
        // 7.
        foreach (KeyValuePair<string, Json> data2 in data[2])
        {
            resultBet.Add(int.Parse(data2.Key));
            // Only winning keys below 101 or above 411 get the light effect.
            if (int.Parse(data2.Key) < 101 || int.Parse(data2.Key) > 411)
                BetPointDic[int.Parse(data2.Key)].DoLightAlpha();


            foreach (KeyValuePair<string, Json> sever in data2.Value)
            {
                if (sever.ExIsNull())
                    continue;

                allPlayersWinNum[int.Parse((string)sever.Value[0])] += (double)sever.Value[1];
            }
        }

        #endregion

        //get the biggest win seat
        for (int i = 0; i < 8; i++)
        {
            // Ties are kept: payouts of 0, 500, 0, 500 put seats 1 and 3 in the list. With no
            // payouts the list fills with every zero seat, but crowns appear only when the biggest
            // win is non-zero.
            if (allPlayersWinNum[i] > theBigestWinNum)
            {
                theBigestWinNum = allPlayersWinNum[i];

                bigestWinPlayerIndex.Clear();
                bigestWinPlayerIndex.Add(i);
            }
            else if (allPlayersWinNum[i] == theBigestWinNum)
            {
                bigestWinPlayerIndex.Add(i);
            }
        }


        yield return new WaitForSeconds(1f);

        //clear the not hitting chip on table
        #region ClearNotBetChip
        bool bPPlayClearSound = false;
        foreach (KeyValuePair<int, RouletteBetPoint> betPoint in BetPointDic)
        {
            // Piles on losing bet types are cleared with animation; the sound plays once if any
            // pile was cleared.
            if (!resultBet.Contains((int)betPoint.Value.BetType) && betPoint.Value.totalNum != 0)
            {
                betPoint.Value.ClearAll(true);
                bPPlayClearSound = true;
            }
        }

        if (bPPlayClearSound)
            CSAudio.Play(3021024);

        #endregion

        yield return new WaitForSeconds(1f);

        if (theBigestWinNum != 0)
            CSAudio.Play(3021025);


        //send chip to bet area which hitting
        foreach (KeyValuePair<string, Json> data2 in data[2])
        {
            // Sums payouts for this winning type: the local player's go into both totals, other
            // players' only into the total and only while they are visible.
            double resultTotal = 0;
            double resultPlayer = 0;
            foreach (KeyValuePair<string, Json> sever in data2.Value)
            {
                if (!sever.ExIsNull())
                {
                    if (int.Parse((string)sever.Value[0]) == _controller.TableSeat.userRealSeat)
                    {
                        resultPlayer += (double)sever.Value[1];
                        resultTotal += (double)sever.Value[1];
                    }
                    else
                    {
                        if (!isHideOtherBet)
                            resultTotal += (double)sever.Value[1];
                    }
                }
            }
            // Winnings fly in from 400 units above the bet point.
            Vector3 flyBetFormPos = BetPointDic[int.Parse(data2.Key)].transform.position;
            flyBetFormPos.y += 400f;

            int BetID = int.Parse(data2.Key);
            // Only the difference is added to the pile. Example: a pile of 100 with a total payout
            // of 3600 receives 3500; the player part is reduced by the player's own recorded
            // amount in the same way.
            CoroutineV2.Single(BetPointDic[BetID].BetChip(flyBetFormPos, resultTotal - BetPointDic[BetID].totalNum, resultPlayer - (_controller.NowAllBetRecord.GetBetDatas((RouletteBet)BetID).playerNum), 0.6f)).Start(null);
        }

        yield return new WaitForSeconds(2);

        if (theBigestWinNum != 0)
            CSAudio.Play(3021026);

        //send chip to player
        foreach (KeyValuePair<string, Json> data2 in data[2])
        {
            // Empties each winning pile and then sends one chip flight per payout to that seat;
            // with other bets hidden only the local seat's flight is sent.
            BetPointDic[int.Parse(data2.Key)].ClearAll(false);

            foreach (KeyValuePair<string, Json> sever in data2.Value)
            {
                if (!sever.ExIsNull())
                {
                    if (isHideOtherBet && ((int)sever.Value[0] != _controller.TableSeat.userRealSeat))
                        continue;

                    Vector3 toPos = _controller.TableSeat.GetSeatPosByRealSeat((int)sever.Value[0]);
                    toPos.z = transform.position.z;
                    CoroutineV2.Single(BetPointDic[int.Parse(data2.Key)].GetChip(toPos, (double)sever.Value[1])).Start(null);
                }
            }
        }

        #region 獎勵
        // data[4] holds reward items, which are added to resources; the last money item sets the
        // win text. A null entry shows $0; items without money leave the text as it was.
        if (!data[4].ExIsNull())
        {
            IResourceItem[] theItmes = ResourceManager.GetResoureItemsFromServer(data[4]);
            ResourceManager.AddResourceItems(theItmes);

            for (int i = 0; i < theItmes.Length; i++)
                if (theItmes[i].ResourceType == ResourceItemType.Money)
                    TotalWinText.text = "$" + (((MoneyItem)theItmes[i]).Count).ExFormatNumberWithComma();
        }
        else
            TotalWinText.text = "$0";
        #endregion

        // data[5] signals a level-up: the level comes from data[5][0], experience resets to 0 and
        // the level-up coroutine runs.
        if (!data[5].ExIsNull())
        {
            GameDatasManager.Get<UserData>().Level = (int)data[5][0];
            GameDatasManager.Get<UserData>().Exp = 0;
            GameDatasManager.Get<SlotData>().LvUpUpdate = true;

            CoroutineV2.Single(_controller.CreateLevleUp(data[5])).Start(null);
        }

        yield return new WaitForSeconds(0.6f);

        // Each seat with winnings gets a win tag. Other seats add their winnings, while the local
        // seat is set to the stored user money.
        if (theBigestWinNum != 0)
        {
            CSAudio.Play(3021027);
            for (int i = 0; i < 8; i++)
            {
                if (allPlayersWinNum[i] != 0)
                {
                    CoroutineV2.Single(AllTableSeat[_controller.TableSeat.GetScreenSeat(i)].setWinTag(allPlayersWinNum[i])).Start(null);
                    if (i != _controller.TableSeat.userRealSeat)
                        AllTableSeat[_controller.TableSeat.GetScreenSeat(i)].addMoney(allPlayersWinNum[i]);
                    else
                        AllTableSeat[_controller.TableSeat.GetScreenSeat(i)].setMoney(GameDatasManager.Get<UserData>().Money);
                }
            }

            // Crown sequence: the big crown appears after 0.5 s for 0.8 s, then every tied top
            // winner's seat crown shows for 2 s before all eight are hidden.
            yield return new WaitForSeconds(0.5f);
            _controller.SlotSoundPool.Play(3021028);
            BigCrownObj.SetActive(true);

            yield return new WaitForSeconds(0.8f);

            BigCrownObj.SetActive(false);

            foreach (int i in bigestWinPlayerIndex)
            {
                CrownObjs[_controller.TableSeat.GetScreenSeat(i)].SetActive(true);
            }

            CSAudio.Play(3021029);
            yield return new WaitForSeconds(2f);

            for (int i = 0; i < 8; i++)
                CrownObjs[i].SetActive(false);
        }
    }

    private void SetDigiboard(int num)
    {
        // Shows the number, turns on the red group when the number is in redNums and the green
        // group only for 0; any other number shows neither.
        digiboardObj.GetComponentInChildren<Text>().text = num.ToString();
        digiboardObj.transform.Find("Group/Red").gameObject.SetActive(redNums.Contains(num));
        digiboardObj.transform.Find("Group/Green").gameObject.SetActive(num == 0);
    }

    private Json GetBallData(int num, int pathIndex)
    {
        // Reads the sample list by path index from the setting; the number is used only in the log
        // line.
        Json json = this._setting.PathData[pathIndex];

        DebugEx.LogWarning(new object[] { "目標格子是 " + num + " 已取得 [" + pathIndex + "] 號路徑" });

        return json;
    }

    private void StartPlayBallPath()
    {
        // Playback runs at 60 fps and restores 30 when the path ends. posCount fixes how many
        // samples the path has.
        Application.targetFrameRate = 60;
        startTime = Time.time;
        posCount = json_BallData.Count;
        isPlayingBallPath = true;
    }

    private void PlayPositionByLerp()
    {
        time = Time.time - startTime;
        // Example: 0.1 s after start, 0.1 / 0.04 floors to sample 2, so the ball is drawn between
        // samples 2 and 3.
        posIndex = Mathf.FloorToInt(time / pathTimeGap);

        if (posIndex < 0)
            return;

        float dist = Vector3.Distance(ballObj.transform.localPosition, rouletteRoller.transform.localPosition);

        if (dist <= noBallSoundDist)
            ballObj.GetComponent<BallSound>().dontPlayRollingSound = true;
        else
            ballObj.GetComponent<BallSound>().dontPlayRollingSound = false;

        // At or past the last sample the ball snaps to it, playback ends, the roller stops and the
        // frame rate returns to 30. A path of 501 samples lasts 500 × 0.04 = 20 seconds.
        if (posIndex >= posCount - 1)
        {
            ballObj.transform.localPosition = JsonToVec3(json_BallData[posCount - 1]);
            isPlayingBallPath = false;

            rouletteRoller.StopRotate();

            Application.targetFrameRate = 30;
        }
        else
        {
            ComputeBallPosition();
            ballObj.transform.localPosition = ballPos;
        }
    }

    private Vector3 JsonToVec3(Json data)
    {
        return new Vector3((float)data[0], (float)data[1], (float)data[2]);
    }

    private void ComputeBallPosition()
    {
        tempPos1.x = (float)json_BallData[posIndex][0];
        tempPos1.y = (float)json_BallData[posIndex][1];
        tempPos1.z = (float)json_BallData[posIndex][2];

        tempPos2.x = (float)json_BallData[posIndex + 1][0];
        tempPos2.y = (float)json_BallData[posIndex + 1][1];
        tempPos2.z = (float)json_BallData[posIndex + 1][2];

        // The blend factor is the time past the current sample divided by the gap: at 0.1 s it is
        // (0.1 − 0.08) / 0.04 = 0.5, halfway between the two samples.
        ballPos = Vector3.Lerp(tempPos1, tempPos2, (time - pathTimeGap * posIndex) / pathTimeGap);
    }
    #endregion




    public IEnumerator CancelAllChip()
    {
        // Removes the player's chips from every pile and shows a zero total before the request is
        // sent.
        foreach (KeyValuePair<RouletteBet, double> bet in _controller.NowBets)
        {
            BetPointDic[(int)bet.Key].CancelPlayer();
        }
        TotalBetText.text = "$0";

        var req = new Roulette_CancelAllRequest();

        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(req);
        var result = req.Result;

        if (result.IsValid)
        {
            double num = 0;
            // On success the refund is the sum of NowBets. The record is reduced, the undo stack
            // and both bet maps are cleared, rebets are allowed again and money is returned to the
            // user and the seat.
            foreach (KeyValuePair<RouletteBet, double> bet in _controller.NowBets)
            {
                num += bet.Value;
                _controller.NowAllBetRecord.ReducePlayerBetDatas(bet.Key, bet.Value);
            }
            betRecord.Clear();
            _controller.NowTotalBet = 0;
            _controller.NowBets.Clear();
            _controller.NowFakeBets.Clear();
            _controller.IsCanReBet = true;

            GameDatasManager.Get<UserData>().Money += (double)num;
            AllTableSeat[_controller.TableSeat.GetScreenSeat(_controller.TableSeat.userRealSeat)].addMoney((double)num);
            TotalBetText.text = "$" + (_controller.NowTotalBet).ExFormatNumberWithComma();

            _controller.TopBarMask.SetActive(false);
        }
        else
            CSMessage.NetError(req.Method, result.Status, string.Empty);


        yield return null;
    }

    public IEnumerator CancelTheChip()
    {
        KeyValuePair<RouletteBet, double> cancelBet;
        // An empty undo stack ends the call without any request.
        if (betRecord.Count > 0)
        {
            cancelBet = betRecord.Pop();
        }
        else
        {
            yield break;
        }

        Dictionary<int, double> bets = new Dictionary<int, double>();

        if (cancelBet.Key != RouletteBet.None)
        {
            // A single bet is undone on the first point with that type; First throws if no point
            // matches. The pile and total text change before the reply arrives.
            AllBetPoint.First(x => x.BetType == cancelBet.Key).CancelTheBet(cancelBet.Value);
            TotalBetText.text = "$" + (_controller.NowTotalBet - cancelBet.Value).ExFormatNumberWithComma();
            bets.Add((int)cancelBet.Key, cancelBet.Value);

            var req = new Roulette_CancelBetRequest(bets);

            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(req);

            var result = req.Result;
            if (result.IsValid)
            {
                _controller.NowAllBetRecord.ReducePlayerBetDatas(cancelBet.Key, cancelBet.Value);

                _controller.NowTotalBet -= cancelBet.Value;
                // On success the amount is removed from the record, the round total, NowBets and
                // NowFakeBets, and refunded to the user and the seat.
                _controller.NowBets[cancelBet.Key] -= cancelBet.Value;
                _controller.NowFakeBets[cancelBet.Key] -= cancelBet.Value;
                GameDatasManager.Get<UserData>().Money += (double)cancelBet.Value;
                AllTableSeat[_controller.TableSeat.GetScreenSeat(_controller.TableSeat.userRealSeat)].addMoney(cancelBet.Value);
                TotalBetText.text = "$" + _controller.NowTotalBet.ExFormatNumberWithComma();

            }
            else
                CSMessage.NetError(req.Method, result.Status, string.Empty);
        }
        else
        {
            // The rebet marker cancels every LastSuccessBets entry in one request; on success
            // their sum is refunded and rebets are allowed again.
            double refundMoney = 0;
            foreach (KeyValuePair<RouletteBet, double> bet in _controller.LastSuccessBets)
            {
                AllBetPoint.First(x => x.BetType == bet.Key).CancelTheBet(bet.Value);
                refundMoney += bet.Value;
            }
            TotalBetText.text = "$" + (_controller.NowTotalBet - refundMoney).ExFormatNumberWithComma();

            foreach (KeyValuePair<RouletteBet, double> bet in _controller.LastSuccessBets)
                bets.Add((int)bet.Key, bet.Value);

            var req = new Roulette_CancelBetRequest(bets);

            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(req);

            var result = req.Result;
            if (result.IsValid)
            {
                foreach (KeyValuePair<RouletteBet, double> bet in _controller.LastSuccessBets)
                {
                    _controller.NowAllBetRecord.ReducePlayerBetDatas(bet.Key, bet.Value);

                    _controller.NowTotalBet -= bet.Value;
                    _controller.NowBets[bet.Key] -= bet.Value;
                    _controller.NowFakeBets[bet.Key] -= bet.Value;
                }
                GameDatasManager.Get<UserData>().Money += refundMoney;
                AllTableSeat[_controller.TableSeat.GetScreenSeat(_controller.TableSeat.userRealSeat)].addMoney(refundMoney);

                TotalBetText.text = "$" + _controller.NowTotalBet.ExFormatNumberWithComma();
                _controller.IsCanReBet = true;
            }
            else
                CSMessage.NetError(req.Method, result.Status, string.Empty);
        }

        // Once nothing is left to undo, the top bar mask is hidden again.
        if (betRecord.Count == 0)
        {
            _controller.TopBarMask.SetActive(false);
        }

        yield return null;
    }

    public IEnumerator GetRecordCoroutine()
    {
        var req = new Roulette_ResultHistoryRequest();

        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(req);
        var result = req.Result;

        if (result.IsValid)
        {
            // Adds each number from the reply's "nums" list to the history panel, in the order
            // given.
            Json history = result.Data["nums"];
            foreach (Json i in history.Values)
            {
                int nowResult = (int)i;
                RecordPanel.AddReocrd(nowResult);
            }
        }
        else
            CSMessage.NetError(req.Method, result.Status, string.Empty);
        yield break;
    }

    #region UIControlls for in scene

    public void OnClick_Bet()
    {
        // Resets the coins-panel flag so a click always reopens it; bets are placed only in the
        // Bet state and at a chosen point, using the current chip's price.
        hasShowGetCoinsPanel = false;

        if (nowState == RouletteState.Bet)
        {
            if (nowBetPoint != null)
                CoroutineV2.Single(FakeChip(nowBetPoint, _controller.CommonData.GetPrice(_controller.chipType))).Start(this);
        }
    }

    public void OnLongClick_Bet(RouletteBetPoint betPoint)
    {
        // Long presses do not reset the coins-panel flag, so repeated long presses without money
        // open the panel only once.
        if (nowState == RouletteState.Bet)
            CoroutineV2.Single(FakeChip(betPoint, _controller.CommonData.GetPrice(_controller.chipType))).Start(this);
    }

    public void OnClick_CancelAllChip()
    {
        if (nowState == RouletteState.Bet)
        {
            CSAudio.Play(3021007);
            CoroutineV2.Single(CancelAllChip()).Start(this);
        }
    }

    public void OnClick_Undo()
    {
        if (nowState == RouletteState.Bet)
        {
            CSAudio.Play(3021006);
            CoroutineV2.Single(CancelTheChip()).Start(this);
        }
    }

    public void OnClick_ReChip(GameObject obj)
    {
        if (nowState == RouletteState.Bet)
        {
            CSAudio.Play(3021005);
            CoroutineV2.Single(ReChip(obj)).Start(this);
        }
    }

    public void OnClick_ChangeChipValue(TableChipObj tableChipObj)
    {
        CSAudio.Play(3021004);
        // Turns off the old chip's highlight before switching; chipType then indexes both ChipObjs
        // and the drag-chip prefabs.
        ChipObjs[_controller.chipType].setLightOff();

        _controller.chipType = tableChipObj.chipId;
        ChipObjs[_controller.chipType].click();
    }

    public void OnClick_GM()
    {
        GMPanel.ShowUI(_controller.gameObject, GMtype.slot);
    }


    public void OnClick_Record()
    {
        CSAudio.Play(3021013);
        RecordPanel.gameObject.SetActive(true);
    }

    public void OnClick_OpenInfo()
    {
        CSAudio.Play(3021010);
        _controller.SlotInfoContent.SetActive(true);
    }

    public void OnClick_CloseInfo()
    {
        CSAudio.Play(3021012);
        _controller.SlotInfoContent.SetActive(false);
    }

    public void OnToggle_HideOtherBet(bool hide)
    {
        // Redraws every pile from the table record, using only the player's amount when hidden and
        // the full total otherwise.
        isHideOtherBet = hide;

        if (hide)
        {
            foreach (RouletteBetPoint betPoint in AllBetPoint)
            {
                betPoint.totalNum = _controller.NowAllBetRecord.GetBetDatas(betPoint.BetType).playerNum;
                betPoint.UpdateChip(false,0,0,false);
            }
        }
        else
        {
            foreach (RouletteBetPoint betPoint in AllBetPoint)
            {
                betPoint.totalNum = _controller.NowAllBetRecord.GetBetDatas(betPoint.BetType).totalNum;
                betPoint.UpdateChip(false,0,0,false);
            }
        }
    }



    #region Other
    private void OnApplicationPause(bool pause)
    {
        // Pausing drops incoming events and shows the wait mask. On resume, bAppReturn is set and
        // ResetInfo reloads the table; its three-element GetState call clears both flags.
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

    public IEnumerator ResetInfo()
    {
        // Empties the first 62 bet points, so AllBetPoint must hold at least 62 entries.
        for (int i = 0; i < 62; i++)
            AllBetPoint[i].ClearAll(false);

        double PlayerTempMoney = 0;

        var req = new Roulette_InfoRequest();

        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(req);
        var result = req.Result;

        if (result.IsValid)
        {
            // Each section of the reply is handled only when its Json converts to true, so missing
            // sections are skipped.
            if ((bool)result.Data["state"])
            {
                nowState = (RouletteState)(int)result.Data["state"]["state"];
                waitSec = (int)result.Data["state"]["sec"];

                // GetState stores sec minus one in waitSec. During a result the wait mask stays
                // shown with returnWaitSec counting down from 30.
                GetState(new object[] { nowState, waitSec, false });
                _controller.SlotWaitBetMask.SetActive(nowState == RouletteState.Result);

                if (nowState == RouletteState.Result)
                    returnWaitSec = 30;
            }

            if ((bool)result.Data["player"])
            {
                foreach (KeyValuePair<string, Json> data in result.Data["player"])
                {
                    // Entries with null data are skipped. The seat index comes from a string, and
                    // the local seat's money is kept for the balance calculation below.
                    if (data.Value["data"].ExIsNull()) continue;

                    PlayerData player = new PlayerData();
                    player.name = (string)data.Value["data"]["name"];
                    player.money = (double)data.Value["data"]["money"];
                    player.fbid = (string)data.Value["data"]["fbId"];
                    player.aid = (int)data.Value["data"]["aId"];

                    _controller.TableSeat.SetPlayerData(int.Parse((string)data.Value["index"]), player);
                    AllTableSeat[_controller.TableSeat.GetScreenSeat(int.Parse((string)data.Value["index"]))].set(player);

                    if (int.Parse((string)data.Value["index"]) == _controller.TableSeat.userRealSeat)
                        PlayerTempMoney = player.money;
                }
            }

            if ((bool)result.Data["bet"])
            {
                foreach (KeyValuePair<string, Json> data in result.Data["bet"])
                {
                    // Sets each pile's total from the server and redraws it without animation.
                    BetPointDic[int.Parse(data.Key)].totalNum = (double)data.Value;

                    BetPointDic[int.Parse(data.Key)].UpdateChip(false, 0, 0, false);
                }
            }

            if ((bool)result.Data["my"]["bet"])
            {
                foreach (KeyValuePair<string, Json> data in result.Data["my"]["bet"])
                {
                    // Own bets are subtracted from the seat money. Example: seat money 10000 with
                    // bets of 300 and 200 gives a balance of 9500.
                    PlayerTempMoney -= (double)data.Value;

                    BetPointDic[int.Parse(data.Key)].playerNum = (double)data.Value;
                    BetPointDic[int.Parse(data.Key)].UpdateChip(false, 0, 0, false);
                }
            }

            // If no player entry matched the local seat, the balance starts from 0 before the bets
            // are subtracted.
            GameDatasManager.Get<UserData>().Money = PlayerTempMoney;
        }

        else
            CSMessage.NetError(req.Method, result.Status, string.Empty);
        yield return 0;
    }
    #endregion
    #endregion
}
