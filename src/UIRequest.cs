using System;

/// <summary>
/// Base for panel requests. Subclasses must override Path, and the data arrays stay null until a
/// subclass sets them.
/// </summary>
public abstract class UIRequest
{
    public UIRequest()
    {
        this.InitData = null;
        this.ShowData = null;
        this.HideData = null;
        this.IsRecovery = false;
        this.ResultPanel = null;
    }

    /// <summary>
    /// UI路徑
    /// </summary>
    public virtual string Path
    {
        get { throw new NotSupportedException("Path必須被override"); }
    }

    /// <summary>
    /// 初始化 Initial() 呼叫時所需帶入的參數
    /// </summary>
    public object[] InitData { get; protected set; }

    /// <summary>
    /// 顯示 Show() 呼叫時所需帶入的參數
    /// </summary>
    public object[] ShowData { get; protected set; }

    /// <summary>
    /// 隱藏 Hide() 呼叫時所需帶入的參數
    /// </summary>
    public object[] HideData { get; protected set; }

    /// <summary>
    /// 是否回收至物件池
    /// </summary>
    public bool IsRecovery { get; set; }

    /// <summary>
    /// UI面板
    /// </summary>
    public UIPanel ResultPanel { get; set; }
}
