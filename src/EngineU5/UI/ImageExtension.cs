using UnityEngine;
using UnityEngine.UI;

namespace EngineU5.UI
{
    /// <summary>
    /// 供 using static EngineU5.UI.ImageExtension 直接呼叫 (同全域的 ImageExtension)
    /// </summary>
    public static class ImageExtension
    {
        public static void ExSetSprite(Image image, Sprite sprite, bool setNativeSize = true)
        {
            global::ImageExtension.ExSetSprite(image, sprite, setNativeSize);
        }
    }
}
