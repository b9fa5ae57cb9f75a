using System.Collections;
using Common.Settings.TablesV3.Sound001Table;

namespace Common.Audio
{
    public partial class CSAudio
    {
        /// <summary>
        /// 延遲到下一個frame再播放，同一frame內重複要求的同一音效只播一次
        /// </summary>
        protected static IEnumerator DelayPlaySound(AudioID id)
        {
            string key = ((int)id).ToString();
            if (_delayQueue.Contains(key))
            {
                yield break;
            }

            _delayQueue.Add(key);
            yield return null;
            _delayQueue.Remove(key);

            Play((int)id);
        }
    }
}
