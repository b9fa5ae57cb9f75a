/*
 * Specializes BaseInputPanel for registering or logging in with an email address and a mailed
 * verification code. SendData checks the address with CheckInputMail and sends a register or login
 * mail request. A valid response carries a "t" value that starts the countdown through SetTimer
 * and switches to the code section. SendVerify checks the code and sends it; on success it closes
 * the panel, then calls _onComplete with null for Register or with the response's "a" and "pw"
 * strings for Login. Login requests are bracketed by InitRpc and ClearRpc, and each failure status
 * maps to a localized message shown by CSMessage.NetError.
 */
#define CLOSE_FUNCTION
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Packs the Type and the callback in the order BaseInputPanel.ImplementReadyShow reads them.
/// </summary>
public class UIRequest_MailInputPanel : UIRequest
{
    public UIRequest_MailInputPanel(BaseInputPanel.Type type, System.Action<object[]> onComplete)
    {
        this.ShowData = new object[] { type, onComplete };
    }

    public override string Path { get { return "prefabs/UI/Register/MailInputPanel"; } }
}
public class MailInputPanel : BaseInputPanel
{
    //-----
    // 方法
    //-----
    #region [標題]
    protected override string GetTitle()
    {
        // A _type outside the two cases gives an empty title.
        switch (_type)
        {
            case Type.Register:
                return DefaultString.Get(3007);
            case Type.Login:
                return DefaultString.Get(3008);
        }
        return string.Empty;
    }
    #endregion
    #region [發送驗證訊息]
    /// <summary>
    /// [發送驗證訊息]
    /// </summary>
    protected override IEnumerator SendData()
    {
        switch (_type)
        {
            case Type.Register:
                {
                    string mail = UIInputData.text;
                    // If the address fails the checks, the coroutine ends with no request sent.
                    if (CheckInputMail(mail))
                    {
                        Common.Net.Register_MailRequest request = new Common.Net.Register_MailRequest(mail);
                        yield return NetManager.SendAsync(request);
                        Common.Net.CasinoResponse response = request.Result;
                        if (response.IsValid)
                        {
                            // The "t" value becomes the countdown length; for example, t = 300
                            // starts a 300-second timer, and then the code section replaces the
                            // address section.
                            SetTimer((int)response.Data["t"]);

                            ShowVerifyInput();
                        }
                        else
                        {
                            string msg = string.Empty;
                            // Statuses other than 11 and 12 pass an empty msg to NetError.
                            switch (response.Status)
                            {
                                case 11: msg = DefaultString.Get(3011); break;
                                case 12: msg = DefaultString.Get(3020); break;
                            }
                            CSMessage.NetError(msg);
                        }
                    }
                }
                break;
            case Type.Login:
                {
                    string mail = UIInputData.text;
                    if (CheckInputMail(mail))
                    {
                        yield return CoroutineV2.Single(MainControl.Instance.InitRpc()).Start();
                        // The login mail request also carries the language stored in LoginData,
                        // after InitRpc has been awaited.
                        Common.Net.Register_MailLoginRequest request = new Common.Net.Register_MailLoginRequest(mail,Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().Language);
                        yield return NetManager.SendAsync(request);
                        // ClearRpc runs as soon as the response arrives, whether it is valid or
                        // not.
                        MainControl.Instance.ClearRpc();
                        Common.Net.CasinoResponse response = request.Result;
                        if (response.IsValid)
                        {
                            SetTimer((int)response.Data["t"]);

                            ShowVerifyInput();
                        }
                        else
                        {
                            string msg = string.Empty;
                            switch (response.Status)
                            {
                                case 11: msg = DefaultString.Get(3031); break;
                            }
                            CSMessage.NetError(msg);
                        }
                    }
                }
                break;
        }
    }
    #endregion
    #region [發送驗證碼]
    protected override IEnumerator SendVerify()
    {
        switch (_type)
        {
            case Type.Register:
                {
                    string verify = UIInputVerify.text;
                    // Registration verification sends only the code; the address is not sent
                    // again.
                    if (CheckInputVerify(verify))
                    {
                        Common.Net.Register_MailVerifyRequest request = new Common.Net.Register_MailVerifyRequest(verify);
                        yield return NetManager.SendAsync(request);
                        Common.Net.CasinoResponse response = request.Result;
                        if (response.IsValid)
                        {
                            //關閉Loading
                            yield return this.Close();

                            //返回讓其他流程知道成功了
                            if (_onComplete != null)
                            {
                                // Close is awaited first, and Register returns no data to the
                                // callback.
                                _onComplete(null);
                            }
                        }
                        else
                        {
                            string msg = string.Empty;
                            // Four register statuses have their own messages; any other status
                            // passes an empty msg.
                            switch (response.Status)
                            {
                                case 11: msg = DefaultString.Get(3012); break;
                                case 12: msg = DefaultString.Get(3013); break;
                                case 13: msg = DefaultString.Get(3014); break;
                                case 14: msg = DefaultString.Get(3030); break;
                            }
                            CSMessage.NetError(msg);
                        }
                    }
                }
                break;

            case Type.Login:
                {
                    // Login reads the address field again, so the request uses whatever the field
                    // holds when the code is sent.
                    string mail = UIInputData.text;
                    string verify = UIInputVerify.text;
                    if (CheckInputVerify(verify))
                    {
                        yield return CoroutineV2.Single(MainControl.Instance.InitRpc()).Start();

                        // As in SendData, the request is placed between an awaited InitRpc and a
                        // ClearRpc that runs right after the response.
                        Common.Net.Register_MailLoginVerifyRequest request = new Common.Net.Register_MailLoginVerifyRequest(mail, verify);
                        yield return NetManager.SendAsync(request);
                        MainControl.Instance.ClearRpc();
                        Common.Net.CasinoResponse response = request.Result;
                        if (response.IsValid)
                        {
                            //關閉Loading
                            yield return this.Close();

                            //返回讓其他流程知道成功了
                            if (_onComplete != null)
                            {
                                // The callback receives two strings, in order: the response's "a"
                                // value, then its "pw" value.
                                _onComplete(new object[] { (string)response.Data["a"], (string)response.Data["pw"] });
                            }
                        }
                        else
                        {
                            string msg = string.Empty;
                            switch (response.Status)
                            {
                                // Only statuses 11 and 12 have login messages; any other status
                                // passes an empty msg.
                                case 11: msg = DefaultString.Get(3012); break;
                                case 12: msg = DefaultString.Get(3030); break;
                            }
                            CSMessage.NetError(msg);
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// [檢查輸入驗證]
    /// </summary>
    private bool CheckInputMail(string str)
    {
        // Empty input is checked before format, so each case gets its own message, and either
        // failure stops SendData before any request.
        if (str.ExIsNullOrEmpty())
        {
            Engine.Message.MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(3024)));
            return false;
        }
        if (!str.ExIsValidEmail())
        {
            Engine.Message.MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(3018)));
            return false;
        }
        return true;
    }
    #endregion

    //-----
    // 讀取介面
    //-----
    /// <summary>
    /// 開啟信箱輸入面板 
    /// </summary>
    public static UnityEngine.Coroutine ShowUI(GameObject parent, Type type, Action<object[]> onComplete)
    {
        // Builds the request with the Type and callback and starts CreateThenShow, returning the
        // Coroutine so a caller can yield on it.
        UIRequest_MailInputPanel request = new UIRequest_MailInputPanel(type, onComplete);
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }
}
