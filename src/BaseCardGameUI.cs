using Casino.Card;
using Common.Settings;
using Common.Settings.TablesV3;
using System.Collections;
using UnityEngine;

/// <summary>
/// 產生牌桌的UIRequest
/// </summary>
public class UIRequest_BaseCardGameUI : UIRequest
{
    private string _path; //牌桌UI的路徑

    /// <summary>
    /// 牌桌的UIRequest
    /// </summary>
    /// <param name="path">牌桌UI的路徑</param>
    /// <param name="controller">牌桌控制物件</param>
    /// <param name="setting">牌桌的設定</param>
    public UIRequest_BaseCardGameUI(string path, CardController controller, BaseCardSetting setting)
    {
        _path = path;
        ShowData = new object[] { controller, setting };
    }

    public override string Path
    {
        get
        {
            return _path;
        }
    }
}

/// <summary>
/// 牌桌介面的基底類別,可做為牌桌模板使用
/// </summary>
public abstract class BaseCardGameUI : UIPanel
{
    /// <summary>
    /// 百家樂的固定數值表 (押注上限等)
    /// </summary>
    protected static BaccaratTable.FixedTable Fixed
    {
        get { return CSSettingsV3.Baccarat.Fixed; }
    }

    /// <summary>
    /// 百家樂的字串表
    /// </summary>
    protected static BaccaratTable.StringBaccaratTable StringBaccarat
    {
        get { return CSSettingsV3.Baccarat.StringBaccarat; }
    }

    /// <summary>
    /// 產生牌桌的UI
    /// </summary>
    /// <param name="parent">牌桌UI要放置到的父物件</param>
    /// <param name="path">牌桌UI的路徑</param>
    /// <param name="controller">牌桌控制物件</param>
    /// <param name="setting">牌桌的設定</param>
    /// <param name="onComplete">在UI產生出來後的回呼</param>
    public static IEnumerator CreateThenShow(GameObject parent, string path, CardController controller, BaseCardSetting setting, System.Action<UIPanel> onComplete)
    {
        var request = new UIRequest_BaseCardGameUI(path, controller, setting); //獲取牌桌的UIRequest
        yield return CoroutineV2.Single(UIManager.Instance.Create(parent, request, onComplete)).Start(); //產生牌桌的UIPanel
        yield return CoroutineV2.Single(UIManager.Instance.Show(request.ResultPanel, request.ShowData)).Start(); //顯示牌桌的UIPanel
    }
}
