/*
 * Keeps a registry of per-screen temporary data keyed by SID. It is created once with only the
 * LoginController entry and clears or resets every entry on request.
 */
using System.Collections.Generic;

using Engine.GameDatas;

namespace Common.Data {
	public class UIDatas : IGameDatas {
		private IDictionary<SID, BaseUIData> _datas;

		public UIDatas() {
			initUI();
		}

		private void initUI() {
			_datas = new Dictionary<SID, BaseUIData>();

			_datas.Add(SID.LoginController, new BaseUIData());
		}

		/// <summary>UI暫時性資料</summary>
		/// <param name="sid">ScriptingID</param>
		public BaseUIData UI(SID sid) {
			// The dictionary indexer throws KeyNotFoundException for any SID not registered in
			// initUI.
			return _datas[sid];
		}

		/// <summary>清除指定UI的資料</summary>
		public void ClearInUIData(SID sid) {
			if(_datas[sid] == null) {
				return;
			}
			_datas[sid].clear();
		}

		/// <summary>清除全部UI的資料</summary>
		public void ClearAllInUIData() {
			foreach(var _node in _datas) {
				_node.Value.clear();
			}
		}

		/// <summary>重置所有UI的資料</summary>
		public void ResetAllInUIData() {
			foreach(var _node in _datas) {
				_node.Value.reset();
			}
		}

		public void Clear()
		{
			ClearAllInUIData();
		}
	}
}
