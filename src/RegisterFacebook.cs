/*
 * Runs Facebook account registration. IsRegister reads the stored flag. OnRunRegister shows a
 * reward panel whose confirm action starts OnLogin, while the no-ad path starts OnLogin directly.
 * OnLogin waits for the Facebook login and turns its result into a message. On the Error result,
 * that message offers BindFacebookAccount. It sends the current access token to the server. On
 * success it updates login data, refreshes Facebook friends, auto-renames the user, and finally
 * shows a message that carries _callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UI.RewardPanel;

/// <summary>
/// 臉書註冊
/// </summary>
public class RegisterFacebook : BaseRegister
{
    /// <summary>
    /// Passed to the final success message after binding; it may be null.
    /// </summary>
    System.Action<object[]> _callback;


    public RegisterFacebook(System.Action<object[]> callback = null)
    {
        _callback = callback;
    }

    protected override bool IsRegister
    {
        get { return Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().IsFBRegister; }
    }

    protected override void OnRunRegister()
    {
        // 臉書註冊獎勵介面
        FacebookRewardPanel.ShowUI(MainControl.NowCanvas, () => {

            CoroutineV2.Single(OnLogin()).Start();

        }, null);
    }


    protected override void OnRunNoAdRegister()
    {
        CoroutineV2.Single(OnLogin()).Start();
    }

    IEnumerator OnLogin()
    {
        Engine.Facebook.FacebookManager.LoginReq req = new Engine.Facebook.FacebookManager.LoginReq();
        yield return CoroutineV2.Single(Engine.Facebook.FacebookManager.Login(req)).Start();
        // Any result not listed here falls through and shows no message.
        switch (req.Result)
        {
            case Engine.Facebook.FacebookManager.LoginStateResult.Error:
                {
                    // String 4109 is formatted with the current Facebook user's description, and
                    // the callback given here starts the account binding.
                    Engine.Message.MessageManager.AddMessage(Engine.Message.MessageNormalData.CreateYesNo(String.Format(Common.Settings.DefaultString.Get(4109), Engine.Facebook.FacebookManager.UserData.Describe()), x =>
                    {
                        CoroutineV2.Single(BindFacebookAccount()).Start();
                    }));
                }
                break;
            case Engine.Facebook.FacebookManager.LoginStateResult.CancelLogin:
            case Engine.Facebook.FacebookManager.LoginStateResult.FailLogin:
                {
                    // ## 登入失敗
                    Engine.Message.MessageManager.AddMessage(Engine.Message.MessageNormalData.CreateYes(Common.Settings.DefaultString.Get(4108)));
                }
                break;
            case Engine.Facebook.FacebookManager.LoginStateResult.CancelOwnInfo:
            case Engine.Facebook.FacebookManager.LoginStateResult.FailOwnInfo:
                {
                    // ## 資料已存在(臉書ID或Mail)
                    Engine.Message.MessageManager.AddMessage(Engine.Message.MessageNormalData.CreateYes(Common.Settings.DefaultString.Get(4105)));
                }
                break;
        }
    }

    // 連結FB帳號
    IEnumerator BindFacebookAccount()
    {
        //## 取得當前FB登入的Token
        string token = Engine.Facebook.FacebookManager.CurrentAccessToken;
        // The token is read when binding starts, so it reflects the login that has just finished.
        Common.Net.Register_FBRequest request = new Common.Net.Register_FBRequest(token);
        yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.SendAsync(request);
        Common.Net.CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            // A response without fb_id stores an empty string, and the cast expects the value to
            // be a string.
            Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().FBID = result.Data.ContainsKey("fb_id") ? ((string) result.Data["fb_id"]) : string.Empty;

            // The friend refresh, the rename and the closing message run one after another, and
            // each coroutine is awaited before the next one begins.
            Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().IsFBRegister = true;

            //更新一次FB列表
            yield return CoroutineV2.Single(Engine.GameDatas.GameDatasManager.Get<Common.Data.FriendData>().UpdateFBFriendData()).Start();

            // 自動改名
            yield return CoroutineV2.Single(Common.Data.UserData.AutoRename()).Start();

            Engine.Message.MessageManager.AddMessage(Engine.Message.MessageNormalData.CreateYes(Common.Settings.CSSettingsV3.String.Get(265), _callback));
        }
        else
        {
            string msg = string.Empty;
            // Statuses other than 11 and 12 leave msg empty, so NetError is called with an empty
            // string.
            switch (result.Status)
            {
                case 11:
                    {
                        // ## 連線失敗
                        msg = Common.Settings.CSSettingsV3.String.Get(266);
                    }
                    break;
                case 12:
                    {
                        // ## 請求超時
                        msg = Common.Settings.CSSettingsV3.String.Get(267);
                    }
                    break;
            }
            UI.CSMessage.NetError(msg);
        }
    }
}
