/*
 * Holds the lobby's slot machine list and the player's bet-level selection, and relays table-game
 * packets to static events. SetData rebuilds the machine dictionary from a server packet plus
 * coming-soon rows from the settings table. SetJPData then refreshes jackpots and fires JpEvent
 * for each known machine. Bet amounts come from a chain: a per-SlotType index picks a position in
 * the bet range the player's level unlocks, that position gives a bet level, the level gives a
 * rate, and the rate scales a slot's base bet or jackpot. The table, sicbo, baccarat and roulette
 * handlers only unpack packet fields into events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Common.Settings.TablesV3;

using EngineU5.NetManagerV2;

using Engine.GameDatas;

using UnityEngine;

namespace Common.Data {
	public class SlotData : IGameDatas {

		/// <summary>記錄滾輪時點擊畫面位置</summary>
		float _clickSlotIndex;
		/// <summary>
		/// Each construction replaces the static event objects, so listeners registered on an
		/// earlier instance's events do not receive dispatches sent through the new ones.
		/// </summary>
		public SlotData() {
			JpEvent = new UpdateJpEvent();
			TableEvent = new UpdateTableEvent();
			SicboEvent = new UpdateSicboEvent();
			BaccaratEvent = new UpdateBaccaratEvent();
			RouletteEvent = new UpdateRouletteEvent();
		}

		public static UpdateJpEvent JpEvent { get; private set; }
		public static UpdateTableEvent TableEvent { get; private set; }
		public static UpdateSicboEvent SicboEvent { get; private set; }
		public static UpdateBaccaratEvent BaccaratEvent { get; private set; }
		public static UpdateRouletteEvent RouletteEvent { get; private set; }

		/// <summary>
		/// Resets only the machine list and the bet caches. SlotType, SlotID and the static events
		/// survive, and the bet index table is rebuilt with zeros on its next use.
		/// </summary>
		public void Clear() {
			//遊戲內Jp資料
			_allSlotMachine.Clear();
			//slot投注Index,歸0
			_slotTypeBetIndex = null;
			//level的index
			_maxBetLevel = 0;
			//使用中的最大投注表
			_nowCanUseMaxBetLevelFormId = 0;
		}

		public SlotType SlotType {get; private set;}
		public int SlotID {get; private set;}
		// 進入已經開啟彈窗過,在滾輪狀態,就等下次特效進入在開啟,用於記錄
		public bool LvUpUpdate { get; set;}
		public float ClickSlotIndex {
			get { return _clickSlotIndex;}
			set { _clickSlotIndex = value;}
		}

        /// <summary>檢查該遊戲是否有開啟</summary>
        public int CheckOpenID(int id) {
			// Returns 20912 for a player who is not a full member when the slot's Slotset row has
			// GuestOpen 0, and returns 0 in every other case.
			if(!GameDatasManager.Get<LoginData>().IsFullMember && CSSettingsV3.Slotset[id].GuestOpen == 0){
				// 非正式玩家，需要開啟正式玩家後才解鎖
				return 20912;
			}

			return 0;
		}

		public void SetSlotId(int slotid) => SlotID = slotid;

		/// <summary>指定ID取得SlotMachine</summary>
		/// <param name="id">SlotMachine 的ID</param>
		public SlotMachineData GetSlotMachine(int id) {
			if(_allSlotMachine.ContainsKey(id)) {
				return _allSlotMachine[id];
			}

			DebugEx.LogWarning("取不到指定的SlotMachine:" + id);

			return null;
		}

		/// <summary>取得所有SlotMachine</summary>
		public List<SlotMachineData> GetAllSlotMachine() {
			// Copies the values and sorts them by Index, so the order does not depend on
			// dictionary order and the caller gets a fresh list.
			List<SlotMachineData> result = new List<SlotMachineData>();
			foreach(var node in _allSlotMachine) {
				result.Add(node.Value);
			}

			result.Sort((x, y) => {
				return x.Index.CompareTo(y.Index);
			});

			return result;
		}

		public void SetData(Json data) {
			// The list is rebuilt from scratch on every packet, so machines absent from this
			// packet disappear until the next one arrives.
			_allSlotMachine.Clear();
			SlotType = (SlotType)(int)data["type"];

			var slot = data["slot"];
			foreach(var kv in slot) {
				// Convert.ToInt16 throws for a key outside the Int16 range; keys with no Slotset
				// row are skipped.
				int key = Convert.ToInt16(kv.Key);

				if(!CSSettingsV3.Slotset.ContainsRow(key)) {
					continue;
				}

				if(!_allSlotMachine.ContainsKey(key)) {
					_allSlotMachine.Add(key, new SlotMachineData(key, false));
				}

				// The lock state is decided by whether the lock key is present, not by its value.
				_allSlotMachine[key].SetLock(kv.Value.ContainsKey("lock"));

				if(kv.Value.ContainsKey("jp")) {
					_allSlotMachine[key].SetJpData(kv.Value["jp"]);
				}
			}

			// Coming-soon rows are added after the server data, and only for ids the server did
			// not send; they are created with the second flag true and always locked.
			var query = from row in CSSettingsV3.Slotset.Rows
						where row.ComingSoon
						select row;

			foreach(var node in query) {
				var key = node.Id;

				if(!_allSlotMachine.ContainsKey(key)) {
					_allSlotMachine.Add(key, new SlotMachineData(key, true));
					_allSlotMachine[key].SetLock(true);
				}
			}
		}

		/// <summary>
		/// Only machines already loaded by SetData are updated; unknown ids are ignored and fire no
		/// event.
		/// </summary>
		public void SetJPData(Json data) {
			foreach(var kv in data) {
				int key = Convert.ToInt16(kv.Key);
				if(_allSlotMachine.ContainsKey(key)) {
					_allSlotMachine[key].SetJpData(kv.Value);
					JpEvent.DispatchCallback(UpdateSlotType.JP, key);
				}
			}
		}

		public double GetJP(SlotJackpotType jpType, int slotId, int level) {
			// Uses the current SlotType and narrows the decimal result to double.
			return (double)GetJP(jpType, SlotType, slotId, level);
		}

		public decimal GetJP(SlotJackpotType jpType, SlotType slotType, int slotId, int level) {
			var slotMachine = GetSlotMachine(slotId);

			// Example: a machine jackpot of 1000 at a bet level whose BetRate is 2.5 yields 2500.
			// A missing machine yields 0 after GetSlotMachine logs a warning.
			if(slotMachine != null) {
				// 取得Slot對應的投注值
				var result = slotMachine.GetJp(jpType) * GetBetLevelRate(level);
				return result;
			} else {
				return 0m;
			}
		}
		#region 投注級別計算相關
		// 記錄Slot的投注Index
		Json _slotTypeBetIndex { get; set; }
		/// <summary>投注上限Level (不包含上限LEVEL)</summary>
		int _maxBetLevel { get; set; }
		/// <summary>可使用中的最大投注Id (可能會受限於玩家lv)</summary>
		public int _nowCanUseMaxBetLevelFormId { get; set; }

		/// <summary>取得投注上限Levle (不包含上限LEVEL)</summary>
		public int GetMaxBetLevel() {
			// Caches the LevelBet row count on the first call. Because 0 doubles as the
			// not-yet-loaded marker, an empty table is read again on every call.
			if(_maxBetLevel == 0) {
				_maxBetLevel = CSSettingsV3.Level.LevelBet.Count;
			}
			return _maxBetLevel;
		}

		/// <summary>取得可使用中的最大投注Id (可能會受限於玩家lv)</summary>
		public int GetNowCanUseMaxBetLevelFormId(bool reSet = false) {
			// 資料未初始化或強制重新取得
			if(_nowCanUseMaxBetLevelFormId == 0 || reSet) {
				// 在不影響取得索引的狀況下
				// 應判斷玩家是否符合上限投注登記
				// 符合上限投注登記的話則不需做判斷
				if(GameDatasManager.Get<UserData>().Level >= CSSettingsV3.Level.LevelBet[GetMaxBetLevel()].BetUnlock) {
					// When the player's level meets the BetUnlock of the LevelBet entry at
					// GetMaxBetLevel, that key is used directly.
					_nowCanUseMaxBetLevelFormId = GetMaxBetLevel();
				} else {
					// 玩家未符合上限投注等級
					// 尋找可使用的最大投注等級
					while(true) {
						// Otherwise the id walks upward from its cached value until an entry's
						// BetUnlock exceeds the player level, then steps back one. Example: with
						// BetUnlock 1, 5 and 10 at ids 1 to 3, a player at level 7 and a start of
						// 0, ids 1 and 2 pass and id 3 fails, so the result is 2. The result stays
						// cached until reSet is passed.
						_nowCanUseMaxBetLevelFormId += 1;
						// 該等級已使用超過玩家等級
						if(GameDatasManager.Get<UserData>().Level < CSSettingsV3.Level.LevelBet[_nowCanUseMaxBetLevelFormId].BetUnlock) {
							// index要減1
							_nowCanUseMaxBetLevelFormId -= 1;
							break;
						}
					}
				}
			}
			return _nowCanUseMaxBetLevelFormId;
		}

		/// <summary>取得當前可使用之投注可使用的投注等級List</summary>
		Json GetNowUseBetRange() {

			// 取得當前可使用之投注表
			var BetRange = CSSettingsV3.Level.LevelBet[GetNowCanUseMaxBetLevelFormId()].BetRange;
			// BetRange is a Json array of bet levels; its positions are what the per-SlotType bet
			// index points into.
			return BetRange;
		}

		void InitSlotBetIndex() {
			// Seeds index 0 for every SlotType name, so later lookups by SlotType.ToString() find
			// a key.
			_slotTypeBetIndex = new Json();
			foreach(SlotType type in Enum.GetValues(typeof(SlotType))) {
				var key = type.ToString();
				_slotTypeBetIndex[key] = 0;
            }
        }

		public void InitBetIndex() {
			// 未初始化
			if(_slotTypeBetIndex == null){
				InitSlotBetIndex();
			}
			// Resets only the current SlotType's index; other types keep their selection.
			_slotTypeBetIndex[SlotType.ToString()] = 0;
		}

		/// <summary>設置指定SlotID的投注上(下)界index</summary>
		/// <param name="slotId">要設置的slotId</param>
		/// <param name="index">預設置的index</param>
		public void SetBetIndex(int slotId, int index) {
			// The value is stored under the SlotType name, so every slot of that type shares one
			// selected index.
			SetBetIndex(SlotType, slotId, index);
		}
		
		/// <summary>設置指定SlotType的投注上(下)界index</summary>
		/// <param name="type">要設置的SlotType</param>
		/// <param name="slotId">要設置的slotId</param>
		/// <param name="index">預設置的index</param>
		public void SetBetIndex(SlotType type, int slotId, int index) {
			
			// 如果是null,表示未初始化
			if(_slotTypeBetIndex == null){
				InitSlotBetIndex();
			}

			// 設置此SlotType的Index值
			_slotTypeBetIndex[type.ToString()] = index;
		}

		/// <summary>尋找投注級距的index</summary>
		/// <param name="betLv">投注等級</param>
		public int FindBetIndex(int betLv){
			// 取得當前可使用之投注表
			Json BetRange = GetNowUseBetRange();

			// Returns the first position whose level is at least betLv, or Count when there is
			// none. Example: BetRange [1, 3, 5] gives 2 for betLv 4, 0 for betLv 1 and 3 for betLv
			// 6.
			for(int i = 0; i < BetRange.Count; i++) {

				// 取得Level對應的index
				int Betlv = (int) BetRange[i];

				// 尋找index
				if(Betlv >= betLv) {
					return i;
				}
			}

			// 當前適用之BetRange,label[index]
			return BetRange.Count;
		}

		public int GetBetIndex() {
			// 未初始化
			if(_slotTypeBetIndex == null){
				InitSlotBetIndex();
			}
			return (int) _slotTypeBetIndex[SlotType.ToString()];
		}

		/// <summary>取得SlotID的投注Level</summary>
		/// <param name="slotId">SlotID</param>
		public int GetBetLevel(int slotId) {
			return GetBetLevel(SlotType, slotId);
		}

		/// <summary>取得slotId的投注Level</summary>
		/// <param name="type">要設置的SlotType</param>
		/// <param name="slotId">要設置的slotId</param>
		public int GetBetLevel(SlotType type, int slotId) {

			// 未初始化
			if(_slotTypeBetIndex == null){
				InitSlotBetIndex();
			}

			// 取得slotType投注LV的Index
			var index = (int) _slotTypeBetIndex[type.ToString()];

			// 取得當前可使用之投注表
			Json BetRange = GetNowUseBetRange();

			// 取得當前可使用之投注表,index的Level
			var slotTypeBetLv = (int) BetRange[index];

			// Maps the stored position through the currently unlocked BetRange, so the same index
			// can yield a different level once GetNowCanUseMaxBetLevelFormId is recomputed.
			return slotTypeBetLv;
		}

		/// <summary>取得currenSlot總投注(Level)</summary>
		/// <param name="slotId">SlotID</param>
		public long GetTotalBet(int slotId) {
			// Feeds the current SlotType's selected level into the rate lookup.
			return GetTotalBet(SlotType, slotId, GetBetLevel(slotId));
		}

		/// <summary>指定membership下取得currenSlot總投注</summary>
		/// <param name="slotId">SlotID</param>
		/// <param name="level">投注Level</param>
		public long GetTotalBet(int slotId, int level) {
			return GetTotalBet(SlotType, slotId, level);
		}

		/// <summary>指定membership取得currenSlot總投注</summary>
		/// <param name="type">滾輪類型</param>
		/// <param name="slotId">取得對應的slot</param>
		/// <param name="level">投注Level</param>
		long GetTotalBet(SlotType type, int slotId, int level) {
			// Takes the slot's fixed base bet from settings and scales it by the level's BetRate;
			// the cast to long drops any fraction. Example: base 50 with rate 1.5 gives 75, while
			// rate 0.33 gives 16.5, truncated to 16.
			var total = (decimal)CSSettingsV3.SlotFixedBvalue(slotId, 1);
			total *= GetBetLevelRate(level);
			return (long)total;
		}

		/// <summary>指定Memberse取得currenSlot總投注(LV)倍率</summary>
		/// <param name="betLevel">維度</param>
		public decimal GetBetLevelRate(int betLevel) {
			// betLevel is a LevelBet key, not a BetRange position; GetBetLevel turns a position
			// into such a key.
			return (decimal)CSSettingsV3.Level.LevelBet[betLevel].BetRate;
		}
		#endregion

		#region TABLE
		public void TableShowEmoji(Json data) {
			TableEvent.DispatchCallback(UpdateTableType.TableEmoji, (int)data["index"], (int)data["emoji"]);
		}

		public void TableAutoKick() {
			TableEvent.DispatchCallback(UpdateTableType.TableKick);
		}

		/// <summary>
		/// Dispatches twice: once with the seat index and player fields unpacked, and once with the
		/// whole packet, so listeners expecting either form are served.
		/// </summary>
		public void TableOtherIn(Json data) {
			TableEvent.DispatchCallback(UpdateTableType.TableInByAry,
										(int)data["index"],
										(string)data["data"]["name"],
										(ulong)data["data"]["money"],
										(string)data["data"]["fbId"],
										(int)data["data"]["aId"]);
			TableEvent.DispatchCallback(UpdateTableType.TableInByJson,
										(Json)data);
		}

		public void TableOteherOut(Json data) {
			TableEvent.DispatchCallback(UpdateTableType.TableOut, (int)data["index"]);
		}
		#endregion

		#region SICBO
		/// <summary>
		/// Each handler below only casts packet fields and forwards them; fields passed without a
		/// cast reach listeners as raw Json.
		/// </summary>
		public void SicboState(Json data) {
			SicboEvent.DispatchCallback(UpdateSicboType.SicboState, (int)data["state"], (int)data["sec"]);
		}
		
		public void SicboOtherChip(Json data) {
			SicboEvent.DispatchCallback(UpdateSicboType.SicboOtherChip, (int)data["index"], (int)data["type"], (int)data["num"]);
		}

		public void SicboOtherCancel(Json data) {
			SicboEvent.DispatchCallback(UpdateSicboType.SicboOtherCancel, (int)data["index"], data["cancel"]);
		}

		public void SicboSicboResul(Json data) {
			SicboEvent.DispatchCallback(UpdateSicboType.SicboResult, data["dices"], data["hit"], data["pay"], data["get"], data["lv"]);
		}

		public void SicboOtherChangeMoney(Json data) {
			SicboEvent.DispatchCallback(UpdateSicboType.SicboMoneyChage, (int)data["index"], (double)data["change"]);
		}
		#endregion

		#region BACCARAT
		public void BaccaratState(Json data) {
			BaccaratEvent.DispatchCallback(UpdateBaccaratType.BaccaratState, (int)data["state"], (int)data["sec"]);
		}

		public void BaccaratOtherChip(Json data) {
			BaccaratEvent.DispatchCallback(UpdateBaccaratType.BaccaratOtherChip, (int)data["index"], (int)data["type"], (int)data["num"]);
		}

		public void BaccaratOtherCancel(Json data) {
			BaccaratEvent.DispatchCallback(UpdateBaccaratType.BaccaratOtherCancel, (int)data["index"], data["cancel"]);
		}

		public void BaccaratResult(Json data) {
			BaccaratEvent.DispatchCallback(UpdateBaccaratType.BaccaratResult, data["b"], data["p"], data["hit"], data["pay"], data["get"], data["lv"], data["refund"]);
		}

		public void BaccaratOtherChangeMoney(Json data) {
			BaccaratEvent.DispatchCallback(UpdateBaccaratType.BaccaratMoneyChange, (int)data["index"], (double)data["change"]);
		}

		public void BaccaratInit(Json data) {
			BaccaratEvent.DispatchCallback(UpdateBaccaratType.BaccaratInit, (int)data["f"]);
		}
		#endregion

		#region ROULETTE
		public void RouletteState(Json data) {
			RouletteEvent.DispatchCallback(UpdateRouletteType.RouletteState, (int)data["state"], (int)data["sec"]);
		}
		
		public void RouletteOtherChip(Json data) {
			RouletteEvent.DispatchCallback(UpdateRouletteType.RouletteOtherChip, (int)data["index"], (int)data["type"], (int)data["num"]);
		}

		public void RouletteOtherCancel(Json data) {
			RouletteEvent.DispatchCallback(UpdateRouletteType.RouletteOtherCancel, (int)data["index"], data["cancel"]);
		}

		public void RouletteResult(Json data) {
			RouletteEvent.DispatchCallback(UpdateRouletteType.RouletteResult, data["num"], data["path"], data["hit"], data["pay"], data["get"], data["lv"]);
		}

		public void RouletteOtherChangeMoney(Json data) {
			RouletteEvent.DispatchCallback(UpdateRouletteType.RouletteMoneyChange, (int)data["index"], (double)data["change"]);
		}
		#endregion

		// 遊戲內Jp資料
		private Dictionary<int, SlotMachineData> _allSlotMachine = new Dictionary<int, SlotMachineData>();

		public Dictionary<SlotType, int> SlotNum = new Dictionary<SlotType, int>();
		public Dictionary<int, double> JpRankMoney = new Dictionary<int, double>();

		/// <summary>
		/// Resolves the requested ids to loaded machines, skipping unknown ones, then downloads the
		/// machines one after another, each reporting progress inside its own slice of Min to Max.
		/// </summary>
		public IEnumerator PreloadSlot(List<PreloadData> preloadDatas, System.Action<int> onProgress = null, int Min = 0, int Max = 100)
        {
            List<SlotMachineData> temp = new List<SlotMachineData>();

            foreach (PreloadData data in preloadDatas)
            {
                //加入SlotMachine資料列表
                SlotMachineData slotData = GetSlotMachine(data.ID);
                if (slotData != null)
                {
                    temp.Add(slotData);
                }
            }

            if(temp.Count > 0)
            {
                // Integer division splits the range evenly. Example: Min 0, Max 100 and three
                // machines give an offset of 33 and slices 0-33, 33-66 and 66-99; the final
                // onProgress(Max) call then reports 100.
                int offset = Math.Abs(Max - Min) / (temp.Count);

                for (int i = 0, count = temp.Count; i < count; i++)
                {
                    DebugEx.LogWarning("預載SLOT機台:", Min + i * offset, "/", Min + (i + 1) * offset);
                    yield return temp[i].Download(onProgress, Min + i * offset, Min + (i + 1) * offset).Single().Start();
                }
            }

            if(onProgress != null)
            {
                onProgress(Max);
            }
        }

		/// <summary>
		/// True when the PlayerPrefs int stored under the SlotDownload name plus the id is 0 or has
		/// never been written.
		/// </summary>
		public static bool NeedDownload(int id) => PlayerPrefs.GetInt(string.Concat(PlayerPrefsName.SlotDownload, id), 0) == 0;

		/// <summary>
		/// Waits for the response and applies it only when it is valid; an invalid result leaves
		/// the existing machine list unchanged.
		/// </summary>
		public static IEnumerator GetData() {
			var request = new Slot_DataRequest();

			yield return NetManager.SendAsync(request);

			var result = request.Result;
			if(result.IsValid) {
				GameDatasManager.Get<SlotData>().SetData(result.Data);
			}
		}

		/// <summary>
		/// Same flow as GetData above, but the request is built for one SlotType.
		/// </summary>
		public static IEnumerator GetData(SlotType type) {
			var request = new Slot_DataRequest(type);

			yield return NetManager.SendAsync(request);

			var result = request.Result;
			if(result.IsValid) {
				GameDatasManager.Get<SlotData>().SetData(result.Data);
			}
		}
	}
}
