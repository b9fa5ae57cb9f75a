/*
 * Manages a set of Android sound effects keyed by asset path on top of ISoundPool. LoadSounds runs
 * once as a coroutine: it creates the pool, loads each distinct path and waits until every load
 * has reported completion. Before LoadSounds creates the pool, Check makes every other call log an
 * error and return. Play records the newest stream ID per path, so Stop, Pause and Resume act on
 * that stream. The global AudioSettingsV2.SoundOn setting blocks Play and both resume calls, and
 * turning it off pauses every stream.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine.AudioV2.Android.Media
{
    public class SoundPoolProxy : System.IDisposable
    {
        const int MAX_SOUNDS = 256;

        ISoundPool _pool;
        /// <summary>
        /// Maps each path to the sound ID that load returned. A path is removed again if playing it
        /// fails.
        /// </summary>
        Dictionary<string, int> _soundIds;
        /// <summary>
        /// Maps each path to the stream ID of its latest Play. Replaying a path overwrites the
        /// earlier entry, so older streams of that path can no longer be reached here.
        /// </summary>
        Dictionary<string, int> _streamIds;
        /// <summary>
        /// Counts load-complete callbacks, whatever their status value.
        /// </summary>
        int _loadCount;

        public SoundPoolProxy()
        {
            AudioSettingsV2.SoundOnChanged += OnSoundOnChanged;
        }

        /// <summary>
        /// Only the switch to off is handled. Turning sound back on resumes nothing until ResumeAll
        /// is called.
        /// </summary>
        void OnSoundOnChanged(bool value)
        {
            if (!value)
            {
                PauseAll();
            }
        }

        /// <summary>
        /// Expects LoadSounds to have already created the pool and both maps.
        /// </summary>
        public void Dispose()
        {
            AudioSettingsV2.SoundOnChanged -= OnSoundOnChanged;
            _soundIds.Clear();
            _soundIds = null;

            _streamIds.Clear();
            _streamIds = null;

            _pool.release();
            _pool = null;
        }

        bool Check()
        {
            if (_pool == null)
            {
                DebugEx.LogError("[SoundPoolProxy] 請先呼叫LoadSounds()預載音效");
                return false;
            }

            return true;
        }

        public System.Collections.IEnumerator LoadSounds(IEnumerable<string> paths)
        {
            if (_pool != null)
            {
                DebugEx.LogError("[SoundPoolProxy] LoadSounds()預載音效只能呼叫一次");
                yield break;
            }

            // paths is enumerated twice, here and in the loop below, so it must yield the same
            // items both times. The limit counts duplicates too, so 257 entries fail even if only
            // a few are distinct.
            int count = System.Linq.Enumerable.Count(paths);

            if (count > MAX_SOUNDS)
            {
                DebugEx.LogError(string.Format("[SoundPoolProxy] LoadSounds()預載音效最多載入{0}個音效檔", MAX_SOUNDS));
                yield break;
            }

            _pool = new SoundPool();
            // maxStreams is set to the total entry count, duplicates included.
            _pool.Init(count, 3, 0);
            _pool.setOnLoadCompleteListener((p, i, s) => { _loadCount++; });

            _soundIds = new Dictionary<string, int>();
            _streamIds = new Dictionary<string, int>();

            foreach (string path in paths)
            {
                if (_soundIds.ContainsKey(path))
                {
                    continue;
                }

                int soundId = _pool.load(path, 1);
                _soundIds.Add(path, soundId);
            }

            // Duplicates are skipped, so the wait is for distinct paths. For ["a", "b", "a"], two
            // loads start and this loop yields one frame at a time until _loadCount reaches 2. A
            // load that never reports completion keeps the coroutine waiting.
            while (_loadCount < _soundIds.Count)
            {
                yield return null;
            }

            DebugEx.Log("[SoundPoolProxy] 載入音效完畢!");
        }

        public void Play(string path)
        {
            if (!Check() || !AudioSettingsV2.SoundOn) return;

            int soundId;

            if (_soundIds.TryGetValue(path, out soundId))
            {
                // Plays at full volume on both channels, priority 0, no loop, normal rate.
                int streamId = _pool.play(soundId, 1f, 1f, 0, 0, 1f);

                // A -1 stream ID drops the path from _soundIds, so later Play calls take the
                // not-loaded branch instead of retrying.
                if (streamId != -1)
                {
                    _streamIds[path] = streamId;
                }
                else
                {
                    _soundIds.Remove(path);
                    DebugEx.Log(string.Format("1[SoundPoolProxy] 音效檔未載入({0})", path));
                }
            }
            else
            {
                DebugEx.Log(string.Format("2[SoundPoolProxy] 音效檔未載入({0})", path));
            }
        }

        public void Stop(string path)
        {
            if (!Check()) return;

            int streamId;
            if (_streamIds.TryGetValue(path, out streamId))
            {
                _pool.stop(streamId);
            }
        }

        public void Pause(string path)
        {
            if (!Check()) return;

            int streamId;
            if (_streamIds.TryGetValue(path, out streamId))
            {
                _pool.pause(streamId);
            }
        }

        public void Resume(string path)
        {
            // Stop and Pause still work with sound off, but resuming is refused so a muted game
            // stays silent.
            if (!Check() || !AudioSettingsV2.SoundOn) return;

            int streamId;
            if (_streamIds.TryGetValue(path, out streamId))
            {
                _pool.resume(streamId);
            }
        }

        public void PauseAll()
        {
            if (!Check()) return;

            _pool.autoPause();
        }

        public void ResumeAll()
        {
            if (!Check() || !AudioSettingsV2.SoundOn) return;

            _pool.autoResume();
        }


    }
}
