/*
 * Runs a slot bonus that opens either on a prize wheel or straight into a cash-collect round.
 * ImplementReadyShow reads the payload and picks the entry path, and ImplementShow plays the
 * intro. The wheel spins a big wheel and then a small wheel; the outcome pays money, pays a
 * jackpot, respins with the next payload entry, or leads into the collect round. In the collect
 * round, falling cash buttons are tapped or auto-tapped until a preset list of values is used up,
 * and the exchequer path then applies a picked multiplier. Update drives one-second idle timers
 * that pause while timeCount is -1, and the paths add into _thisState.BonusGameTotalWin before
 * ending through Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Settings;
using Common.Audio;
using DG.Tweening;
using Engine.GameDatas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using static CoroutineV2;

public class BonusRoller_55 : BaseSlotBonusGame
{
	/// <summary>
	/// Mode the bonus is in. Update uses it to choose between the auto-spin timer (wheel) and the
	/// auto-collect timer (poke and exchequer), and SetPokePage uses it to choose the green or gold
	/// background.
	/// </summary>
	public enum BonusGameType
	{
		none,
		wheel,
		poke,
		exchequer,
	}

	/// <summary>
	/// Outcome kinds of a wheel combo. The value is cast directly from the Roulette config Type, so
	/// numbering starts at 1.
	/// </summary>
	public enum ComboType
	{
		money=1,
		respin,
		poke,
		pot,
	}
    BonusGameType gameType;
    /// <summary>
    /// Event that tells every pooled cash button at once to auto-collect.
    /// </summary>
    public class UpdateCashMoveEvent : BaseEvent<UpdateCashType>{}
    public enum UpdateCashType
    {
        CashMove,
    }
    /// <summary>
    /// Static, so ClickCollectStart drops the previous callbacks before replacing it, and
    /// PokeEndGame clears the callbacks when a round ends.
    /// </summary>
    static public UpdateCashMoveEvent CashMoveEvent { get; set; }

    /// <summary>
    /// Seconds gathered by Update since the last one-second tick; reset to zero on each tick.
    /// </summary>
    float secCount;

	private SlotBottomUI_FreeSpin _uiBottomClass { get; set; }
	
	public GameObject allPage;
	public GameObject jpPage;

	public GameObject wheelPage;
	public GameObject buttonAni;
	public GameObject wheelSpinEffect;
	public GameObject wheelPlayButton;
	public GameObject smallWheelPage;
	
	public GameObject wheelGetMoneyPage;
	public Text wheelGetMoneyPageText;
	public GameObject wheelGetJpPage;
	public Text wheelGetJpPageText;
	public GameObject[] wheelGetJpPagePics;
	
	public GameObject wheelResultPage;

	/// <summary>
	/// Roulette config id of the current combo, kept so the jackpot branch can look up its
	/// TypeValue later.
	/// </summary>
	int targetId;
	/// <summary>
	/// Index of the combo chosen by weighted random in GetWheelReelTarget; it stays zero when the
	/// config holds a single combo.
	/// </summary>
	int targetComboNum;
	ComboType targetComboType;
	/// <summary>
	/// Idle seconds before the wheel spins itself, the start page is pressed or a multiplier card
	/// is auto-picked. It is loaded from the same setting as waitAutoCollectTime.
	/// </summary>
	float waitAutoClickButtonTime;
	/// <summary>
	/// Guard shared by the wheel spin and the unlock-page close, so a button press and the matching
	/// timer cannot both act.
	/// </summary>
	public bool bClick;

	[Comment("目標區域", CommentType.Info)]
	public int targetZone;

	[Comment("目標區域小輪盤", CommentType.Info)]
	public int targetSmallZone;

	[Comment("哪一區為第一區 逆時針", CommentType.None)]
	public int startZoneOffset;

	public WheelModule2 wheelMod;
	public GameObject wheelMoneyGroup;
	public GameObject wheelImageGroup;
    public GameObject SpinEffect;

    public WheelModule2 smallWheelMod;
	public GameObject smallWheelBouseGroup;
	public GameObject smallWheelCollectGroup;
    public GameObject smallSpinEffect;

    Animator spinButtonAni;
	
	/// <summary>
	/// Per-segment multipliers of the total bet for the big wheel. A segment holding zero keeps
	/// whatever label it already has.
	/// </summary>
	int[] wheelMoney = new int[16];
	string[] wheelPercentage = new string[16];
	/// <summary>
	/// Prize for the current wheel result, parsed from the payload string. It is used for money,
	/// pot and respin outcomes.
	/// </summary>
	double wheelGetMoney;
	/// <summary>
	/// Number of respins so far. It doubles as the index into the bonus payload list for the next
	/// combo.
	/// </summary>
	int retriggerTime;

	[Comment("美鈔生成間隔(到小數點第一位)", CommentType.Info)]
	public float cashGrowTime;

	[Comment("美鈔掉落時間(到小數點第一位)", CommentType.Info)]
	public float cashFlyTime;

	public GameObject collectPage;
	public GameObject collectStartPage;
	public Text collectStartNumText;
	public GameObject collectResultPage;
	public Text collectResultNumText;
	public GameObject collectUnlockPage;
	public Text collectUnlockPageText;
	public GameObject collectChoicePage;

	public GameObject greenBg;
	public GameObject goldBg;

	public GameObject cashBaseObjs;
	public CashButton_55[] cashFlyObjs;
	public GameObject cashFlyPage;
	public bool bDragMode;
	/// <summary>
	/// Set once the player has been idle for waitAutoCollectTime seconds. While it is true, Update
	/// dispatches CashMove every frame.
	/// </summary>
	bool bAutoMode;
	float waitAutoCollectTime;
	public GameObject collectButtomUI;
	public Text cashNumText;
	/// <summary>
	/// Count of cash values still to collect. It is decremented before use, so it is also the
	/// cashNumList index of the value just collected.
	/// </summary>
	int needTotalCashNum;
	int nowCashNum;
	/// <summary>
	/// Seconds since the player last touched a cash button; compared with waitAutoCollectTime.
	/// </summary>
	int autoClickTime;
	/// <summary>
	/// Count of spawned waves. Taken modulo flyCashNumTimes, it selects which copy of the pooled
	/// buttons the next wave reuses.
	/// </summary>
	int flyCount;
	/// <summary>
	/// Seconds since the last wave spawned; compared with cashGrowTime.
	/// </summary>
	float cashTimeCount;
	/// <summary>
	/// Number of pooled copies of each base cash object, so several waves can be on screen at once.
	/// </summary>
	int flyCashNumTimes = 4;

	public GameObject cashMultPage;
	public GameObject[] cashMultWaitOpenObjs;
	public Text[] cashMultWaitOpenTexts;
	public GameObject[] cashMultOpenObjs;
	public Text[] cashMultOpenTexts;
	public GameObject cashMultResultPage;
	public Text cashMultResultTotalText;
	public Text cashMultResulCalculateText;
	/// <summary>
	/// Row of Collect002.Collect used for the decoy multipliers; set to the payload value plus one.
	/// </summary>
	int cashMultLevel;
	int cashMultNum;
	
	/// <summary>
	/// Seconds the collect start page has been shown; -1 turns the countdown off.
	/// </summary>
	int startCashClickCount;

	double cashTotalNum;
	/// <summary>
	/// Payload values, consumed from the last entry backward as needTotalCashNum falls.
	/// </summary>
	List<long> cashNumList;
	/// <summary>
	/// Set once a multiplier card has been opened, so later clicks and the auto-pick do nothing.
	/// </summary>
	bool bCashMultClick;

	public GameObject backGroundAni;
	GameObject pokeBackGroundAni;
	GameObject exchequerBackGroundAni;

    /// <summary>
    /// Master timer in whole seconds. A value of -1 pauses all of Update, and resetting it to 0
    /// restarts the idle countdown.
    /// </summary>
    float timeCount = -1;

    /// <summary>
    /// showData[0] selects the entry path. A value of 1 starts the wheel, with showData[1] as the
    /// Roulette combo id and showData[2] as its payload. A value of 2 starts the exchequer collect
    /// round, with showData[1] as the cash list, showData[2] as the multiplier and showData[3] as
    /// the level.
    /// </summary>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        if (showData.ExIsNotNull())
        {
            _thisState.BonusGameTotalWin = 0;
            timeCount = 0;
            autoClickTime = 0;
            // Both idle thresholds share one setting.
            waitAutoClickButtonTime = waitAutoCollectTime = Common.Settings.CSSettingsV3.Slot055.Fixed[1301].CValue;
            if ((int) showData[0] == 1)
            {
                allPage.SetActive(false);
                retriggerTime = 0;
                bClick = false;
                targetZone = targetSmallZone = 0;
                
                gameType = BonusGameType.wheel;
                // Must run before showData[2] is read, because it sets targetComboType, which
                // decides whether the payload is a cash list or a money string.
                GetWheelReelTarget((int) showData[1]);
                if (targetComboType == ComboType.poke)
                    SetPokeData((Json) showData[2]);
                else if (targetComboType == ComboType.money || targetComboType == ComboType.pot)
                {
                    // Money, pot and respin payloads are numeric strings parsed into
                    // wheelGetMoney.
                    string num = (string) ((Json) showData[2]);
                    wheelGetMoney = double.Parse(num);
                }
                else if (targetComboType == ComboType.respin)
                {
                    string num = (string) ((Json) showData[2]);
                    wheelGetMoney = double.Parse(num);
                }


                SetWheelData();

                // Effects are attached only once; the child-count check keeps repeated bonus runs
                // from adding duplicate copies.
                if (SpinEffect.transform.childCount == 0)
                {
                    SpinEffect.ExAddChild(_controller.GetSlotEffect(9).gameObject);
                    SpinEffect.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    smallSpinEffect.ExAddChild(_controller.GetSlotEffect(10).gameObject);
                    smallSpinEffect.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                }

                if (wheelSpinEffect.transform.childCount == 0)
                {
                    wheelSpinEffect.ExAddChild(_controller.GetSlotEffect(24).gameObject);
                    wheelSpinEffect.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                }
                if (buttonAni.transform.childCount == 0)
                {
                    buttonAni.ExAddChild(_controller.GetSlotEffect(16).gameObject);
                }
                // Hidden until a wheel stops, when ShowAni and ShowSmallAni switch them on.
                SpinEffect.SetActive(false);
                smallSpinEffect.SetActive(false);
            }
            else if ((int) showData[0] == 2)
            {
                allPage.SetActive(true);
                SetPokeData((Json) showData[1]);
                cashMultNum = (int) showData[2];
                // Shifted up by one before being used as the Collect config row.
                cashMultLevel = (int) showData[3] + 1;
                gameType = BonusGameType.exchequer;
            }
        }
        yield break;
	}

	protected override IEnumerator ImplementShow()
    {
	    CSAudio.PlaySlotUse(_setting, SlotDefaultSound.BonusBg);
        if (gameType == BonusGameType.wheel)
        {
            // Waits for the intro animation before revealing the page, then snaps the wheel to its
            // zoomed-out pose with zero-duration tweens.
            yield return Single(WheelAniInOut()).Start();
            allPage.SetActive(true);
            wheelPage.transform.DOScale(new Vector2(1.4f, 1.4f), 0);
            wheelPage.transform.DOLocalMoveY(-250, 0);

            yield return WaitTime(1.16f).Start(this);
            SlotController.SlotSoundPool.Play(55401);
            spinButtonAni = buttonAni.transform.GetChild(0).GetChild(0).GetComponent<Animator>();
	        spinButtonAni.Play("Slot55_WheelButton_idle");
            spinButtonAni.gameObject.SetActive(true);
        }
        else
        {
            Single(SetPokePage()).Start();
        }
	}

	/// <summary>
	/// Plays clip "1" for the transition in or clip "2" for the transition out. Toggling the object
	/// off and on restarts the animator from its first frame. The out transition ends the bonus by
	/// calling Close.
	/// </summary>
	public System.Collections.IEnumerator WheelAniInOut(bool bIn=true)
    {
        if (bIn)
        {
            _controller.GetSlotEffect(11).GetChild(0).gameObject.SetActive(false);
            _controller.GetSlotEffect(11).GetChild(0).gameObject.SetActive(true);
            _controller.GetSlotEffect(11).GetChild(0).GetComponent<Animator>().Play("1");
            yield return CoroutineV2.WaitTime(1f).Start(this);
        }
        else
        {
            _controller.GetSlotEffect(11).GetChild(0).gameObject.SetActive(false);
            _controller.GetSlotEffect(11).GetChild(0).gameObject.SetActive(true);
            _controller.GetSlotEffect(11).GetChild(0).GetComponent<Animator>().Play("2");
            yield return CoroutineV2.WaitTime(1.16f).Start(this);
            Close();
        }
	}
	//===== wheel =====
	void SetWheelData()
    {
        // Shows the big wheel and its play button, hides the small wheel and the collect view,
        // then fills in the segment labels.
        jpPage.SetActive(true);
        wheelPage.SetActive(true);
	    smallWheelPage.SetActive(false);
        collectPage.SetActive(false);
	    wheelPlayButton.SetActive(true);

        // Reads fifteen multipliers from Fixed ids 1401 to 1415 into wheelMoney.
        for (int i = 0; i < 15; i++)
        {
            wheelMoney[i] = (int) CSSettingsV3.Slot055.Fixed[1401 + i].CValue;
        }

        // Each label shows its multiplier times the current total bet. For example, a multiplier
        // of 20 with a total bet of 500 gives 10000 before formatting.
        for (int i = 0; i < wheelMoney.Length; i++)
        {
            Image obj = wheelImageGroup.transform.GetChild(i).GetComponent<Image>();
            if (wheelMoney[i] > 0)
            {
                string numText;
                long num = wheelMoney[i] * GameDatasManager.Get<SlotData>().GetTotalBet(55);
                numText = NumberExtension.ExTransferToBMK(
	                num
	                , 3);
                wheelMoneyGroup.transform.GetChild(i).GetComponent<Text>().text = numText;
            }
        }
        // Starts the idle countdown that makes Update spin the wheel on its own.
        timeCount = 0;
    }
    /// <summary>
    /// Button handler. Update starts the same coroutine when the wheel idle timer runs out, and
    /// ShowAni ignores the second call.
    /// </summary>
    public void ClickWheelButton()
    {
        Single(GetAwardShow()).Start();
    }
    IEnumerator GetAwardShow()
    {
        // Stops the Update timers so the auto-spin does not fire again during the spin.
        timeCount = -1;
        yield return Single(ShowAni()).Start(this);
    }

    /// <summary>
    /// Picks one of the combo's outcomes by cumulative weight and converts it into target zones.
    /// Example with weights 2, 5, 3: the sum is 10, a roll of 6 passes the running totals 2 and
    /// then 7, and 7 &gt; 6 selects index 1.
    /// </summary>
    void GetWheelReelTarget(int comboId)
    {
        targetComboNum = 0;
        targetId = comboId;
        if (CSSettingsV3.Slot055.Roulette[comboId].ComboNumber != 1)
        {
            int sum = 0;
            for (int i = 0; i < CSSettingsV3.Slot055.Roulette[comboId].ComboNumber; i++)
            {
                sum += (int) CSSettingsV3.Slot055.Roulette[comboId].ComboWeights[i];
            }

            int random = RandomEx.GetInt(0, sum);
            int Cnt = 0;
            for (int i = 0; i < CSSettingsV3.Slot055.Roulette[comboId].ComboNumber; i++)
            {
                Cnt += (int) CSSettingsV3.Slot055.Roulette[comboId].ComboWeights[i];
                if (Cnt > random)
                {
                    targetComboNum = i;
                    break;
                }
            }
        }

        // Combo entries hold config ids. Subtracting 1409 gives the big-wheel zone, so an id of
        // 1412 targets zone 3.
        targetComboType = (ComboType) CSSettingsV3.Slot055.Roulette[comboId].Type;
        targetZone = (int) CSSettingsV3.Slot055.Roulette[comboId].Combo[targetComboNum][0];
        targetZone -= 1409;

        // Small-wheel ids are offset by 1501, and results above 5 are shifted down by another 9.
        // So 1503 gives 2, and 1511 gives 10 and then 1.
        targetSmallZone = (int) CSSettingsV3.Slot055.Roulette[comboId].Combo[targetComboNum][1];
        targetSmallZone -= 1501;
        if (targetSmallZone > 5)
            targetSmallZone -= 9;

        // Poke combos take the cash count from the config; SetPokeData later overwrites it with
        // the payload list length.
        if (targetComboType == ComboType.poke)
        {
            needTotalCashNum = CSSettingsV3.Slot055.Roulette[comboId].TypeValue;
        }
    }

    IEnumerator ShowAni()
    {
        // Ignores repeated calls while a spin is in progress. bClick is cleared again on setup, on
        // a respin and before the unlock page.
        if(bClick) yield break;
        SlotController.SlotSoundPool.Play(55132);
        wheelSpinEffect.SetActive(true);
        spinButtonAni.Play("Slot55_WheelButton_Click");
        bClick = true;
        SlotController.SlotSoundPool.Play(55406);
        wheelMod.setIsAlmost = true;
        yield return wheelMod.StartSpinByTarget(targetZone);
		// Turned off and then on so the effect restarts.
		SpinEffect.SetActive(false);
        SlotController.SlotSoundPool.Play(55407);
        SpinEffect.SetActive(true);
        yield return WaitTime(1.5f).Start(this);
        yield return WaitTime(1f).Start(this);
        spinButtonAni.gameObject.SetActive(false);
        _controller.GetSlotEffect(24).transform.GetChild(0).gameObject.SetActive(false);
        // Pot pays out straight from the big wheel. Every other type goes on to the small wheel,
        // which shows the bonus group, or the collect group for poke.
        if (targetComboType != ComboType.pot)
        {
            smallWheelBouseGroup.SetActive(targetComboType!=ComboType.poke);
            smallWheelCollectGroup.SetActive(targetComboType==ComboType.poke);
            ZoomInOutSmallWheel();
            yield return Single(ShowSmallAni()).Start(this);
        }
        else
        {
            SlotController.SlotSoundPool.Play(55403);
            wheelGetJpPageText.text = wheelGetMoney.ExFormatNumberWithComma();
            // Shows only the jackpot picture whose 1-based position equals the combo TypeValue;
            // for example, TypeValue 3 shows the third picture.
            for (int i = 0; i < 5; i++)
            {
                wheelGetJpPagePics[i].SetActive(false);
                wheelGetJpPagePics[i].SetActive(CSSettingsV3.Slot055.Roulette[targetId].TypeValue==i+1);
            }

            wheelGetJpPage.SetActive(true);
            _controller.GetSlotEffect(21).GetChild(0).gameObject.SetActive(true);
            // Added before the three-second display so the total is settled before the exit
            // transition.
            _thisState.BonusGameTotalWin += wheelGetMoney;

            yield return WaitTime(3f).Start(this);

            // Started without waiting, so the page and effect are hidden while the transition
            // plays and Close follows.
            Single(WheelAniInOut(false)).Start();
            wheelGetJpPage.SetActive(false);
            _controller.GetSlotEffect(21).GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Zooming in scales the wheel to 2x and moves it to y -120 over one second while showing the
    /// small wheel. Zooming out restores 1.4x at y -250 and brings back the play button.
    /// </summary>
    public void ZoomInOutSmallWheel(bool bZoomIn=true)
    {
        if (bZoomIn)
        {
            wheelPlayButton.SetActive(false);
            smallWheelPage.SetActive(true);
            wheelPage.transform.DOScale(new Vector2(2f, 2f), 1);
            wheelPage.transform.DOLocalMoveY(-120, 1);
        }
        else
        {
            wheelPlayButton.SetActive(true);
            smallWheelPage.SetActive(false);
            wheelPage.transform.DOScale(new Vector2(1.4f, 1.4f), 1);
            wheelPage.transform.DOLocalMoveY(-250, 1);
        }
    }

    /// <summary>
    /// Spins the small wheel to targetSmallZone, then resolves the outcome by combo type.
    /// </summary>
    IEnumerator ShowSmallAni()
    {
        SlotController.SlotSoundPool.Play(55406);
        yield return smallWheelMod.StartSpinByTarget(targetSmallZone);
        SlotController.SlotSoundPool.Play(55407);
        smallSpinEffect.SetActive(true);
        yield return WaitTime(1.5f).Start(this);
        yield return WaitTime(1f).Start(this);
        // A respin pays its amount, loads the next combo from the main bonus payload at index
        // retriggerTime, and spins the big wheel again, so the wheel can chain several times.
        if (targetComboType == ComboType.respin)
        {
            _thisState.BonusGameTotalWin += wheelGetMoney;
            yield return WaitTime(1f).Start(this);
            ZoomInOutSmallWheel(false);
            retriggerTime++;
            // Entries in bonus[1] hold a combo id at [0] and its payload at [1], the same layout
            // as showData[1] and showData[2].
            Json bonusData = _baseState.CommonData.GameRunData(GameType.MAIN)["bonus"];
            GetWheelReelTarget((int) bonusData[1][retriggerTime][0]);
            if (targetComboType == ComboType.poke)
            {
                SetPokeData((Json) bonusData[1][retriggerTime][1]);
            }
            else if (targetComboType == ComboType.money || targetComboType == ComboType.pot || targetComboType == ComboType.respin)
            {
                string num = (string) bonusData[1][retriggerTime][1];
                wheelGetMoney = double.Parse(num);
            }

            wheelMod.setIsAlmost = true;
            // Cleared so the new GetAwardShow passes the guard in ShowAni.
            bClick = false;
            yield return WaitTime(1f).Start(this);
            smallSpinEffect.SetActive(false);
            SpinEffect.SetActive(false);
            Single(GetAwardShow()).Start();
        }
        else if (targetComboType == ComboType.poke)//POKE
        {
            // Set before SetPokePage, which chooses the green background from gameType.
            gameType = BonusGameType.poke;
            
            yield return Single(WheelAniInOut()).Start();
            Single(SetPokePage()).Start();
        }
        else//money
        {
            SlotController.SlotSoundPool.Play(55403);
            _thisState.BonusGameTotalWin += wheelGetMoney;
            // Shows the running total, which includes earlier respin payouts and not just this
            // spin.
            wheelGetMoneyPageText.text = _thisState.BonusGameTotalWin.ExFormatNumberWithComma();
            wheelGetMoneyPage.SetActive(true);
            _controller.GetSlotEffect(23).GetChild(0).gameObject.SetActive(true);

            yield return WaitTime(3f).Start(this);

            Single(WheelAniInOut(false)).Start();
            wheelGetMoneyPage.SetActive(false);
            _controller.GetSlotEffect(23).GetChild(0).gameObject.SetActive(false);
        }
    }

    //============= Poke =============
    public IEnumerator SetPokePage()
    {
        // Shared by poke coming from the wheel and by the exchequer entry. Resets the round tally
        // and prepares the background, the bottom UI and the start page.
        jpPage.SetActive(false);
        cashTotalNum = 0;
        // Both background effects are added once, and references to their inner objects are kept
        // so ClickCollectStart and PokeEndGame can toggle them.
        if (backGroundAni.transform.childCount == 0)
        {
            backGroundAni.ExAddChild(_controller.GetSlotEffect(14).gameObject);
            pokeBackGroundAni = backGroundAni.transform.GetChild(0).GetChild(0).gameObject;
            backGroundAni.ExAddChild(_controller.GetSlotEffect(13).gameObject);
            exchequerBackGroundAni = backGroundAni.transform.GetChild(1).GetChild(0).gameObject;
        }
        greenBg.SetActive(gameType == BonusGameType.poke);
        goldBg.SetActive(gameType == BonusGameType.exchequer);

        wheelPage.SetActive(false);
        collectPage.SetActive(true);

        // A fresh bottom UI is created each round. The callback assigns _uiBottomClass before Show
        // is called on it.
        collectButtomUI.ExRemoveAllChildren();
        collectButtomUI.transform.localPosition=new Vector2(0,0);
        yield return Single(SlotBottomUI_FreeSpin.Create(collectButtomUI, 1, x =>
        {
          _uiBottomClass = (SlotBottomUI_FreeSpin) x;
        })).Start();

        yield return UIManager.Instance.Show(_uiBottomClass, new object[] { 0, 0 });

        _uiBottomClass.ShowCurrentRoundObj(false);
        _uiBottomClass.SetTotalWin(_thisState.BonusGameTotalWin);

        bDragMode = false;
        bAutoMode = false;
        SetCashNum();

      
        SlotController.SlotSoundPool.Play(55403);
        collectStartPage.SetActive(true);
        // Starting this counter at 0 lets Update press the start button itself after
        // waitAutoClickButtonTime seconds.
        startCashClickCount = 0;
        timeCount = 0;
        collectStartNumText.text = string.Format(Common.Settings.CSSettingsV3.String.Get(22339), needTotalCashNum);
    }

    /// <summary>
    /// Copies the payload values in enumeration order and sets the number of cash buttons needed to
    /// that count; an empty list gives zero.
    /// </summary>
    public void SetPokeData(Json numList)
    {
        cashNumList = new List<long>();
        foreach (KeyValuePair<string,Json> item in numList)
        {
            cashNumList.Add((long) item.Value);
        }

        needTotalCashNum = cashNumList.Count;
    }

    /// <summary>
    /// Starts collecting. It rebuilds the event, builds the button pool on first use, wires every
    /// pooled button to auto-collect and starts the spawn timer.
    /// </summary>
    public void ClickCollectStart(bool bAuto=false)
    {
        if(!bAuto)
            SlotController.SlotSoundPool.Play(55132);
        // Old callbacks are dropped before the static event is replaced, so buttons do not keep
        // listeners from an earlier round.
        if (CashMoveEvent != null)
        {
            CashMoveEvent.RemoveAllCallbacks();
        }
        CashMoveEvent = new UpdateCashMoveEvent();
        if (pokeBackGroundAni != null)
            pokeBackGroundAni.SetActive(gameType == BonusGameType.poke);
        if (exchequerBackGroundAni != null)
            exchequerBackGroundAni.SetActive(gameType == BonusGameType.exchequer);

        collectStartPage.SetActive(false);
        // The pool is built once and holds flyCashNumTimes copies of each base object. Each copy
        // gets its own effect, and the Text inside that effect is cached as cashText.
        if (cashFlyPage.transform.childCount == 0)
        {
            cashFlyObjs = new CashButton_55[cashBaseObjs.transform.childCount * flyCashNumTimes];
            for (int i = 0; i < cashBaseObjs.transform.childCount * flyCashNumTimes; i++)
            {
                GameObject newCash = Instantiate(cashBaseObjs.transform.GetChild(i % cashBaseObjs.transform.childCount)
                    .gameObject);
                newCash.transform.parent = cashFlyPage.transform;
                cashFlyObjs[i] = newCash.GetComponent<CashButton_55>();

                cashFlyObjs[i].cashAniObj.ExAddChild(_controller.GetSlotEffect(6).gameObject);
                cashFlyObjs[i].cashAniObj.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                cashFlyObjs[i].cashAniObj.SetActive(false);
                cashFlyObjs[i].cashText = cashFlyObjs[i].cashAniObj.transform.GetChild(0).GetChild(0).GetChild(1)
                    .GetComponent<Text>();
            }
        }

        for (int i = 0; i < cashFlyObjs.Length; i++)
        {
            CashMoveEvent.AddCallback(UpdateCashType.CashMove,cashFlyObjs[i].AutoClick);
        }
        cashFlyPage.SetActive(true);
        timeCount = 0;
        autoClickTime = 0;
        cashTimeCount = 0;
        bAutoMode = false;
        // Stops the start-page countdown so Update moves on to spawning and auto-collect.
        startCashClickCount = -1;
    }
	
	/// <summary>
	/// Shows three closed multiplier cards. After waitAutoClickButtonTime seconds it picks one at
	/// random unless the player already has.
	/// </summary>
	IEnumerator CheckPokeGameMult()
    {
        Common.Audio.CSAudio.PlaySlotUse(_setting, SlotDefaultSound.ExBg1);
        bCashMultClick = false;
		cashMultPage.SetActive(true);
		for (int i = 0; i < 3; i++)
		{
			cashMultWaitOpenObjs[i].SetActive(true);
			cashMultOpenObjs[i].SetActive(false);
			cashMultWaitOpenTexts[i].text = string.Empty;
			cashMultOpenTexts[i].text = string.Empty;
		}

		yield return CoroutineV2.WaitTime(waitAutoClickButtonTime).Start(this);
		
		AutoClickCashMult();
	}

    public void AutoClickCashMult()
    {
        if (!bCashMultClick)
        {
            ClickCashMult(RandomEx.GetInt(0, 2));
        }
    }
	/// <summary>
	/// This guard and the one set in SetCashMult stop a second card from opening.
	/// </summary>
	public void ClickCashMult(int buttonId)
    {
	    if(!bCashMultClick)
			Single(SetCashMult(buttonId)).Start();
	}

	/// <summary>
	/// Opens the chosen card with the real multiplier and fills the other two cards with other
	/// values from the level's Multiple list.
	/// </summary>
	IEnumerator SetCashMult(int buttonId)
	{
		SlotController.SlotSoundPool.Play(55137);
		bCashMultClick = true;
		cashMultOpenObjs[buttonId].SetActive(true);
		cashMultOpenTexts[buttonId].text = "*" + cashMultNum;
		_controller.GetSlotEffect(8).GetChild(0).gameObject.SetActive(true);
		// Moves the highlight over the chosen card: x is 365, 4 or -357 for cards 0, 1 and 2.
		_controller.GetSlotEffect(8).GetChild(0).transform.position = new Vector3(365 - 361 * buttonId, 0);
		// rand walks the three Multiple entries from a random start, wrapping at 3 and skipping an
		// entry equal to cashMultNum.
		int rand = RandomEx.GetInt(0, 2);
		for (int i = 0; i < 3; i++)
		{
			if (i != buttonId)
			{
				if (rand >= 3)
					rand = 0;

				if ((int) CSSettingsV3.Collect002.Collect[cashMultLevel].Multiple[rand] == cashMultNum)
				{
					rand++;
					if (rand >= 3)
						rand = 0;
				}
				// Uses Unity's object truth test, so the text is written only when the Text
				// component exists.
				if ((bool)cashMultWaitOpenTexts[i])
				{
					cashMultWaitOpenTexts[i].text = "*" +
					                                CSSettingsV3.Collect002.Collect[cashMultLevel].Multiple[rand];
				}
				rand++;
			}
		}

		yield return CoroutineV2.WaitTime(2f).Start(this);

		_controller.GetSlotEffect(8).GetChild(0).gameObject.SetActive(false);
		yield return CoroutineV2.WaitTime(1f).Start(this);
		Single(SetCashMultResult()).Start();
	}

	/// <summary>
	/// Shows the product and the multiplication, then multiplies BonusGameTotalWin in place. For
	/// example, a total of 1,000 with multiplier 3 shows 1,000 x 3 = 3,000.
	/// </summary>
	IEnumerator SetCashMultResult()
	{
		cashMultPage.SetActive(false);
		_controller.GetSlotEffect(22).GetChild(0).gameObject.SetActive(true);
		SlotController.SlotSoundPool.Play(55403);
		cashMultResultPage.SetActive(true);

		cashMultResultTotalText.text = (_thisState.BonusGameTotalWin * cashMultNum).ExFormatNumberWithComma();

		cashMultResulCalculateText.text = _thisState.BonusGameTotalWin.ExFormatNumberWithComma() + " x " +
		                                  cashMultNum.ToString() + " = " +
		                                  (_thisState.BonusGameTotalWin * cashMultNum).ExFormatNumberWithComma();
		_thisState.BonusGameTotalWin *= cashMultNum;

		yield return CoroutineV2.WaitTime(2f).Start(this);
		SlotController.SlotSoundPool.Play(55133);
		_controller.GetSlotEffect(12).GetChild(0).gameObject.SetActive(false);
		_controller.GetSlotEffect(12).GetChild(0).gameObject.SetActive(true);
		yield return CoroutineV2.WaitTime(2.16f).Start(this);
		_controller.GetSlotEffect(22).GetChild(0).gameObject.SetActive(false);
		cashMultResultPage.SetActive(false);
		// Only the exchequer path reaches the unlock page; its text depends on whether the level
		// is 4.
		if (gameType == BonusGameType.exchequer)
		{
			collectPage.SetActive(false);
			_controller.GetSlotEffect(22).GetChild(0).gameObject.SetActive(true);
			SlotController.SlotSoundPool.Play(55135);
			collectUnlockPage.SetActive(true);
			if (cashMultLevel == 4)
				collectUnlockPageText.text = Common.Settings.CSSettingsV3.String.Get(22343);
			else
				collectUnlockPageText.text = Common.Settings.CSSettingsV3.String.Get(22342);
			// Cleared so that either the auto close three seconds later or a player click can pass
			// the guard in ClickCloseUnLockPage.
			bClick = false;
			yield return CoroutineV2.WaitTime(3f).Start(this);
			ClickCloseUnLockPage(true);
		}
	}

	/// <summary>
	/// Closes the unlock page and restores the base music. A player click sets bClick, so the
	/// pending auto close then does nothing.
	/// </summary>
	public void ClickCloseUnLockPage(bool bAuto=false)
    {
	    if (!bClick)
	    {
		    if (!bAuto)
		    {
			    SlotController.SlotSoundPool.Play(55132);
			    bClick = true;
		    }
		    _controller.GetSlotEffect(22).GetChild(0).gameObject.SetActive(false);
		    collectUnlockPage.SetActive(false);
		    CSAudio.PlaySlotUse(_setting, SlotDefaultSound.Bg);
		    Close();
	    }
	}

	/// <summary>
	/// Called by Update after the idle time; PressDown and CashClick turn it off again.
	/// </summary>
	void AutoPokeMode()
	{
		bAutoMode = true;
	}

	/// <summary>
	/// Ends the collect round. It stops the timers and auto-collect, shows the tally, and after two
	/// seconds either opens the multiplier pick for exchequer or, for poke, shows the result and
	/// exits.
	/// </summary>
	IEnumerator PokeEndGame()
	{
		timeCount = -1;
		// Removes the button listeners so a still-active auto mode cannot dispatch collects after
		// the end.
		CashMoveEvent.RemoveAllCallbacks();
		collectResultNumText.text = $"{cashTotalNum.ExFormatNumberWithComma()}";
		pokeBackGroundAni.SetActive(false);
		exchequerBackGroundAni.SetActive(false);
        yield return CoroutineV2.WaitTime(2f).Start(this);

        cashFlyPage.SetActive(false);

	    if (gameType == BonusGameType.exchequer)
	        Single(CheckPokeGameMult()).Start();
	    else
	    {
	        SlotController.SlotSoundPool.Play(55403);
            _controller.GetSlotEffect(22).GetChild(0).gameObject.SetActive(true);
            collectResultPage.SetActive(true);

	        yield return CoroutineV2.WaitTime(3f).Start(this);
	        collectResultPage.SetActive(false);
            _controller.GetSlotEffect(22).GetChild(0).gameObject.SetActive(false);
            Single(WheelAniInOut(false)).Start();
        }
	}
    /// <summary>
    /// Touching down cancels auto mode and restarts the idle count; bDragMode stays true until
    /// PressUp.
    /// </summary>
    public void PressDown()
    {
        bAutoMode = false;
        autoClickTime = 0;
        bDragMode = true;
    }

    public void PressUp()
    {
        bDragMode = false;
    }

    /// <summary>
    /// Collects one value. The count drops first, so with three values left the first click adds
    /// cashNumList[2] and the third adds cashNumList[0].
    /// </summary>
    public void CashClick(CashButton_55 button)
    {
        bAutoMode = false;
        autoClickTime = 0;
        needTotalCashNum--;
        SetCashNum(true);
        // Once the count is negative, clicks still decrement it but show no value, and SetCashNum
        // ignores them as well.
        if (needTotalCashNum >= 0)
        {
            button.SetBoolShow(false);
            Single(CashButtonClickAni(button,cashNumList[needTotalCashNum])).Start();
        }

        // timeCount is -1 after PokeEndGame starts, so later clicks do not start the end sequence
        // a second time.
        if (needTotalCashNum <= 0 && timeCount!=-1)
        {
            Single(PokeEndGame()).Start();
        }
    }

    /// <summary>
    /// Same collection steps as CashClick, but run only while auto mode is on; it restarts the
    /// button's effect first.
    /// </summary>
    public void CashAutoClick(CashButton_55 button)
    {
        if (bAutoMode)
        {
            button.cashAniObj.SetActive(false);
            button.cashAniObj.SetActive(true);
            needTotalCashNum--;
            SetCashNum(true);
            if (needTotalCashNum >= 0)
            {
                button.SetBoolShow(false);
                Single(CashButtonClickAni(button,cashNumList[needTotalCashNum])).Start();
            }

            if (needTotalCashNum <= 0)
            {
                Single(PokeEndGame()).Start();
            }
        }
    }

    /// <summary>
    /// Shows the collected value on the button for 0.7 seconds, then hides the effect and clears
    /// the text.
    /// </summary>
    public IEnumerator CashButtonClickAni(CashButton_55 button,long num)
    {
        SlotController.SlotSoundPool.Play(55405);
        button.cashAniObj.SetActive(true);
        button.cashText.text = NumberExtension.ExTransferToBMK(num, 0);
        yield return WaitTime(0.7f).Start(this);
        button.cashAniObj.SetActive(false);
        button.cashText.text=string.Empty;
    }
    
    /// <summary>
    /// Updates the remaining-count label. When bAddNum is set, it also adds the value at the
    /// current index to the round tally and to the bonus total shown in the bottom UI. Negative
    /// counts leave everything unchanged.
    /// </summary>
    public void SetCashNum(bool bAddNum=false)
    {
        
        if (needTotalCashNum >= 0)
        {
            cashNumText.text = needTotalCashNum.ToString();
            if (bAddNum)
            {
                cashTotalNum+=cashNumList[needTotalCashNum];
                _thisState.BonusGameTotalWin += cashNumList[needTotalCashNum];
                _uiBottomClass.SetTotalWin(_thisState.BonusGameTotalWin);
            }
        }
    }
    /// <summary>
    /// Drops one wave of buttons, one per base object, 0.1 seconds apart, reusing pool copy
    /// flyCount modulo flyCashNumTimes. With seven base objects and flyCount 5, copy 1 is used,
    /// which is indices 7 to 13.
    /// </summary>
    public IEnumerator CreateFlyCash()
    {
        int[] posX = {-585, -364, -180, 30, 170, 315, 480};
        int[] posY = {-600, -435, -495, -645, -465, -575, -458};
        for (int i = 0; i < cashBaseObjs.transform.childCount; i++)
        {
            CashButton_55 obj=cashFlyObjs[i + (flyCount%flyCashNumTimes) * cashBaseObjs.transform.childCount];
            obj.SetBoolShow(true);
            // Each button starts 1200 units above its slot and falls linearly back to it over
            // cashFlyTime.
            obj.transform.position=new Vector3(posX[i],posY[i]+1200,1500);
            obj.transform.GetChild(0).transform.localPosition = Vector3.zero;
            obj.transform.DOMoveY(obj.transform.position.y - 1200, cashFlyTime).SetEase(Ease.Linear);
            float scale = RandomEx.GetFloat(0.8f, 1.2f);
            obj.transform.localScale = new Vector3(scale, scale,1);
            // The sway and tilt tweens loop forever, so they are added only the first time a
            // pooled button is used.
            if (!obj.bSetTween)
            {
                float time = RandomEx.GetFloat(2f, 2.5f);
                obj.transform.GetChild(0).DOMoveX(obj.transform.GetChild(0).position.x + 50, time)
                    .SetEase(Ease.Linear)
                    .SetDelay(time)
                    .SetLoops(-1, LoopType.Yoyo);

                time = RandomEx.GetFloat(1f, 1.5f);
                bool ro = RandomEx.GetBool();
                float vec = 5;
                if (ro)
                    vec *= -1.0f;
                obj.transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, vec), time)
                    .SetEase(Ease.Linear)
                    .SetDelay(time)
                    .SetLoops(-1, LoopType.Yoyo);
                obj.bSetTween = true;
            }

            obj.cashAniObj.SetActive(false);
            yield return CoroutineV2.WaitTime(0.1f).Start(this);
        }
    }

    /// <summary>
    /// Runs only while timeCount is not negative. The first block ticks once per second, and the
    /// second block runs every frame.
    /// </summary>
    void Update()
    {
        if (timeCount >= 0)
        {
            // secCount must reach 1 before a tick, so ticks come at least one second apart; a
            // frame that ticks adds no time.
            if (secCount >= 1f)
            {
                timeCount++;
                autoClickTime++;
                secCount = 0f;
                if (startCashClickCount >= 0)
                {
                    startCashClickCount++;
                }
                // In wheel mode the wheel spins once the idle seconds reach the threshold;
                // GetAwardShow sets timeCount to -1, which ends the ticks.
                if (gameType == BonusGameType.wheel)
                {
                    if (timeCount >= waitAutoClickButtonTime)
                    {
                        Single(GetAwardShow()).Start();
                    }
                }
                else if (gameType == BonusGameType.poke || gameType == BonusGameType.exchequer)
                {
                    if (autoClickTime >= waitAutoCollectTime)
                    {
                        AutoPokeMode();
                    }
                }
            }
            else
            {
                secCount += Time.deltaTime;
            }

            // While the start page is counting, nothing spawns; when the count reaches the
            // threshold, start is pressed automatically.
            if (startCashClickCount >= 0)
            {
                if (startCashClickCount >= waitAutoClickButtonTime)
                {
                    startCashClickCount = -1;
                    ClickCollectStart(true);
                }
            }
            else if (gameType == BonusGameType.poke || gameType == BonusGameType.exchequer)
            {
                // In auto mode, every pooled button's AutoClick callback is dispatched each frame.
                if(bAutoMode)
                    CashMoveEvent.DispatchCallback(UpdateCashType.CashMove);
                // A new wave spawns whenever cashGrowTime seconds have passed.
                if (cashTimeCount >= cashGrowTime)
                {
                    Single(CreateFlyCash()).Start();
                    flyCount++;
                    cashTimeCount = 0;
                }
                else
                {
                    cashTimeCount += Time.deltaTime;
                }
            }
        }
    }
}
