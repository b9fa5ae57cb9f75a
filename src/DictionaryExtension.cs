using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Dictionary 與集合的擴充方法 類
/// </summary>
public static class DictionaryExtension
{
    /// <summary>
    /// 取出並移除 key 的值; 不存在時回傳預設值
    /// </summary>
    public static TValue ExRemove<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
    {
        TValue value;
        if (dictionary == null || key == null || !dictionary.TryGetValue(key, out value))
        {
            return default(TValue);
        }

        dictionary.Remove(key);
        return value;
    }

    /// <summary>
    /// 是否有內容 (不為 null 且數量大於 0)
    /// </summary>
    public static bool ExDoesHaveContents(this ICollection collection)
    {
        return collection != null && collection.Count > 0;
    }
}
