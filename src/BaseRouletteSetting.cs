/*
 * Builds one roulette's resource paths and loading steps from its numeric ID, on top of a shared
 * settings base. InitLoadingList clears earlier asset references and queues six loaders, and the
 * last one, LoadPathData, reads a JSON text asset from a bundle and parses it into PathData.
 * GetRouletteSource finds a named child of the loaded slot source.
 */
using Common.Settings;
using Engine.Datas;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 輪盤的設定檔(JSON)
/// </summary>
public class BaseRouletteSetting : BaseSetting
{
    /// <summary>
    /// 獲取剛剛下載到的PathData
    /// </summary>
    public Json PathData
    {
        get;
        protected set;
    }

    /// <summary>
    /// 輪盤控制器的路徑
    /// </summary>
    public string controllerPath
    {
        get
        {
            // For example, ID 5 gives "Main/SlotRoller_5"; the ID also names the info and PathData
            // assets.
            return "Main/SlotRoller_" + ID;
        }
    }

    /// <summary>
    /// 玩家所有籌碼的通用路徑
    /// </summary>
    public string AllChipsPath
    {
        get
        {
            return "Info/AllChips";
        }
    }

    /// <summary>
    /// 輪盤的籌碼資訊設定檔(JSON)的路徑
    /// </summary>
    public string SlotInfoPath
    {
        get
        {
            return "Info/Slotinfo_" + ID;
        }
    }

    /// <summary>
    /// PathData(JSON)的路徑
    /// </summary>
    public string PathDataPath
    {
        get
        {
            return "txt/Slot/PathData/" + PathDataName;
        }
    }

    /// <summary>
    /// PathData(JSON)的名稱
    /// </summary>
    public string PathDataName
    {
        get
        {
            return "PathData_" + ID;
        }
    }

    /// <summary>
    /// 輪盤是否使用多語系(不使用)
    /// </summary>
    public override bool IsHaveLanguageLogoName
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// 輪盤是否使用Logo圖片(不使用)
    /// </summary>
    public override bool IsHaveLogo
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// 輪盤的動態效果Materials
    /// </summary>
    public GameObject SourceRouletteEffect
    {
        get
        {
            return GetSource("SourceSlotEffect");
        }
    }

    /// <summary>
    /// 下載PathData(JSON)
    /// </summary>
    public IEnumerator LoadPathData()
    {
		if (PathData == null)
		{
			// The bundle version is read from the global slot table entry for this ID, so the
			// request asks for the version that this entry lists.
			int Version = CSSettingsV3.Slotset[ID].SourceVer;
			var request = new BundleDataRequest(PathDataPath, Version, PathDataName);
			request.StorageType = StorageType.Not;
			// PathData is set only inside the completion callback, so it stays null until the text
			// asset has loaded and been parsed.
			return DatasManager.Load(request, () =>
			{
				PathData = Json.Parse(((TextAsset)request.MainData).text);
			});
		}
    	else
		{
			// When PathData is already loaded, an empty routine lets callers yield on the result
			// in both cases without loading again.
			return new EmptyRoutine();
		}
    }
    /// <summary>
    /// 初始化輪盤的下載項目
    /// </summary>
    protected override void InitLoadingList()
    {
        // These references are cleared first, so assets from an earlier load are not kept and each
        // loader fills its own field again.
        LoadBGTexture = null;
        LogoTexture = null;
        LogoNameTexture = null;
        SourceSlot = null;

        // Each loader is wrapped in a lambda, so its coroutine is created only when the list is
        // run, in this order.
        _loadList = new List<System.Func<IEnumerator>>
        {
            () => LoadLoadBG(), //下載讀取畫面背景
            () => LoadLogo(), //下載Logo
            () => LoadSlotSource(), //下載輪盤資料
            () => LoadPSD(), //下載籌碼資料
            () => LoadMusic(), 
            () => LoadPathData() //下載測速資料
        };
    }

    /// <summary>
    /// 依照傳入的輪盤ID產生輪盤的設定
    /// </summary>
    /// <param name="id">輪盤ID</param>
    public static BaseRouletteSetting CreateRouletteInstance(int id)
    {
        // The cast throws an InvalidCastException if the created instance is not a
        // BaseRouletteSetting.
        return (BaseRouletteSetting)CreateInstance(id);
    }

    /// <summary>
    /// 依照名稱搜尋輪盤數字的原始圖片
    /// </summary>
    protected SlotSymbolSource GetRouletteSource(string sourceName)
    {
        // Returns null if the slot source has not loaded, if no direct child has that name, or if
        // the child has no SlotSymbolSource.
        if (SourceSlot != null)
        {
            var result = SourceSlot.transform.Find(sourceName);
            if (result != null)
            {
                return result.gameObject.GetComponent<SlotSymbolSource>();
            }
        }
        return null;
    }
}
