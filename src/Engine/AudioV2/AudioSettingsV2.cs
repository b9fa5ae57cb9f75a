using System;
using UnityEngine;

namespace Engine.AudioV2
{
    /// <summary>
    /// 音效/音樂開關 (存在 PlayerPrefs)
    /// </summary>
    public static class AudioSettingsV2
    {
        const string SOUND_ON_KEY = "AudioSettingsV2.SoundOn";
        const string MUSIC_ON_KEY = "AudioSettingsV2.MusicOn";

        /// <summary>
        /// 音效開關改變
        /// </summary>
        public static event Action<bool> SoundOnChanged;

        /// <summary>
        /// 音樂開關改變
        /// </summary>
        public static event Action<bool> MusicOnChanged;

        /// <summary>
        /// 音效是否開啟 (預設開啟)
        /// </summary>
        public static bool SoundOn
        {
            get { return PlayerPrefs.GetInt(SOUND_ON_KEY, 1) == 1; }
            set
            {
                if (SoundOn == value) return;

                PlayerPrefs.SetInt(SOUND_ON_KEY, value ? 1 : 0);
                PlayerPrefs.Save();

                if (SoundOnChanged != null)
                {
                    SoundOnChanged(value);
                }
            }
        }

        /// <summary>
        /// 音樂是否開啟 (預設開啟)
        /// </summary>
        public static bool MusicOn
        {
            get { return PlayerPrefs.GetInt(MUSIC_ON_KEY, 1) == 1; }
            set
            {
                if (MusicOn == value) return;

                PlayerPrefs.SetInt(MUSIC_ON_KEY, value ? 1 : 0);
                PlayerPrefs.Save();

                if (MusicOnChanged != null)
                {
                    MusicOnChanged(value);
                }
            }
        }
    }
}
