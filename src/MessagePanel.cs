/*
 * A generic yes/no message dialog. UIRequest_MessagePanel packs the body, title, confirm label and
 * cancel label into ShowData in that order, and MessagePanel copies them into its texts.
 * Confirming sets the request's IsAgree to true before closing, while cancelling closes with it
 * left false, so a caller can read IsAgree after the panel closes.
 */
using Engine;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_MessagePanel : UIRequestV2
{
    public UIRequest_MessagePanel(string text)
    {
        // This constructor fills the title and both button labels with DefaultString's message,
        // yes and no strings.
        ShowData = new object[4];
        ShowData[0] = text;
        ShowData[1] = DefaultString.Get((int)GeneralString.MESSAGE);
        ShowData[2] = DefaultString.Get((int)GeneralString.YES);
        ShowData[3] = DefaultString.Get((int)GeneralString.NO);

        IsAgree = false;
    }

    public UIRequest_MessagePanel(string text, string title, string enter, string cancel)
    {
        ShowData = new object[4];
        ShowData[0] = text;
        ShowData[1] = title;
        ShowData[2] = enter;
        ShowData[3] = cancel;

        IsAgree = false;
    }

    public override string Path { get { return "prefabs/UI/Message/MessagePanel"; } }

    public bool IsAgree { get; set; }
}

public class MessagePanel : UIPanelV2
{
    [Comment("內容")]
    public Text Content;
    [Comment("標題")]
    public Text Title;
    [Comment("確認")]
    public Text Enter;
    [Comment("取消")]
    public Text Cancel;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        //取得資料
        Content.text = (string)showData[0];
        Title.text = (string)showData[1];
        Enter.text = (string)showData[2];
        Cancel.text = (string)showData[3];

        yield break;
    }

    public void OnClick_Enter()
    {
        ((UIRequest_MessagePanel)_request).IsAgree = true;
        Close();
    }

    public void OnClick_Cancel()
    {
        Close();
    }
}
