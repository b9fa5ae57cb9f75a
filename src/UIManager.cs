using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// 預設讀取UI遮罩方法
    /// </summary>
    private Action<bool> _defaultLoadUIMask;

    /// <summary>
    /// 預設顯示或隱藏UI遮罩方法
    /// </summary>
    private Action<bool> _defaultShowOrHideUIMask;

    private static UIManager _instance;

    private Dictionary<string, UIPanel> _pools = new Dictionary<string, UIPanel>();

    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("UIPool", typeof(UIManager));
                DontDestroyOnLoad(obj);
                _instance = obj.GetComponent<UIManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize(Action<bool> defaultLoadUIMask, Action<bool> defaultShowOrHideUIMask)
    {
        _defaultLoadUIMask = defaultLoadUIMask;
        _defaultShowOrHideUIMask = defaultShowOrHideUIMask;
    }

    /// <summary>
    /// 建立UI
    /// </summary>
    public IEnumerator Create(GameObject parent, UIRequest request, Action<UIPanel> onComplete = null)
    {
        this.OnLoadUIMask(true);

        if (!this.IsExistInPool(request.Path))
        {
            ResourceRequest req = Resources.LoadAsync(request.Path, typeof(GameObject));

            yield return req;

            if (req.asset != null)
            {
                yield return CoroutineV2.Single(parent.ExAddChildAsync((GameObject)req.asset, (x) =>
                {
                    request.ResultPanel = x.GetComponent<UIPanel>();
                })).Start();

                if (request.ResultPanel != null)
                {
                    request.ResultPanel.Initial(request.Path, request.InitData);

                    if (request.IsRecovery)
                    {
                        _pools.Add(request.Path, request.ResultPanel);
                    }

                    if (onComplete != null)
                    {
                        onComplete(request.ResultPanel);
                    }
                }
                else
                {
                    DebugEx.LogError("UIPanel不存在");
                }
            }
            else
            {
                DebugEx.LogError("UI路徑:", request.Path, "不存在");
            }
        }
        else
        {
            request.ResultPanel = _pools[request.Path];
            request.ResultPanel.transform.SetParent(parent.transform, false);

            if (onComplete != null)
            {
                onComplete(request.ResultPanel);
            }
        }

        this.OnLoadUIMask(false);
    }

    /// <summary>
    /// 建立並顯示UI
    /// </summary>
    public IEnumerator CreateThenShow(GameObject parent, UIRequest request, Action<UIPanel> onComplete = null)
    {
        yield return CoroutineV2.Single(Create(parent, request, onComplete)).Start();
        yield return CoroutineV2.Single(Show(request.ResultPanel, request.ShowData)).Start();
    }

    /// <summary>
    /// 建立、顯示並等待UI關閉後移除
    /// </summary>
    public IEnumerator CreateThenShowWaiting(GameObject parent, UIRequest request, Action<UIPanel> onComplete = null)
    {
        yield return CoroutineV2.Single(Create(parent, request, onComplete)).Start();
        yield return CoroutineV2.Single(Waiting(request.ResultPanel, request.ShowData, request.HideData)).Start();
        Remove(request.ResultPanel);
    }

    /// <summary>
    /// 顯示UI
    /// </summary>
    public IEnumerator Show(UIPanel ui, params object[] showData)
    {
        if (ui != null)
        {
            this.OnShowOrHideUIMask(true);
            yield return CoroutineV2.Single(ui.Show(showData != null && showData.Length == 0 ? null : showData)).Start();
            this.OnShowOrHideUIMask(false);
        }
    }

    /// <summary>
    /// 隱藏UI
    /// </summary>
    public IEnumerator Hide(UIPanel ui, object[] hideData = null)
    {
        if (ui != null)
        {
            this.OnShowOrHideUIMask(true);
            yield return CoroutineV2.Single(ui.Hide(hideData)).Start();
            this.OnShowOrHideUIMask(false);
        }
    }

    /// <summary>
    /// 移除UI
    /// </summary>
    public void Remove(UIPanel ui)
    {
        if (ui != null)
        {
            if (_pools.ContainsKey(ui.Path))
            {
                ui.transform.SetParent(this.transform, false);
            }
            else
            {
                GameObject.Destroy(ui.gameObject);
            }
        }
    }

    /// <summary>
    /// 顯示、等待並隱藏UI
    /// </summary>
    public IEnumerator Waiting(UIPanel ui, object[] showData = null, object[] hideData = null)
    {
        if (ui != null)
        {
            yield return CoroutineV2.Single(Show(ui, showData)).Start();
            yield return CoroutineV2.Single(ui.Waiting()).Start();
            yield return CoroutineV2.Single(Hide(ui, hideData)).Start();
        }
    }

    /// <summary>
    /// 讀取遮罩
    /// </summary>
    private void OnLoadUIMask(bool value)
    {
        if (_defaultLoadUIMask != null)
        {
            _defaultLoadUIMask(value);
        }
    }

    /// <summary>
    /// 顯示或隱藏遮罩
    /// </summary>
    private void OnShowOrHideUIMask(bool value)
    {
        if (_defaultShowOrHideUIMask != null)
        {
            _defaultShowOrHideUIMask(value);
        }
    }

    /// <summary>
    /// 物件池中是否存在UI
    /// </summary>
    private bool IsExistInPool(string path)
    {
        if (_pools.ContainsKey(path))
        {
            if (_pools[path] != null)
            {
                return true;
            }
            else
            {
                _pools.Remove(path);
                return false;
            }
        }
        else
        {
            return false;
        }
    }
}
