/*
 * Holds the current deal's id, type and remaining seconds, and broadcasts updates through a static
 * event. GetDealData sends the request and passes the reply to SetData on the registered instance.
 * SetData either resets the deal, starts a countdown keyed on this instance, or ends the deal at
 * once. When the countdown ends, or the deal is bought, the type falls to None.
 */
using UnityEngine;
using System.Collections;
using Common.Net;
using EngineU5.NetManagerV2;
namespace Common.Data {

    public class UpdateDealEvent : BaseEvent<UpdateDealType> {

    }

    public class DealData : IGameDatas {
        /// <summary>
        /// Writing this field directly skips the SetData(2) call that the IsBuy setter makes.
        /// </summary>
        public bool _IsBuy = false;
        public DealData()
        {
            Event = new UpdateDealEvent();
            Time = 0;
        }
        public static UpdateDealEvent Event { get; private set; }
        public int ID { get; private set; }

        public int Time { get; private set; }

        public int DealType { get; private set; }

        /// <summary>
        /// Setting true calls SetData(2) without data, which sets the type to None (2), zeroes ID
        /// and Time, and dispatches both updates; setting false only stores the value.
        /// </summary>
        public bool IsBuy
        {
            get
            {
                return _IsBuy;
            }
            set
            {
                _IsBuy = value;
                if (_IsBuy)
                {
                    SetData(2);
                }
            }
        }

        public void Clear()
        {
            TimerEx.RemoveTimer(this);
        }

        /// <summary>
        /// With null data the deal is reset to the given type. With "alive" a countdown of that
        /// many seconds starts. Without "alive" the deal ends at once with type None.
        /// </summary>
        public void SetData(int type, Json data = null)
        {
            DealType = type;
            if(data == null)
            {
                ID = 0;
                Time = 0;
                Event.DispatchCallback(UpdateDealType.UpdateTime);
                Event.DispatchCallback(UpdateDealType.UpdateDeal, type);
                return ;
            } 
            
            ID = (int)data["id"];

            if (data.ContainsKey("alive"))
            {
                Time = (int)data["alive"];
                // Goes through the setter, but false triggers nothing beyond storing the value.
                IsBuy = false;
                TimerEx.RemoveTimer(this);
                Event.DispatchCallback(UpdateDealType.UpdateDeal, type);
                TimerEx.Countdown(this, Time)
                    .On1Second((x) => {
                        Time = (int)x;
                        Event.DispatchCallback(UpdateDealType.UpdateTime);
                    })
                    .OnCompleted((x) => {
                        Time = 0;
                        Event.DispatchCallback(UpdateDealType.UpdateTime);
                        // Listeners run before DealType changes, so during this callback DealType
                        // still holds the old type.
                        Event.DispatchCallback(UpdateDealType.UpdateDeal, (int)UpateDealDataType.None);
                        DealType = (int)UpateDealDataType.None;
                    })
                    .Start();
            }
            else
            {
                Time = 0;
                Event.DispatchCallback(UpdateDealType.UpdateTime);
                Event.DispatchCallback(UpdateDealType.UpdateDeal, (int)UpateDealDataType.None);
                DealType = (int)UpateDealDataType.None;
            }
        }

        public enum UpateDealDataType
        {
            Initial = 0,
            New = 1,
            None = 2
        }

        /// <summary>
        /// 上方Bar的商城按鈕位置 (TopBarPanel.Iaps 的索引)
        /// </summary>
        public enum ShopButtonType
        {
            IapPos = 0,     //儲值
            DealPos = 1     //促銷
        }

        /// <summary>
        /// The request value is sent to the server and also becomes the deal type on success; on
        /// failure, SetData receives the type None with whatever data came back.
        /// </summary>
        public static IEnumerator GetDealData(int request)
        {
            Purchase_Deal reqDeal = new Purchase_Deal(request);
            yield return NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(reqDeal);
            CasinoResponse result = reqDeal.Result;
            if (result.IsValid)
            {
                Engine.GameDatas.GameDatasManager.Get<DealData>().SetData(request, result.Data);
            }
            else
            {
                Engine.GameDatas.GameDatasManager.Get<DealData>().SetData((int)UpateDealDataType.None, result.Data);
            }
        }
    }
}
