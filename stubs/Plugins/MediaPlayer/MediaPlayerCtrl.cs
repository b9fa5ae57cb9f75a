// Stand-in for the "Easy Movie Texture" plug-in's MediaPlayerCtrl (the live video of the table games, PBStreamVideoPlayer):
// no video can be played here, so the player never starts playing and stays READY. Only the members the game calls.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY = 0,
        READY = 1,
        END = 2,
        PLAYING = 3,
        PAUSED = 4,
        STOPPED = 5,
        ERROR = 6,
    }

    public string m_strFileName;
    public GameObject[] m_TargetMaterial;
    public bool m_bFullScreen;
    public bool m_bAutoPlay = true;

    MEDIAPLAYER_STATE m_CurrentState = MEDIAPLAYER_STATE.READY;

    public MEDIAPLAYER_STATE GetCurrentState() => m_CurrentState;

    public void Stop() => m_CurrentState = MEDIAPLAYER_STATE.STOPPED;

    public void UnLoad() => m_CurrentState = MEDIAPLAYER_STATE.NOT_READY;
}
