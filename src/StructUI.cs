/// <summary>
/// 針對Struct的UI
/// </summary>
using UnityEngine;
using HeavyDutyInspector;

public class StructUI<T> : BaseUI
{
	/// <summary>
	/// Struct物件
	/// </summary>
	protected T _info = default(T);
	
	/// <summary>
	/// 取得Struct物件
	/// </summary>
	public T Info
	{
		get
		{
			return _info;
		}
	}
	
	/// <summary>
	/// 設定Param
	/// </summary>
	public object[] Param
	{
		get;
		set;
	}

	/// <summary>
	/// 重置UI
	/// </summary>
	public void ResetUI(T Info, object[] param = null)
	{
		// Info and Param are assigned before InitialUIInfo, so overrides can read both.
		_info = Info;
        Param = param;
        InitialUIInfo();
	}
	
	/// <summary>
	/// 初始化結構UI
	/// </summary>
	protected virtual void InitialUIInfo()
    {
	}
	
	/// <summary>
	/// 清除
	/// </summary>
	public void Clear()
	{
		// Only _info returns to default(T). Param keeps its last value.
		_info = default(T);
		ClearUIInfo();
	}
	
	/// <summary>
	/// 清除
	/// </summary>
	protected virtual void ClearUIInfo()
	{
	}
}
