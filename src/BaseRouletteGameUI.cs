using Casino.Roulette;
using System.Collections;
using UnityEngine;

/// <summary>
/// 產生輪盤的UIRequest
/// </summary>
public class UIRequest_BaseRouletteGameUI : UIRequest
{
    private string _path; //輪盤UI的路徑

    /// <summary>
    /// 輪盤的UIRequest
    /// </summary>
    /// <param name="path">輪盤UI的路徑</param>
    /// <param name="controller">輪盤控制物件</param>
    /// <param name="setting">輪盤的設定</param>
    public UIRequest_BaseRouletteGameUI(string path, RouletteController controller, BaseRouletteSetting setting)
    {
        _path = path;
        // This array is handed to Show as the panel's data, so the panel receives the controller
        // first and the setting second.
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
/// 輪盤介面的基底類別,可做為輪盤模板使用
/// </summary>
public abstract class BaseRouletteGameUI : UIPanel
{
    /// <summary>
    /// 產生輪盤的UI
    /// </summary>
    /// <param name="parent">輪盤UI要放置到的父物件</param>
    /// <param name="path">輪盤UI的路徑</param>
    /// <param name="controller">輪盤控制物件</param>
    /// <param name="setting">輪盤的設定</param>
    /// <param name="onComplete">在UI產生出來後的回呼</param>
    public static IEnumerator CreateThenShow(GameObject parent, string path, RouletteController controller, BaseRouletteSetting setting, System.Action<UIPanel> onComplete)
    {
        var request = new UIRequest_BaseRouletteGameUI(path, controller, setting); //獲取輪盤的UIRequest
        // Create must finish before Show runs. Show reads request.ResultPanel, which is only
        // available after the create routine completes.
        yield return CoroutineV2.Single(UIManager.Instance.Create(parent, request, onComplete)).Start(); //產生輪盤的UIPanel
        yield return CoroutineV2.Single(UIManager.Instance.Show(request.ResultPanel, request.ShowData)).Start(); //顯示輪盤的UIPanel
    }
}
