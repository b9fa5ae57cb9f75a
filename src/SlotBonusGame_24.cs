/*
 * Runs a pick bonus in which each of twelve coins, once opened, reveals the next entry of the
 * server-sent step sequence, whichever coin is chosen. After the last entry it shows the jackpot
 * panel, waits for the controller's jackpot handling and closes. ImplementReadyShow resets state
 * and sets the bowl sprite from the saved treasure count. ImplementShow fades in the background,
 * plays the bowl animation, zeroes the count and reveals the coins. Update tracks idle time, shows
 * a countdown near the limit and, once the limit passes, opens every coin still interactable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HeavyDutyInspector;
using Debug = FishDebug;

public class SlotBonusGame_24 : BaseSlotBonusGame
{
    /// <summary>
    /// JPType and JPMoney come from data[0][1] and data[0][2]; JPType also names the info panel
    /// child to show.
    /// </summary>
    private int JPType;
    private double JPMoney;
    /// <summary>
    /// Seconds since the last click; OnClickCoin resets it to zero.
    /// </summary>
    private float noTouchTime;
    /// <summary>
    /// Idle limit = setting 1131 + setting 1132, so with 8 and 3 the countdown appears at 8 s and
    /// auto-opening happens after 11 s.
    /// </summary>
    private float autoFlipTime;
    private float lastShowTxtTime;
    /// <summary>
    /// When true, CheckNoTouch does nothing; it is false only between the coins appearing and the
    /// auto-open.
    /// </summary>
    private bool isAutoFlip;
    /// <summary>
    /// Index into JPStepType, advanced once per opened coin.
    /// </summary>
    private int nowStep;

    /// <summary>
    /// The array length sets how many coins must be opened before the result is shown.
    /// </summary>
    private int[] JPStepType; // 要顯示的寶石類型
    
    public Text AutoPickText;
    public Image BG;
    
    [Comment("左道右，上到下排好定點，要12個", CommentType.Info, 0)]    
    public GameObject[] CoinButtons;
    private GameObject openingEffect;
    private GameObject infoPanel;
    private GameObject treasureBowl;
    public Sprite[] TreasureMoneys;
    private int[] treasureBolwEachStateCount = new int[3];
    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);
        lastShowTxtTime = Common.Settings.CSSettingsV3.SlotFixedCvalue(_setting.ID,1132);
        autoFlipTime = Common.Settings.CSSettingsV3.SlotFixedCvalue(_setting.ID,1131) + lastShowTxtTime;
        for (int i = 0; i < treasureBolwEachStateCount.Length; i++)
        {
            treasureBolwEachStateCount[i] = (int)Common.Settings.CSSettingsV3.SlotFixedCvalue(_setting.ID,1021+i);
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
        
        treasureBowl = Instantiate(_controller.GetSlotEffect(2).GetChild(0).gameObject,transform);
        treasureBowl.SetActive(true);
        
        // Adds the back animation under each coin's "Groups" child, so CoinButtons needs at least
        // 12 entries.
        for (int i = 0; i < 12; i++)
        {
            Transform BackAnimObj = Instantiate(_controller.GetSlotEffect(4).GetChild(0), CoinButtons[i].transform.Find("Groups"));
            BackAnimObj.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 在拉霸機開始之前就會做的表演
    /// </summary>
    /// <param name="showData">背景表演所需的參數，BonusGame也在裡面，用[0]這樣的方式取出來</param>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        DebugEx.Log(showData);
        nowStep = 0;
        noTouchTime = 0;
        isAutoFlip = true;
        treasureBowl.transform.Find("Money").GetComponent<Image>().sprite = TreasureMoneys[0];
        // Same threshold walk as the base game: the sprite index equals the number of thresholds
        // reached in order.
        for (int i = 0; i < 3; i++)
        {
            if (((Setting24) _setting).CurTreasureCount >= treasureBolwEachStateCount[i])
            {
                treasureBowl.transform.Find("Money").GetComponent<Image>().sprite = TreasureMoneys[i+1];
            }
            else
            {
                break;
            }
        }
        Color txtColor = AutoPickText.color;
        // Alpha 0 is what lets CheckNoTouch's fade-in condition fire later.
        AutoPickText.color = new Color(txtColor.r, txtColor.g, txtColor.b, 0);
        
        foreach (var item in CoinButtons)
        {
            item.SetActive(false);
            item.GetComponent<PokeCoinButton>().interactable = true;
        }

        // data[0] holds the jackpot type and amount; data[1] holds the reveal sequence.
        var data = (Json)showData[0];
        DebugEx.Log(data);
        JPType = (int)data[0][1];
        JPMoney = (double)data[0][2];
        
        JPStepType = new int[data[1].Count];
        for (int i = 0; i < JPStepType.Length; i++)
        {
            JPStepType[i] = data[1][i].IntValue;
        }

        // The background stays transparent until ImplementShow fades it in.
        BG.color = new Color(1,1,1,0);


        yield return null;
    }

    protected override IEnumerator ImplementShow()
    {
        BG.DOFade(1, 2f);
        SlotController.SlotSoundPool.Play(24132);
        treasureBowl.GetComponent<Animator>().Play("Slot24_Bowl_Change");
        
        // Waits slightly longer than the 2 s fade before the count is reset.
        yield return CoroutineV2.WaitTime(2.1f);
        
        ((Setting24) _setting).CurTreasureCount = 0;
        treasureBowl.transform.Find("Money").GetComponent<Image>().sprite = TreasureMoneys[0];
        SlotController.SlotSoundPool.Play(24405);
        openingEffect.SetActive(true);
        
        yield return CoroutineV2.WaitTime(1f);
        
        openingEffect.SetActive(false);
        for (int i = 0; i < 12; i++)
        {
            CoinButtons[i].SetActive(true);
        }
        isAutoFlip = false;
        yield return null;
    }

    void Update()
    {
        CheckNoTouch();
    }
    
    private void CheckNoTouch()
    {
        if (isAutoFlip)
            return;

        noTouchTime += Time.deltaTime;

        // Alpha is checked for exactly 0 or not 0, so a fade in progress is not restarted every
        // frame.
        if (noTouchTime >= autoFlipTime - lastShowTxtTime && AutoPickText.color.a == 0)
        {
            AutoPickText.DOFade(1, 0.5f);
        }
        else if (noTouchTime < autoFlipTime - lastShowTxtTime && AutoPickText.color.a != 0)
        {
            AutoPickText.DOFade(0, 0.5f);
        }
        
        // Shows the remaining whole seconds plus one: with a limit of 11 and 8.4 s idle, (int)3.6
        // = 3.
        AutoPickText.text = string.Format(Common.Settings.CSSettingsV3.String.Get(22253),(int)(autoFlipTime - noTouchTime + 1));

        // isAutoFlip is set first so this block runs once, then each coin still open to clicks is
        // opened in index order without its own sound.
        if (noTouchTime > autoFlipTime)
        {
            isAutoFlip = true;
            SlotController.SlotSoundPool.Play(24404);
            for (int i = 0; i < CoinButtons.Length; i++)
            {
                if (CoinButtons[i].GetComponent<PokeCoinButton>().interactable)
                {
                    CoroutineV2.Single(OpenCoin(i,false)).Start(null);
                }
            }
        }
    }

    private IEnumerator ShowResult()
    {
        Common.Audio.CSAudio.StopMusic();
        SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.BonusEnd));
        infoPanel.SetActive(true);
        infoPanel.GetComponentInChildren<Text>().text = NumberExtension.ExFormatNumberWithComma(JPMoney);
        
        // Hides panel children "1", "2" and "4" and shows "5", then shows the child named by
        // JPType, which may re-enable one of those hidden.
        infoPanel.transform.Find("1").gameObject.SetActive(false);
        infoPanel.transform.Find("2").gameObject.SetActive(false);
        infoPanel.transform.Find("4").gameObject.SetActive(false);
        infoPanel.transform.Find("5").gameObject.SetActive(true);
        infoPanel.transform.Find(JPType.ToString()).gameObject.SetActive(true);
        
        yield return CoroutineV2.WaitTime(2f);
        
        infoPanel.SetActive(false);
        
        yield return CoroutineV2.WaitTime(0.5f);
        
        // Close runs only after the controller's jackpot coroutine finishes.
        yield return CoroutineV2.Single(_controller.OnJackpot(JPType, JPMoney, _thisState)).Start(null);
        Close();
    }


    public IEnumerator OpenCoin(int index,bool isPlaySound = true)
    {
        // This coin is locked first so the auto-open loop skips it.
        CoinButtons[index].GetComponent<PokeCoinButton>().interactable = false;

        // The revealed type depends only on how many coins are already open, not on which coin was
        // picked.
        int imgType = JPStepType[nowStep];
        
        nowStep++;

        // On the last step all coins are locked, and the final animation plus a 1 s pause run
        // before the result.
        if (nowStep == JPStepType.Length)
        {
            foreach (var item in CoinButtons)
            {
                item.GetComponent<PokeCoinButton>().interactable = false;
            }
            SlotController.SlotSoundPool.Play(24406);
            yield return CoroutineV2.Single(ShowCoinAni(index, imgType,false)).Start(null);
            
            yield return CoroutineV2.WaitTime(1);

            yield return CoroutineV2.Single(ShowResult()).Start(null);    
        }
        else
        {
            CoroutineV2.Single(ShowCoinAni(index, imgType,isPlaySound)).Start(null);
            
        }
    }

    private IEnumerator ShowCoinAni(int index, int imgType,bool isPlaySound)
    {
        if (isPlaySound)
        {
            SlotController.SlotSoundPool.Play(24404);
        }
        // The Animator state is named by the type number, for example type 3 → state "3".
        CoinButtons[index].GetComponentInChildren<Animator>().Play(imgType.ToString());
        yield return CoroutineV2.WaitTime(1.44f);
    }


    public void OnClickCoin(int index)
    {
        // A click restarts the idle timer, so on the next frame the countdown text fades out
        // again.
        noTouchTime = 0;
        CoroutineV2.Single(OpenCoin(index)).Start(null);
    }

}
