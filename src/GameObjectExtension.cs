using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// GameObject 的擴充方法 類
/// </summary>
public static class GameObjectExtension
{
    /// <summary>
    /// 以 prefab 複製一個物件放到 parent 底下 (保留 prefab 的 local 位置/旋轉/縮放), 回傳新物件.
    /// prefab 為 null 時建立空物件.
    /// </summary>
    /// <param name="parent">父節點</param>
    /// <param name="prefab">來源物件</param>
    /// <param name="name">新物件名稱, null 時為 Unity 預設的 "名稱(Clone)"</param>
    /// <param name="autoResetZ">true 時將新物件的 local z 歸零</param>
    public static GameObject ExAddChild(this GameObject parent, GameObject prefab, string name = null, bool autoResetZ = false)
    {
        GameObject child;
        Transform parentTrans = parent != null ? parent.transform : null;

        if (prefab == null)
        {
            child = new GameObject(string.IsNullOrEmpty(name) ? "GameObject" : name);
            if (parentTrans != null)
            {
                child.transform.SetParent(parentTrans, false);
                child.layer = parent.layer;
            }
        }
        else if (parentTrans != null)
        {
            child = UnityEngine.Object.Instantiate(prefab, parentTrans, false);
        }
        else
        {
            child = UnityEngine.Object.Instantiate(prefab);
        }

        if (!string.IsNullOrEmpty(name))
        {
            child.name = name;
        }

        if (autoResetZ)
        {
            Vector3 position = child.transform.localPosition;
            position.z = 0;
            child.transform.localPosition = position;
        }

        return child;
    }

    /// <summary>
    /// 以 prefab 複製一個物件放到 parent 底下, 名稱為 Unity 預設的 "名稱(Clone)"
    /// </summary>
    /// <param name="parent">父節點</param>
    /// <param name="prefab">來源物件</param>
    /// <param name="autoResetZ">true 時將新物件的 local z 歸零</param>
    public static GameObject ExAddChild(this GameObject parent, GameObject prefab, bool autoResetZ)
    {
        return ExAddChild(parent, prefab, null, autoResetZ);
    }

    /// <summary>
    /// 新增子物件, 並將其渲染順序放在 b 之下 (兄弟節點中排在 b 之前)
    /// </summary>
    public static GameObject ExAddChildAUnderThenB(this GameObject parent, GameObject prefab, GameObject b)
    {
        GameObject child = parent.ExAddChild(prefab);
        if (b != null)
        {
            child.transform.ExSetOrderUnderTheObj(b.transform);
        }
        return child;
    }

    /// <summary>
    /// 新增子物件, 並將其渲染順序設為最低 (第一個兄弟節點)
    /// </summary>
    public static GameObject ExAddChildLowestOrder(this GameObject parent, GameObject prefab, string name = null)
    {
        GameObject child = parent.ExAddChild(prefab, name);
        child.transform.ExSetLowestOrder();
        return child;
    }

    /// <summary>
    /// 於協程中新增子物件, 完成後呼叫 onComplete
    /// </summary>
    public static IEnumerator ExAddChildAsync(this GameObject parent, GameObject prefab, Action<GameObject> onComplete = null)
    {
        yield return null;

        GameObject child = parent.ExAddChild(prefab);

        if (onComplete != null)
        {
            onComplete(child);
        }
    }

    /// <summary>
    /// 刪除該物件下的所有子物件
    /// </summary>
    public static void ExRemoveAllChildren(this GameObject parent)
    {
        if (parent == null)
        {
            return;
        }
        parent.transform.ExRemoveAllChildren();
    }
}
