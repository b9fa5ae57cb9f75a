using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 百家樂的押注區: 此區全桌與自己的押注、桌上的籌碼、開獎時的燈
/// </summary>
public class CardBetPoint : TableBaseButton
{
    public CardBet BetType;

    [SerializeField]
    private ChipItemController chipPool;

    /// <summary>
    /// 投注區燈特效物件
    /// </summary>
    public GameObject lightObj;

    void Awake()
    {
        chipItemController = chipPool;

        SetChipsValue();
        CheckChipPosType();

        for (int i = chipPoses.Length - 1; i >= 0; i--)
        {
            var posObj = new GameObject((i + 1).ToString());
            {
                var rectTransform = posObj.AddComponent<RectTransform>();
                rectTransform.sizeDelta = new Vector2(1, 1);
                posObj.transform.SetParent(ChipPos.transform);
            }
        }

        Initialize();
        lightObj.SetActive(false);
    }

    public override void CheckChipPosType()
    {
        chipPoses = new Vector3[] { new Vector3(-17.3f, 0.9f, 0), new Vector3(0, 0.9f, 0), new Vector3(17.3f, 0.9f, 0) };
    }

    public override void SetChipsValue()
    {
        chipsPrice = Casino.Card.CardController.CommonData.GetPrices();
    }

    /// <summary>
    /// 押注的籌碼從 from 飛到此區 (total: 全桌增加的押注, player: 自己增加的押注; bPlay: 押注時為 true, 派彩加到此區時為 false)
    /// </summary>
    public IEnumerator FlyBetChip(Vector3 from, double total, double player = 0, float flyTime = 0.3f, bool bPlay = true)
    {
        yield return BetChip(from, total, player, flyTime);
    }

    /// <summary>
    /// 派彩的籌碼從此區飛到 to (玩家座位)
    /// </summary>
    public IEnumerator FlyGetChip(Vector3 to, double num)
    {
        yield return GetChip(to, num);
    }

    public void UpdateChips(bool isSet, double total, double player)
    {
        UpdateChip(isSet, total, player);
    }

    /// <summary>
    /// 開獎: 中獎區的燈閃兩次
    /// </summary>
    public void DoLightAlpha()
    {
        lightObj.gameObject.AddComponent<DOTweenAlpha>().loopCount = 2;
        lightObj.gameObject.GetComponent<DOTweenAlpha>().EndAlphaValue = 0;
        lightObj.SetActive(true);
    }

    public override void ClearAll(bool bPLay = false)
    {
        base.ClearAll(bPLay);

        lightObj.GetComponent<Image>().color = Color.white;
        lightObj.SetActive(false);
    }
}
