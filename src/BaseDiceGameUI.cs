using Casino.Dice;
using System.Collections;
using UnityEngine;

/// <summary>
/// 產生骰寶的UIRequest
/// </summary>
public class UIRequest_BaseDiceGameUI : UIRequest
{
    private string _path; //骰寶UI的路徑

    /// <summary>
    /// 骰寶的UIRequest
    /// </summary>
    /// <param name="path">骰寶UI的路徑</param>
    /// <param name="controller">骰寶控制物件</param>
    /// <param name="setting">骰寶的設定</param>
    public UIRequest_BaseDiceGameUI(string path, DiceController controller, BaseDiceSetting setting)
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
/// 骰寶介面的基底類別
/// </summary>
public abstract class BaseDiceGameUI : UIPanel
{
    /// <summary>
    /// 產生骰寶的UI
    /// </summary>
    /// <param name="parent">骰寶UI要放置到的父物件</param>
    /// <param name="path">骰寶UI的路徑</param>
    /// <param name="controller">骰寶控制物件</param>
    /// <param name="setting">骰寶的設定</param>
    /// <param name="onComplete">在UI產生出來後的回呼</param>
    public static IEnumerator CreateThenShow(GameObject parent, string path, DiceController controller, BaseDiceSetting setting, System.Action<UIPanel> onComplete)
    {
        var request = new UIRequest_BaseDiceGameUI(path, controller, setting);
        yield return CoroutineV2.Single(UIManager.Instance.Create(parent, request, onComplete)).Start();
        yield return CoroutineV2.Single(UIManager.Instance.Show(request.ResultPanel, request.ShowData)).Start();
    }
}
