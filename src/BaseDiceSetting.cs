using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 骰寶的設定檔
/// </summary>
public class BaseDiceSetting : BaseSetting
{
    /// <summary>
    /// 骰寶控制器的路徑
    /// </summary>
    public string controllerPath
    {
        get
        {
            return "Main/SlotRoller_" + ID;
        }
    }

    /// <summary>
    /// 骰寶規則頁的路徑
    /// </summary>
    public string SlotInfoPath
    {
        get
        {
            return "Info/Slotinfo_" + ID;
        }
    }

    /// <summary>
    /// 骰寶不使用多語系Logo
    /// </summary>
    public override bool IsHaveLanguageLogoName
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// 骰寶不使用Logo圖片
    /// </summary>
    public override bool IsHaveLogo
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// 骰寶的動態效果 (0: 開骰動畫, 1: 各座位的皇冠與大皇冠)
    /// </summary>
    public GameObject SourceDiceEffect
    {
        get
        {
            return GetSource("SourceSlotEffect");
        }
    }

    /// <summary>
    /// 骰子圖 (SlotSymbolSource: 左、中、右三顆骰子各六面)
    /// </summary>
    public GameObject SourceDicePic
    {
        get
        {
            return GetSource("SourceDicePic");
        }
    }

    /// <summary>
    /// 初始化骰寶的下載項目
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
            () => LoadSlotSource(), //下載骰寶資料
            () => LoadPSD(), //下載籌碼資料
            () => LoadMusic()
        };
    }

    /// <summary>
    /// 依照傳入的骰寶ID產生骰寶的設定
    /// </summary>
    /// <param name="id">骰寶ID</param>
    public static BaseDiceSetting CreateDiceInstance(int id)
    {
        return (BaseDiceSetting)CreateInstance(id);
    }
}
