using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 骰寶的押注區: 點擊押注 (Dice_3001.ClickBet / LongClickBet), 疊放此區的籌碼, 顯示自己的押注量, 中獎時亮燈
/// </summary>
public class DiceBetButton : TableBaseButton
{
    [Header("押注區編號")]
    public DiceBet BetId;

    [Header("中獎亮燈")]
    public GameObject lightObj;

    [Header("自己的押注量 (子物件的 Text)")]
    public GameObject playerNumObj;

    void Awake()
    {
        SetChipsValue();
        CheckChipPosType();
        for (int i = chipPoses.Length - 1; i >= 0; i--)
        {
            var posObj = new GameObject((i + 1).ToString());
            posObj.AddComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
            posObj.transform.SetParent(ChipPos.transform);
        }
        Initialize();
        ShowPlayerNum();
    }

    /// <summary>
    /// 籌碼從 from 飛入此區, 此區押注加上 total(全桌)/player(自己)
    /// </summary>
    /// <param name="bShowPlayer">是否更新自己的押注量 (派彩飛入的籌碼不更新)</param>
    public IEnumerator flyBetChip(Vector3 from, double total, double player, float flyTime, bool bShowPlayer)
    {
        yield return BetChip(from, total, player, flyTime);
        if (bShowPlayer)
        {
            ShowPlayerNum();
        }
    }

    /// <summary>
    /// 派彩: 籌碼從此區飛到 to (玩家座位)
    /// </summary>
    public IEnumerator flyGetChip(Vector3 to, double num)
    {
        return GetChip(to, num);
    }

    public void updateChip(bool isSet, double total, double player, bool bPlay)
    {
        UpdateChip(isSet, total, player, bPlay);
        ShowPlayerNum();
    }

    /// <summary>
    /// 取消自己在此區的押注
    /// </summary>
    public new void CancelPlayer()
    {
        base.CancelPlayer();
        ShowPlayerNum();
    }

    /// <summary>
    /// 清除此區的押注、籌碼與燈
    /// </summary>
    /// <param name="bPlay">是否為開獎後收走(沒中)的籌碼</param>
    public void clearAll(bool bPlay)
    {
        ClearAll(bPlay);
        lightObj.SetActive(false);
        ShowPlayerNum();
    }

    private void ShowPlayerNum()
    {
        playerNumObj.SetActive(playerNum > 0);
        var text = playerNumObj.GetComponentInChildren<Text>(true);
        if (text != null)
        {
            text.text = playerNum.ExFormatNumberWithComma();
        }
    }

    public override void CheckChipPosType()
    {
        chipPoses = new Vector3[] { new Vector3(-3.9f, -0.4f, 0), new Vector3(3.5f, 7.4f, 0) };
    }

    public override void SetChipsValue()
    {
        chipsPrice = new double[] { Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[301].Value, Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[302].Value, Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[303].Value, Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[304].Value, Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[305].Value, Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[306].Value, Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[307].Value, Common.Settings.CSSettingsV3.Sicbo.FixedSicBo[308].Value };
    }
}
