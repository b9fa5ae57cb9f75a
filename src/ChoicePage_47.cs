/*
 * Runs the five-button choice page shown before free spins. On show, each button container gets a
 * copy of a slot effect once, and that effect is hidden until a click. A click dims every other
 * button and reveals the chosen button's effect before the base class handles the choice. On hide,
 * the page first asks MainState_47 to load the free-spin rounds and reels. Only then do the
 * buttons and background fade out.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HeavyDutyInspector;

using Common.Audio;

public class ChoicePage_47 : BaseChoicePage {
  [Comment("Bg", CommentType.Info)]
  public Image Bg;
  [Comment("BTN_CLICK_ANI_CON", CommentType.Info)]
  public GameObject[] BTN_CLICK_ANI_CON;
  public const int WaitChoiceSec = 20;

  protected override IEnumerator ImplementReadyShow(object[] showData) {
    int TMP = 5;
    // Button slot i takes its effect from slot effect 6 - i, so button 0 uses effect 6 and button
    // 4 uses effect 2.
    for (int i = 0; i < TMP; i++) {
      Transform EFFECT;
      EFFECT = _controller.GetSlotEffect((6 - i)).GetChild(0);
      // 按鈕外效 = 按鈕資料夾 、 按鈕外效特效 、 自動讀取sprite
      if (BTN_CLICK_ANI_CON[i].transform.childCount == 0)
        BTN_CLICK_ANI_CON[i].ExAddChild(EFFECT.gameObject);
      // 特效讀取完成 把GO關掉
      BTN_CLICK_ANI_CON[i].SetActive(false);
      // Buttons are re-enabled here because a previous click left all but one non-interactable and
      // faded.
      BTNS[i].enabled = true;
      BTNS[i].interactable = true;
    }

    CSAudio.PlaySlotUse(_setting, SlotDefaultSound.ExBg1);

    yield return base.ImplementReadyShow(showData);
  }

  public override void ClickBtn(int id) {
    SlotController.SlotSoundPool.Play(47206);
    int len = 5;

    // Button index and id run in opposite directions: id 5 matches i = 0 and id 1 matches i = 4.
    // For id 3, buttons 0, 1, 3 and 4 fade to half alpha, and only container 2 is activated.
    for (int i = 0; i < len; i++) {
      // 其他按鈕設為 FALSE   點選到的按鈕設為TRUE
      if (id != len - i) {
        BTNS[i].interactable = false;
        BTNS[i].GetComponent<CanvasGroup>().DOFade(0.5f, 0.1f);
      } else
        BTN_CLICK_ANI_CON[i].SetActive(true);
    }
    base.ClickBtn(id);
  }

  protected override IEnumerator ImplementHide(object[] hideData) {
    // Free-spin rounds and reels must be set up before the page fades, so the free roller is ready
    // when the page disappears.
    yield return (_baseState as MainState_47).IniFreeSpinInfo();
    yield return CoroutineV2.WaitTime(1f);

    for (int i = 0; i < 5; i++)
      BTNS[i].GetComponent<CanvasGroup>().DOFade(0, 2);
    Bg.DOFade(0, 2);
    // The two-second wait matches the two-second fades above, so the base hide only runs once they
    // finish.
    yield return CoroutineV2.WaitTime(2f);

    yield return base.ImplementHide(hideData);
  }
}
