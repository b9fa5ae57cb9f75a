/*
 * Applies fn to a WWW object, or returns the type's default value when the WWW itself is null.
 */
using UnityEngine;

namespace EngineU5.DatasManagerV2.Internal
{
    internal static class Extensions
    {
        public static T GetAssetOrDefault<T>(this WWW www, System.Func<WWW, T> fn)
        {
            if (www == null)
            {
                return default(T);
            }

            return fn(www);
        }
    }
}
