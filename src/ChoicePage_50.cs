/*
 * Builds and runs a page of choice buttons: initialisation attaches an effect to every button and
 * a result panel to the button with id 5, then fills that panel with text, a reel background and
 * two labels. Before showing, the page goes transparent and each button's two state children are
 * hidden; showing fades it in. A click stores the id in clickID, marks the chosen button and the
 * others, then defers to the base. On hide, clickID 5 first plays the panel, configured from
 * free-game settings picked by TagRsData[1]. A timed effect follows, then the base hide.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChoicePage_50 : BaseChoicePage
{
    public CanvasGroup Reels, Times;
    public GameObject FreeGameTxt;
    public GameObject WayText, ReelsText;

    public GameObject ReelBG;
    public GameObject[] Ways;
    private GameObject mysteryObj;
    int clickID;

    /// <summary>
    /// Maps a spin count from the settings to a child index under Result/Times; for example 10
    /// spins selects child 2. A count that is not a key throws in ShowMysteryEffect.
    /// </summary>
    private Dictionary<int, int> timesIndex = new Dictionary<int, int>()
    {
        {3, 0},
        {5, 1},
        {10, 2},
        {15, 3}
    };

    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);

        for (int i = 0; i < BTNS.Length; i++)
        {
            // Each button gets a centred copy of the first child of slot effect 9.
            var BtnEffect = BTNS[i].gameObject.ExAddChild(_controller.GetSlotEffect(9).GetChild(0).gameObject);
            BtnEffect.transform.localPosition = Vector3.zero;
        }

        // Index 4 is the button whose 1-based id is 5, which is the id ImplementHide checks before
        // playing this panel.
        mysteryObj = BTNS[4].gameObject.ExAddChild(_controller.GetSlotEffect(13).GetChild(0).gameObject);
        mysteryObj.transform.localPosition = Vector3.zero;

        var tmp = mysteryObj.transform.Find("Result/Times").gameObject.ExAddChild(FreeGameTxt, null, true);
        tmp.transform.localPosition = Vector3.zero;
        // Only the Text components of this one clone are collected, and they are filled with a
        // localized string further down.
        var txts = tmp.GetComponentsInChildren<Text>();
    
        mysteryObj.transform.Find("Result/Reels/BG").gameObject.ExAddChild(ReelBG, null, true).transform.localPosition =
            Vector3.zero;
        // The two labels sit at fixed vertical offsets of -122 and -40 under Result/Reels.
        mysteryObj.transform.Find("Result/Reels").gameObject.ExAddChild(WayText, null, true).transform.localPosition =
            new Vector2(0, -122);
        mysteryObj.transform.Find("Result/Reels").gameObject.ExAddChild(ReelsText, null, true).transform.localPosition =
            new Vector2(0, -40);

        foreach (var txt in txts)
            txt.text = Common.Settings.CSSettingsV3.String.Get(22315);
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        Reels.alpha = 1;
        Times.alpha = 1;
        mysteryObj.SetActive(false);

        // The page stays invisible until ImplementShow fades it back in.
        this.GetComponent<CanvasGroup>().alpha = 0;

        for (var i = 0; i < BTNS.Length; i++)
        {
            // Both state children are hidden, so no button still shows a choice from the previous
            // round.
            BTNS[i].transform.GetChild(1).gameObject.SetActive(false);
            BTNS[i].transform.GetChild(2).gameObject.SetActive(false);
        }

        yield return base.ImplementReadyShow(showData);
    }

    protected override IEnumerator ImplementShow()
    {
        // The fade is not awaited: the coroutine returns after one frame while the 0.5 s fade runs
        // on.
        this.GetComponent<CanvasGroup>().DOFade(1, 0.5f);

        yield return null;
    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        yield return CoroutineV2.WaitTime(0.667f);
        // Only a click on the fifth button plays the panel; any other id goes straight to the
        // shared effect.
        if (clickID == 5)
        {
            yield return CoroutineV2.Single(ShowMysteryEffect());
        }

        _controller.GetSlotEffect(10).GetChild(0).gameObject.SetActive(true);
        // A five-unit countdown turns effect 10 off again, independently of this coroutine, so the
        // effect outlives the base hide.
        TimerEx.Countdown(5).OnCompleted(_ =>
            {
                _controller.GetSlotEffect(10).GetChild(0).gameObject.SetActive(false);
            })
            .Start();
        yield return CoroutineV2.WaitTime(0.83f);
        // Resetting clickID stops the next hide from replaying the panel unless the button is
        // clicked again.
        clickID = -1;

        yield return base.ImplementHide(hideData);
    }

    public override void ClickBtn(int id)
    {
        clickID = id;
        for (var i = 0; i < BTNS.Length; i++)
        {
            // Ids are 1-based, so id 3 marks index 2: child 2 is shown on that button and child 1
            // on all the others.
            BTNS[i].transform.GetChild(1).gameObject.SetActive(i != id - 1);
            BTNS[i].transform.GetChild(2).gameObject.SetActive(i == id - 1 ? true : false);
        }

        base.ClickBtn(id);
    }

    private IEnumerator ShowMysteryEffect()
    {
        // Rows and spins come from the same FreeInfo entry. Rows must be 3 to 6 for Ways[rows - 3]
        // and the child loop below; for example rows 4 picks Ways[1] and turns on child 2 of
        // Result/Reels.
        var rows = Common.Settings.CSSettingsV3.Slot050.FreeInfo[_baseState.TagRsData[1].IntValue].Rows;
        var times = Common.Settings.CSSettingsV3.Slot050.FreeInfo[_baseState.TagRsData[1].IntValue].Spins;
        var reelsTrans = mysteryObj.transform.Find("Result/Reels");
        var timesTrans = mysteryObj.transform.Find("Result/Times");

        mysteryObj.transform.Find("Result/Reels").gameObject.ExAddChild(Ways[rows - 3], null, true).transform.localPosition =
            new Vector2(0, -90);
        // Children 1 to 4 of Result/Reels and children 0 to 3 of Result/Times are toggled so that
        // exactly the matching one in each group is visible.
        for (var i = 0; i < 4; i++)
        {
            reelsTrans.GetChild(i + 1).gameObject.SetActive(rows - 3 == i);
            timesTrans.GetChild(i).gameObject.SetActive(timesIndex[times] == i);
        }

        mysteryObj.SetActive(true);

        // Timing adds up to 4 s: reels fade over 0.167 s, times start fading at 1.384 s over 0.283
        // s, then a 2.616 s hold.
        Reels.DOFade(0, 0.167f);
        yield return CoroutineV2.WaitTime(1.384f);
        Times.DOFade(0, 0.283f);
        yield return CoroutineV2.WaitTime(2.616f);
    }
}
