/*
 * Base class for a UI panel driven by UIManager. Awake checks for the required components,
 * attaches the optional animator controller, runs ImplementAwake and then deactivates the object
 * so the panel starts hidden. Show and Hide call the overridable hooks in a fixed order, play the
 * configured sound and, when the controller has a Show or Hide state, wait for that animation.
 * Waiting holds until Close is called, and Close either ends that wait or hides and removes the
 * panel through UIManager.
 */
using UnityEngine;
using HeavyDutyInspector;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using EngineU5.SamUtils.Attributes;
using Engine.TableV3.Additional;
using Engine.AudioV2;

[RequireComponent(typeof(Canvas), typeof(GraphicRaycaster))]
public abstract class UIPanel : MonoBehaviour
{
    [Serializable()]
    public class UIAudio
    {
        [Comment("音效來源 => 直接拉(優先撿查)", CommentType.Info)]
        public AudioClip clickSound;

        [Comment("音效來源 => TableV3", CommentType.Info)]
        [Indent(1)]
        public TableV3Column soundUrl;

        [Indent(1)]
        public TableV3Column soundVersion;

        /// <summary>
        /// An assigned AudioClip wins; the table column is consulted only when no clip is set.
        /// </summary>
        public void Play()
        {
            if (clickSound != null)
            {
                AudioManagerV2.Play(clickSound, AudioKind.Sound);
            }
            else if (soundUrl != null)
            {
                var res = soundUrl.value as string;
                if (res != null)
                {
                    int version = 0;
                    // A version that is not a parsable number leaves version at 0.
                    int.TryParse(soundVersion.value as string, out version);
                    AudioManagerV2.Play(res, version, AudioKind.Sound);
                }
            }
        }
    }

    [SerializeField()]
    [Comment("顯示介面音效", CommentType.Info)]
    private UIAudio _showAudio;

    [SerializeField()]
    [Comment("隱藏介面音效", CommentType.Info)]
    private UIAudio _hideAudio;

    [SerializeField()]
    [Comment("UI動畫物件資源", CommentType.Info)]
    private RuntimeAnimatorController _sourceAnimator;

    protected Animator _animator;

    /// <summary>
    /// Set only while Waiting is running, so Close knows to end the wait rather than hide the panel
    /// itself.
    /// </summary>
    private bool _inWaitingState;

    private bool _waitingBreak;

    public string Path { get; private set; }

    /// <summary>
    /// Show and Hide set this to true and then loop until it is false again. Some other code must
    /// clear it when the animation ends, or the coroutine never finishes.
    /// </summary>
    public bool IsAnimationRunning { get; set; }

    private void Awake()
    {
        // Throws NotSupportedException when a required component is missing, which stops the rest
        // of Awake from running.
        this.CheckCanvas();

        if (_sourceAnimator != null)
        {
            _animator = this.gameObject.AddComponent<Animator>();
            _animator.runtimeAnimatorController = _sourceAnimator;
        }

        DebugEx.LogWarning("Awake UI: ", this.name);
        this.ImplementAwake();
        // Panels start inactive, and Show activates them later.
        this.gameObject.SetActive(false);
    }

    protected virtual void CheckCanvas()
    {
        Canvas canvas = this.GetComponent<Canvas>();

        if (canvas == null)
        {
            throw new NotSupportedException("UIPanel必須掛有<Canvas>");
        }

        var raycaster = this.GetComponent<GraphicRaycaster>();

        if (raycaster == null)
        {
            throw new NotSupportedException("UIPanel必須掛有<GraphicRaycaster>");
        }
    }

    /// <summary>
    /// UI初始化 (準備顯示時第一次執行，僅會被執行一次)
    /// </summary>
    public void Initial(string path, object[] initData)
    {
        this.Path = path;
        this.ImplementInitial(initData);
    }

    /// <summary>
    /// 顯示UI
    /// </summary>
    public IEnumerator Show(object[] showData)
    {
        // ImplementReadyShow runs before the object is activated and before the show sound and
        // animation play.
        yield return CoroutineV2.Single(this.ImplementReadyShow(showData)).Start();

        this.gameObject.SetActive(true);
        _showAudio.Play();

        int stateID = Animator.StringToHash("Show");

        // Animation is optional: the wait happens only when an animator exists and layer 0 has a
        // state named Show.
        if (_animator != null && _animator.HasState(0, stateID))
        {
            this.IsAnimationRunning = true;
            _animator.Play(stateID);

            while (this.IsAnimationRunning)
            {
                yield return null;
            }
        }

        yield return CoroutineV2.Single(this.ImplementShow()).Start();
    }

    /// <summary>
    /// 隱藏UI
    /// </summary>
    public IEnumerator Hide(object[] hideData)
    {
        yield return CoroutineV2.Single(this.ImplementHide(hideData)).Start();

        _hideAudio.Play();

        int stateID = Animator.StringToHash("Hide");

        if (_animator != null && _animator.HasState(0, stateID))
        {
            this.IsAnimationRunning = true;
            _animator.Play(stateID);

            while (this.IsAnimationRunning)
            {
                yield return null;
            }
        }

        // The object is deactivated only after ImplementHide, the sound and any Hide animation
        // have finished.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 銷毀UI (第一層)
    /// </summary>
    private void OnDestroy()
    {
        DebugEx.LogWarning("移除UI: ", this.name);
        this.ImplementDestroy();
    }

    /// <summary>
    /// 實作UI喚醒
    /// </summary>
    protected virtual void ImplementAwake() { }

    /// <summary>
    /// 當初始化
    /// </summary>
    protected virtual void ImplementInitial(object[] initData) { }

    /// <summary>
    /// 實作準備顯示UI
    /// </summary>
    protected virtual IEnumerator ImplementReadyShow(object[] showData) { yield break; }

    /// <summary>
    /// 當顯示時
    /// </summary>
    protected virtual IEnumerator ImplementShow() { yield break; }

    /// <summary>
    /// 當隱藏時
    /// </summary>
    protected virtual IEnumerator ImplementHide(object[] hideData) { yield break; }

    /// <summary>
    /// 實作UI移除方法(強制想要做的事，例如移除Event等等，這樣就不用再額外Override，並為此UI Prefabs添加 UnityEvents )
    /// </summary>
    protected virtual void ImplementDestroy() { }

    /// <summary>
    /// 等待
    /// </summary>
    public IEnumerator Waiting()
    {
        // The wait ends when Close sets _waitingBreak; each call starts by clearing any earlier
        // break request.
        _inWaitingState = true;
        _waitingBreak = false;

        while (!_waitingBreak)
        {
            yield return null;
        }

        _inWaitingState = false;
    }

    #region App
    public virtual void OnAppPasue() { }

    public virtual void OnAppRestore() { }
    #endregion

    #region Methods
    public Coroutine Close(object[] hideData = null)
    {
        // While the panel is waiting, Close only ends the wait and returns null, and the caller of
        // Waiting (for example UIManager.Waiting) then performs the hide.
        if (_inWaitingState)
        {
            _waitingBreak = true;
            return null;
        }

        // Otherwise the panel is hidden and then handed to UIManager.Remove, which pools it or
        // destroys it by Path.
        return CoroutineV2.Serial(
               UIManager.Instance.Hide(this, hideData),
               CoroutineV2.Action(() => { UIManager.Instance.Remove(this); })
               ).Start();
    }
    #endregion
}
