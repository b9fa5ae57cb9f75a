using System;

namespace Engine.AudioV2.Android
{
    /// <summary>
    /// android.media.SoundPool 的接口 (方法名稱與Java端相同)
    /// </summary>
    public interface ISoundPool
    {
        void Init(int maxStreams, int streamType, int srcQuality);

        int load(string path, int priority);

        int play(int soundId, float leftVolume, float rightVolume, int priority, int loop, float rate);

        void stop(int streamId);

        void pause(int streamId);

        void resume(int streamId);

        void autoPause();

        void autoResume();

        void release();

        void setOnLoadCompleteListener(Action<ISoundPool, int, int> callback);
    }
}
