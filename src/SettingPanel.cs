/*
 * Drives the settings panel: on show it writes the user's Aid, hides the bind buttons for accounts
 * already bound, sets the music, sound and online-reward toggles, and fills the language dropdown.
 * ImplementAwake subscribes four LoginData registration events to the matching Update methods, and
 * ImplementDestroy removes the same four, so the bind buttons update while the panel is alive.
 * Click handlers write settings to AudioSettingsV2 or PlayerPrefs, start a registration flow, open
 * a link, or log out.
 */
using System;
using System.Collections;

using Common.Data;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;

using Engine.AudioV2;
using Engine.GameDatas;
using Engine.Message;

using EngineU5;
using EngineU5.NetManagerV2;
using Engine.UI;

using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;



using Cyrevio.UI;

using HeavyDutyInspector;
using Engine;
using UI.RewardPanel;
/// <summary>
/// Names the prefab path that UIManager loads for this panel; ShowUI builds it.
/// </summary>
public class UIRequest_SettingPanel : UIRequest
{
    public override string Path { get { return "prefabs/UI/SettingPanel"; } }
}

public class SettingPanel : UIPanel
{
    [Comment("UserID(Aid)", CommentType.Info, order = 0)]
    public Text UIUserID;

    [Comment("FB綁定鈕", CommentType.Info, order = 0)]
    public Button BtnFBRegister;

    [Comment("信箱綁定鈕", CommentType.Info, order = 0)]
    public Button BtnMailRegister;

    [Comment("手機綁定鈕", CommentType.Info, order = 0)]
    public Button BtnPhoneRegister;

    [Comment("帳號綁定鈕", CommentType.Info, order = 0)]
    public Button BtnCAccountRegister;

    [Comment("音樂鈕", CommentType.Info, order = 0)]
    public TabButton BtnMusic;

    [Comment("音效鈕", CommentType.Info, order = 0)]
    public TabButton BtnSound;

    [Comment("在線獎勵推播鈕", CommentType.Info, order = 0)]
    public TabButton BtnOnlineReward;
    
    [Comment("語言選單", CommentType.Info, order = 0)]
    public Dropdown Dropdown_Language;

    protected override void ImplementAwake()
    {
        base.ImplementAwake();

        // Each event reruns the matching Update method, so an account bound elsewhere hides its
        // button at once. The same callbacks must be removed in ImplementDestroy.
        LoginData.Event.AddCallback(UpdateLoginData.MailRegister, UpdateMailRegister);
        LoginData.Event.AddCallback(UpdateLoginData.FBRegister, UpdateFBRegister);
        LoginData.Event.AddCallback(UpdateLoginData.PhoneRegister, UpdatePhoneRegister);
        LoginData.Event.AddCallback(UpdateLoginData.CustomAccount, UpdateCAccountRegister);
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // The Aid is read again on every show, not cached.
        UIUserID.text = GameDatasManager.Get<UserData>().Aid.ToString();

        // The events only fire on change, so the buttons are synced once here for the state that
        // already holds.
        UpdateMailRegister();
        UpdateFBRegister();
        UpdatePhoneRegister();
        UpdateCAccountRegister();

        BtnMusic.IsOn = AudioSettingsV2.MusicOn;
        BtnSound.IsOn = AudioSettingsV2.SoundOn;
        // The online-reward toggle starts from OnlineAwardData.OnlineRewardOnStatus;
        // OnClick_OnlineReward stores the user's choice in PlayerPrefs.
        BtnOnlineReward.IsOn = OnlineAwardData.OnlineRewardOnStatus;

        // The dropdown's selection is later sent to OnClick_SwatchLanguage as an index that is
        // cast to the Language enum, so option order must follow that enum.
        MainControl.Instance.InitDropdownLanguage(Dropdown_Language, GameDatasManager.Get<LoginData>().Language);

        yield break;
    }

    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();

        LoginData.Event.RemoveCallback(UpdateLoginData.MailRegister, UpdateMailRegister);
        LoginData.Event.RemoveCallback(UpdateLoginData.FBRegister, UpdateFBRegister);
        LoginData.Event.RemoveCallback(UpdateLoginData.PhoneRegister, UpdatePhoneRegister);
        LoginData.Event.RemoveCallback(UpdateLoginData.CustomAccount, UpdateCAccountRegister);
    }


    /// <summary>
    /// Sends Sys_ReportRequest and waits for the reply. If the result is valid, its Data is cast to
    /// a string and opened as a URL; otherwise nothing happens.
    /// </summary>
    private IEnumerator OpenReport()
    {
        Common.Net.Sys_ReportRequest req = new Sys_ReportRequest();
        yield return CasinoConnector.SendAsync<Sys_ReportRequest>(req);
        var result = req.Result;
        if (result.IsValid)
        {
            ApplicationEx.OpenURL((string)result.Data);
        }
    }


    #region 更新內容
    /// <summary>
    /// Each bind button shows only while that account type is unbound. The param argument is
    /// ignored, and its null default lets the method be called directly and also serve as an event
    /// callback.
    /// </summary>
    public void UpdateMailRegister(object[] param = null)
    {
        BtnMailRegister.gameObject.SetActive(!GameDatasManager.Get<LoginData>().IsMailRegister);
    }

    public void UpdateFBRegister(object[] param = null)
    {
        BtnFBRegister.gameObject.SetActive(!GameDatasManager.Get<LoginData>().IsFBRegister);
    }

    public void UpdatePhoneRegister(object[] param = null)
    {
        BtnPhoneRegister.gameObject.SetActive(!GameDatasManager.Get<LoginData>().IsPhoneNumberRegister);
    }

    public void UpdateCAccountRegister(object[] param = null)
    {
        BtnCAccountRegister.gameObject.SetActive(!GameDatasManager.Get<LoginData>().IsCustomAccountRegister);
    }
    #endregion

    #region 遊戲邏輯 按鈕呼叫
    public void OnClick_Cancel()
    {
        Close();
    }

    /// <summary>
    /// Shows a Yes/No dialog with text 207. Only the Yes callback runs the logout coroutine, which
    /// targets SID.LoginController.
    /// </summary>
    public void OnClick_Logout()
    {
        MessageManager.AddMessage(
            MessageNormalData.CreateYesNo(CSSettingsV3.String.Get(207),
                (object[] x) => { CoroutineV2.Single(MainControl.Instance.Logout(SID.LoginController)).Start(); })
            );
    }

    /// <summary>
    /// Toggle handlers write the new state straight to AudioSettingsV2, with no extra save step
    /// here.
    /// </summary>
    public void OnClick_Sound(bool value)
    {
        AudioSettingsV2.SoundOn = value;
    }

    public void OnClick_Music(bool value)
    {
        AudioSettingsV2.MusicOn = value;
    }

    public void OnClick_MailRegister()
    {
        new RegisterMail().Run(true);
    }

    public void OnClick_FbRegister()
    {
        new RegisterFacebook(null).Run(false);
    }

    /// <summary>
    /// Records the FTUE step for this button before the phone registration flow starts.
    /// </summary>
    public void OnClick_PhoneRegister()
    {
        CasinoConnector.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.SettingPhoneRegisterBtn));
        new RegisterPhone(RegisterPhone.Type.Normal).Run(false);
    }

    public void OnClick_CustomAccountRegister()
    {
        new RegisterCustomAccount().Run(true);
    }

    public void OnClick_Fanpage()
    {
        Application.OpenURL(Config.FanPage(GameDatasManager.Get<LoginData>().Language));
    }

    /// <summary>
    /// Stores the choice as "1" for on and "0" for off.
    /// </summary>
    public void OnClick_OnlineReward(bool status)
    {
        string on_off = "";

        if (status)
            on_off = "1";
        else
            on_off = "0";

        PlayerPrefs.SetString(PlayerPrefsName.OnlineRewardOn, on_off);
    }

    public void OnClick_Report()
    {
        CoroutineV2.Single(OpenReport()).Start();
    }

    /// <summary>
    /// Picking the current language does nothing. Otherwise the new value goes into LoginData and
    /// into PlayerPrefs as the enum name, and a logout to SID.LobbyController runs.
    /// </summary>
    public void OnClick_SwatchLanguage(int index)
    {
        Language newLanguage = (Language)index;

        if (GameDatasManager.Get<LoginData>().Language != newLanguage)
        {
            GameDatasManager.Get<LoginData>().Language = newLanguage;

            PlayerPrefs.SetString(PlayerPrefsName.Language, newLanguage.ToString());

            CoroutineV2.Single(MainControl.Instance.Logout(SID.LobbyController)).Start();
        }
    }
    #endregion


    #region Static Method
    /// <summary>
    /// 外部呼叫
    /// </summary>
    public static Coroutine ShowUI(GameObject parent)
    {
        var req = new UIRequest_SettingPanel();
        // IsRecovery is set to true before CreateThenShow; the returned Coroutine lets callers
        // yield until the panel is shown.
        req.IsRecovery = true;
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, req)).Start();
    }
    #endregion
}
