using System;
using System.Collections;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_LoginSignInPanel : UIRequest
{
    public UIRequest_LoginSignInPanel(GameObject receiver)
    {
        this.ShowData = new object[] { receiver };
    }

    public override string Path { get { return "prefabs/UI/Login/LoginSignInPanel"; } }
}

/// <summary>
/// 舊帳號登入：已經有帳號的玩家選擇登入方式 (信箱、FB、手機簡訊、帳號密碼)
/// 取得帳密後以訊息 OnResultMessage_Login(帳號, 密碼) 交給登入場景進遊戲
/// </summary>
public class LoginSignInPanel : UIPanel
{
    #region [編輯器屬性]
    [Comment("標題")]
    public Text UITitle;
    [Comment("說明")]
    public Text UIDescription;
    #endregion

    /// <summary>
    /// 接收登入結果訊息的物件 (登入場景)
    /// </summary>
    private GameObject _receiver;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        _receiver = (GameObject)showData[0];

        UITitle.text = DefaultString.Get(2001);
        UIDescription.text = DefaultString.Get(2002);

        yield break;
    }

    /// <summary>
    /// 取得帳密後進遊戲
    /// </summary>
    private static void SendLogin(GameObject receiver, object[] param)
    {
        if (receiver != null && param != null)
        {
            receiver.SendMessage("OnResultMessage_Login", param);
        }
    }

    #region [按鈕事件]
    /// <summary>
    /// 信箱登入
    /// </summary>
    public void OnClick_Mail()
    {
        var receiver = _receiver;
        Close();
        MailInputPanel.ShowUI(receiver, BaseInputPanel.Type.Login, x => SendLogin(receiver, x));
    }

    /// <summary>
    /// FB登入 (切換成FB綁定的帳號)
    /// </summary>
    public void OnClick_Facebook()
    {
        var receiver = _receiver;
        Close();
        if (receiver != null)
        {
            receiver.SendMessage("OnResultMessage_LoginFromFacebook");
        }
    }

    /// <summary>
    /// 手機簡訊登入
    /// </summary>
    public void OnClick_Phone()
    {
        var receiver = _receiver;
        Close();
        PhoneInputPanel.ShowUI(receiver, BaseInputPanel.Type.Login, x => SendLogin(receiver, x));
    }

    /// <summary>
    /// 帳號密碼登入
    /// </summary>
    public void OnClick_Account()
    {
        var receiver = _receiver;
        Close();
        CustomAccountInputPanel.ShowUI(receiver, CustomAccountInputPanel.Type.Login, x => SendLogin(receiver, x));
    }

    /// <summary>
    /// 取消
    /// </summary>
    public void OnClick_Cancel()
    {
        Close();
    }
    #endregion

    /// <summary>
    /// 開啟舊帳號登入
    /// </summary>
    /// <param name="parent">登入場景的物件，登入結果以訊息送給它</param>
    public static Coroutine ShowUI(GameObject parent)
    {
        UIRequest_LoginSignInPanel request = new UIRequest_LoginSignInPanel(parent);
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }
}
