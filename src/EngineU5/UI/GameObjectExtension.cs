using UnityEngine;

namespace EngineU5.UI
{
    /// <summary>
    /// 供 using static EngineU5.UI.GameObjectExtension 直接呼叫 (同全域的 GameObjectExtension)
    /// </summary>
    public static class GameObjectExtension
    {
        public static GameObject ExAddChild(GameObject parent, GameObject prefab, string name = null, bool autoResetZ = false)
        {
            return global::GameObjectExtension.ExAddChild(parent, prefab, name, autoResetZ);
        }

        public static void ExRemoveAllChildren(GameObject parent)
        {
            global::GameObjectExtension.ExRemoveAllChildren(parent);
        }
    }
}
