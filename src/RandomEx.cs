using System.Collections.Generic;

/// <summary>
/// 亂數工具 (使用 UnityEngine.Random)
/// </summary>
public static class RandomEx
{
    /// <summary>
    /// [min, max) 的整數; max 不大於 min 時回傳 min
    /// </summary>
    public static int GetInt(int min, int max)
    {
        if (max <= min)
        {
            return min;
        }
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// [min, max] 的浮點數
    /// </summary>
    public static float GetFloat(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static bool GetBool()
    {
        return UnityEngine.Random.Range(0, 2) == 0;
    }

    /// <summary>
    /// 從 source 中隨機取出 count 個不重複的項目 (count 大於來源數量時全部打亂回傳)
    /// </summary>
    public static T[] GetMultiNoRepeat<T>(int count, IList<T> source)
    {
        if (source == null || count <= 0)
        {
            return new T[0];
        }

        var pool = new List<T>(source);
        if (count > pool.Count)
        {
            count = pool.Count;
        }

        var result = new T[count];
        for (int i = 0; i < count; i++)
        {
            int index = GetInt(i, pool.Count);
            T temp = pool[i];
            pool[i] = pool[index];
            pool[index] = temp;
            result[i] = pool[i];
        }
        return result;
    }
}
