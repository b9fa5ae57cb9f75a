/*
 * Shows an explanation dialog with a gold reward amount read from settings, and runs the caller's
 * callback when it is confirmed. ShowUI packs the type and callback through
 * UIRequest_RegisterExplainPanel, and ImplementReadyShow reads them back by slot.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using Engine;
using Engine.Datas;

using Common.Settings;

public class RegisterExplainPanel : UIPanel
{
    public enum Type
    {
        None,

        FirstPurchase,
        BindPhone,
        BindFacebook,
    }

    [Comment("金幣字串")]
    public Text UIGoldReward;

    private Action _onEnter;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        var type = (Type)showData[0];
        _onEnter = (Action)showData[1];
        // The fixed setting value is cast to int and comma-formatted before being inserted into
        // the settings string.
        UIGoldReward.text = string.Format(CSSettingsV3.String.Get(254), ((int)CSSettingsV3.Fixed[10354].Value).ExFormatNumberWithComma());

        yield break;
    }

    protected override void ImplementDestroy()
    {

    }

    /// <summary>
    /// The callback runs before Close; cancel closes without calling it.
    /// </summary>
    public void OnClick_Enter()
    {
        if (_onEnter != null)
        {
            _onEnter();
        }

        Close();
    }

    public void OnClick_Cancel()
    {
        Close();
    }

    public static Coroutine ShowUI(GameObject parent, Type type, Action onEnter = null)
    {
        var request = new UIRequest_RegisterExplainPanel(type, onEnter);
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }
}
