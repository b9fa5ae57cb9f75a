using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 桌檯遊戲押注區的基底: 記錄此區全桌與自己的押注, 依押注量把籌碼疊在 ChipPos 的各墩上, 並處理籌碼飛入/飛出
/// </summary>
public class TableBaseButton : MonoBehaviour
{
    /// <summary>此區全桌的押注</summary>
    [HideInInspector] public double totalNum;
    /// <summary>此區自己的押注</summary>
    [HideInInspector] public double playerNum;

    [Header("籌碼擺放位置(每墩一個子物件)")]
    public GameObject ChipPos;

    [HideInInspector] public ChipItemController chipItemController;

    /// <summary>各墩的位置 (由 CheckChipPosType 決定)</summary>
    protected Vector3[] chipPoses;
    /// <summary>各種籌碼的面額 (由 SetChipsValue 決定, 由小到大)</summary>
    protected double[] chipsPrice;

    /// <summary>一墩最多疊幾個籌碼</summary>
    private const int ChipCountPerPos = 10;
    /// <summary>籌碼一個疊一個的間距</summary>
    private const float ChipGap = 3f;

    /// <summary>桌上疊著的籌碼 (物件, 籌碼種類)</summary>
    private List<KeyValuePair<GameObject, int>> layChips = new List<KeyValuePair<GameObject, int>>();

    public virtual void CheckChipPosType()
    {
    }

    public virtual void SetChipsValue()
    {
    }

    /// <summary>
    /// 初始化: 各墩放到位置上, 押注歸零
    /// </summary>
    public void Initialize()
    {
        for (int i = 0; i < chipPoses.Length; i++)
        {
            ChipPos.transform.Find((i + 1).ToString()).localPosition = chipPoses[i];
        }
        totalNum = 0;
        playerNum = 0;
    }

    /// <summary>
    /// 押注: 籌碼從 from 飛到此區, 此區押注加上 total(全桌)/player(自己)
    /// </summary>
    public IEnumerator BetChip(Vector3 from, double total, double player, float flyTime)
    {
        totalNum += total;
        playerNum += player;
        yield return FlyChips(from, transform.position, total, flyTime);
        UpdateChip(false, 0, 0);
    }

    /// <summary>
    /// 派彩: 籌碼從此區飛到 to (玩家座位)
    /// </summary>
    public IEnumerator GetChip(Vector3 to, double num)
    {
        yield return FlyChips(transform.position, to, num, 0.6f);
    }

    /// <summary>
    /// 取消自己在此區的押注
    /// </summary>
    public void CancelPlayer()
    {
        totalNum -= playerNum;
        playerNum = 0;
        UpdateChip(false, 0, 0);
    }

    /// <summary>
    /// 依押注量重疊籌碼
    /// </summary>
    /// <param name="isSet">是否以 total/player 設定押注量</param>
    /// <param name="bPlay">是否播放籌碼落下的動畫</param>
    public void UpdateChip(bool isSet, double total, double player, bool bPlay = true)
    {
        if (isSet)
        {
            totalNum = total;
            playerNum = player;
        }

        RemoveLayChips();

        double rest = totalNum;
        int count = 0;
        for (int i = chipsPrice.Length - 1; i >= 0; i--)
        {
            while (chipsPrice[i] > 0 && rest >= chipsPrice[i] && count < ChipCountPerPos * chipPoses.Length)
            {
                rest -= chipsPrice[i];
                var chip = chipItemController.getChipItem(i);
                chip.transform.SetParent(ChipPos.transform.Find((count / ChipCountPerPos + 1).ToString()));
                chip.transform.localPosition = new Vector3(0, (count % ChipCountPerPos) * ChipGap, 0);
                layChips.Add(new KeyValuePair<GameObject, int>(chip, i));
                count++;
            }
        }

        if (bPlay && count > 0)
        {
            ChipPos.transform.DOPunchScale(Vector3.one * 0.1f, 0.2f);
        }
    }

    /// <summary>
    /// 清除此區的押注與籌碼
    /// </summary>
    /// <param name="bPLay">是否為開獎後收走(沒中)的籌碼</param>
    public virtual void ClearAll(bool bPLay = false)
    {
        totalNum = 0;
        playerNum = 0;
        RemoveLayChips();
    }

    private void RemoveLayChips()
    {
        foreach (var chip in layChips)
        {
            chip.Key.transform.DOKill(false);
            chipItemController.destroyChipItem(chip.Key, chip.Value);
        }
        layChips.Clear();
    }

    /// <summary>
    /// 依金額取籌碼從 from 飛到 to, 飛完收回
    /// </summary>
    private IEnumerator FlyChips(Vector3 from, Vector3 to, double num, float flyTime)
    {
        var flyChips = new List<KeyValuePair<GameObject, int>>();
        for (int i = chipsPrice.Length - 1; i >= 0 && num > 0; i--)
        {
            if (chipsPrice[i] > 0 && num >= chipsPrice[i])
            {
                num -= chipsPrice[i] * (int)(num / chipsPrice[i]);
                var chip = chipItemController.getChipItem(i);
                chip.transform.position = from;
                chip.transform.DOMove(to, flyTime).SetEase(Ease.Linear);
                flyChips.Add(new KeyValuePair<GameObject, int>(chip, i));
            }
        }

        yield return new WaitForSeconds(flyTime);

        foreach (var chip in flyChips)
        {
            chipItemController.destroyChipItem(chip.Key, chip.Value);
        }
    }
}
