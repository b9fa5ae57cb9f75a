/*
 * Builds an instance through the public parameterless constructor, returning default(T) if none
 * exists, the cast fails or construction throws.
 */
using System;

public static class TypeExtension
{
    /// <summary>
    /// 实例化一个泛型类
    /// </summary>
    /// <typeparam name="T">参数泛型</typeparam>
    /// <returns>类的实例</returns>
    public static T ExNewInstance<T>(this Type type)
    {
        try
        {
            return (T)type.GetConstructor(new Type[] { }).Invoke(new object[] { });
        }
        catch
        {
            return default(T);
        }
    }
}
