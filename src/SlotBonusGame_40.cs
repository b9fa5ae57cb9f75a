/*
 * Runs a pick-a-coin bonus round. ImplementReadyShow reads a Json of [step types, JP type, JP
 * money] plus a flag saying whether the round was entered from the main game, then re-enables the
 * coin buttons. ImplementShow waits for the matching door animation before idle timing starts.
 * Update then counts idle time, fades in a countdown hint, and at timeout opens every coin still
 * interactable. Each opened coin uses the next step type in order. After the last one, the JP
 * money is shown, added to BonusGameTotalWin, the door closes and the game closes.
 */
using Common.Audio;
using Common.Settings;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlotBonusGame_40 : BaseSlotBonusGame
{
    public Text GodPotText;

    private int JPType;
    private double JPMoney;

    private float noTouchTime;
    private float autoFlipTime;
    private float finalShowTxtTime;
    private bool isAutoFlip;

    private int nowStep;
    private int[] JPStepType;

    public Text AutoPickText;

    [Comment("左到右，上到下排好定點，要12個", CommentType.Info)]
    public GameObject[] CoinButtons;
    public GameObject CloudContent;

    private GameObject infoPanel;
    public GameObject DoorAni_Main;
    public GameObject DoorAni_Free;
    private bool isFromMainGame;

    public SlotBonusGame_40()
    {
    }

    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);
        finalShowTxtTime = CSSettingsV3.SlotFixedCvalue(_setting.ID, (int)SlotDefaultSetting.TurnDelayTime);
        // The auto-open delay is the stop time plus finalShowTxtTime, so the hint appears
        // finalShowTxtTime seconds before coins open. With a stop time of 10 and a turn delay of
        // 3, autoFlipTime is 13 and the hint appears at 10 seconds.
        autoFlipTime = CSSettingsV3.SlotFixedCvalue(_setting.ID, (int)SlotDefaultSetting.BonusGameStopTime) + finalShowTxtTime;
        infoPanel = _controller.GetSlotEffect(9).GetChild(0).gameObject;
        infoPanel.SetActive(false);

        GameObject.Instantiate(_controller.GetSlotEffect(3).gameObject, CloudContent.transform).SetActive(true);
        foreach (Transform tr in CloudContent.transform.GetChild(0).transform)
        {
            tr.gameObject.SetActive(true);
        }
        // CoinButtons needs at least 12 entries, each with a "Groups" child.
        for (int i = 0; i < 12; i++)
        {
            var ins = GameObject.Instantiate(_controller.GetSlotEffect(4).GetChild(0), CoinButtons[i].transform.Find("Groups"));
            ins.gameObject.SetActive(true);
        }
        DoorAni_Main = _controller.GetSlotEffect(8).Find("Open").gameObject;
        DoorAni_Free = _controller.GetSlotEffect(10).Find("Open").gameObject;
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        DebugEx.Log(showData);
        nowStep = 0;
        noTouchTime = 0;
        // While isAutoFlip is true, CheckNoTouch does nothing, so idle time only counts once
        // ImplementShow clears it.
        isAutoFlip = true;
        var color = AutoPickText.color;
        color.a = 0;
        // The hint starts fully transparent, so the fade-in check in CheckNoTouch sees alpha 0.
        AutoPickText.color = color;

        foreach (GameObject item in CoinButtons)
        {
            item.SetActive(true);
            item.GetComponent<PokeCoinButton>().interactable = true;
        }

        isFromMainGame = (bool)showData[1];

        Json data = (Json)showData[0];
        DebugEx.Log(new object[] { data });
        JPType = data[1];
        JPMoney = data[2];
        // The number of step types is the number of picks before the round ends.
        JPStepType = new int[data[0].Count];
        for (int i = 0; i < JPStepType.Length; i++)
        {
            JPStepType[i] = data[0][i].IntValue;
        }

        GodPotText.text = NumberExtension.ExFormatNumberWithComma(SlotController.CommonData.GetTotalBet(_setting.ID) * 300L);
        yield return null;
    }

    protected override IEnumerator ImplementShow()
    {
        if (isFromMainGame)
        {
            // The idle timer stays paused until the chosen door animation reaches 99% of its
            // length, and then the door is hidden.
            yield return new WaitUntil(() => DoorAni_Main.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.67f);
            yield return new WaitUntil(() => DoorAni_Main.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f);
            DoorAni_Main.SetActive(false);
        }
        else
        {
            yield return new WaitUntil(() => DoorAni_Free.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.67f);
            yield return new WaitUntil(() => DoorAni_Free.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f);
            DoorAni_Free.SetActive(false);
        }
        yield return CoroutineV2.WaitTime(0.67f);
        isAutoFlip = false;
        yield return null;
    }

    private void Update()
    {
        CheckNoTouch();
    }

    private void CheckNoTouch()
    {
        if (isAutoFlip)
        {
            return;
        }

        noTouchTime += Time.deltaTime;
        // A fade-in starts only while alpha is exactly 0. Once the tween raises alpha, later
        // frames do not start another fade-in.
        if (noTouchTime >= autoFlipTime - finalShowTxtTime)
        {
            var color = AutoPickText.color;
            if (color.a == 0)
            {
                AutoPickText.DOFade(1, 0.5f);
            }
        }
        else
        {
            if (AutoPickText.color.a != 0)
            {
                AutoPickText.DOFade(0, 0.5f);
            }
        }

        AutoPickText.text = string.Format(CSSettingsV3.String.Get((int)GameIntegratedString.FreeCoinPickHint),
            (int)(autoFlipTime - noTouchTime + 1));

        if (noTouchTime > autoFlipTime)
        {
            // Setting the flag stops further counting. One sound plays for the whole auto-open,
            // and each coin opens without its own sound.
            isAutoFlip = true;
            SlotController.SlotSoundPool.Play(40404);
            //強制開啟
            for (int i = 0; i < CoinButtons.Length; i++)
            {
                if (CoinButtons[i].GetComponent<PokeCoinButton>().interactable)
                {
                    CoroutineV2.Single(OpenCoin(i, false)).Start();
                }
            }
        }
    }

    private IEnumerator ShowResult()
    {
        CSAudio.StopMusic();
        SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.BonusEnd));
        infoPanel.SetActive(true);
        infoPanel.transform.Find("TextNum").GetComponent<Text>().text = JPMoney.ExFormatNumberWithComma();
        yield return CoroutineV2.WaitTime(3);
        infoPanel.SetActive(false);
        yield return CoroutineV2.WaitTime(0.5f);

        // The JP money is added only after the panel has been shown for 3 seconds and hidden for
        // 0.5 seconds.
        _thisState.BonusGameTotalWin += JPMoney;
        SlotController.SlotSoundPool.Play(40407);

        if (isFromMainGame)
        {
            DoorAni_Main.SetActive(true);
            DoorAni_Main.GetComponent<Animator>().Play("Door_Close");
        }
        else
        {
            DoorAni_Free.SetActive(true);
            DoorAni_Free.GetComponent<Animator>().Play("Door_Close");
        }
        // Close runs 0.267 seconds after the door-close animation starts.
        yield return CoroutineV2.WaitTime(0.267f);
        Close();
    }

    public IEnumerator OpenCoin(int index, bool isPlaySound = true)
    {
        // Each pick disables its own button and uses JPStepType[nowStep]. When nowStep reaches the
        // length, every coin is locked, the coin animation and 1 more second are awaited, and
        // ShowResult runs. With three step types, the third pick ends the round.
        CoinButtons[index].GetComponent<PokeCoinButton>().interactable = false;
        int imgType = JPStepType[nowStep];
        nowStep++;
        if (nowStep == JPStepType.Length)
        {
            foreach (GameObject item in CoinButtons) 
            {
                item.GetComponent<PokeCoinButton>().interactable = false;
            }
            SlotController.SlotSoundPool.Play(40406);
            yield return CoroutineV2.Single(ShowCoinAni(index, imgType, false)).Start();
            yield return CoroutineV2.WaitTime(1);
            yield return CoroutineV2.Single(ShowResult()).Start();
        }
        else
        {
            // Earlier picks start their animation without waiting for it.
            CoroutineV2.Single(ShowCoinAni(index, imgType, isPlaySound)).Start();
        }
    }

    private IEnumerator ShowCoinAni(int index, int imgType, bool isPlaySound)
    {
        if (isPlaySound)
        {
            SlotController.SlotSoundPool.Play(40404);
        }
        // The Animator state name is the step type as text, so type 2 plays state "2".
        CoinButtons[index].GetComponentInChildren<Animator>().Play(imgType.ToString());
        yield return CoroutineV2.WaitTime(1.44f);
    }

    public void OnClickCoin(int index)
    {
        // A click resets the idle timer, which restarts the hint countdown.
        noTouchTime = 0;
        CoroutineV2.Single(OpenCoin(index, true)).Start();
    }
}
