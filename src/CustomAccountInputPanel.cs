/*
 * Shows an account-and-password form used either to register or to log in with a custom account.
 * ShowUI builds a UIRequest_CustomAccountInputPanel that packs the Type and the completion
 * callback into showData. ImplementReadyShow reads them back by index, sets the title, and shows
 * the confirm-password field only for Register. The send button runs SendData, which validates the
 * fields, hashes the password and sends a register or login request. On success the panel closes
 * first and then calls _onComplete; on failure a status-specific message goes to
 * CSMessage.NetError.
 */
#define CLOSE_FUNCTION
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_CustomAccountInputPanel : UIRequest
{
    /// <summary>
    /// The array order, Type then callback, is the order ImplementReadyShow reads by index.
    /// </summary>
    public UIRequest_CustomAccountInputPanel(CustomAccountInputPanel.Type type, System.Action<object[]> onComplete)
    {
        this.ShowData = new object[] { type, onComplete };
    }

    public override string Path { get { return "prefabs/UI/Register/CustomAccountInputPanel"; } }
}
public class CustomAccountInputPanel : UIPanel
{
    //-----
    // 宣告
    //-----
    #region [枚舉] 宣告
    /// <summary>
    /// [類型]
    /// </summary>
    public enum Type
    {
        Register,//註冊
        Login,//登入
    }

    #endregion

    //-----
    // 編輯器屬性
    //-----
    #region [編輯器屬性]
    [HeavyDutyInspector.Comment("標題")]
    public Text UITitle;
    /// <summary>
    /// This section is shown only for Register, and only CheckRegisterInput reads its field.
    /// </summary>
    [HeavyDutyInspector.Comment("密碼確認內容")]
    public GameObject ContentCheckPassword;
    [HeavyDutyInspector.Comment("輸入帳號欄位")]
    public InputField UIInputAccount;
    [HeavyDutyInspector.Comment("輸入密碼欄位")]
    public InputField UIInputPassword;
    [HeavyDutyInspector.Comment("輸入密碼確認欄位")]
    public InputField UIInputCheckPassword;
    #endregion

    //-----
    // 欄位
    //-----
    #region [欄位]
    /// <summary>
    /// [類型]
    /// </summary>
    protected Type _type;
    /// <summary>
    /// [完成要處理的動作]
    /// </summary>
    protected System.Action<object[]> _onComplete;

    #endregion
    #region [覆寫 協程就緒顯示 ImplementReadyShow]
    /// <summary>
    /// [ 覆寫 ]
    /// [初始化]
    /// </summary>
    /// <param name="showData">[顯示資料]</param>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        //_type
        _type = (Type)showData[0];

        //要處理的動作
        _onComplete = showData[1] as System.Action<object[]>;

        //標題
        UITitle.text = GetTitle();

        //切換到輸入畫面
        ContentCheckPassword.SetActive(_type == Type.Register);

        // showData[0] must unbox to Type and showData[1] should be the callback. A Login panel
        // hides the confirm field, and CheckLogin ignores it.
        yield break;
    }
    #endregion
    #region [覆寫 實踐刪除 ImplementDestroy]
    /// <summary>
    /// [覆寫 實踐刪除]
    /// </summary>
    protected override void ImplementDestroy()
    {
        // Removes any countdown registered under this panel after the base cleanup.
        base.ImplementDestroy();

        //去除時鐘
        TimerEx.RemoveTimer(this);
    }
    #endregion
    /// <summary>
    /// [得到標題]
    /// </summary>
    private string GetTitle()
    {
        // Any _type outside the two cases gets an empty title.
        switch (_type)
        {
            case Type.Register:
                return DefaultString.Get(3051);
            case Type.Login:
                return DefaultString.Get(3059);
        }
        return string.Empty;
    }
    /// <summary>
    /// 回傳輸入字串是否有效
    /// </summary>
    private bool IsValidInput(string str)
    {
        // Accepts only 6 to 10 ASCII letters or digits. For example, "abc123" passes, "abc12" is
        // too short and "abc_123" fails the pattern. The length tests come first, so the regex
        // runs only on strings in range.
        return str.Length >= 6 && str.Length <= 10 && Regex.IsMatch(str, @"^[A-Za-z0-9]+$");
    }
    /// <summary>
    /// [檢查註冊輸入 密碼 確認密碼]
    /// </summary>
    private bool CheckRegisterInput()
    {
        //輸入為空
        if (UIInputAccount.text.ExIsNullOrEmpty() || UIInputPassword.text.ExIsNullOrEmpty() || UIInputCheckPassword.text.ExIsNullOrEmpty())
        {
            // The checks run in a fixed order: empty, then format, then password match. Only the
            // first failing rule is reported, and false stops SendData before any request is
            // built.
            Engine.Message.MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(3063)));
            return false;
        }

        if (!IsValidInput(UIInputAccount.text) || !IsValidInput(UIInputPassword.text))
        {
            // Account and password share the same 6 to 10 alphanumeric rule, and both give the
            // same message.
            Engine.Message.MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(3064)));
            return false;
        }

        // string.Equals here is ordinal and case-sensitive, so "Abc123" and "abc123" count as
        // different.
        if (!UIInputPassword.text.Equals(UIInputCheckPassword.text))
        {
            Engine.Message.MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(3062)));
            return false;
        }
        return true;
    }
    /// <summary>
    /// [檢查登入輸入 輸入是否全部輸入]
    /// </summary>
    private bool CheckLogin()
    {
        //輸入為空
        if (UIInputAccount.text.ExIsNullOrEmpty() || UIInputPassword.text.ExIsNullOrEmpty())
        {
            // These are the same checks as CheckRegisterInput, without the confirm-password
            // comparison.
            Engine.Message.MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(3063)));
            return false;
        }

        if (!IsValidInput(UIInputAccount.text) || !IsValidInput(UIInputPassword.text))
        {
            Engine.Message.MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(3064)));
            return false;
        }

        return true;
    }

    private string GetPasswordMd5()
    {
        // Both the register and the login request send this hash of the typed password plus a
        // fixed suffix. Both must hash the same way, or an account registered here could not log
        // in here.
        return (UIInputPassword.text + "<PASSWORD_SALT>").ExMd5Sum();
    }

    /// <summary>
    /// [發送驗證訊息]
    /// </summary>
    private IEnumerator SendData()
    {
        // Each branch validates first; if validation fails the coroutine ends with no request,
        // because the message has already been shown.
        switch (_type)
        {
            case Type.Register:
                if (CheckRegisterInput())
                {
                    Common.Net.Register_CustomAccountRequest request = new Common.Net.Register_CustomAccountRequest(UIInputAccount.text, GetPasswordMd5());
                    // The send is yielded so that request.Result is filled before it is read on
                    // the next line.
                    yield return NetManager.SendAsync(request);
                    Common.Net.CasinoResponse response = request.Result;
                    if (response.IsValid)
                    {
                        // 關閉Loading
                        yield return this.Close();

                        // 返回讓其他流程知道成功了
                        if (_onComplete != null)
                        {
                            // Close is awaited before the callback, so the caller's code runs
                            // after the panel is gone. Register passes null because no credentials
                            // come back.
                            _onComplete(null);
                        }
                    }
                    else
                    {
                        string msg = string.Empty;
                        // Statuses other than 11, 12 and 13 leave msg empty, and NetError then
                        // receives an empty string.
                        switch (response.Status)
                        {
                            case 11:
                                msg = DefaultString.Get(3067);
                                break;
                            case 12:
                                msg = DefaultString.Get(3064);
                                break;
                            case 13:
                                msg = DefaultString.Get(3061);
                                break;
                        }
                        CSMessage.NetError(msg);
                    }
                }
                break;

            case Type.Login:
                if (CheckLogin())
                {
                    // InitRpc is awaited before the login request is sent, and ClearRpc runs as
                    // soon as the response arrives, whether it is valid or not.
                    yield return CoroutineV2.Single(MainControl.Instance.InitRpc()).Start();

                    Common.Net.Register_CustomAccountLoginRequest request = new Common.Net.Register_CustomAccountLoginRequest(UIInputAccount.text, GetPasswordMd5());
                    yield return NetManager.SendAsync(request);
                    MainControl.Instance.ClearRpc();
                    Common.Net.CasinoResponse response = request.Result;
                    if (response.IsValid)
                    {
                        // 關閉Loading
                        yield return this.Close();

                        // 返回讓其他流程知道成功了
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
                            // Only statuses 11 and 12 have login-specific messages; any other
                            // status passes an empty msg.
                            case 11:
                                msg = DefaultString.Get(3066);
                                break;
                            case 12:
                                msg = DefaultString.Get(3065);
                                break;
                        }
                        CSMessage.NetError(msg);
                    }
                }
                break;
        }
    }

    #region [按鈕事件]
    /// <summary>
    /// 按下 送出資料動作
    /// </summary>
    public void OnClick_SendData()
    {
        // SendData is wrapped in CoroutineV2.Single and started; validation and the request all
        // happen inside it.
        CoroutineV2.Single(this.SendData()).Start();
    }
    /// <summary>
    /// 按下 取消按鈕動作
    /// </summary>
    public void OnClick_Cancel()
    {
        // Cancel closes without calling _onComplete, so the caller sees no result.
        this.Close();
    }
    #endregion
    //-----
    // 讀取介面
    //-----
    /// <summary>
    /// 開始輸入帳號密碼
    /// </summary>
    public static UnityEngine.Coroutine ShowUI(GameObject parent, Type type, Action<object[]> onComplete)
    {
        // The returned Coroutine comes from starting UIManager.CreateThenShow, so a caller can
        // yield on it.
        UIRequest_CustomAccountInputPanel request = new UIRequest_CustomAccountInputPanel(type, onComplete);
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }
}
