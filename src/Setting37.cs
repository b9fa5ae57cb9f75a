using HedgehogTeam.EasyTouch;
using Common.Messages;
using Message;
using Common.Settings;
using Common.Net;
using Common.Settings.Internal;
using Common.Settings.Unity;
using UnityEngine;
using EngineU5.Coroutine;
using Message.UIMessage;
using Common.Audio;
using Common.Package;
using EngineU5.NetManagerV2;
using Common.Net.Internal;
using Common.Utility;
using Common.Language;
using Common.LoadData;

public class Setting37 : BaseSlotSetting
{
    #region override
    public override int ID
    {
        get
        {
            return 37;
        }
    }

    public override bool IsHaveSlotBg
    {
        get
        {
            return true;
        }
    }

    public override bool IsHaveLanguageLogoName
    {
        get
        {
            return false;
        }
    }

    public override string[] BoneBodys
    {
        get
        {
            return new string[] { "SlotMain_37.psd" };
        }
    }
    #endregion
}
