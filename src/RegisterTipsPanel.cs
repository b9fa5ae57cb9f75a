/*
 * Offers three registration routes and a cancel button. Each route starts its own registration
 * object and leaves this panel open; only cancel runs the stored callback and closes the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using HeavyDutyInspector;

using Engine;
using Engine.Datas;

using EngineU5.Analytics;
using Common.Settings;

public class RegisterTipsPanel : UIPanel
{
    private Action _onCancel;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // Slot 0 is the cancel callback packed by UIRequest_RegisterTipsPanel.
        _onCancel = (Action)showData[0];

        yield break;
    }

    public void OnClick_MailRegister()
    {
        new RegisterMail().Run(true);
    }

    public void OnClick_FbRegister()
    {
        new RegisterFacebook(null).Run(false);
    }

    public void OnClick_PhoneRegister()
    {
        new RegisterPhone(RegisterPhone.Type.Normal).Run(false);
    }

    public void OnClick_Cancel()
    {
        if (_onCancel != null)
        {
            _onCancel();
        }

        Close();
    }

    public static Coroutine ShowUI(GameObject parent, Action onCancel)
    {
        var request = new UIRequest_RegisterTipsPanel(onCancel);
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }
}
