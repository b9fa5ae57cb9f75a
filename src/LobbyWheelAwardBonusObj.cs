/*
 * Shows one award entry with a title, an amount and a description. Initial hides the amount and
 * the effect until ShowMoney pops them in, or ShowMoneyImmediately reveals the amount alone.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LobbyWheelAwardBonusObj : MonoBehaviour
{
    public Text title;
    public Text money;
    public Text describe;
    public GameObject effect;
    public GameObject arrow;
    public SimpleButton btn;

    public void Initial(string title, string money, string describe, bool isBtn = false)
    {
        // isBtn enables the button and shows its arrow together.
        btn.enabled = isBtn;
        arrow.SetActive(isBtn);
        this.money.enabled = false;
        effect.SetActive(false);
        this.title.text = title;
        this.money.text = money;
        this.describe.text = describe;
    }

    public void ShowMoney()
    {
        money.transform.localScale = Vector3.zero;
        money.enabled = true;
        // The amount's scale grows from zero to one over 0.3 seconds with an overshoot ease.
        money.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        effect.SetActive(true);
    }

    public void ShowMoneyImmediately()
    {
        money.enabled = true;
    }
}
