using System.Collections.Generic;

/// <summary>
/// List 的擴充方法 類
/// </summary>
public static class ListExtension
{
    /// <summary>
    /// 取出並移除 index 的項目; 超出範圍時回傳預設值
    /// </summary>
    public static T ExRemoveAt<T>(this List<T> list, int index)
    {
        if (list == null || index < 0 || index >= list.Count)
        {
            return default(T);
        }

        T item = list[index];
        list.RemoveAt(index);
        return item;
    }

    /// <summary>
    /// 加入項目 (list 或 item 為 null 時略過)
    /// </summary>
    public static void ExAdd<T>(this List<T> list, T item)
    {
        if (list == null || item == null)
        {
            return;
        }
        list.Add(item);
    }
}
