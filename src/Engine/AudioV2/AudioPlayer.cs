using UnityEngine;

namespace Engine.AudioV2
{
    /// <summary>
    /// 一個聲音通道 (背景音樂一個、音效一個)，包一個 AudioSource
    /// </summary>
    public class AudioPlayer
    {
        readonly AudioKind _kind;
        readonly AudioSource _source;
        bool _paused;

        public AudioPlayer(GameObject owner, AudioKind kind)
        {
            _kind = kind;
            _source = owner.AddComponent<AudioSource>();
            _source.playOnAwake = false;
            _source.loop = kind == AudioKind.Music;
            Refresh();
        }

        /// <summary>
        /// 聲音種類
        /// </summary>
        public AudioKind kind
        {
            get { return _kind; }
        }

        /// <summary>
        /// 目前(最後)播放的聲音
        /// </summary>
        public AudioClip clip { get; private set; }

        /// <summary>
        /// 是否播放中 (背景音樂：Stop前都算播放中；音效：最後一次播放後尚未Stop)
        /// </summary>
        public bool isPlaying { get; private set; }

        /// <summary>
        /// 是否靜音 (依 AudioSettingsV2 的開關)
        /// </summary>
        public bool mute
        {
            get { return _kind == AudioKind.Music ? !AudioSettingsV2.MusicOn : !AudioSettingsV2.SoundOn; }
        }

        /// <summary>
        /// 暫停/恢復
        /// </summary>
        public bool paused
        {
            get { return _paused; }
            set
            {
                if (_paused == value) return;

                _paused = value;
                if (_paused)
                {
                    _source.Pause();
                }
                else
                {
                    _source.UnPause();
                }
            }
        }

        /// <summary>
        /// 播放
        /// 背景音樂：換成這首並重複播放 (已在播同一首則不重播)
        /// 音效：疊加播放一次 (音效關閉時不播)
        /// </summary>
        public void Play(AudioClip audioClip)
        {
            if (audioClip == null) return;

            if (_kind == AudioKind.Music)
            {
                if (isPlaying && clip == audioClip)
                {
                    return;
                }

                clip = audioClip;
                isPlaying = true;
                _paused = false;
                _source.clip = audioClip;
                _source.Play();
            }
            else
            {
                if (mute) return;

                clip = audioClip;
                isPlaying = true;
                _source.PlayOneShot(audioClip);
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            isPlaying = false;
            _paused = false;
            _source.Stop();
            if (_kind == AudioKind.Music)
            {
                clip = null;
                _source.clip = null;
            }
        }

        /// <summary>
        /// 依開關更新靜音狀態
        /// </summary>
        public void Refresh()
        {
            _source.mute = mute;
        }
    }
}
