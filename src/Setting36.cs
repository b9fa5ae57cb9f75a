/*
 * Supplies slot 36's fixed settings: ID 36, slot background on, no language logo name, and two
 * bone body files. Free spin and its background are not overridden here, so they keep the base
 * values.
 */
using Common.Settings;
using Common.Net;
using UnityEngine;
using Common.Audio;
using EngineU5.NetManagerV2;
using Common.Net.Internal;

public class Setting36 : BaseSlotSetting
{

    #region override

    public override int ID
    {
        get
        {
            return 36;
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
            return new string[] { "SlotMain_36.psd", "HQ_SlotMain_36.psd" };
        }
    }
    #endregion

}
