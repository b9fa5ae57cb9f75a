/*
 * One day cell of the daily sign-in panel. SetData fills the coin icon, the day label and the
 * amount from the Fixed settings table, SetState shows or hides the check mark, and ShowEffect
 * plays the claim animation with a sound.
 */
using Common.Audio;
using Common.Settings;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LobbyDailyAwardObj : MonoBehaviour
{
    /// <summary>
    /// 錢幣Icon
    /// </summary>
    [SerializeField]
    [Comment("錢幣Icon", CommentType.Info)]
    public Image UIMoneyIcon;

    /// <summary>
    /// 天數
    /// </summary>
    [SerializeField]
    [Comment("天數", CommentType.Info)]
    public Text UIDay;

    /// <summary>
    /// 獲得金錢
    /// </summary>
    [SerializeField]
    [Comment("獲得金錢", CommentType.Info)]
    public Text UIMoneyNum;

    /// <summary>
    /// 勾勾
    /// </summary>
    [SerializeField]
    [Comment("勾勾", CommentType.Info)]
    public GameObject CheckedObj;

    /// <summary>
    /// 得獎特效
    /// </summary>
    [SerializeField]
    [Comment("得獎特效", CommentType.Info)]
    public GameObject Effect;

    public void SetData(int id)
    {
        MainControl.Instance.MainSourceManager.ResourceItemIcon.SetMoney(this.UIMoneyIcon);
        this.UIDay.text = string.Format(20809.Get<string>(), id);
        // The amount is read from the Fixed entry at 10200 + id, so day 3 reads entry 10203; id is
        // 1-based, as passed by the panel.
        this.UIMoneyNum.text = (CSSettingsV3.Fixed[10200 + id].Value).ToString();
    }

    public void SetState(bool isGet)
    {
        CheckedObj.SetActive(isGet);
    }

    /// <summary>
    /// 播放音效和打勾特效
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowEffect()
    {
        // The check is hidden while the effect shows for 1.5 s; then the effect is hidden and the
        // check is left on.
        CSAudio.Play(609);
        SetState(false);
        Effect.SetActive(true);
        yield return CoroutineV2.WaitTime(1.5f);
        Effect.SetActive(false);
        SetState(true);
    }
}
