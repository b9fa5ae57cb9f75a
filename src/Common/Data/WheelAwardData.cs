/*
 * Tracks the wheel award countdown received from the server. It ticks the countdown down locally
 * each second and fires the Time event on each tick, on completion and after each SetData.
 */
using System.Collections;

using Common.Net;
using Common.Net.Internal;

using EngineU5.NetManagerV2;

using Engine.Activities;
using Engine.GameDatas;

namespace Common.Data {
	public class UpdateWheelAwardEvent : BaseEvent<UpdateWheelAwardType> {
	}

	public class WheelAwardData : IGameDatas {
		public WheelAwardData() {
			Event = new UpdateWheelAwardEvent();
			_time = 0;
		}

		public static UpdateWheelAwardEvent Event { get; private set; }

		int _time;
		/// <summary>倒數計時 (秒)</summary>
		public int Time { get { return _time; } }

		/// <summary>
		/// Stops the countdown but leaves _time at its last value.
		/// </summary>
		public void Clear() {
			TimerEx.RemoveTimer(this);
		}

		/// <summary>設置快樂轉轉轉的資料</summary>
		/// <param name="data">封包資料</param>
		public void SetData(Json data) {
			if(data.ContainsKey("s")) {
				// 秒為單位
				_time = (int)data["s"];
				// 建立倒數計時
				TimerEx.RemoveTimer(this);
				// Any running countdown is removed first, so a repeated packet does not leave a
				// second timer updating _time.
				TimerEx.Countdown(this, _time)
					.On1Second(x => {
						_time = (int)x;
						Event.DispatchCallback(UpdateWheelAwardType.Time);
					})
					.OnCompleted(x => {
						_time = 0;
						Event.DispatchCallback(UpdateWheelAwardType.Time);
					})
					.Start();
			} else {
				// 未收到Server秒數，不啟動計時器
				_time = 0;
			}

			Event.DispatchCallback(UpdateWheelAwardType.Time);
		}

		public static IEnumerator GetData() {
			var request = new WheelAward_DataRequest();

			yield return NetManager.SendAsync(request);

			var result = request.Result;
			// A failed request is reported through CSMessage.NetError and leaves the countdown
			// untouched.
			if(result.IsValid) {
				GameDatasManager.Get<WheelAwardData>().SetData(result.Data);
			} else {
				 CSMessage.NetError(request.Method, result.Status, string.Empty);
			}
		}
	}
}
