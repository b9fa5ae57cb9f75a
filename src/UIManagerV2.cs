/*
 * Runs a UIPanelV2 through its whole life in one coroutine: Show loads or reuses the panel, plays
 * its show step, waits until the panel finishes waiting, plays its hide step and then removes it.
 * Panels are pooled by request Path when the request asks for recovery. The singleton, the masks
 * and pool pruning follow the same scheme as UIManager, but there is no completion callback, and
 * the request object itself is passed to the panel's Show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManagerV2 : MonoBehaviour
{
    
    /// <summary>
    /// 預設讀取UI遮罩方法
    /// </summary>
    private Action<bool> _defaultLoadUIMask;

    /// <summary>
    /// 預設顯示或隱藏UI遮罩方法
    /// </summary>
    private Action<bool> _defaultShowOrHideUIMask;

    private static UIManagerV2 _instance;

    private Dictionary<string, UIPanelV2> _pools = new Dictionary<string, UIPanelV2>();

    #region 典型寫法
    public static UIManagerV2 Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("UIPool", typeof(UIManagerV2));
                DontDestroyOnLoad(obj);
                _instance = obj.GetComponent<UIManagerV2>();
            }

            return _instance;
        }
    }
    #endregion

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
    public IEnumerator Create(GameObject parent, UIRequestV2 request)
    {
        this.OnLoadUIMask(true);

        if (!this.IsExistInPool(request.Path))
        {
            // Same load sequence as UIManager.Create, but Initial receives only the path, and the
            // load mask is again cleared at the end on every path.
            ResourceRequest req = Resources.LoadAsync(request.Path, typeof(GameObject));

            yield return req;

            if (req.asset != null)
            {
                yield return CoroutineV2.Single(parent.ExAddChildAsync((GameObject)req.asset, (x) =>
                {
                    request.ResultPanel = x.GetComponent<UIPanelV2>();
                })).Start();

                if (request.ResultPanel != null)
                {
                    request.ResultPanel.Initial(request.Path);

                    if (request.IsRecovery)
                    {
                        _pools.Add(request.Path, request.ResultPanel);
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
            // Reuse skips Initial; the pooled panel is only moved under the new parent, keeping
            // its local transform.
            request.ResultPanel = _pools[request.Path];
            request.ResultPanel.transform.SetParent(parent.transform, false);
        }

        this.OnLoadUIMask(false);
    }

    /// <summary>
    /// 顯示UI
    /// </summary>
	public IEnumerator Show(GameObject parent, UIRequestV2 request)
	{
		yield return CoroutineV2.Single(Create(parent, request)).Start();
		
		// When loading fails, ResultPanel stays null and the show, wait and hide steps are skipped
		// entirely.
		if (request.ResultPanel != null)
		{
			var ui = request.ResultPanel;
			
			this.OnShowOrHideUIMask(true);
			yield return CoroutineV2.Single(ui.Show(request)).Start();
			this.OnShowOrHideUIMask(false);
			
			// Control stays here until the panel's Waiting coroutine finishes, so the hide step
			// and removal run only after that.
			yield return CoroutineV2.Single(ui.Waiting()).Start();
			
			this.OnShowOrHideUIMask(true);
			yield return CoroutineV2.Single(ui.Hide()).Start();
			this.OnShowOrHideUIMask(false);

			// Remove is private and called only here, so every panel shown through this manager is
			// removed or pooled as soon as it has been hidden.
			Remove(ui);
		}
	}

    /// <summary>
    /// 移除UI
    /// </summary>
    private void Remove(UIPanelV2 ui)
    {
        if (ui != null)
        {
            if (_pools.ContainsKey(ui.Path))
            {
                // Unlike UIManager.Remove, this uses the default SetParent, which keeps the world
                // position and adjusts the local transform to the manager's.
                ui.transform.SetParent(this.transform);
            }
            else
            {
                GameObject.Destroy(ui.gameObject);
            }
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
