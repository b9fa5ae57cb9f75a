/*
 * Holds the logged-in player's profile and resources, and announces each resource change through
 * CSResource.Event with the new value and the difference. Setters derive dependent values: Exp
 * recomputes Level, and VipPoint recomputes VipLevel, fetches the VIP timer and only then
 * dispatches. GetData loads the account packet into SetData and then runs AutoRename, which may
 * replace the nickname on the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using EngineU5.NetManagerV2;

using Engine.Facebook;
using Engine.GameDatas;

using Common.Net;
using Common.Net.Internal;
using Common.Resource;
using Common.Settings;
using Common.Settings.TablesV3;

namespace Common.Data {
	public class UserData : IGameDatas {
		public const int MAX_MESSAGE = 30;
		public const int MAX_NICKNAME = 16;

		/// <summary>會員ID</summary>
		public int Aid { get; private set; }

		/// <summary>自拍照更新</summary>
		public string Message { get; set; }

		/// <summary>暱稱更新</summary>
		public string NickName { get; set; }

		/// <summary>玩家國旗</summary>
		public CountryType Flag { get; set; }

		/// <summary>玩家 money 存取 并觸發事件</summary>
		double _money;
		public double Money {
			get { return _money; }
			set {
                // The difference is taken against the raw value before clamping. Example: at 100,
                // setting -20 stores 0 but reports a difference of -120.
                var MoneyDiff = value - _money;
				if(value < 0) {
					_money = 0;
				} else {
					_money = value;
				}

				DebugEx.Log($"[{ResourceItemType.Money}], {_money}, {MoneyDiff}");
				CSResource.Event.DispatchCallback(ResourceItemType.Money, _money, MoneyDiff);
			}
		}

		/// <summary>玩家本次貢獻 并觸發事件</summary>
		int _contribution;
		public int Contribution {
			get { return _contribution; }
			set {
				int _contributionDiff = value - _contribution;
				_contribution = value;
                DebugEx.Log($"[{ResourceItemType.Contribution}], {_contribution}, {_contributionDiff}");
                CSResource.Event.DispatchCallback(ResourceItemType.Contribution, _contribution, _contributionDiff);
			}
		}

		/// <summary>玩家 經驗存取 並觸發事件</summary>
		ulong _exp;
		public ulong Exp {
			get { return _exp; }
			set {
				// Level is recomputed from the previous level and the new total through the
				// settings table; the event carries the level, the total and the difference.
				ulong _expDiff = value - _exp;
				_exp = value;
				_level = CSSettingsV3.Level.LevelPlayer.GetLevel(_level, _exp);

				DebugEx.Log($"[{ResourceItemType.Exp}], {_level}, {_exp}, {_expDiff}");
				CSResource.Event.DispatchCallback(ResourceItemType.Exp, _level, _exp, _expDiff);
			}
		}

		/// <summary>玩家 等級</summary>
		int _level = 1;
		/// <summary>
		/// Setting Level directly fires no event and does not touch Exp.
		/// </summary>
		public int Level { get { return _level; } set { _level = value; } }

		/// <summary>玩家 Vip點數 並觸發事件</summary>
		int _vipPoint;
		public int VipPoint {
			get { return _vipPoint; }
			set {
				int expDiff = value - _vipPoint;
				_vipPoint = value;
				_vipLevel = CSSettingsV3.Level.LevelVip.GetLevel(_vipPoint);

				DebugEx.Log($"[{ResourceItemType.VipPoint}], {_vipLevel}, {_vipPoint}, {expDiff}");
				// The VipPoint event waits until GetVipTimerData finishes, so listeners read the
				// refreshed VipTimer. Gift data is flagged for refresh immediately, before that
				// request returns.
				CoroutineV2.Serial(
					GetVipTimerData(),
				    CoroutineV2.Action(() => {
						CSResource.Event.DispatchCallback(ResourceItemType.VipPoint, _vipLevel, _vipPoint, expDiff);
					}, 0)
				).Start();
				GameDatasManager.Get<GiftData>().IsUpdateGiftData = true;
			}
		}

		/// <summary>玩家 Vip Level</summary>
		int _vipLevel;
		public int VipLevel { get { return _vipLevel; } }
		/// <summary> VIP倒數計時</summary>
        public int VipTimer { get; set; }

		/// <summary>玩家 改名卡</summary>
		int _changeNameCard;
		public int ChangeNameCard {
			get {
				return _changeNameCard;
			}
			set {
				int _changeNameCardDiff = value - _changeNameCard;
				// Negative values clamp to 0, with the difference taken before clamping, as in
				// Money.
				if(value < 0) {
					_changeNameCard = 0;
				} else {
					_changeNameCard = value;
				}

				CSResource.Event.DispatchCallback(ResourceItemType.ChangeNameCard, _changeNameCard, _changeNameCardDiff);
			}
		}

		/// <summary>房間獎勵卡片列表</summary>
		Dictionary<int, int> _bonusCrads = new Dictionary<int, int>();

		/// <summary>收集代幣列表</summary>
		Dictionary<int, long> _collectTokens = new Dictionary<int, long>();

		/// <summary>
		/// Writes the backing fields directly, so no resource events fire; Aid, the names, Flag and
		/// VipTimer keep their values.
		/// </summary>
		public void Clear() {
			_money = 0;
			_contribution = 0;
			_level = 1;
			_exp = 0;
			_vipPoint = 0;
			_vipLevel = 0;
			_changeNameCard = 0;
			_bonusCrads.Clear();
			_collectTokens.Clear();
		}

		/// <summary>登入設置用戶資料</summary>
		public void SetData(Json data) {
			Aid = (int)data["aid"];
			Message = (string)data["message"];
			NickName = (string)data["nickname"];
			Flag = Country.Parse((string)data["flag"], CountryType.CASINO);
			// Level comes straight from the packet, without the Exp-based recomputation.
			Level = (int)data["lv"];
		}

		public void AddBonusCard(int id, int count) {
			if(_bonusCrads.ContainsKey(id)) {
				_bonusCrads[id] += count;
			} else {
				_bonusCrads.Add(id, count);
			}
		}

		/// <summary>
		/// Only cards with a positive count whose id maps to slotId are returned, each wrapped as a
		/// new item.
		/// </summary>
		public List<BonusCardItem> GetBonusCard(int slotId) {
			List<BonusCardItem> result = new List<BonusCardItem>();
			foreach(var kv in _bonusCrads) {
				if(kv.Value > 0 && BonusCardItem.GetSlotId(kv.Key) == slotId) {
					result.Add(new BonusCardItem(kv.Key, kv.Value));
				}
			}
			return result;
		}

		public void AddCollectToken(int id, long count) {
			if(_collectTokens.ContainsKey(id)) {
				_collectTokens[id] += count;
			} else {
				_collectTokens.Add(id, count);
			}

			// The event carries the id, the new total and the amount just added.
			CSResource.Event.DispatchCallback(ResourceItemType.CollectToken, id, _collectTokens[id], count);
		}

		public long GetCollectToken(int id) {
			if(_collectTokens.ContainsKey(id)) {
				return _collectTokens[id];
			}
			return 0;
		}

		public static IEnumerator GetData() {
			var request = new Account_DataRequest();

			yield return NetManager.SendAsync(request);

			var result = request.Result;
			if(result.IsValid) {
				GameDatasManager.Get<UserData>().SetData(result.Data);
				// Renaming runs only after a valid account packet, so it sees the fresh nickname.
				yield return AutoRename().Single().Start();
			}
		}

		public static IEnumerator GetVipTimerData() {
			var request = new Profile_VipTimerRequest();

			yield return NetManager.SendAsync(request);

			var result = request.Result;
			if(result.IsValid) {
				GameDatasManager.Get<UserData>().VipTimer = result.Data.IntValue;
			}
		}

		public static IEnumerator AutoRename() {
			var loginData = GameDatasManager.Get<LoginData>();
			// Runs for Facebook-registered accounts that have not renamed yet. A Facebook name
			// caught by the dirty-word filter is sent as an empty string, and the name the server
			// returns is stored. IsFbRename is set even when the request fails.
			if(loginData.IsFBRegister && !loginData.IsFirstRename && !loginData.IsFbRename) {
				// 如果會員是透過Fb註冊的, 則取Fb名稱當作名稱. (因為註冊時是暱稱，應更新為新名稱)
				string tmp_name = FacebookManager.UserData.Name;
				// 判斷Facebook暱稱中是否有敏感字元
				if(CSSettingsV3.String.StringFilter.CheckDirtyWord(tmp_name)) {
					tmp_name = string.Empty;
				}
				var req = new Profile_FBNameRequest(tmp_name);
				yield return req.SendAsync();

				var result = req.Result;
				if(result.IsValid) {
					GameDatasManager.Get<UserData>().NickName = (string)req.Result.Data;
				}
				loginData.IsFbRename = true;
			}

			// A nickname matching the account format is replaced by a random name from settings,
			// which is stored locally only after the server accepts it.
			if(InfoInputPanel.IsMatchAccountFormat(GameDatasManager.Get<UserData>().NickName)) {
				var name = CSSettingsV3.Name.RandomGetName();
                var reqName = new Profile_NameRequest(name);
                yield return reqName.SendAsync();
                if (reqName.Result.IsValid)
                {
                    GameDatasManager.Get<UserData>().NickName = name;
                }
            }
		}
	}
}
