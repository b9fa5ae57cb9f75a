/*
 * Runs a choice screen where the player picks one button; the pick is highlighted and bounced and
 * the others are dimmed. ImplementReadyShow resets the buttons and sets up the effects before the
 * base show, and ClickBtn gives visual feedback before handing over to the base class.
 * ImplementHide reads the server's TagRsData: choices up to 5 lead to free spins, and choice 5
 * first plays two roulette tweens over the up and down slot rows, each landing on a slot derived
 * from TagRsData[1]. Larger choices lead to the bonus game. SetAlpha serves both the dimming and
 * the roulette highlight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ChoicePage_51 : BaseChoicePage
{
    [HeavyDutyInspector.Comment("Bg", HeavyDutyInspector.CommentType.Info)]
    public Image Bg;

    [HeavyDutyInspector.Comment("BTN_CLICK_ANI_CON", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] BTN_CLICK_ANI_CON;

    [HeavyDutyInspector.Comment("MYSTERIOUS_ANI_CON", HeavyDutyInspector.CommentType.Info)]
    public GameObject MYSTERIOUS_ANI_CON;

    [HeavyDutyInspector.Comment("MYSTERIOUS_UP_CON", HeavyDutyInspector.CommentType.Info)]
    public GameObject MYSTERIOUS_UP_CON;

    [HeavyDutyInspector.Comment("MYSTERIOUS_DOWN_CON", HeavyDutyInspector.CommentType.Info)]
    public GameObject MYSTERIOUS_DOWN_CON;

    [HeavyDutyInspector.Comment("RND_UP_CON", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] RND_UP_CON;

    [HeavyDutyInspector.Comment("RND_DOWN_CON", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] RND_DOWN_CON;

    [HeavyDutyInspector.Comment("RND_CENTER_PIC", HeavyDutyInspector.CommentType.Info)]
    public GameObject RND_CENTER_PIC;

    /// <summary>
    /// Button id (1-based) that adds the mysterious effects on click and the up/down roulette
    /// before free spins.
    /// </summary>
    private const int MysteriousChoice = 5;
    /// <summary>
    /// Alpha used for unchosen buttons and unlit roulette slots.
    /// </summary>
    private const float alphaNum = 0.3f;

    protected override int AssignId{ get { return 1; } }

    protected override int MinId { get { return 11; } }
    protected override int MaxId { get { return 27; } }

    protected override IEnumerator ImplementReadyShow(params object[] showData)
    {
        // BTN_CLICK_ANI_CON is indexed by this BTNS loop, so it needs at least as many entries as
        // BTNS.
        for (int i = 0; i < BTNS.Length; i++)
        {
            // Passes each container and the first child of slot effect 2 to ExAddChild, then hides
            // the container until its button is chosen.
            GameObjectExtension.ExAddChild(BTN_CLICK_ANI_CON[i], _controller.GetSlotEffect(2).GetChild(0).gameObject, null, true);
            BTN_CLICK_ANI_CON[i].SetActive(false);
            BTNS[i].enabled = true;
            BTNS[i].interactable = true;
        }

        GameObjectExtension.ExAddChild(MYSTERIOUS_ANI_CON, _controller.GetSlotEffect(3).GetChild(0).gameObject, null, true);
        MYSTERIOUS_ANI_CON.SetActive(false);
        RND_CENTER_PIC.SetActive(false);

        yield return base.ImplementReadyShow(showData);
    }

    /// <summary>
    /// id is 1-based, so button i matches id i + 1.
    /// </summary>
    public override void ClickBtn(int id)
    {
        SlotController.SlotSoundPool.Play(51133);

        for (int i = 0; i < BTNS.Length; i++)
        {
            if (id != i + 1)
            {
                SetAlpha(BTNS[i].gameObject, alphaNum);
            }
            else
            {
                if (id == MysteriousChoice)
                {
                    MYSTERIOUS_ANI_CON.SetActive(true);
                    RND_CENTER_PIC.SetActive(true);
                }
                BTN_CLICK_ANI_CON[i].SetActive(true);
                RunScaleAndMove(BTNS[i].transform);
            }
        }

        base.ClickBtn(id);
    }

    /// <summary>
    /// Grows to 1.1 and rises 10 units over 0.5 s, then goes back. The return move reads
    /// localPosition at completion, which is the raised position, so the button ends where it
    /// began.
    /// </summary>
    private void RunScaleAndMove(Transform trans)
    {
        trans.DOScale(1.1f, 0.5f).OnComplete(()=> { trans.DOScale(1f, 0.5f); });
        trans.DOLocalMoveY(trans.localPosition.y + 10, 0.5f).OnComplete(()=> { trans.DOLocalMoveY(trans.localPosition.y - 10, 0.5f); });
    }

    /// <summary>
    /// Lights one of four slots and dims the other three. index is the tween counter, and (index -
    /// 1) % 4 maps 1..4, 5..8, 9.. onto slots 0..3, so the light cycles round the row. The early
    /// return, taken when the slot's first Image is already opaque, keeps the per-frame OnUpdate
    /// calls from replaying the sound while the counter holds one value.
    /// </summary>
    private void RunRnd(int index, string UD)
    {
        index = (index - 1) % 4;
        // Any string other than "Up" selects the down row.
        var cons = UD == "Up" ? RND_UP_CON : RND_DOWN_CON;
        var imgs = cons[index].GetComponentsInChildren<Image>();
        if (imgs[0].color.a == 1f)
            return;

        SlotController.SlotSoundPool.Play(51134);
        SetAlpha(cons[index], 1f);

        for (int i = 0; i <= 3; i++)
        {
            if (i != index)
                SetAlpha(cons[i], alphaNum);
        }
    }

    private void SetAlpha(GameObject target, float alpha)
    {
        ArrayExtension.ForEach(target.GetComponentsInChildren<Image>(), x => x.color = new Color(x.color.r, x.color.g, x.color.b, alpha));
        ArrayExtension.ForEach(target.GetComponentsInChildren<Text>(), x => x.color = new Color(x.color.r, x.color.g, x.color.b, alpha));
    }

    protected override IEnumerator ImplementHide(params object[] hideData)
    {
        yield return CoroutineV2.WaitTime(1f);

        // The chosen button recorded by the server: 5 or less leads to free spins, above 5 to the
        // bonus game.
        var choiceBtn = (int)_baseState.TagRsData[0];
        if (choiceBtn <= MysteriousChoice)
        {
            if (choiceBtn == MysteriousChoice)
            {
                var numStart = 1;
                var id = (int)(_baseState.TagRsData[1]);
                // Both values come from id relative to 11. For example, id 16 gives spinIndex 8 +
                // (5/4 + 1) = 10 and wildIndex 8 + (5%4 + 1) = 10, so each tween counts 1 to 10
                // and stops on slot (10 - 1) % 4 = 1 after going round the row twice.
                var spinIndex = 8 + ((id - 11) / 4 + 1);
                var wildIndex = 8 + ((id - 11) % 4 + 1);

                // The integer tween drives RunRnd for 6 s. The 6.5 s wait lets it end before the
                // marker is attached to the final slot, which uses the same (spinIndex - 1) % 4
                // mapping.
                DOTween.To(() => numStart, (x) => numStart = x, spinIndex, 6).OnUpdate(() => { RunRnd(numStart, "Up"); });
                yield return CoroutineV2.WaitTime(6.5f);
                SlotController.SlotSoundPool.Play(51135);
                GameObjectExtension.ExAddChild(MYSTERIOUS_UP_CON, RND_UP_CON[(spinIndex - 1) % 4], null, true);

                // The counter is reset so the down roulette also starts on slot 0.
                numStart = 1;
                SlotController.SlotSoundPool.Play(51134);
                DOTween.To(() => numStart, (x) => numStart = x, wildIndex, 6).OnUpdate(() => { RunRnd(numStart, "Down"); });
                yield return CoroutineV2.WaitTime(6.5f);
                SlotController.SlotSoundPool.Play(51135);
                GameObjectExtension.ExAddChild(MYSTERIOUS_DOWN_CON, RND_DOWN_CON[(wildIndex - 1) % 4], null, true);
            }

            yield return ((MainState_51)_baseState).IniFreeSpinInfo();
        }
        else
        {
            yield return ((MainState_51)_baseState).IniBonusGameInfo();
        }

        yield return CoroutineV2.WaitTime(2f);

        // Fades every Image, Text and Outline on the page over 2 s, and the matching wait lets the
        // fade finish before the base hide.
        ArrayExtension.ForEach(transform.GetComponentsInChildren<Image>(), x => x.DOFade(0f, 2f));
        ArrayExtension.ForEach(transform.GetComponentsInChildren<Text>(), x => x.DOFade(0f, 2f));
        ArrayExtension.ForEach(transform.GetComponentsInChildren<Outline>(), x => x.DOFade(0f, 2f));

        yield return CoroutineV2.WaitTime(2f);
        yield return base.ImplementHide(hideData);
    }
}
