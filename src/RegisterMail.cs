/*
 * Handles mail registration: it opens the mail input panel in register mode, and its completion
 * queues a confirmation and sets IsMailRegister.
 */
using System;
using UnityEngine;

/// <summary>
/// 信箱註冊功能
/// </summary>
public class RegisterMail : BaseRegister
{
    protected override bool IsRegister
    {
        get { return Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().IsMailRegister; }
    }

    protected override void OnRunRegister()
    {
        // 開啟信箱註冊
        MailInputPanel.ShowUI(MainControl.NowCanvas, BaseInputPanel.Type.Register, this.OnCompleteRegister);
    }

    /// <summary>
    /// The param array is not read, and the flag is set right after the message is queued.
    /// </summary>
    protected override void OnCompleteRegister(object[] param)
    {
        Engine.Message.MessageManager.AddMessage(Engine.Message.MessageNormalData.CreateYes(Common.Settings.CSSettingsV3.String.Get(269)));

        // 已經進行註冊(會員信箱和註冊信箱將分開判定)
        Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().IsMailRegister = true;
    }
}
