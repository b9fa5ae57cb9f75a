using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// UI面板(第二版)：由 UIManagerV2.Show 建立 -> 顯示 -> 等待Close() -> 隱藏 -> 移除
/// </summary>
public abstract class UIPanelV2 : MonoBehaviour
{
    /// <summary>
    /// 開啟此面板的請求 (顯示時帶入)
    /// </summary>
    protected UIRequestV2 _request;

    private bool _inWaitingState;

    private bool _waitingBreak;

    public string Path { get; private set; }

    private void Awake()
    {
        DebugEx.LogWarning("Awake UI: ", this.name);
        this.ImplementAwake();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// UI初始化 (建立時執行，僅會被執行一次)
    /// </summary>
    public void Initial(string path)
    {
        this.Path = path;
    }

    /// <summary>
    /// 顯示UI
    /// </summary>
    public IEnumerator Show(UIRequestV2 request)
    {
        _request = request;
        _waitingBreak = false;

        yield return CoroutineV2.Single(this.ImplementReadyShow(request != null ? request.ShowData : null)).Start();

        this.gameObject.SetActive(true);

        yield return CoroutineV2.Single(this.ImplementShow()).Start();
    }

    /// <summary>
    /// 隱藏UI
    /// </summary>
    public IEnumerator Hide()
    {
        yield return CoroutineV2.Single(this.ImplementHide(_request != null ? _request.HideData : null)).Start();

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 等待 (直到Close()被呼叫)
    /// </summary>
    public IEnumerator Waiting()
    {
        _inWaitingState = true;

        while (!_waitingBreak)
        {
            yield return null;
        }

        _inWaitingState = false;
        _waitingBreak = false;
    }

    /// <summary>
    /// 關閉UI (結束等待，之後由UIManagerV2隱藏並移除)
    /// </summary>
    public void Close()
    {
        if (!_inWaitingState)
        {
            DebugEx.LogWarning("UI尚未進入等待狀態: ", this.name);
        }

        _waitingBreak = true;
    }

    /// <summary>
    /// 銷毀UI
    /// </summary>
    private void OnDestroy()
    {
        DebugEx.LogWarning("移除UI: ", this.name);
        this.ImplementDestroy();
    }

    /// <summary>
    /// 實作UI喚醒
    /// </summary>
    protected virtual void ImplementAwake() { }

    /// <summary>
    /// 實作準備顯示UI
    /// </summary>
    protected virtual IEnumerator ImplementReadyShow(object[] showData) { yield break; }

    /// <summary>
    /// 當顯示時
    /// </summary>
    protected virtual IEnumerator ImplementShow() { yield break; }

    /// <summary>
    /// 當隱藏時
    /// </summary>
    protected virtual IEnumerator ImplementHide(object[] hideData) { yield break; }

    /// <summary>
    /// 實作UI移除方法
    /// </summary>
    protected virtual void ImplementDestroy() { }
}
