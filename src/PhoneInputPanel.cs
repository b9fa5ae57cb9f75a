/*
 * Runs a two-step phone dialog that either registers a phone number or logs in with one. The
 * static ShowUI entry points first ask the server for the caller's IP country and the list of
 * supported phone countries. They then open the panel through UIRequest_PhoneInputPanel, whose
 * slot order ImplementReadyShow depends on. SendData builds an international number from the code
 * and number fields and requests a code; on success SetTimer starts the expiry and resend
 * countdowns and the verification input is shown. SendVerify and Resend then work on the same
 * number, and the Login branches wrap each request between InitRpc and ClearRpc.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Engine;
using Engine.GameDatas;
using Engine.Datas;
using Engine.Message;

using Common;
using Common.Data;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;

using HeavyDutyInspector;

public class PhoneInputPanel : BaseInputPanel
{
    /// <summary>
    /// Groups the flag, name and code widgets; CurrentCountry is the selection the country picker
    /// is seeded with.
    /// </summary>
    [Serializable]
    public class CountryCodeStruct
    {
        [Comment("國旗")]
        public Image UIFlag;
        [Comment("國家名稱")]
        public Text UICountryName;
        [Comment("國碼")]
        public InputField UICode;

        public CountryType CurrentCountry { get; private set; }

        /// <summary>
        /// For CASINO, the fallback ShowUI uses when a server country string cannot be parsed, the
        /// flag is hidden, the name shows a default string and the code field is cleared, so
        /// GetComboPhone rejects input until another country is chosen; any other country puts its
        /// phone code in both the name and code fields.
        /// </summary>
        public void Set(CountryType country)
        {
            CurrentCountry = country;

            MainControl.Instance.MainSourceManager.NationalFlag.Set(UIFlag, CurrentCountry);
            UIFlag.gameObject.SetActive(CurrentCountry != CountryType.CASINO);
            UICountryName.text = CurrentCountry != CountryType.CASINO ? Country.GetPhoneCode(country) : DefaultString.Get(3028);
            UICode.text = CurrentCountry != CountryType.CASINO ? Country.GetPhoneCode(country) : string.Empty;
        }
    }

    [Comment("國碼")]
    public CountryCodeStruct UICountryCode;
    [Comment("選擇國碼資源")]
    public GameObject SourceSelectCodeObj;

    [Comment("描述")]
    public Text UIDescribe;
    [Comment("重新發送按鈕")]
    public SimpleButton ResendBtn;
    [Comment("重新發送文字")]
    public Text UIResnedTimer;

    /// <summary>
    /// Country detected from the caller's IP, used only to seed the code widgets.
    /// </summary>
    private CountryType _countryType;
    /// <summary>
    /// Passed into the login request; it is true only through the account and password ShowUI
    /// overload.
    /// </summary>
    private bool _isAutoCreateType;
    /// <summary>
    /// The account and password are used only by the Login verify request, where the password is
    /// sent as LoginData.GetMd5Password of it.
    /// </summary>
    private string _account;
    private string _password;
    /// <summary>
    /// Countries offered by the picker, in the order the server returned them.
    /// </summary>
    private List<CountryType> _allCountrys;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // The base preparation is started as its own coroutine rather than yielded, so this method
        // does not wait on it; slots 0 and 1 (type and callback) are not read here.
        CoroutineV2.Single(base.ImplementReadyShow(showData)).Start();
        _countryType = (CountryType)showData[2];
        _isAutoCreateType = (bool)showData[3];
        _account = (string)showData[4];
        _password = (string)showData[5];
        _allCountrys = (List<CountryType>)showData[6];

        // Limits the number field to digits; GetComboPhone still rechecks with ExIsNum.
        UIInputData.contentType = InputField.ContentType.IntegerNumber;
        UICountryCode.Set(_countryType);

        yield break;
    }

    /// <summary>
    /// Types other than Register and Login get an empty title.
    /// </summary>
    protected override string GetTitle()
    {
        switch (_type)
        {
            case Type.Register:
                return DefaultString.Get(3009);
            case Type.Login:
                return DefaultString.Get(3010);
        }

        return string.Empty;
    }

    protected override IEnumerator SendData()
    {
        // An empty string means GetComboPhone has already shown a message, so nothing is sent.
        var phone = GetComboPhone();

        if (phone.Equals(string.Empty))
        {
            yield break;
        }

        switch (_type)
        {
            case Type.Register:
                {
                    // Tracking events mark each step of the register flow; they are sent without
                    // being awaited or checked.
                    NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.PhoneRegisterEnterNumberNextBtn));

                    //註冊
                    var registerReq = new Register_PhoneRequest(phone);

                    yield return NetManager.SendAsync(registerReq);

                    var registerRes = registerReq.Result;

                    if (registerRes.IsValid)
                    {
                        // Field "t" of the response is the verification countdown in seconds,
                        // passed straight to SetTimer.
                        SetTimer((int)registerRes.Data["t"]);
                        UIDescribe.text = string.Format(DefaultString.Get(2017), phone);
                        ShowVerifyInput();

                        NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.PhoneRegisterEnterCheckNumber));
                    }
                    else
                    {
                        // Status codes outside the listed cases leave msg empty, and that empty
                        // text is still passed to CSMessage.NetError.
                        var msg = string.Empty;
                        switch (registerRes.Status)
                        {
                            case 11:
                                msg = DefaultString.Get(3015);
                                break;
                            case 12:
                                msg = DefaultString.Get(3021);
                                break;
                            case 13:
                                msg = DefaultString.Get(3032);
                                break;
                            case 14:
                                msg = DefaultString.Get(3033);
                                break;
                            case 15:
                                msg = DefaultString.Get(3016);
                                break;
                        }

                        CSMessage.NetError(msg);
                    }
                }
                break;

            case Type.Login:
                {
                    //製作一個假建立請求，讓有連線的使用者可以繼續使用RPC
                    yield return CoroutineV2.Single(MainControl.Instance.InitRpc()).Start();

                    // Login sends the number with the stored language and the auto-create flag;
                    // unlike Register, no tracking events are sent in this branch.
                    var registerReq = new Register_PhoneLoginRequest(phone, GameDatasManager.Get<LoginData>().Language, _isAutoCreateType);

                    yield return NetManager.SendAsync(registerReq);

                    //移除請求
                    MainControl.Instance.ClearRpc();

                    // ClearRpc has already run once SendAsync returned, before the result is
                    // inspected, so it happens on failure too.
                    var registerRes = registerReq.Result;

                    if (registerRes.IsValid)
                    {
                        SetTimer((int)registerRes.Data["t"]);
                        UIDescribe.text = string.Format(DefaultString.Get(2017), phone);
                        ShowVerifyInput();
                    }
                    else
                    {
                        // Login maps its own three status codes, different from the Register
                        // mapping above.
                        var msg = string.Empty;
                        switch (registerRes.Status)
                        {
                            case 11:
                                msg = DefaultString.Get(3034);
                                break;
                            case 12:
                                msg = DefaultString.Get(3033);
                                break;
                            case 13:
                                msg = DefaultString.Get(3035);
                                break;
                        }

                        CSMessage.NetError(msg);
                    }
                }
                break;
        }

        yield break;
    }

    protected override IEnumerator SendVerify()
    {
        // The code is read raw; CheckInputVerify decides whether anything is sent.
        var verify = UIInputVerify.text;

        switch (_type)
        {
            case Type.Register:
                {
                    // This event is sent before CheckInputVerify, so it is recorded even when the
                    // code is rejected locally.
                    NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.PhoneRegisterEnterCheckNumberEnterBtn));

                    if (CheckInputVerify(verify))
                    {
                        var verifyReq = new Register_PhoneVerifyRequest(verify);

                        yield return NetManager.SendAsync(verifyReq);

                        var verifyRes = verifyReq.Result;

                        if (verifyRes.IsValid)
                        {
                            // Close is awaited before the callback runs; Register completion
                            // passes null.
                            yield return Close();

                            if (_onComplete != null)
                            {
                                _onComplete(null);
                            }
                        }
                        else
                        {
                            var msg = string.Empty;
                            switch (verifyRes.Status)
                            {
                                case 11:
                                    msg = DefaultString.Get(3012);
                                    break;
                                case 12:
                                    msg = DefaultString.Get(3013);
                                    break;
                                case 13:
                                    msg = DefaultString.Get(3016);
                                    break;
                                case 14:
                                    msg = DefaultString.Get(3030);
                                    break;
                                case 15:
                                    msg = DefaultString.Get(3016);
                                    break;
                            }

                            CSMessage.NetError(msg);
                        }
                    }
                }
                break;

            case Type.Login:
                {
                    if (CheckInputVerify(verify))
                    {
                        //製作一個假建立請求，讓有連線的使用者可以繼續使用RPC
                        yield return CoroutineV2.Single(MainControl.Instance.InitRpc()).Start();

                        // Login verify rebuilds the number with GetComboPhone and sends the stored
                        // account together with the hashed password.
                        var verifyReq = new Register_PhoneLoginVerifyRequest(Config.Platform,
                            GetComboPhone(), verify,
                            _account, LoginData.GetMd5Password(_password));

                        yield return NetManager.SendAsync(verifyReq);

                        //移除請求
                        MainControl.Instance.ClearRpc();

                        var verifyRes = verifyReq.Result;

                        if (verifyRes.IsValid)
                        {
                            yield return Close();

                            if (_onComplete != null)
                            {
                                // Login completion hands the caller the account and password the
                                // server returns under "a" and "pw".
                                _onComplete(new object[] { (string)verifyRes.Data["a"], (string)verifyRes.Data["pw"] });
                            }
                        }
                        else
                        {
                            var msg = string.Empty;
                            switch (verifyRes.Status)
                            {
                                case 11:
                                    msg = DefaultString.Get(3012);
                                    break;
                                case 12:
                                    msg = DefaultString.Get(3030);
                                    break;
                            }

                            CSMessage.NetError(msg);
                        }
                    }
                }
                break;
        }

        yield break;
    }

    /// <summary>
    /// Requests a new code for the current number. Both branches send the same request and map the
    /// same status codes; Login adds the RPC wrapping and sends no tracking event. On success
    /// SetTimer restarts both countdowns from the new "t".
    /// </summary>
    private IEnumerator Resend()
    {
        switch (_type)
        {
            case Type.Register:
                {
                    NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.PhoneRegisterEnterCheckNumberResendBtn));

                    var req = new Register_PhoneResendRequest(GetComboPhone(), GameDatasManager.Get<LoginData>().Language);

                    yield return NetManager.SendAsync(req);

                    var res = req.Result;

                    if (res.IsValid)
                    {
                        SetTimer((int)res.Data["t"]);
                    }
                    else
                    {
                        var msg = string.Empty;
                        switch (res.Status)
                        {
                            case 11:
                                msg = DefaultString.Get(3013);
                                break;
                            case 12:
                                msg = DefaultString.Get(3036);
                                break;
                            case 13:
                                msg = DefaultString.Get(3037);
                                break;
                        }

                        CSMessage.NetError(msg);
                    }
                }
                break;

            case Type.Login:
                {
                    //製作一個假建立請求，讓有連線的使用者可以繼續使用RPC
                    yield return CoroutineV2.Single(MainControl.Instance.InitRpc()).Start();

                    var req = new Register_PhoneResendRequest(GetComboPhone(), GameDatasManager.Get<LoginData>().Language);

                    yield return NetManager.SendAsync(req);

                    //移除請求
                    MainControl.Instance.ClearRpc();

                    var res = req.Result;

                    if (res.IsValid)
                    {
                        SetTimer((int)res.Data["t"]);
                    }
                    else
                    {
                        var msg = string.Empty;
                        switch (res.Status)
                        {
                            case 11:
                                msg = DefaultString.Get(3013);
                                break;
                            case 12:
                                msg = DefaultString.Get(3036);
                                break;
                            case 13:
                                msg = DefaultString.Get(3037);
                                break;
                        }

                        CSMessage.NetError(msg);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Checks run in this order: code field, empty number, digits only. The first failure shows a
    /// Yes dialog and returns an empty string, which SendData treats as a stop. Example: code "+44"
    /// and number "07700" give "44", then "+447700". TrimStart drops every leading zero, so "0070"
    /// becomes "70".
    /// </summary>
    private string GetComboPhone()
    {
        var code = UICountryCode.UICode.text;
        var phone = UIInputData.text;

        if (code.ExIsNullOrEmpty())
        {
            MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(3022)));
            return string.Empty;
        }

        if (phone.ExIsNullOrEmpty())
        {
            MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(3017)));
            return string.Empty;
        }

        if (!phone.ExIsNum())
        {
            MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(3019)));
            return string.Empty;
        }

        //號碼第一個是0要去除，另外加號的位置也要固定
        code = code.Replace("+", string.Empty);
        return string.Format("+{0}", code) + phone.TrimStart('0');
    }

    /// <summary>
    /// Starts two countdowns: the verification expiry runs for sec seconds and refreshes UITimer
    /// each second, while the resend cooldown always runs 60 seconds and keeps ResendBtn disabled
    /// until it completes. With sec = 300, UITimer counts down five minutes and resend unlocks
    /// after one.
    /// </summary>
    protected void SetTimer(int sec)
    {
        _timer = sec;
        // Local counter captured by the resend closures; _timer, by contrast, is the shared field
        // the expiry countdown writes.
        var _resnedTime = 60;

        UITimer.text = string.Format(DefaultString.Get(2018), _timer.ExFormatTimeMMSS());
        ResendBtn.interactable = false;
        UIResnedTimer.text = string.Format(DefaultString.Get(2019), _resnedTime);

        // Called before, not after, the two Countdown calls below, which register under this same
        // owner.
        TimerEx.RemoveTimer(this);

        TimerEx.Countdown(this, sec).On1Second(x =>
        {
            _timer = (int)x;
            UITimer.text = string.Format(DefaultString.Get(2018), _timer.ExFormatTimeMMSS());
        })
        .Start();

        TimerEx.Countdown(this, 60).On1Second(x =>
        {
            _resnedTime = (int)x;
            UIResnedTimer.text = string.Format(DefaultString.Get(2019), _resnedTime);
        }).
        OnCompleted(x =>
        {
            // Removes the seconds placeholder from the localized format, which relies on that text
            // containing exactly "({0}s)".
            UIResnedTimer.text = DefaultString.Get(2019).Replace("({0}s)", string.Empty);
            ResendBtn.interactable = true;
        })
        .Start();
    }

    /// <summary>
    /// The picker is added as a child of this panel, so its SendMessageUpwards of
    /// OnResultMessage_SelectPhoneCode reaches this component and updates the code widgets through
    /// CountryCodeStruct.Set.
    /// </summary>
    public void OnClick_SelectCountryCode()
    {
        var obj = gameObject.ExAddChild(SourceSelectCodeObj).GetComponent<SelectCountryCodeObj>();
        obj.SetData(UICountryCode.CurrentCountry, _allCountrys);
    }

    public void OnClick_Cancel()
    {
        // For Register, the tracking event depends on whether the number entry content is still
        // active or the verify step has been reached; Login sends nothing.
        switch (_type)
        {
            case Type.Register:
                {
                    if (SendDataContent.activeSelf)
                    {
                        NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.PhoneRegisterEnterNumberCloseBtn));
                    }
                    else
                    {
                        NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.PhoneRegisterEnterCheckNumberCloseBtn));
                    }
                }
                break;

            case Type.Login:
                break;
        }

        // Close is started here without waiting on its result.
        Close();
    }

    public void OnClick_Resend()
    {
        CoroutineV2.Single(Resend()).Start();
    }

    /// <summary>
    /// Message target for SelectCountryCodeObj; param[0] holds the chosen CountryType.
    /// </summary>
    public void OnResultMessage_SelectPhoneCode(object[] param)
    {
        UICountryCode.Set((CountryType)param[0]);
    }

    /// <summary>
    /// Records a tracking event only for Register and only when the number field is non-empty.
    /// </summary>
    public void OnEndEditPhoneNumber()
    {
        if (_type == Type.Register && !UIInputData.text.ExIsNullOrEmpty())
        {
            NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.PhoneRegisterEnterNumber));
        }
    }

    /// <summary>
    /// Login entry: isAutoCreate is true and the account and password are kept for the verify
    /// request.
    /// </summary>
    public static Coroutine ShowUI(GameObject parent, Action<object[]> onComplete, string account, string password)
    {
        return CoroutineV2.Single(ShowUI(parent, Type.Login, onComplete, true, account, password)).Start();
    }

    /// <summary>
    /// Register sends an extra tracking event first; this entry always passes isAutoCreate false
    /// and empty account and password.
    /// </summary>
    public static Coroutine ShowUI(GameObject parent, Type type, Action<object[]> onComplete = null)
    {
        if (type == Type.Register)
        {
            NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.PhoneRegister));

        }

        return CoroutineV2.Single(ShowUI(parent, type, onComplete, false, string.Empty, string.Empty)).Start();
    }

    /// <summary>
    /// Each request goes over NetManager when connected and through a one-off RPC otherwise. If the
    /// IP-country or phone-country request fails, the coroutine ends and no panel is created.
    /// Unparsable country strings become CASINO, both for the preselected country and in the picker
    /// list.
    /// </summary>
    private static IEnumerator ShowUI(GameObject parent, Type type, Action<object[]> onComplete, bool isAutoCreate, string account, string password)
    {
        var ipReq = new Account_IPCountryRequest();
        if (NetManager.IsConnected)
        {
            yield return NetManager.SendAsync(ipReq);
        }
        else
        {
            yield return MainControl.Instance.OnceSendRpc(ipReq);
        }

        var ipRes = ipReq.Result;
        if (ipRes.IsValid)
        {
            var country = Country.Parse((string)ipRes.Data["country"], CountryType.CASINO);
            var phoneReq = new Account_PhoneCountryRequest();
            if (NetManager.IsConnected)
            {
                yield return NetManager.SendAsync(phoneReq);
            }
            else
            {
                yield return MainControl.Instance.OnceSendRpc(phoneReq);
            }

            var phoneRes = phoneReq.Result;
            if (phoneRes.IsValid)
            {
                var phoneCountrys = new List<CountryType>();
                var source = phoneReq.Result.Data;
                for (int i = 0, imax = source.Count; i < imax; i++)
                {
                    phoneCountrys.Add(Country.Parse((string)source[i], CountryType.CASINO));
                }

                // The argument order here fixes the slot indices that ImplementReadyShow reads.
                var request = new UIRequest_PhoneInputPanel(type, onComplete, country, isAutoCreate, account, password, phoneCountrys);
                yield return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
            }
        }
    }
}
