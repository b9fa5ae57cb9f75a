/*
 * Holds loading-screen content parsed from a Json payload: hero entries, tips, and the update and
 * maintenance messages. It also provides random picks among heroes or tips for display.
 */
namespace Common.Data {

using Engine.GameDatas;
using Engine.Resource;
using UniRx;
using System.Collections.Generic;

public class LoadingData : IGameDatas {

	public static string	TAB_PLAYER			= "player";
	public static string	TAB_TIPS			= "tips";
	public static string	TAB_MAINTAIN		= "maintain";
	public static string	TAB_UPDATE			= "update";
	public static string	TAB_FBTIP			= "fbtip";
	
	private Json										_data;
	public List<LoadingHero>				Heros;
	public List<string>							Tips;
	public string										UpdateClientMsg;
	public string										MaintainMsg;

	public int									DefaultPlayerIndex { get; private set; }

	/// <summary>
	/// Read from the stored Json on every access.
	/// </summary>
	public string									FBTip { get { return (string)_data[TAB_FBTIP]; } }

	/// <summary>
	/// The player and tips nodes are marked as arrays before they are iterated. Each player entry
	/// is read by position: 1 is the picture index, 2 the version and 3 the name; position 0 is not
	/// read.
	/// </summary>
	public void SetData(Json data) {
		_data = data;
		_data[TAB_PLAYER].IsArray = true;
		_data[TAB_TIPS].IsArray = true;
		Heros = new List<LoadingHero>();
		Tips = new List<string>();
		foreach(var kv in _data[TAB_PLAYER]) {
			var hero = new LoadingHero();
			hero.PicIndex = (string)kv.Value[1];
			hero.Version = (int)kv.Value[2];
			hero.Name = (string)kv.Value[3];
			Heros.Add(hero);
		}
		foreach(var kv in _data[TAB_TIPS]) {
			Tips.Add((string)kv.Value);
		}
		UpdateClientMsg = _data[TAB_UPDATE].Value.ToString();
		MaintainMsg = _data[TAB_MAINTAIN].Value.ToString();
	}

	/// <summary>
	/// Gets the index of the rand.
	/// </summary>
	/// <returns>The rand index.</returns>
	/// <param name="tabType">使用TAB_XXX定義的參數</param>
	/// <param name="setDefault">是否設定為Default Index (供顯示)</param>
	public int GetRandIndex(string tabType = "", bool setDefault = false) {
		int maxCount = 0;
		int randomIndex = 0;

		if(Heros == null || Tips == null) {
			return -1;
		}

		if(tabType == TAB_PLAYER) {
			maxCount = Heros.Count;
			randomIndex = global::RandomEx.GetInt(0, maxCount);
			if(setDefault)
				DefaultPlayerIndex = randomIndex;
		} else if(tabType == TAB_TIPS) {
			maxCount = Tips.Count;
			randomIndex = global::RandomEx.GetInt(0, maxCount);
		}
		return randomIndex;
	}

	public LoadingData() {

	}

	public void Clear() {

	}

	public class LoadingHero {
		public int Version;
		public bool IsLoaded;
        public string Name       = string.Empty;
        public string PicIndex   = string.Empty;
	}
}
}
