using System;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using Engine;
using Engine.AudioV2.Android.Media;
using Engine.GameDatas;
using Engine.TableV3;
using Engine.Utility;

namespace Common.Audio
{
    /// <summary>
    /// SoundPool 有bug 當載入檔案是mp3檔時需要加上檔名，類似abc.mp3
    /// 但資源也是給到ios用的，所以只會在android上做附檔名的修改
    /// </summary>
    public class SoundPoolPlayer : SoundPoolProxy
    {
        const string FILE_EXT = ".mp3";

        public SoundPoolPlayer() : base()
        {
        }

        public IEnumerator LoadSounds(IEnumerable<int> ids)
        {
            if (!TableManager.IsLoaded)
            {
                DebugEx.LogError("[SoundPoolPlayer] 設定檔尚未載入完畢");
                yield break;
            }

            var paths = new List<string>();

            foreach (var id in ids)
            {
                string path;
                if (TryGetSoundPath(id, out path))
                {
                    paths.Add(path);
                }
            }

            yield return base.LoadSounds(paths);
        }

        public void Play(int id)
        {
            string path=String.Empty;
            if (TryGetSoundPath(id, out path))
            {
                Play(path);
            }
        }

        public void Play(uint id)
        {
            Play((int)id);
        }

        public void Stop(int id)
        {
            string path = String.Empty;
            if (TryGetSoundPath(id, out path))
            {
                Stop(path);
            }
        }

        public void Pause(int id)
        {
            string path = String.Empty;
            if (TryGetSoundPath(id, out path))
            {
                Pause(path);
            }
        }

        public void Resume(int id)
        {
            string path = String.Empty;
            if (TryGetSoundPath(id, out path))
            {
                Resume(path);
            }
        }

        /// <summary>
        /// 因為不同機器會去讀不同的物件 造成 1==mp3.Columns，Android需要+.mp3為副檔名
        /// </summary>
        bool TryGetSoundPath(int id, out string path)
        {
            if (CSSettingsV3.Sound == null)
            {
                path = null;
                return false;
            }

            if (CSSettingsV3.Sound[id] == null)
            {
                path = null;

                return false;
            }


            path = CSSettingsV3.Sound.GetPath(GameDatasManager.Get<Common.Data.LoginData>().Language, id);

            if (path.ExIsNullOrEmpty())
            {
                return false;
            }

            path += FILE_EXT;

            return true;
        }
    }
}
