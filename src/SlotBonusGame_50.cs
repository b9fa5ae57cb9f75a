/*
 * Jackpot pick game with twelve coins. The server supplies the jackpot type, the amount and a
 * sequence of reveal types, and each coin opened, by tap or by timeout, shows the next type in
 * that sequence. After the last type is shown the coins lock and a panel shows the amount. Then
 * the controller's jackpot coroutine runs and the win is added to the state's bonus total before
 * closing. Update drives an idle timer that fades in a countdown hint and opens every remaining
 * coin when it runs out. isAutoFlip gates that timer from ReadyShow until the opening animation
 * ends, and again once auto-flip starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SlotBonusGame_50  : BaseSlotBonusGame
{
    private int JPType;
    private double JPMoney;

    private CanvasGroup AutoTextGroup;
    public Text AutoPickText;

    /// <summary>
    /// Seconds since the last tap; OnClickCoin resets it.
    /// </summary>
    private float noTouchTime = 0;
    /// <summary>
    /// Idle seconds before auto-flip. The hint time is added onto a base delay, so the hint covers
    /// the last lastShowTxtTime seconds.
    /// </summary>
    private float autoFlipTime = 0;
    private float lastShowTxtTime = 0;
    private bool isAutoFlip;

    [HeavyDutyInspector.Comment("左道右，上到下排好定點，要12個", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] CoinButtons;
    private GameObject openingEffect;
    private int Rows;
    private  int nowStep;
    /// <summary>
    /// Reveal type for each pick in order; nowStep indexes the next one.
    /// </summary>
    private int[] JPStepType;
    GameObject infoPanel;

    public Sprite[] TreasureMoneys;
    int[] treasureBolwEachStateCount = new int[3];
    [SerializeField]
    CanvasGroup canvasGroup;
    protected override void ImplementInitial(params object[] initData)
    {
        base.ImplementInitial(initData);

        lastShowTxtTime = Common.Settings.CSSettingsV3.SlotFixedCvalue(_setting.ID, 1132);
        // Example: with a base delay of 5 and a hint time of 3, autoFlipTime is 8, the hint fades
        // in at 5 s idle and auto-flip fires after 8 s.
        autoFlipTime = Common.Settings.CSSettingsV3.SlotFixedCvalue(_setting.ID, 1131) + lastShowTxtTime;

        for (int i = 0; i < treasureBolwEachStateCount.Length; i++)
        {
            treasureBolwEachStateCount[i] = (int)Common.Settings.CSSettingsV3.SlotFixedCvalue(_setting.ID, (1021 + i));
        }

        TreasureMoneys = new Sprite[4];
        for (int i = 0; i < TreasureMoneys.Length; i++)
        {
            TreasureMoneys[i] = _controller.GetSlotEffect(2).GetChild(1).GetChild(i).GetComponent<Image>().sprite;
        }

        openingEffect = _controller.GetSlotEffect(3).GetChild(0).gameObject;
        openingEffect.SetActive(false);

        infoPanel = _controller.GetSlotEffect(6).GetChild(0).gameObject;
        infoPanel.SetActive(false);

        // Copies the first child of slot effect 4 into the Groups child of the first 12 coins, so
        // CoinButtons needs at least 12 entries.
        for (int i = 0; i < 12; i++)
        {
            var trans = GameObject.Instantiate(_controller.GetSlotEffect(4).GetChild(0), CoinButtons[i].transform.Find("Groups"));
            trans.gameObject.SetActive(true);
        }

        AutoTextGroup = AutoPickText.transform.parent.GetComponent<CanvasGroup>();
    }

    protected override IEnumerator ImplementReadyShow(params object[] showData)
    {
        DebugEx.Log(showData);

        //清空上一局資料
        nowStep = 0;
        noTouchTime = 0;
        // Holds the idle timer until ImplementShow ends the opening animation.
        isAutoFlip = true;
        canvasGroup.alpha = 0;
        AutoTextGroup.alpha = 0;

        // Rows comes from a second show argument, else it is 3. It picks the opening animation;
        // for example, 3 plays Slot50_Change_35.
        if (showData.Length == 2) {
            Rows = (int)showData[1];
        } else {
            Rows = 3;
        }

        for (int i = 0; i < CoinButtons.Length; i++)
        {
            CoinButtons[i].SetActive(false);
            CoinButtons[i].GetComponent<PokeCoinButton>().interactable = true;
        }

        Json data = (Json)showData[0];
        DebugEx.Log(data);

        // data[0][1] is the jackpot type, data[0][2] is the amount, and data[1] holds the reveal
        // types; their count decides which pick ends the game.
        JPType = (int)data[0][1];
        JPMoney = (double)data[0][2];

        JPStepType = new int[data[1].Count];
        for (int i = 0; i < JPStepType.Length; i++)
        {
            JPStepType[i] = data[1][i].IntValue;
        }

        yield return null;
    }

    protected override IEnumerator ImplementShow()
    {
        canvasGroup.DOFade(1, 0.5f);
        ((Setting50)_setting).CurTreasureCount = 0;
        
        SlotController.SlotSoundPool.Play(50405);
        openingEffect.SetActive(true);
        openingEffect.GetComponent<Animator>().Play("Slot50_Change_" + Rows + "5");
        yield return CoroutineV2.WaitTime(1f);
        // Coins appear only after the 1 s opening; clearing isAutoFlip then starts the idle timer.
        for (int i = 0; i < 12; i++)
        {
            CoinButtons[i].SetActive(true);
        }

        openingEffect.SetActive(false);
        isAutoFlip = false;
        yield return null;
    }

    void Update()
    {
        CheckNoTouch();
    }

    void CheckNoTouch()
    {
        if (isAutoFlip)
            return;

        noTouchTime += Time.deltaTime;

        //顯示提示文字
        if (noTouchTime >= autoFlipTime - lastShowTxtTime && AutoTextGroup.alpha == 0)
        {
            // The fade-in starts only from full transparency, so it isn't restarted on each frame
            // while it runs.
            AutoTextGroup.DOFade(1, 0.5f);
        }
        else if (noTouchTime < autoFlipTime - lastShowTxtTime && AutoTextGroup.alpha != 0)
        {
            AutoTextGroup.DOFade(0, 0.5f);
        }
        // Shows the whole seconds left plus one: with autoFlipTime 8 and 6.5 s idle, (int)2.5 = 2
        // is shown.
        AutoPickText.text = string.Format(Common.Settings.CSSettingsV3.String.Get(22253), (int)(autoFlipTime - noTouchTime + 1));

        // Past the limit, one shared sound plays and each coin still interactable is opened
        // without its own sound.
        if (noTouchTime > autoFlipTime)
        {
            isAutoFlip = true;
            SlotController.SlotSoundPool.Play(50404);
            for (int i = 0; i < CoinButtons.Length; i++)
            {
                if (CoinButtons[i].GetComponent<PokeCoinButton>().interactable == true)
                    CoroutineV2.Single(OpenCoin(i, false)).Start();
            }
        }
    }

    IEnumerator ShowResult()
    {
        Common.Audio.CSAudio.StopMusic();
        SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.BonusEnd));
        infoPanel.SetActive(true);
        infoPanel.GetComponentInChildren<Text>().text = JPMoney.ExFormatNumberWithComma();
        // Hides panel children 1, 2 and 4, shows 5, then shows the child named after JPType.
        infoPanel.transform.Find("1").gameObject.SetActive(false);
        infoPanel.transform.Find("2").gameObject.SetActive(false);
        infoPanel.transform.Find("4").gameObject.SetActive(false);
        infoPanel.transform.Find("5").gameObject.SetActive(true);
        infoPanel.transform.Find(JPType.ToString()).gameObject.SetActive(true);
        yield return CoroutineV2.WaitTime(2f);
        infoPanel.SetActive(false);
        yield return CoroutineV2.WaitTime(0.5f);

        // The jackpot coroutine finishes before the win is added to BonusGameTotalWin and the game
        // closes.
        yield return CoroutineV2.Single(_controller.OnJackpot(JPType, JPMoney, _thisState)).Start();

        _thisState.BonusGameTotalWin += JPMoney;
        Close();
    }

    public IEnumerator OpenCoin(int index, bool isPlaySound = true)
    {
        // The coin is locked before anything else. Each open takes the next reveal type, whichever
        // coin it is.
        CoinButtons[index].GetComponent<PokeCoinButton>().interactable = false;
        int imgType = JPStepType[nowStep];
        nowStep ++;

        // The final pick locks every coin, then waits for its animation and one more second before
        // the result.
        if (nowStep == JPStepType.Length)
        {
            foreach (GameObject btn in CoinButtons)
            {
                btn.GetComponent<PokeCoinButton>().interactable = false;
            }

            SlotController.SlotSoundPool.Play(50406);
            yield return CoroutineV2.Single(ShowCoinAni(index, imgType, false)).Start();
            yield return CoroutineV2.WaitTime(1);
            yield return CoroutineV2.Single(ShowResult()).Start();
        }
        else
        {
            // Earlier picks start their animation without waiting, so more coins can be opened
            // meanwhile.
            CoroutineV2.Single(ShowCoinAni(index,imgType, isPlaySound)).Start();
        }
    }

    IEnumerator ShowCoinAni(int index, int imgType, bool isPlaySound)
    {
        if (isPlaySound)
            SlotController.SlotSoundPool.Play(50404);

        CoinButtons[index].GetComponentInChildren<Animator>().Play(imgType.ToString());
        yield return CoroutineV2.WaitTime(1.44f);
    }

    public void OnClickCoin(int index)
    {
        // A tap resets the idle timer, so a visible hint fades out on the next frame.
        noTouchTime = 0;
        CoroutineV2.Single(OpenCoin(index)).Start();
    }
}
