/*
 * Holds an announcement's action type and its Json argument, and OnRun turns the pair into a UI
 * action. That action opens a payment, rank, friend, gift or golden wheel panel on
 * MainControl.NowCanvas, enters a slot, or opens a URL. For CoverAD the argument is an id: a
 * coroutine sends Announcement_GetRequest, builds a SingleAnnouncementFullData from the reply,
 * loads its texture and then shows it in LobbyAnnouncementPanel. Subclasses read the type and
 * value from server Json.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine.Stage;
using Engine.Utility;

namespace Common.Data
{
public abstract class SingleAnnouncementData {
    public SingleAnnouncementData(AnnouncementType type, Json value) {
        Type = type;
        Value = value;
    }

    public AnnouncementType Type { private set; get; }

    public Json Value { private set; get; }
    
    #region --------------功能實行--------------
    /// <summary>
    /// Value must hold the kind each case casts it to: an int for PaymentMonthCard, Machine and
    /// CoverAD, and a string for Webview and Browser. Empty, HappyTime, DirectPayment,
    /// MultipleDirectPayment and unlisted values open nothing here.
    /// </summary>
    public void OnRun() {
        switch (Type) {
            case AnnouncementType.Empty:
                break;
            case AnnouncementType.PaymentCoin:
                //2015-5-12 注意此功能跟存摺內開啟儲值不同(此功能因要能蓋在所有UI上所以獨立於內層UI)
                PaymentPanel.ShowCoinUI(MainControl.NowCanvas, true);
                break;
            case AnnouncementType.PaymentMonthCard:
                //2015-5-12 注意此功能跟存摺內開啟儲值不同(此功能因要能蓋在所有UI上所以獨立於內層UI)
                PaymentPanel.ShowMonthCardUI(MainControl.NowCanvas, (int)Value);
                break;
            case AnnouncementType.HappyTime:
                break;
            case AnnouncementType.Machine:
                BaseStage stage = StageManager.GetCurrentStage();
                // The slot bet panel opens only when the current stage passes
                // ExIsFrom(typeof(LobbyController)); otherwise the Machine action does nothing.
                if(stage.ExIsFrom(typeof(LobbyController))) {
                    Action<object[]> func = (x) => 
                        LobbyController.OnSlot((int)x[0],(int)x[1]);
                    // The panel gets the machine id from Value, a 0, and a callback that enters a
                    // slot with the first two items of the array it is handed.
                    SlotBetSelectPanel.ShowUI(MainControl.NowCanvas, new object[] 
                        { (int)Value, 0, func });
                }
                break;
            case AnnouncementType.Webview:
                // Webview goes through ApplicationEx.OpenURL while Browser calls Unity's
                // Application.OpenURL directly.
                ApplicationEx.OpenURL((string)Value);
                break;
            case AnnouncementType.Rank:
                RankPanel.ShowUI(MainControl.NowCanvas);
                break;
            case AnnouncementType.Popularize:
                FriendPanel.ShowUI(MainControl.NowCanvas, FriendPanel.SubPanelType.PopularizeCode);
                break;
            case AnnouncementType.Poke:
                LobbyController.OnSlot(CasinoGameType.POKE, 0);
                break;
            case AnnouncementType.Gift:
                GiftPanel.ShowUI(MainControl.NowCanvas, GiftPanel.SubPanelType.Item);
                break;
            case AnnouncementType.Browser:
                Application.OpenURL((string)Value);
                break;
            case AnnouncementType.CoverAD:
                // The fetch runs as its own coroutine, so OnRun returns before the cover ad
                // appears.
                CoroutineV2.Single(CallAnnouncementGet((int)Value)).Start();
                break;
            case AnnouncementType.DirectPayment:
                DebugEx.LogWarning("由外層實做方法");
                break;
            case AnnouncementType.FBFriendPage:
                FriendPanel.ShowUI(MainControl.NowCanvas, FriendPanel.SubPanelType.FBList);
                break;
            case AnnouncementType.GoldenWheel:
                LobbyGoldenWheelPanel.ShowUI(MainControl.NowCanvas,true);
                break;
            case AnnouncementType.MultipleDirectPayment:
                DebugEx.LogWarning("由外層實做方法(限蓋台廣告)");
                break;
            default:
                break;
        }
    }
    static Action<object[]> cis;
    
    IEnumerator CallAnnouncementGet(int ID) {
        var request = new Common.Net.Announcement_GetRequest(ID);
        yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.SendAsync(request);
		// 处理收到的回应
		var response = request.Result;

		// When the response is not valid, nothing is shown.
		if (response.IsValid)
		{
			var datas = new List<SingleAnnouncementFullData>();
            var data = new SingleAnnouncementFullData(response.Data);
            // Waiting here hands the panel the image already loaded, or a null Texture if the
            // download failed.
            yield return CoroutineV2.Single(data.GetTexture()).Start();
            datas.Add(data);
            CoroutineV2.Single(LobbyAnnouncementPanel.ShowCurAnnouncementUI(MainControl.NowCanvas, datas)).Start();
        }
    }
    #endregion --------------功能實行--------------
    
    #region --------------功能標示--------------
    /// <summary>
    /// Members take values in declaration order from 0, and subclasses cast the server's func[0]
    /// int to this enum, so reordering members changes how incoming data is read.
    /// </summary>
    public enum AnnouncementType {
        Empty,              //無功能
        /// <summary>
        /// None shares Empty's value, so both names mean no action.
        /// </summary>
        None = Empty,       //無功能 (LobbyAnnouncementPanel 的名稱)
        PaymentCoin,        //儲值
        PaymentMonthCard,   //月卡儲值
        HappyTime,          //開啟HappyTime
        Machine,            //開啟指定機台
        Webview,            //開啟內嵌網頁
        Rank,               //開啟排行榜
        Popularize,         //開啟推廣
        Poke,               //撿紅心
        Gift,               //開啟禮包
        Browser,            //開啟外部瀏覽器
        CoverAD,            //蓋台廣告
        DirectPayment,      //直接儲值
        FBFriendPage,       //FB好友頁
        GoldenWheel,        //黃金輪盤
        MultipleDirectPayment,  //可連續性蓋台廣告
    }
    #endregion --------------功能標示--------------
}
}
