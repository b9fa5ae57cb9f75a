/*
 * ScriptableObject that holds audio fade times, reached through a lazily filled static instance.
 */
using UnityEngine;

namespace Engine.AudioV2
{
    public class AudioConfig : ScriptableObject
    {
        private static AudioConfig _instance;
        //按下音效設定按鈕後音量淡入的時間
        public float PlayFadeInTime = 0.5f;
        //按下登出按鈕後音量淡出的時間
        public float StopFadeOutTime = 0.5f;

        //保險用, 以防AudioConfig資源不存在
        public static AudioConfig instance
        {
            get
            {
                // Tries the cached instance first, then a Resources asset named after the class,
                // then a new instance. The getter therefore returns a config even when no asset
                // exists, and whichever one it finds is cached.
                AudioConfig config = _instance ??
                    Resources.Load<Engine.AudioV2.AudioConfig>(typeof(Engine.AudioV2.AudioConfig).Name) ??
                    new Engine.AudioV2.AudioConfig();
                _instance = config;
                return config;
            }
        }
    }
}
