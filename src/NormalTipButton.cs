/*
 * Shows a normal tip at the button's own position when clicked. The listener is added in OnEnable
 * and removed in OnDisable, so re-enabling does not register it twice.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine.Tip;
using static Common.Settings.CSSettingsV3;

public class NormalTipButton : Button
{
    [Comment("TipId(對應string表)", HeavyDutyInspector.CommentType.Info)]
    public int TipId;
    [Comment("Tip字串", HeavyDutyInspector.CommentType.Info)]
    public string TipString;

    protected override void OnEnable()
    {
        base.OnEnable();
        onClick.AddListener(ShowTip);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        onClick.RemoveListener(ShowTip);
    }

    protected virtual void ShowTip()
    {
        // 從string表帶字串
        if (TipId > 0)
        {
            // String here is the static CSSettingsV3 member, not System.String. A positive TipId
            // overwrites the TipString field on every click.
            TipString = String.Get(TipId);
        }

        // 檢查字串
        if (!string.IsNullOrEmpty(TipString))
        {
            TipManager.ShowTip(TipID.NormalTip, TipString, transform.position);
        }
    }
}
