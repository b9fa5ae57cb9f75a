using Common.Data;
using Common.Settings;
using Engine.GameDatas;
using UnityEngine.UI;

/// <summary>
/// 依目前語系取圖的方法
/// </summary>
public static class LanguageMethod
{
    /// <summary>
    /// 有語系之分的圖片路徑: 路徑後加上 "_語系" (例 images/Other/Popularize/Popularize_zn_tw)
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string GetImgPath(string path)
    {
        return string.Format("{0}_{1}", path, GameDatasManager.Get<LoginData>().Language);
    }

    /// <summary>
    /// 設定機台大圖示 (底圖與語系名稱圖)
    /// </summary>
    /// <param name="slotId"></param>
    /// <param name="img">底圖</param>
    /// <param name="imgName">名稱圖</param>
    public static void SetSlotIcon(int slotId, RawImage img, RawImage imgName)
    {
        img.ExSetTextureFromBundle(string.Format("images/Lobby/SlotIcon/SlotIcon_{0}", slotId));

        if (imgName != null)
        {
            imgName.ExSetTextureFromBundle(GetImgPath(string.Format("images/Lobby/SlotIcon/Name/SlotIconName_{0}", slotId)));

            if (CSSettingsV3.Slotset.LanguageIcon.ContainsRow(slotId))
            {
                CSSettingsV3.Slotset.LanguageIcon.SetIconRect(imgName, slotId);
            }
        }
    }

    /// <summary>
    /// 設定機台小圖示 (底圖與語系名稱圖)
    /// </summary>
    /// <param name="slotId"></param>
    /// <param name="img">底圖</param>
    /// <param name="imgName">名稱圖, 沒有時只設底圖</param>
    public static void SetSlotSmallIcon(int slotId, RawImage img, RawImage imgName = null)
    {
        img.ExSetTextureFromBundle(string.Format("images/Lobby/SlotSmallIcon/SlotSmallIcon_{0}", slotId));

        if (imgName != null)
        {
            imgName.ExSetTextureFromBundle(GetImgPath(string.Format("images/Lobby/SlotSmallIcon/Name/SlotSmallIconName_{0}", slotId)));

            if (CSSettingsV3.Slotset.LanguageIcon.ContainsRow(slotId))
            {
                CSSettingsV3.Slotset.LanguageIcon.SetSmallIconRect(imgName, slotId);
            }
        }
    }
}
