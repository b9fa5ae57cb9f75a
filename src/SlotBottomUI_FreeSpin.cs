/*
 * Shows the free-spin bottom bar. The request picks the portrait or landscape prefab by id, and
 * the panel displays the current and total rounds, the running total win and an optional respin
 * counter. Opening the panel resets the win to zero and hides the respin block; callers then
 * update each label through the setters.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Engine;
using DG.Tweening;

public class UIRequest_SlotBottomUI_FreeSpin : UIRequest
{
    private string _path;

    public UIRequest_SlotBottomUI_FreeSpin(int id)
    {
        _path = MainControl.Instance.IsPortrait
            ? "Slot/UI/BottomUI/SlotBottomUI_FreeSpin_Portrait_" + id
            : "Slot/UI/BottomUI/SlotBottomUI_FreeSpin_" + id;
    }

    public override string Path { get { return _path; } }
}

public class SlotBottomUI_FreeSpin : UIPanel
{
    [HeavyDutyInspector.Comment("目前場次物件", HeavyDutyInspector.CommentType.Info)]
    public GameObject UICurrentRoundObj;

    [HeavyDutyInspector.Comment("目前場次", HeavyDutyInspector.CommentType.Info)]
    public Text UICurrentRound;

    [HeavyDutyInspector.Comment("總場次", HeavyDutyInspector.CommentType.Info)]
    public Text UIMaxRound;

    [HeavyDutyInspector.Comment("總贏得", HeavyDutyInspector.CommentType.Info)]
    public Text UITotalWin;

    [HeavyDutyInspector.Comment("RESPIN元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIReSpin;

    [HeavyDutyInspector.Comment("RESPIN目前場次", HeavyDutyInspector.CommentType.Info)]
    public Text UIReSpinCurrentRound;

    [HeavyDutyInspector.Comment("RESPIN總場次", HeavyDutyInspector.CommentType.Info)]
    public Text UIReSpinMaxRound;

    [HeavyDutyInspector.Comment("RESPIN底圖", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIReSpinImage;
    bool reSpinAni;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // The current round is shown as showData[1] minus showData[0], e.g. {8, 10} shows 2 of 10.
        SetCurrentRound((int)showData[1] - (int)showData[0]);
        SetMaxRound((int)showData[1]);
        SetTotalWin(0);
        ShowReSpinInfo(false);
        yield break;
    }

    public void SetCurrentRound(int num)
    {
        UICurrentRound.text = num.ToString();
    }

    public void SetMaxRound(int num)
    {
        UIMaxRound.text = num.ToString();
    }

    public void SetTotalWin(double num)
    {
        UITotalWin.text = num.ExFormatNumberWithComma();
    }

    public void ShowCurrentRoundObj(bool show)
    {
        // The round object is optional in the prefab.
        if (UICurrentRoundObj != null)
            UICurrentRoundObj.SetActive(show);
    }


    public void ShowReSpinInfo(bool show)
    {
        // Clearing the flag means the next SetReSpin only arms the pulse instead of playing it.
        reSpinAni = false;
        UIReSpin.SetActive(show);
        if (UIReSpinImage)
        {
            UIReSpinImage.SetActive(show);
        }
    }

    public void SetReSpin(int num, int maxRound)
    {
        // The current count is shown as maxRound minus num, e.g. num 1 and maxRound 3 show 2.
        UIReSpinCurrentRound.text = (maxRound - num).ExFormatNumberWithComma();
        // The previous max is read back from the label, so its text must parse as an Int16 or the
        // conversion throws.
        int before = System.Convert.ToInt16(UIReSpinMaxRound.text);
        UIReSpinMaxRound.text = maxRound.ExFormatNumberWithComma();

        // The first call after ShowReSpinInfo only arms the flag. Later calls pulse the max label
        // to double scale and back, in two 0.2-second yoyo loops, whenever the max grew, e.g. from
        // 3 to 5.
        if (!reSpinAni)
            reSpinAni = true;
        else if (maxRound > before)
            UIReSpinMaxRound.transform.DOScale(2f, .2f).SetLoops(2, LoopType.Yoyo);
    }

    public static IEnumerator Create(GameObject parent, int id, System.Action<UIPanel> onComplete)
    {
        UIRequest_SlotBottomUI_FreeSpin request = new UIRequest_SlotBottomUI_FreeSpin(id);
        return UIManager.Instance.Create(parent, request, onComplete);
    }
}
