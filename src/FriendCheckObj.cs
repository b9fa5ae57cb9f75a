/*
 * FriendCheckObj is one row of the pending friend-request list, and its two buttons accept or
 * reject the request from that row's _data.Aid. The answer goes to the server, and on success the
 * matching entry is removed from FriendData's pending list. If the request was accepted, the
 * removed entry is moved into the friend list. If the server rejects the answer, known status
 * codes are shown as a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Net;
using Engine.Net;
using Engine.Message;
using Common.Settings;
using Common.Data;
using Engine.GameDatas;

public class FriendCheckObj : FriendListObj
{
    #region 事件
    /// <summary>
    /// 按下同意按鈕
    /// </summary>
    public void OnClick_OK()
    {
        CoroutineV2.Single(SendAnswer(true)).Start();
    }

    /// <summary>
    /// 按下不同意按鈕
    /// </summary>
    public void OnClick_NO()
    {
        CoroutineV2.Single(SendAnswer(false)).Start();
    }
    #endregion 事件

    #region Func

    /// <summary>
    /// 傳送回覆
    /// </summary>
    /// <param name="answer"></param>
    /// <returns></returns>
    IEnumerator SendAnswer(bool answer)
    {
        var request = new Friend_CheckAnswerRequest(_data.Aid, answer);
        // The coroutine waits here for the server reply before it reads request.Result.
        yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var result = request.Result;
        if (result.IsValid)
        {
            // The pending entry is removed whether the answer was accept or reject; only an accept
            // adds it to the friends list.
            var removeData = GameDatasManager.Get<FriendData>().RemoveFriendCheckData(_data.Aid);
            if (removeData != null)
            {
                if (answer)
                {
                    GameDatasManager.Get<FriendData>().AddFriendData(removeData);
                }
            }
            else
            {
                // The server accepted the answer, but the local pending list has no entry for this
                // Aid, so this throws and ends the coroutine.
                throw new NotSupportedException("確認列表沒有對應的Aid資料: " + _data.Aid);
            }
        }
        else
        {
            string str = string.Empty;
            // Only statuses 11, 12 and 13 map to message strings; any other failure leaves str
            // empty, and no message is shown.
            switch (result.Status)
            {
                case 11:
                    str = CSSettingsV3.String.Get(20004);
                    break;
                case 12:
                    str = CSSettingsV3.String.Get(20005);
                    break;
                case 13:
                    str = CSSettingsV3.String.Get(20006);
                    break;
            }
            if (!str.Equals(string.Empty))
                MessageManager.AddMessage(MessageNormalData.CreateYes(str));
        }
    }
    #endregion Func
}
