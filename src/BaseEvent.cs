/*
 * Keeps one multicast Action<object[]> per key T, so several callbacks can share a key and all
 * run, in the order added, when that key is dispatched. Adding stacks a callback onto the existing
 * delegate. Removing unhooks one and drops the key once none is left, so the map never holds null
 * entries.
 */
using System.Collections.Generic;
using UniLinq;
using System;

/// <summary>
/// 事件父類別
/// </summary>
/// <typeparam name="T">事件暗號</typeparam>
public class BaseEvent<T>
{
    /// <summary>
    /// 事件集合
    /// </summary>
    private IDictionary<T, Action<object[]>> _callbackMap;

    /// <summary>
    /// 建構
    /// </summary>
    public BaseEvent()
    {
        _callbackMap = new Dictionary<T, Action<object[]>>();
    }

    /// <summary>
    /// 新增事件
    /// </summary>
    public void AddCallback(T type, Action<object[]> callback)
    {
        if (_callbackMap.ContainsKey(type))
        {
            _callbackMap[type] += callback;
        }
        else
        {
            _callbackMap.Add(type, callback);
        }
    }

    /// <summary>
    /// 新增事件前先確認事件是否已存在
    /// </summary>
    public bool CheckCallBackIsExist(T type, Action<object[]> callback)
    {
        // Compares by delegate equality, so a callback added twice for a key still reads as
        // present after one removal.
        return _callbackMap.ContainsKey(type) && _callbackMap[type].GetInvocationList().Contains(callback);
    }

    /// <summary>
    /// 移除事件
    /// </summary>
    public void RemoveCallback(T type, Action<object[]> callback)
    {
        if (_callbackMap.ContainsKey(type))
        {
            _callbackMap[type] -= callback;

            if (_callbackMap[type] == null)
            {
                _callbackMap.Remove(type);
            }
        }
    }

    /// <summary>
    /// 移除全部事件
    /// </summary>
    public void RemoveAllCallbacks()
    {
        // Keys are copied first because RemoveCallback removes entries from the map while this
        // loop runs.
        T[] keys = _callbackMap.Keys.ToArray();
        foreach (T key in keys)
        {
            var infos = _callbackMap[key].GetInvocationList();
            foreach (var info in infos)
            {
                RemoveCallback(key, (Action<object[]>)info);
            }
        }
    }

    /// <summary>
    /// 派發事件
    /// </summary>
    public void DispatchCallback(T type, params object[] param)
    {
        if (_callbackMap.ContainsKey(type))
        {
            _callbackMap[type](param);
        }
    }

    /// <summary>
    /// 取得Callback數量
    /// </summary>
    public int Count
    {
        get
        {
            // Counts keys that still have callbacks, not the callbacks themselves.
            return _callbackMap.Count;
        }
    }

    public void CheckEmpty()
    {
    }
}
