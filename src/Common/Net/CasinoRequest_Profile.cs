/*
 * Each class names one profile call through its Method string and sets its payload once in the
 * constructor, either as SingleValue or as a JsonName-tagged property. The two free-text requests
 * double every backslash before storing the text.
 */
using Engine.Utility;

namespace Common.Net
{
    public class Profile_FBNameRequest : CasinoRequest
    {
        public Profile_FBNameRequest(string str)
        {
            // Each backslash becomes two, so "a\b" is stored as "a\\b". Text that already holds
            // two backslashes ends up with four, and a null str throws here.
            SingleValue = str.Replace(@"\", @"\\");
        }
        public override string Method { get { return "profile.fb_name"; } }
    }

    public class Profile_MsgRequest : CasinoRequest
    {
        public Profile_MsgRequest(string str)
        {
            SingleValue = str.Replace(@"\", @"\\");
        }
        public override string Method { get { return "profile.msg"; } }
    }

    public class Profile_FlagRequest : CasinoRequest
    {
        public Profile_FlagRequest(CountryType type)
        {
            // ToString gives the enum member's name, or the number itself if the value matches no
            // named member.
            SingleValue = type.ToString();
        }
        public override string Method { get { return "profile.flag"; } }
    }

    public class Profile_InfoRequest : CasinoRequest
    {
        public Profile_InfoRequest(int aid)
        {
            Aid = aid;
        }

        public override string Method { get { return "profile.info"; } }

        [JsonName("aid")]
        public int Aid { get; private set; }
    }

    public class Profile_VipTimerRequest : CasinoRequest
    {
        public Profile_VipTimerRequest()
        {
        }
        public override string Method { get { return "profile.vip_timer"; } }
    }
}
