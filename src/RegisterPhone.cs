/*
 * Handles phone-number registration. The ad path shows a reward panel whose confirm opens phone
 * input, while the no-ad path opens input directly. On completion, IsPhoneNumberRegister is set.
 * Users who are not full members then see a message whose callback logs out to the lobby; full
 * members only see a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using UnityEngine;
using UI.RewardPanel;

/// <summary>
/// 手機註冊
/// </summary>
public class RegisterPhone : BaseRegister
{
    /// <summary>
    /// 類型
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// 一般
        /// </summary>
        Normal,
        /// <summary>
        /// 推廣
        /// </summary>
        Popularize,
    }

    /// <summary>
    /// Handed to the reward panel as its cancel action. It is null after construction and is read
    /// when OnRunRegister runs, so assign it before that call.
    /// </summary>
    public System.Action OnPhoneRewardPanelCancel;

    Type _type;



    public RegisterPhone(Type type = Type.Normal)
    {
        _type = type;
        OnPhoneRewardPanelCancel = null;
    }

    protected override bool IsRegister
    {
        get { return Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().IsPhoneNumberRegister; }
    }

    protected override void OnRunRegister()
    {
        // 手機獎勵介面
        PhoneRewardPanel.ShowUI(MainControl.NowCanvas,
            () => { OnRunNoAdRegister(); },
            OnPhoneRewardPanelCancel
        );
    }

    protected override void OnRunNoAdRegister()
    {
        // 開啟手機輸入
        PhoneInputPanel.ShowUI(MainControl.NowCanvas, BaseInputPanel.Type.Register, this.OnCompleteRegister);
    }

    protected override void OnCompleteRegister(object[] param)
    {
        // 會員登入中
        Common.Data.LoginData loginData = Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>();
        // Both branches set the same flag, and they differ only in the message and in whether it
        // triggers a relogin.
        if (!loginData.IsFullMember)
        {
            // 已經進行註冊(會員信箱和註冊信箱將分開判定)
            loginData.IsPhoneNumberRegister = true;

            Engine.Message.MessageManager.AddMessage(Engine.Message.MessageNormalData.CreateYes(Common.Settings.CSSettingsV3.String.Get(268), x => {

                CoroutineV2.Single(OnRelogin()).Start();

            }));
        }
        else
        {
            // 已經進行註冊(會員信箱和註冊信箱將分開判定)
            loginData.IsPhoneNumberRegister = true;

            Engine.Message.MessageManager.AddMessage(Engine.Message.MessageNormalData.CreateYes(Common.Settings.CSSettingsV3.String.Get(269)));
        }
    }

    /// <summary>
    /// 重登
    /// </summary>
    /// <returns></returns>
    IEnumerator OnRelogin()
    {
        // The relogin is carried out as a logout targeting LobbyController, and it is awaited
        // inside this coroutine.
        yield return CoroutineV2.Single(MainControl.Instance.Logout(SID.LobbyController, null)).Start();
    }
}
