using System;

/// <summary>
/// 陣列的擴充方法 類
/// </summary>
public static class ArrayExtension
{
    /// <summary>
    /// 對每一項執行 action
    /// </summary>
    public static void ForEach<T>(this T[] array, Action<T> action)
    {
        if (array == null || action == null)
        {
            return;
        }

        for (int i = 0; i < array.Length; i++)
        {
            action(array[i]);
        }
    }
}
