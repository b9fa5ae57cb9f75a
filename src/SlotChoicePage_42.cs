/*
 * Shows a two-button choice page with ids 1 and 2 and plays out the pick. ImplementReadyShow takes
 * the main state from showData[1]. ImplementShow resets both buttons to their idle animation and
 * hides the result panels. ClickBtn accepts only the first click of each showing and starts
 * PlayAni, which plays the chosen side's dance, hides the other button and fills the chosen panel
 * from the run data entries "ft" and "fi" before closing the page. ImplementHide scales the page
 * up before the base hide.
 */
using Common.Settings;
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Common.Audio;

public class SlotChoicePage_42 : BaseChoicePage
{

    public enum slot42ChoiceType
    {
        freespin,
        holdspin,
        none,
    }

    public GameObject leftObj;

    public GameObject rightObj;

    public GameObject showContent;

    private Animator leftAniObj;

    private Animator rightAniObj;

    private GameObject leftWaitAniObj;
    private GameObject rightWaitAniObj;

    private GameObject leftDanceAniObj;
    private GameObject rightDanceAniObj;

    private MainState_42 baseState;

    public GameObject[] leftAnsObjs;

    public GameObject[] rightAnsObjs;

    public Text leftFreeTimeText;

    public Text rightFreeTimeText;

    public Text leftFreeWildNumText;

    public Text rightFreeWildNumText;

    /// <summary>
    /// Set by the first click of a showing; ImplementShow clears it so the next showing accepts a
    /// click again.
    /// </summary>
    private bool bPlay = false;

    protected override int MinId
    {
        get
        {
            return 1;
        }
    }

    protected override int MaxId
    {
        get
        {
            return 2;
        }
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        baseState = (MainState_42)showData[1];
        yield return base.ImplementReadyShow(showData);
    }

    protected override IEnumerator ImplementShow()
    {
        bPlay = false;

        // The effects are attached only on the first showing, detected through the cached object;
        // later showings only switch wait on and dance off.
        if(leftWaitAniObj == null)
        {
            BTNS[0].gameObject.ExAddChild(_controller.GetSlotEffect(4).gameObject);

            // Expects the attached effect at child 1 of the button, with its first child holding
            // the dance object at index 0 and the wait object at index 1.
            BTNS[0].gameObject.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);

            leftWaitAniObj = BTNS[0].gameObject.transform.GetChild(1).GetChild(0).GetChild(1).gameObject;

            leftWaitAniObj.gameObject.SetActive(true);

            leftDanceAniObj = BTNS[0].gameObject.transform.GetChild(1).GetChild(0).GetChild(0).gameObject;

            leftDanceAniObj.gameObject.SetActive(false);
        }else
        {
            leftWaitAniObj.gameObject.SetActive(true);
            leftDanceAniObj.gameObject.SetActive(false);
        }

        if(rightWaitAniObj == null)
        {
            BTNS[1].gameObject.ExAddChild(_controller.GetSlotEffect(5).gameObject);

            BTNS[1].gameObject.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);

            rightWaitAniObj = BTNS[1].gameObject.transform.GetChild(1).GetChild(0).GetChild(1).gameObject;

            rightWaitAniObj.gameObject.SetActive(true);

            rightDanceAniObj = BTNS[1].gameObject.transform.GetChild(1).GetChild(0).GetChild(0).gameObject;

            rightDanceAniObj.gameObject.SetActive(false);
        }else
        {
            rightWaitAniObj.gameObject.SetActive(true);
            rightDanceAniObj.gameObject.SetActive(false);
        }

        // Both answer arrays need at least three entries; all are hidden so that only the one
        // picked by "ft" shows later.
        for (int i = 0; i <= 2; i++)
        {
            leftAnsObjs[i].SetActive(false);
            rightAnsObjs[i].SetActive(false);
        }
        BTNS[0].gameObject.SetActive(true);

        BTNS[1].gameObject.SetActive(true);

        leftObj.SetActive(false);

        rightObj.SetActive(false);

        // Undoes the 1.5 scale left by ImplementHide.
        transform.localScale = Vector3.one;

        showContent.SetActive(true);

        yield return base.ImplementShow();
    }

    public override void ClickBtn(int id)
    {
        if(!bPlay)
        {
            Clear();

            PlayAni(id).Single().Start(null);

            bPlay = true;
        }
    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        // The scale-up and the wait both last 0.5 s, so the base hide starts once the tween ends.
        transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f);

        yield return new WaitForSeconds(0.5f);

        yield return base.ImplementHide(hideData);
    }

    public  IEnumerator PlayAni(int id)
    {
        showContent.SetActive(false);

        if (id == 1)
        {
            leftDanceAniObj.SetActive(true);

            leftWaitAniObj.SetActive(false);
        }
        else
        {
            rightDanceAniObj.SetActive(true);

            rightWaitAniObj.SetActive(false);
        }

        // Lets the dance play for 2.7 s before the result appears.
        yield return new WaitForSeconds(2.7f);

        if (id == 1)
        {
            if (BTNS[1])
            {
                BTNS[1].gameObject.SetActive(false);

                // "ft" selects which answer object to show, and "fi" selects the BonusInfo row for
                // the wild count and retrigger texts.
                leftAnsObjs[(int)baseState.GameRunData["ft"]].SetActive(true);

                leftObj.SetActive(true);

                leftFreeWildNumText.text = string.Format(CSSettingsV3.String.Get(22327), CSSettingsV3.Slot042.BonusInfo[(int)baseState.GameRunData["fi"]].Wilds.ToString());

                leftFreeTimeText.text = CSSettingsV3.Slot042.BonusInfo[(int)baseState.GameRunData["fi"]].Retrigger.ToString();
            }
        }
        else
        {
            if (BTNS[0])
            {
                BTNS[0].gameObject.SetActive(false);

                rightAnsObjs[(int)baseState.GameRunData["ft"]].SetActive(true);

                rightObj.SetActive(true);

                rightFreeWildNumText.text = string.Format(CSSettingsV3.String.Get(22327), CSSettingsV3.Slot042.BonusInfo[(int)baseState.GameRunData["fi"]].Wilds.ToString());

                rightFreeTimeText.text = CSSettingsV3.Slot042.BonusInfo[(int)baseState.GameRunData["fi"]].Retrigger.ToString();
            }
        }

        // The result stays up for 3 s, then Close starts the hide.
        yield return new WaitForSeconds(3f);

        Close();
    }
}
