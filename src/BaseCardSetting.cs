using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 牌桌的設定檔
/// </summary>
public class BaseCardSetting : BaseSetting
{
    /// <summary>
    /// 牌桌控制器的路徑
    /// </summary>
    public string controllerPath
    {
        get
        {
            return "Main/SlotRoller_" + ID;
        }
    }

    /// <summary>
    /// 牌桌的規則頁的路徑
    /// </summary>
    public string SlotInfoPath
    {
        get
        {
            return "Info/Slotinfo_" + ID;
        }
    }

    /// <summary>
    /// 牌桌是否使用多語系(不使用)
    /// </summary>
    public override bool IsHaveLanguageLogoName
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// 牌桌是否使用Logo圖片(不使用)
    /// </summary>
    public override bool IsHaveLogo
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// 牌桌的動態效果 (發牌、翻牌、撲克牌、皇冠)
    /// </summary>
    public GameObject SourceCardEffect
    {
        get
        {
            return GetSource("SourceSlotEffect");
        }
    }

    /// <summary>
    /// 初始化牌桌的下載項目
    /// </summary>
    protected override void InitLoadingList()
    {
        LoadBGTexture = null;
        LogoTexture = null;
        LogoNameTexture = null;
        SourceSlot = null;

        _loadList = new List<System.Func<IEnumerator>>
        {
            () => LoadLoadBG(), //下載讀取畫面背景
            () => LoadLogo(), //下載Logo
            () => LoadSlotSource(), //下載牌桌資料
            () => LoadPSD(), //下載籌碼資料
            () => LoadMusic()
        };
    }

    /// <summary>
    /// 依照傳入的牌桌ID產生牌桌的設定
    /// </summary>
    /// <param name="id">牌桌ID</param>
    public static BaseCardSetting CreateCardInstance(int id)
    {
        return (BaseCardSetting)CreateInstance(id);
    }
}
