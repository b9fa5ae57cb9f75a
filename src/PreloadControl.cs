using System.Collections.Generic;
using Common;

/// <summary>
/// 進遊戲前要預先下載的機台
/// 登入時預載：login_statusV2.txt 的 config.login_preload (Config.LoginPreloadIds)
/// 加上 preload_machine_index.txt 的機台索引 (Initial)
/// </summary>
public static class PreloadControl
{
    /// <summary>
    /// 預先讀取的機台索引 (preload_machine_index.txt)
    /// </summary>
    private static readonly List<int> _machineIndex = new List<int>();

    /// <summary>
    /// 設定預先讀取的機台索引
    /// </summary>
    /// <param name="json">機台id陣列</param>
    public static void Initial(Json json)
    {
        _machineIndex.Clear();

        if (json == null)
        {
            return;
        }

        foreach (KeyValuePair<string, Json> pair in json)
        {
            int id = (int)pair.Value;
            if (!_machineIndex.Contains(id))
            {
                _machineIndex.Add(id);
            }
        }
    }

    /// <summary>
    /// 登入時要預載的機台id
    /// </summary>
    public static List<int> GetLoginPreloadIds()
    {
        List<int> ids = new List<int>();

        if (Config.LoginPreloadIds != null)
        {
            foreach (KeyValuePair<string, Json> pair in Config.LoginPreloadIds)
            {
                int id = (int)pair.Value;
                if (!ids.Contains(id))
                {
                    ids.Add(id);
                }
            }
        }

        foreach (int id in _machineIndex)
        {
            if (!ids.Contains(id))
            {
                ids.Add(id);
            }
        }

        return ids;
    }

    /// <summary>
    /// 預載資料 (SlotData.PreloadSlot 依此下載機台)
    /// </summary>
    public static List<PreloadData> GetPreloadData(params int[] ids)
    {
        List<PreloadData> datas = new List<PreloadData>();

        foreach (int id in ids)
        {
            if (!datas.Exists(x => x.ID == id))
            {
                datas.Add(new PreloadData(id));
            }
        }

        return datas;
    }
}
