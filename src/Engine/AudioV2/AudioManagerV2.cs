using System.Collections;
using System.Collections.Generic;
using EngineU5.DatasManagerV2;
using UnityEngine;

namespace Engine.AudioV2
{
    /// <summary>
    /// 聲音管理器：背景音樂與音效各一個通道
    /// 聲音來源可以是 AudioClip、Resources 路徑、或 AssetBundle (網址 + 版號)
    /// </summary>
    public class AudioManagerV2
    {
        static GameObject _root;
        static AudioPlayer _music;
        static AudioPlayer _sound;

        /// <summary>
        /// 已載入的聲音 (key: 路徑 或 網址?v=版號)
        /// </summary>
        static readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

        /// <summary>
        /// 背景音樂通道
        /// </summary>
        protected static AudioPlayer _musicPlayer
        {
            get
            {
                Init();
                return _music;
            }
        }

        /// <summary>
        /// 音效通道
        /// </summary>
        protected static AudioPlayer _soundPlayer
        {
            get
            {
                Init();
                return _sound;
            }
        }

        static void Init()
        {
            if (_root != null) return;

            _root = new GameObject(typeof(AudioManagerV2).Name);
            _root.hideFlags = HideFlags.DontSave;
            Object.DontDestroyOnLoad(_root);

            _music = new AudioPlayer(_root, AudioKind.Music);
            _sound = new AudioPlayer(_root, AudioKind.Sound);

            AudioSettingsV2.MusicOnChanged -= OnSettingsChanged;
            AudioSettingsV2.MusicOnChanged += OnSettingsChanged;
            AudioSettingsV2.SoundOnChanged -= OnSettingsChanged;
            AudioSettingsV2.SoundOnChanged += OnSettingsChanged;
        }

        static void OnSettingsChanged(bool value)
        {
            _music.Refresh();
            _sound.Refresh();
        }

        static AudioPlayer GetPlayer(AudioKind kind)
        {
            return kind == AudioKind.Music ? _musicPlayer : _soundPlayer;
        }

        /// <summary>
        /// 播放 AudioClip
        /// </summary>
        public static void Play(AudioClip clip, AudioKind kind)
        {
            if (clip == null)
            {
                DebugEx.LogWarning("[AudioManagerV2] AudioClip is null");
                return;
            }

            GetPlayer(kind).Play(clip);
        }

        /// <summary>
        /// 播放 Resources 路徑下的聲音
        /// </summary>
        public static void Play(string path, AudioKind kind)
        {
            if (string.IsNullOrEmpty(path)) return;

            AudioClip clip;
            if (!_clips.TryGetValue(path, out clip) || clip == null)
            {
                clip = Resources.Load<AudioClip>(path);
                if (clip == null)
                {
                    DebugEx.LogWarning("[AudioManagerV2] 找不到聲音:", path);
                    return;
                }
                _clips[path] = clip;
            }

            GetPlayer(kind).Play(clip);
        }

        /// <summary>
        /// 播放 AssetBundle 內的聲音 (未載入時先下載再播放)
        /// </summary>
        public static void Play(string url, int version, AudioKind kind)
        {
            if (string.IsNullOrEmpty(url)) return;

            AudioClip clip;
            if (_clips.TryGetValue(GetKey(url, version), out clip) && clip != null)
            {
                GetPlayer(kind).Play(clip);
                return;
            }

            CoroutineV2.Single(LoadAndPlay(url, version, kind)).Start();
        }

        static string GetKey(string url, int version)
        {
            return string.Format("{0}?v={1}", url, version);
        }

        static IEnumerator LoadAndPlay(string url, int version, AudioKind kind)
        {
            var req = AssetMgr.LoadAssetBundle(url, version).GetAssetAsync<AudioClip>(null);
            if (!req.hasAsset)
            {
                yield return req;
            }

            if (!string.IsNullOrEmpty(req.error) || req.asset == null)
            {
                DebugEx.LogWarning("[AudioManagerV2] 聲音載入失敗:", url, req.error);
                yield break;
            }

            _clips[GetKey(url, version)] = req.asset;
            GetPlayer(kind).Play(req.asset);
        }
    }
}
