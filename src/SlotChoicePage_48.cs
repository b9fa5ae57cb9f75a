/*
 * Choice page for slot 48 that sets its assigned ID to 1 and limits IDs to 1 through 3. It starts
 * the free-spin background sound, adds an animated effect under SlotChoiceAni, and plays its
 * opening state for 0.7 s before the idle state. A click plays the state for the clicked ID before
 * the base handles it, and hiding waits 2.9 s before the base hide and then removes the effect.
 */
using System.Collections;
using UnityEngine;

public class SlotChoicePage_48 : BaseChoicePage
{
    protected override int AssignId
    {
        get
        {
            return 1;
        }
    }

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
            return 3;
        }
    }

    [HeavyDutyInspector.Comment("五龍頁的演示", HeavyDutyInspector.CommentType.Info)]
    public GameObject SlotChoiceAni;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        Common.Audio.CSAudio.PlaySlotUse(_setting, SlotDefaultSound.FreeSpinBg);
        yield return base.ImplementReadyShow(showData);
    }

    protected override IEnumerator ImplementShow()
    {
        SlotChoiceAni.ExAddChild(_controller.GetSlotEffect(8).GetChild(0).gameObject);
        Animator ani = SlotChoiceAni.GetComponentInChildren<Animator>();
        ani.Play("FreeSpin_open");
        yield return CoroutineV2.WaitTime(0.7f).Start(null);
        ani.Play("FreeSpin_0");
        yield return base.ImplementShow();
    }

    public override void ClickBtn(int id)
    {
        SlotController.SlotSoundPool.Play(48206);
        Animator ani = SlotChoiceAni.GetComponentInChildren<Animator>();
        // States are named "FreeSpin_" plus the ID, so the animator needs FreeSpin_1 to FreeSpin_3
        // as well as FreeSpin_open and FreeSpin_0.
        ani.Play("FreeSpin_" + id);
        base.ClickBtn(id);
    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        yield return CoroutineV2.WaitTime(2.9f).Start(null);
        yield return base.ImplementHide(hideData);
        SlotChoiceAni.ExRemoveAllChildren();
    }
}
