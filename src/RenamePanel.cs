/*
 * UIRequest_RenamePanel packs the current name, a completion callback and a free-change flag into
 * ShowData slots 0 to 2. ImplementReadyShow unpacks them by position with casts, so the order must
 * match. The panel shows the old name and an explanation that depends on the flag. Yes sends the
 * typed name through InfoInputPanel.SendNickName and then closes the panel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Common;
using Common.Settings;
using UnityEngine.UI;

public class UIRequest_RenamePanel : UIRequest
{
    public UIRequest_RenamePanel(string name, Action onComplete, bool isFreeChange)
    {
        ShowData = new object[]
        {
            name, //0
            onComplete,//1
            isFreeChange//2
        };
    }

    public override string Path
    {
        get
        {
            return "prefabs/UI/Profile/RenamePanel";
        }
    }
}
public class RenamePanel : UIPanel
{
    public Text originNickName;
    public InputField UINickname;
    public Text Explain;
    Action onComplete;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        originNickName.text = (string)showData[0];
        // The cast fails if slot 1 does not hold an Action.
        onComplete = (Action)showData[1];

        bool isFreeChangeName = (bool)showData[2];

        // A free change and a paid change each show a different string table entry as the
        // explanation.
        if (isFreeChangeName)
        {
            Explain.text = CSSettingsV3.String.Get(362);
        }
        else
        {
            Explain.text = CSSettingsV3.String.Get(363);
        }

       

        yield return null;
    }

    /// <summary>
    /// The input text is read when the coroutine is created. When the send reports completion, the
    /// stored onComplete is invoked, and a null callback would throw there.
    /// </summary>
    IEnumerator OnSendNickName()
    {

        string nickName = UINickname.text;

        return InfoInputPanel.SendNickName(nickName, gameObject, () =>
        {
            onComplete();
        });
    }

    public void OnClick_Yes()
    {
        // Serial closes the panel only after the send coroutine has finished.
        CoroutineV2.Serial(
            OnSendNickName(),
            CoroutineV2.Action(() => {
                Close();
            })
        ).Start();
    }

    public void OnClick_No()
    {
        Close();
    }

    public static IEnumerator ShowUI(GameObject parent, string name, Action onComplete, bool isFreeChange)
    {
        UIRequest_RenamePanel request = new UIRequest_RenamePanel(name, onComplete, isFreeChange);
        request.IsRecovery = false;
        yield return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }
}
