using System;

/// <summary>
/// object 的擴充方法 類
/// </summary>
public static class ObjectExtension
{
    /// <summary>
    /// 是否為 null (含已銷毀的 Unity 物件)
    /// </summary>
    public static bool ExIsNull(this object obj)
    {
        if (obj == null)
        {
            return true;
        }

        var unityObject = obj as UnityEngine.Object;
        return !ReferenceEquals(unityObject, null) && unityObject == null;
    }

    /// <summary>
    /// 是否不為 null (含已銷毀的 Unity 物件)
    /// </summary>
    public static bool ExIsNotNull(this object obj)
    {
        return !obj.ExIsNull();
    }

    /// <summary>
    /// 是否為 type 或其子類別的實例
    /// </summary>
    public static bool ExIsFrom(this object obj, Type type)
    {
        return obj != null && type != null && type.IsInstanceOfType(obj);
    }
}
