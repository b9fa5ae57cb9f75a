using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

/// <summary>
/// 任意型別的擴充方法 類
/// </summary>
public static class TExtension
{
    /// <summary>
    /// 深層複製: 陣列、集合與一般物件逐層複製; 字串、基本型別與 Unity 物件沿用原參照
    /// </summary>
    public static T DeepClone<T>(this T obj)
    {
        return (T)Clone(obj, new Dictionary<object, object>(ReferenceComparer.Instance));
    }

    private sealed class ReferenceComparer : IEqualityComparer<object>
    {
        public static readonly ReferenceComparer Instance = new ReferenceComparer();
        public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
        public int GetHashCode(object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
    }

    private static bool IsImmutable(Type type)
    {
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
            || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid)
            || typeof(Type).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)
            || typeof(UnityEngine.Object).IsAssignableFrom(type);
    }

    private static object Clone(object obj, Dictionary<object, object> visited)
    {
        if (obj == null)
        {
            return null;
        }

        Type type = obj.GetType();
        if (IsImmutable(type))
        {
            return obj;
        }

        var json = obj as Json;
        if (json != null)
        {
            return json.Clone();
        }

        object done;
        if (!type.IsValueType && visited.TryGetValue(obj, out done))
        {
            return done;
        }

        var array = obj as Array;
        if (array != null)
        {
            var copy = (Array)array.Clone();
            visited[obj] = copy;
            if (!IsImmutable(type.GetElementType()))
            {
                CloneArrayItems(array, copy, new int[array.Rank], 0, visited);
            }
            return copy;
        }

        // Dictionary / List: 建立新的集合並逐項複製
        if (!type.IsValueType && (obj is IDictionary || obj is IList) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            object collection = Activator.CreateInstance(type);
            visited[obj] = collection;

            var dictionary = obj as IDictionary;
            if (dictionary != null)
            {
                var target = (IDictionary)collection;
                foreach (DictionaryEntry entry in dictionary)
                {
                    target.Add(Clone(entry.Key, visited), Clone(entry.Value, visited));
                }
            }
            else
            {
                var target = (IList)collection;
                foreach (var item in (IList)obj)
                {
                    target.Add(Clone(item, visited));
                }
            }
            return collection;
        }

        // 一般物件: 逐欄位複製
        object clone = type.IsValueType ? obj : FormatterServices.GetUninitializedObject(type);
        if (!type.IsValueType)
        {
            visited[obj] = clone;
        }
        else
        {
            clone = RuntimeBox(obj);
        }

        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                object value = field.GetValue(obj);
                field.SetValue(clone, Clone(value, visited));
            }
        }
        return clone;
    }

    private static void CloneArrayItems(Array source, Array target, int[] indices, int dimension, Dictionary<object, object> visited)
    {
        int length = source.GetLength(dimension);
        int lower = source.GetLowerBound(dimension);
        for (int i = 0; i < length; i++)
        {
            indices[dimension] = lower + i;
            if (dimension + 1 < source.Rank)
            {
                CloneArrayItems(source, target, indices, dimension + 1, visited);
            }
            else
            {
                target.SetValue(Clone(source.GetValue(indices), visited), indices);
            }
        }
    }

    // 複製一份裝箱的結構, 以免改到原本的值
    private static object RuntimeBox(object boxed)
    {
        var method = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        return method.Invoke(boxed, null);
    }
}
