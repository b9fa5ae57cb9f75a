using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Settings;
using Common.Settings.TablesV3.Sound001Table;
using Engine;
using Engine.AudioV2;
using Engine.GameDatas;
using Engine.TableV3;
using Engine.Utility;
using UnityEngine;

namespace Common.Audio
{
    /// <summary>
    /// 音效管理器
    /// </summary>
    public partial class CSAudio : AudioManagerV2
    {
        /// <summary>
        ///  延遲播放序列
        /// </summary>
        static IList<string> _delayQueue = new List<string>();


        /// <summary>
        /// 播放類似Loading時會需要播放音效
        /// </summary>
        /// <param name="setting"></param>
        /// <param name="type"></param>
        public static void PlaySlotUse(BaseSetting setting, SlotDefaultSound type)
        {
            if (setting.SourceAudio.ContainsKey(type))
            {
                Play(setting.SourceAudio[type], AudioKind.Music);

            }
        }


        /// <summary>
        /// 播放音效
        /// </summary>
        public static void Play(int id)
        {
            if (!TableManager.IsLoaded)
            {
                DebugEx.LogWarning("CSSettingsV3.IsLoaded = false");
                return;
            }

            if (CSSettingsV3.Sound[id] == null)
            {
                DebugEx.LogWarning("Can't find sound id = " + id);
                return;
            }

            var language = GameDatasManager.Get<LoginData>().Language;
            var path = CSSettingsV3.Sound.GetPath(language, id);

            if (path.ExIsNullOrEmpty())
            {              
                DebugEx.LogWarning("Can't find sound path = " + id);
                return;
            }

            var type = (AudioKind)CSSettingsV3.Sound[id].Type;

            Play(path, type);
        }

        /// <summary>
        /// 延遲播放音樂
        /// </summary>
        /// <param name="id"></param>
        public static void PlayDelay(AudioID id)
        {
            CoroutineV2.Single(DelayPlaySound(id)).Start();
        }

        public static void StopMusic()
        {
            _musicPlayer.Stop();
        }

        public static void PauseMusic(bool value)
        {
            _musicPlayer.paused = value;
        }

        public static void StopSound()
        {
            _soundPlayer.Stop();
        }

        public static IEnumerator EnumeratorPlay(AudioID id)
        {
            yield break;
        }
    }
}
