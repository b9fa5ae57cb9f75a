/*
 * Thin JNI wrapper over android.media.SoundPool. Init builds the Java object, and every other
 * method forwards to the Java method of the same name through AndroidJavaObject.Call with its
 * arguments unchanged. Init must run before any other call, because each one uses _javaObj. load
 * returns sound IDs, which play and unload take. play returns the stream ID that stop, pause,
 * resume and the set methods take. The load-complete callback is bridged back into C# through an
 * AndroidJavaProxy.
 */
using System;
using UnityEngine;

namespace Engine.AudioV2.Android.Media
{
    public class SoundPool : ISoundPool
    {
        AndroidJavaObject _javaObj;

        public SoundPool() { }

        public void Init(int maxStreams, int streamType, int srcQuality)
        {
            // Uses the three-argument Java constructor, where maxStreams caps how many streams can
            // play at the same time.
            _javaObj = new AndroidJavaObject("android.media.SoundPool", maxStreams, streamType, srcQuality);
        }

        /// <summary>
        /// The path is relative to the app's packaged assets. It is opened as an
        /// AssetFileDescriptor through the current Unity activity's AssetManager. The using blocks
        /// dispose each Java reference once the load call returns, and the returned int is the
        /// sound ID.
        /// </summary>
        public int load(string path, int priority)
        {
            using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity"))
            using (var assets = currentActivity.Call<AndroidJavaObject>("getAssets"))
            using (var afd = assets.Call<AndroidJavaObject>("openFd", path))
            {
                return _javaObj.Call<int>("load", afd, priority);
            }
        }

        public int play(int soundId, float leftVolume, float rightVolume, int priority, int loop, float rate)
        {
            return _javaObj.Call<int>("play", soundId, leftVolume, rightVolume, priority, loop, rate);
        }

        public void stop(int streamId)
        {
            _javaObj.Call("stop", streamId);
        }

        public void release()
        {
            _javaObj.Call("release");
        }

        /// <summary>
        /// autoPause and autoResume act on every active stream at once instead of on a single
        /// stream ID.
        /// </summary>
        public void autoPause()
        {
            _javaObj.Call("autoPause");
        }

        public void autoResume()
        {
            _javaObj.Call("autoResume");
        }

        public void pause(int streamId)
        {
            _javaObj.Call("pause", streamId);
        }

        public void resume(int streamId)
        {
            _javaObj.Call("resume", streamId);
        }

        public bool unload(int soundId)
        {
            return _javaObj.Call<bool>("unload", soundId);
        }

        public void setLoop(int streamId, int loop)
        {
            _javaObj.Call("setLoop", streamId, loop);
        }

        public void setPriority(int streamId, int priority)
        {
            _javaObj.Call("setPriority", streamId, priority);
        }

        public void setRate(int streamId, float rate)
        {
            _javaObj.Call("setRate", streamId, rate);
        }

        public void setVolume(int streamId, float leftVolume, float rightVolume)
        {
            _javaObj.Call("setVolume", streamId, leftVolume, rightVolume);
        }

        public void setOnLoadCompleteListener(Action<ISoundPool, int, int> callback)
        {
            _javaObj.Call("setOnLoadCompleteListener", new OnLoadCompleteListener(this, callback));
        }

        /// <summary>
        /// The Java SoundPool calls onLoadComplete by name through this proxy, so its name and
        /// parameter types must match the Java interface even though no C# code calls it. The
        /// callback receives this C# wrapper instead of the Java soundPool argument.
        /// </summary>
        class OnLoadCompleteListener : AndroidJavaProxy
        {
            SoundPool _pool;
            Action<ISoundPool, int, int> _callback;

            public OnLoadCompleteListener(SoundPool pool, Action<ISoundPool, int, int> callback)
                : base("android.media.SoundPool$OnLoadCompleteListener")
            {
                _pool = pool;
                _callback = callback;
            }

            void onLoadComplete(AndroidJavaObject soundPool, int sampleId, int status)
            {
                if (_callback != null)
                {
                    _callback(_pool, sampleId, status);
                }
            }
        }
    }

}
