/*
 * Runs a pick game on twelve coin buttons that ends in a jackpot payout. ImplementInitial reads
 * the auto-pick timing and bowl thresholds from per-slot settings, caches the sprites and the
 * result panel, and places a coin visual in each button's "Groups" child. ImplementReadyShow hides
 * and re-enables the coins and reads the jackpot type, amount and reveal sequence from the data.
 * ImplementShow fades in the background, resets the shared treasure count and shows the coins.
 * Each pick, whether clicked or made by the idle timer in Update, uses the next sequence entry,
 * and the pick that uses the last entry shows the result and pays the jackpot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SlotBonusPoke_48 : BaseGameUI
{
    private int JPType;
    private double JPMoney;

    [HeavyDutyInspector.Comment("倒數時間設定選擇戳的感應區的Text", HeavyDutyInspector.CommentType.Info)]
    public Text AutoPickText;

    /// <summary>
    /// Idle seconds since the last click, total idle time before auto-pick, and how long before
    /// auto-pick the countdown text appears; isAutoFlip set to true stops the idle timer, and
    /// nowStep is the next index into JPStepType.
    /// </summary>
    float noTouchTime = 0;
    float autoFlipTime = 0;
    float lastShowTxtTime = 0;
    bool isAutoFlip = false;
    int nowStep = 0;

    int[] JPStepType;

    public Image BG;

    [HeavyDutyInspector.Comment("左道右，上到下排好定點，要12個", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] CoinButtons;

    GameObject openingEffect;
    GameObject infoPanel;
    GameObject treasureBowl;
    public Sprite[] TreasureMoneys;

    int[] treasureBolwEachStateCount = new int[3];

    protected BaseBonusState _thisState
    {
        get
        {
            return (BaseBonusState)_baseState;
        }
    }

    protected override void ImplementInitial(params object[] initData)
    {
        base.ImplementInitial(initData);

        lastShowTxtTime = Common.Settings.CSSettingsV3.SlotFixedCvalue(_setting.ID, 1132);
        // Auto-pick fires after value 1131 plus value 1132 idle seconds, and the text appears
        // after value 1131 seconds; for example, 5 and 3 give auto-pick at 8 s and the text at 5
        // s.
        autoFlipTime = Common.Settings.CSSettingsV3.SlotFixedCvalue(_setting.ID, 1131) + lastShowTxtTime;

        for (int i = 0; i < treasureBolwEachStateCount.Length; i++)
        {
            treasureBolwEachStateCount[i] = (int)Common.Settings.CSSettingsV3.SlotFixedCvalue(_setting.ID, 1021 + i);
        }

        TreasureMoneys = new Sprite[4];
        for (int i = 0; i < TreasureMoneys.Length; i++)
        {
            TreasureMoneys[i] = _controller.GetSlotEffect(2).GetChild(1).GetChild(i).GetComponent<Image>().sprite;
        }

        infoPanel = _controller.GetSlotEffect(6).GetChild(0).gameObject;
        infoPanel.SetActive(false);

        // Needs at least 12 entries in CoinButtons, each with a "Groups" child.
        for (int i = 0; i < 12; i++)
        {
            Transform t = UnityEngine.Object.Instantiate(_controller.GetSlotEffect(4).GetChild(0), CoinButtons[i].transform.Find("Groups"));
            t.gameObject.SetActive(true);
        }
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        DebugEx.Log(showData);
        nowStep = 0;
        noTouchTime = 0;    // 重置計時
        isAutoFlip = true;  // 關掉自動點擊
        SetJpData(_setting.ID);

        Color c = AutoPickText.color;
        AutoPickText.color = new Color(c.r, c.g, c.b, 0);

        foreach (var item in CoinButtons)
        {
            item.SetActive(false);
            item.GetComponent<PokeCoinButton>().interactable = true;
        }
        Json data = (Json)showData[0];
        DebugEx.Log(data);
        // data[0] holds the jackpot type and amount, and the length of data[1] sets how many picks
        // are made before the result.
        JPType = data[0][1];
        JPMoney = data[0][2];
        JPStepType = new int[data[1].Count];
        for (int i = 0; i < JPStepType.Length; i++)
        {
            JPStepType[i] = data[1][i].IntValue;
        }

        BG.color = new Color(1, 1, 1, 0);
        yield return null;
    }
    protected override IEnumerator ImplementShow()
    {
        BG.DOFade(1, 2.0f);
        ((Setting48)_setting).CurTreasureCount = 0;
        SlotController.SlotSoundPool.Play(48405);
        // isAutoFlip stays true until the coins appear, so idle time does not build up during the
        // intro.
        yield return CoroutineV2.WaitTime(1.0f);
        _controller.GetSlotEffect(3).GetChild(0).gameObject.SetActive(false);
        for (int i = 0; i < 12; i++)
        {
            CoinButtons[i].SetActive(true);
        }
        isAutoFlip = false;  // 打開自動點擊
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
        // The checks on alpha start each fade only once, not on every frame; the fade-out runs
        // when a click has reset the idle time.
        if (noTouchTime >= autoFlipTime - lastShowTxtTime)
        {
            Color c = AutoPickText.color;
            if (c.a == 0)
            {
                AutoPickText.DOFade(1, 0.5f);
            }
        }
        else if (noTouchTime < autoFlipTime - lastShowTxtTime)
        {
            if (AutoPickText.color.a != 0)
            {
                AutoPickText.DOFade(0, 0.5f);
            }
        }
        // Shows the remaining seconds plus one, cut to an integer; for example, 8 − 6.3 + 1 = 2.7
        // is shown as 2.
        AutoPickText.text = string.Format(Common.Settings.CSSettingsV3.String.Get(22253), (int)(autoFlipTime - noTouchTime + 1));

        // On timeout, every coin still enabled is opened without its own sound, and one pick sound
        // plays for all of them.
        if (noTouchTime > autoFlipTime)
        {
            isAutoFlip = true;
            SlotController.SlotSoundPool.Play(48404);
            for (int i = 0; i < CoinButtons.Length; i++)
                if (CoinButtons[i].GetComponent<PokeCoinButton>().interactable)
                    CoroutineV2.Single(OpenCoin(i, false)).Start(null);
        }
    }

    IEnumerator ShowResult()
    {
        Common.Audio.CSAudio.StopMusic();
        SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.BonusEnd));
        infoPanel.SetActive(true);
        infoPanel.GetComponentInChildren<Text>().text = JPMoney.ExFormatNumberWithComma();
        // Hides panel children "1", "2" and "4", shows "5", and then shows the child named after
        // JPType.
        infoPanel.transform.Find("1").gameObject.SetActive(false);
        infoPanel.transform.Find("2").gameObject.SetActive(false);
        infoPanel.transform.Find("4").gameObject.SetActive(false);
        infoPanel.transform.Find("5").gameObject.SetActive(true);
        infoPanel.transform.Find(JPType.ToString()).gameObject.SetActive(true);

        yield return CoroutineV2.WaitTime(3.5f);
        infoPanel.SetActive(false);
        yield return CoroutineV2.WaitTime(0.5f);
        // The jackpot is paid and added to the bonus total only after the panel has shown for 3.5
        // s and a further 0.5 s has passed.
        yield return CoroutineV2.Single(_controller.OnJackpot(JPType, JPMoney, _thisState)).Start(null);
        _thisState.BonusGameTotalWin += JPMoney;
        Close(null);
    }

    public IEnumerator OpenCoin(int index, bool isPlaySound = true)
    {
        // Disabling the coin before reading the step stops one coin from using two steps.
        CoinButtons[index].GetComponent<PokeCoinButton>().interactable = false;
        int imgType = JPStepType[nowStep];
        nowStep++;
        // On the last step, every coin is locked, the coin animation and 1 s more are awaited, and
        // then the result is shown.
        if (nowStep == JPStepType.Length)
        {
            foreach (GameObject item in CoinButtons)
            {
                item.GetComponent<PokeCoinButton>().interactable = false;
            }
            SlotController.SlotSoundPool.Play(48406);
            yield return CoroutineV2.Single(ShowCoinAni(index, imgType, false)).Start(null);
            yield return CoroutineV2.WaitTime(1.0f);
            yield return CoroutineV2.Single(ShowResult()).Start(null);
        }
        else
        {
            // Earlier picks animate without waiting, so quick picks are not held up.
            CoroutineV2.Single(ShowCoinAni(index, imgType, isPlaySound)).Start(null);
        }
    }

    private IEnumerator ShowCoinAni(int index, int imgType, bool isPlaySound)
    {
        if (isPlaySound)
            SlotController.SlotSoundPool.Play(48404);
        // Animator states are named by the image type number.
        CoinButtons[index].GetComponentInChildren<Animator>().Play((imgType).ToString());
        yield return CoroutineV2.WaitTime(1.44f);
    }

    public void OnClickCoin(int index)
    {
        // A click restarts the idle timer, so the countdown text fades out on the next frame.
        noTouchTime = 0;
        CoroutineV2.Single(OpenCoin(index)).Start(null);
    }
}
