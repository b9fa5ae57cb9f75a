/*
 * Builds the account registration and login calls for mail, phone, a custom account and
 * token-based sign-in. Classes marked JsonArray tag their properties with positions 0, 1 and 2
 * rather than names, while the others use string keys; the simplest ones put one string into
 * SingleValue. Language and device enums are cast to int before they are stored. The phone login
 * verify request differs from the rest: it assembles its own nested Json in the constructor and
 * adds account and password only when both are given.
 */
using Engine.Utility;

namespace Common.Net
{
    /* Mail register & login */
    public class Register_MailRequest : CasinoRequest
    {
        public Register_MailRequest(string mail)
        {
            SingleValue = mail;
        }
        public override string Method { get { return "register.mail"; } }
    }

    public class Register_MailVerifyRequest : CasinoRequest
    {
        public Register_MailVerifyRequest(string verify)
        {
            SingleValue = verify;
        }
        public override string Method { get { return "register.mail_verify"; } }
    }

    /// <summary>
    /// JsonArray together with JsonName(0) and JsonName(1) puts Mail at position 0 and the language
    /// number at position 1; changing the indexes changes that layout.
    /// </summary>
    [JsonArray]
    public class Register_MailLoginRequest : CasinoRequest
    {
        public Register_MailLoginRequest(string mail,Language lan)
        {
            Mail = mail;
            // The enum is cast to its underlying int, so the stored number follows the values
            // declared in Language.
            Lan = (int)lan;
        }

        public override string Method { get { return "register.mail_login"; } }

        [JsonName(0)]
        public string Mail { get; private set; }
        [JsonName(1)]
        public int Lan { get; private set; }
    }

    [JsonArray]
    public class Register_MailLoginVerifyRequest : CasinoRequest
    {
        public Register_MailLoginVerifyRequest(string mail, string verify)
        {
            Mail = mail;
            Verify = verify;
        }

        public override string Method { get { return "register.mail_login_verify"; } }

        [JsonName(0)]
        public string Mail { get; private set; }
        [JsonName(1)]
        public string Verify { get; private set; }
    }

    /* Phone register & login */
    public class Register_PhoneRequest : CasinoRequest
    {
        public Register_PhoneRequest(string phone)
        {
            SingleValue = phone;
        }
        public override string Method { get { return "register.phone"; } }
    }

    public class Register_PhoneVerifyRequest : CasinoRequest
    {
        public Register_PhoneVerifyRequest(string verify)
        {
            SingleValue = verify;
        }
        public override string Method { get { return "register.phone_verify"; } }
    }

    /// <summary>
    /// Unlike the phone login request below, this one has no JsonArray mark and tags its phone and
    /// language with the keys "phone" and "lang".
    /// </summary>
    public class Register_PhoneResendRequest : CasinoRequest
    {
        public Register_PhoneResendRequest(string phone, Language lan)
        {
            Phone = phone;
            Lan = (int)lan;
        }

        public override string Method { get { return "register.phone_resend"; } }

        [JsonName("phone")]
        public string Phone { get; private set; }
        [JsonName("lang")]
        public int Lan { get; private set; }
    }

    [JsonArray]
    public class Register_PhoneLoginRequest : CasinoRequest
    {
        public Register_PhoneLoginRequest(string phone, Language lan, bool autoCreate)
        {
            Phone = phone;
            Lan = (int)lan;
            // The flag is stored as a number: true becomes 1 and false becomes 0. It fills
            // position 2, after phone and language.
            AutoCreate = autoCreate ? 1 : 0;
        }

        public override string Method { get { return "register.phone_login"; } }

        [JsonName(0)]
        public string Phone { get; private set; }
        [JsonName(1)]
        public int Lan { get; private set; }
        [JsonName(2)]
        public int AutoCreate { get; private set; }
    }

    [JsonArray]
    public class Register_PhoneLoginVerifyRequest : CasinoRequest
    {
        /// <summary>
        /// Builds {"code": [phone, verify], "device": n} by hand and adds "acc" and "pw" only when
        /// neither ExIsNullOrEmpty check is true, so an account given without a password, or a
        /// password without an account, is left out entirely. For example, phone "p", code "1" and
        /// no account give just the code pair and the device number.
        /// </summary>
        public Register_PhoneLoginVerifyRequest(DevicePlatform device, string phone, string verify, string account = null, string password = null)
        {
            Json payload = new Json();
            // IsArray marks payload as a list, with phone written at index 0 and verify at index
            // 1.
            payload.IsArray = true;
            payload[0] = phone;
            payload[1] = verify;
            Json jsonCode = new Json();
            jsonCode["code"] = payload;
            jsonCode["device"] = (int)device;
            if (!account.ExIsNullOrEmpty() && !password.ExIsNullOrEmpty())
            {
                jsonCode["acc"] = account;
                jsonCode["pw"] = password;
            }
            // The finished object becomes the whole SingleValue; the class has no tagged
            // properties of its own.
            SingleValue = jsonCode;
        }

        public override string Method { get { return "register.phone_login_verify"; } }
    }

    public class Register_PhoneCheckRequest : CasinoRequest
    {
        public Register_PhoneCheckRequest(string account, string password)
        {
            Account = account;
            Password = password;
        }

        public override string Method { get { return "register.phone_check"; } }

        /// <summary>
        /// The "acc" and "pw" keys match the optional fields that the phone login verify request
        /// adds.
        /// </summary>
        [JsonName("acc")]
        public string Account { get; private set; }
        [JsonName("pw")]
        public string Password { get; private set; }
    }

    [JsonArray]
    public class Register_CustomAccountRequest : CasinoRequest
    {
        public Register_CustomAccountRequest(string account, string password)
        {
            Account = account;
            Password = password;
        }

        public override string Method { get { return "register.c_account"; } }

        [JsonName(0)]
        public string Account { get; private set; }
        [JsonName(1)]
        public string Password { get; private set; }
    }

    [JsonArray]
    public class Register_CustomAccountLoginRequest : CasinoRequest
    {
        public Register_CustomAccountLoginRequest(string account, string password)
        {
            Account = account;
            Password = password;
        }

        public override string Method { get { return "register.c_account_login"; } }

        [JsonName(0)]
        public string Account { get; private set; }
        [JsonName(1)]
        public string Password { get; private set; }
    }

    public class Register_FBRequest : CasinoRequest
    {
        public Register_FBRequest(string userToken)
        {
            SingleValue = userToken;
        }
        public override string Method { get { return "register.fb"; } }
    }

    public class Register_FBLoginRequest : CasinoRequest
    {
        public Register_FBLoginRequest(DevicePlatform device, string userToken)
        {
            // The device enum is stored as its int value under "device", the same key the phone
            // login verify request uses.
            Device = (int)device;
            Token = userToken;
        }
        [JsonName("device")]
        public int Device{ get; private set; }
        [JsonName("token")]
        public string Token { get; private set; }
        public override string Method { get { return "register.fb_login"; } }
    }

    public class Register_FBCheckRequest : CasinoRequest
    {
        public Register_FBCheckRequest(string userToken)
        {
            SingleValue = userToken;
        }
        public override string Method { get { return "register.fb_check"; } }
    }

    /// <summary>
    /// Combines the "acc", "pw" and "token" keys in one request, each stored as given without
    /// checks.
    /// </summary>
    public class Register_FBDirectRequest : CasinoRequest
    {
        public Register_FBDirectRequest(string account, string password, string userToken)
        {
            Account = account;
            Password = password;
            Token = userToken;
        }

        [JsonName("acc")]
        public string Account { get; private set; }
        [JsonName("pw")]
        public string Password { get; private set; }
        [JsonName("token")]
        public string Token { get; private set; }

        public override string Method { get { return "register.fb_direct"; } }
    }
}
