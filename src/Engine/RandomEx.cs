using System.Collections.Generic;

namespace Engine
{
    /// <summary>
    /// 亂數工具 (同全域的 RandomEx; 供 using Random = Engine.RandomEx 使用)
    /// </summary>
    public static class RandomEx
    {
        public static int GetInt(int min, int max)
        {
            return global::RandomEx.GetInt(min, max);
        }

        public static float GetFloat(float min, float max)
        {
            return global::RandomEx.GetFloat(min, max);
        }

        public static bool GetBool()
        {
            return global::RandomEx.GetBool();
        }

        public static T[] GetMultiNoRepeat<T>(int count, IList<T> source)
        {
            return global::RandomEx.GetMultiNoRepeat(count, source);
        }
    }
}
