using System.Collections.Generic;
using Common.Data;
using Engine.GameDatas;
using Engine.Message;

/// <summary>
/// 輪軸事件 (聽牌開始/結束)
/// </summary>
public class UpdateRollerEvent : BaseEvent<RollerRunType> { }

/// <summary>
/// 機台共用資料
/// </summary>
public class SlotCommonData
{
    /// <summary>
    /// 輪軸事件: 聽牌開始/結束 (參數: 輪軸編號)
    /// </summary>
    public static UpdateRollerEvent RollerEvent { get; private set; }

    static SlotCommonData()
    {
        RollerEvent = new UpdateRollerEvent();
    }

    /// <summary>
    /// 各遊戲狀態最近一次的盤面結果 (伺服器回傳)
    /// </summary>
    private readonly Dictionary<GameType, Json> _gameRunDatas = new Dictionary<GameType, Json>();

    /// <summary>
    /// 目前押注等級 (機台編號 => 等級)
    /// </summary>
    private readonly Dictionary<int, int> _betLevels = new Dictionary<int, int>();

    /// <summary>
    /// 進入機台時的機台資料 (收集玩法 "c": 代幣類型 => 各頁的格子)
    /// </summary>
    public Json SlotInData { get; set; } = new Json();

    /// <summary>
    /// 進入機台
    /// </summary>
    /// <param name="slotId">機台編號</param>
    /// <param name="betLevel">選注頁選的押注等級</param>
    public SlotCommonData(int slotId, int betLevel)
    {
        SetBetLevel(slotId, betLevel);
    }

    /// <summary>
    /// 押注等級上限 (Level表的押注等級數)
    /// </summary>
    public int MaxLevel
    {
        get { return GameDatasManager.Get<SlotData>().GetMaxBetLevel(); }
    }

    /// <summary>
    /// 目前的押注等級
    /// </summary>
    public int GetBetLevel(int slotId)
    {
        int level;
        return _betLevels.TryGetValue(slotId, out level) ? level : 1;
    }

    /// <summary>
    /// 設定押注等級 (1 ~ MaxLevel)
    /// </summary>
    public void SetBetLevel(int slotId, int level)
    {
        if (level < 1)
        {
            level = 1;
        }
        _betLevels[slotId] = level;
    }

    /// <summary>
    /// 目前押注等級的總押注
    /// </summary>
    public double GetTotalBet(int slotId)
    {
        return GameDatasManager.Get<SlotData>().GetTotalBet(slotId, GetBetLevel(slotId));
    }

    /// <summary>
    /// 某遊戲狀態最近一次的盤面結果, 沒有時為 null
    /// </summary>
    public Json GameRunData(GameType type)
    {
        Json data;
        return _gameRunDatas.TryGetValue(type, out data) ? data : null;
    }

    /// <summary>
    /// 設定某遊戲狀態的盤面結果 (null: 清除)
    /// </summary>
    public void setGameRunData(GameType type, Json data)
    {
        _gameRunDatas[type] = data;
    }

    /// <summary>
    /// 找出盤面上指定的圖標在各軸的數量
    /// </summary>
    /// <param name="rollerData">各軸的輪帶 (軸數 = 數量)</param>
    /// <param name="slotData">盤面 (依列由左至右)</param>
    /// <param name="symbolTypes">要找的圖標</param>
    /// <returns>{ "軸編號(1起)": { "圖標": 數量 } }, 沒有時為空物件</returns>
    public Json FindSymbolOnRoller(Json rollerData, Json slotData, int[] symbolTypes)
    {
        Json result = new Json();
        if (slotData == null || symbolTypes == null || rollerData == null || rollerData.Count == 0)
        {
            return result;
        }

        int columnNum = rollerData.Count;
        for (int i = 0; i < slotData.Count; i++)
        {
            int symbol = slotData[i];
            if (System.Array.IndexOf(symbolTypes, symbol) < 0)
            {
                continue;
            }

            string reel = (i % columnNum + 1).ToString();
            if (result[reel] == null)
            {
                result[reel] = new Json();
            }

            string key = symbol.ToString();
            result[reel][key] = (int)result[reel][key] + 1;
        }

        return result;
    }

    /// <summary>
    /// 把一條得獎線(或一路)的位置加進不重複的位置表 (位置 => 出現次數)
    /// </summary>
    public Dictionary<int, int> GetNoRepeatKey(Dictionary<int, int> indexs, Json lineIndexs)
    {
        foreach (var index in lineIndexs)
        {
            int key = (int)index.Value;
            indexs[key] = indexs.ContainsKey(key) ? indexs[key] + 1 : 1;
        }
        return indexs;
    }

    /// <summary>
    /// 顯示訊息
    /// </summary>
    /// <param name="content">內容</param>
    /// <param name="title">標題</param>
    public static void ShowTip(string content, string title = null)
    {
        MessageManager.AddMessage(MessageNormalData.CreateYes(content, null, title));
    }

    /// <summary>
    /// 在指定位置顯示說明提示
    /// </summary>
    /// <param name="content">內容</param>
    /// <param name="pos">位置</param>
    public static void ShowTip(string content, UnityEngine.Vector3 pos)
    {
        Engine.Tip.TipManager.ShowTip(TipID.DescribeTip, content, pos);
    }

    /// <summary>
    /// 在指定位置顯示說明提示 (字串表編號)
    /// </summary>
    public static void ShowTip(int stringId, UnityEngine.Vector3 pos)
    {
        ShowTip(Common.Settings.CSSettingsV3.String.Get(stringId), pos);
    }

    /// <summary>
    /// 一台機台的音效編號區間 (音效表編號 = 機台編號 * SoundIdBase + 預製音效編號)
    /// </summary>
    public const int SoundIdBase = 1000;

    /// <summary>
    /// 機台預製音效在音效表(CSSettingsV3.Sound)的編號
    /// </summary>
    /// <param name="slotId">機台編號</param>
    /// <param name="type">預製音效</param>
    /// <returns></returns>
    public static int GetSoundStartId(int slotId, SlotDefaultSound type)
    {
        return slotId * SoundIdBase + (int)type;
    }

    /// <summary>
    /// 機台要預先讀取的背景音樂 (音效表有的才讀)
    /// </summary>
    /// <param name="slotId">機台編號</param>
    /// <returns></returns>
    public static List<SlotDefaultSound> GetExBgSoundAry(int slotId)
    {
        var types = new List<SlotDefaultSound>
        {
            SlotDefaultSound.Bg,
            SlotDefaultSound.BigWinMusic,
            SlotDefaultSound.FreeSpinBg,
            SlotDefaultSound.BonusBg,
        };

        for (var type = SlotDefaultSound.ExBg1; type <= SlotDefaultSound.ExBg10; type++)
        {
            types.Add(type);
        }

        return types;
    }
}
