/*
 * Bet button with press, tap and auto-repeating long press. Pointer down fires OnPressDown and
 * starts a 0.1-second tick coroutine. The first OnLongPressDown comes after LongPressFirstTime,
 * and later ones repeat every LongPressTime while the pointer stays down. Either long-press flag
 * suppresses OnClick and makes the release fire OnLongPressUp. An application pause reruns Awake,
 * which clears all state and ends the running timer.
 */
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Engine.AudioV2;

/// <summary>
/// 專屬的長按按鈕樣板
/// </summary>
public class TableBetButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    [Comment("點擊事件(如果觸發了長按就不會觸發這個)", CommentType.Info)]
    public Button.ButtonClickedEvent OnClick;
    [Comment("長按事件", CommentType.Info)]
    public UnityEvent OnLongPressDown;
    [Comment("長按後移開手指事件", CommentType.Info)]
    public UnityEvent OnLongPressUp;
    [Comment("放下手指事件", CommentType.Info)]
    public UnityEvent OnPressDown;

    /// <summary>
    /// No default is applied, so 0 makes the first long press fire on the first tick, after 0.1
    /// seconds.
    /// </summary>
    [Comment("多少時間觸發第一次長按(秒)", CommentType.Info)]
    public float LongPressFirstTime;
    [Comment("多少時間觸發長按(秒)", CommentType.Info)]
    public float LongPressTime;

    [Comment("點擊按鈕音效", CommentType.Info)]
    public AudioClip OnClickSound;
    [Comment("長按按鈕音效", CommentType.Info)]
    public AudioClip OnLongPressDownSound;

    float _timerCount;
    bool _isTriggerPointerDown;
    bool _isTriggerLongPress;
    bool _isTriggerLongFirstPress;

    private void OnApplicationPause(bool pause)
    {
        if(pause)
        {
            // Clearing the pointer-down flag stops Timer at its next tick, so a hold cut off by a
            // pause does not keep firing.
            Awake();
        }
    }
    void Awake()
    {
        if (LongPressTime == 0)
        {
            LongPressTime = 0.5f;
        }

        _isTriggerPointerDown = false;
        _isTriggerLongPress = false;
        _isTriggerLongFirstPress = false;
        _timerCount = 0f;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // 如果有觸發長按則不觸發此事件
        if (!_isTriggerLongPress && !_isTriggerLongFirstPress)
        {
            AudioManagerV2.Play(OnClickSound, AudioKind.Sound);
            OnClick.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!_isTriggerPointerDown)
        {
            _isTriggerPointerDown = true;
            _isTriggerLongPress = false;
            _isTriggerLongFirstPress = false;
            _timerCount = 0;

            // Fires for every accepted press, before it is known whether it will be a tap or a
            // long press.
            OnPressDown.Invoke();
            CoroutineV2.StartCoroutine(Timer());

        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _isTriggerPointerDown = false;

        // The count is reset here so a leftover value does not reach the next hold.
        if (_isTriggerLongPress || _isTriggerLongFirstPress)
        {
            OnLongPressUp.Invoke();
            _timerCount = 0;
        }
    }

    IEnumerator Timer()
    {
        while (_isTriggerPointerDown)
        {
            yield return new WaitForSeconds(0.1f);
            _timerCount += 1;

            // 第一次長按觸發後會進入第二次長按
            if(_isTriggerLongFirstPress)
            {
                // Example: with a first time of 0.3 and a repeat time of 0.2, long presses fire at
                // about 0.3, 0.5, 0.7 seconds and so on.
                if (_timerCount * 0.1f >= LongPressTime)
                {
                    OnLongPressDown.Invoke();
                    // Resetting the count makes each repeat interval start from the previous fire.
                    _timerCount = 0;
                    _isTriggerLongPress = true;
                }
            }
            else
            {
                if (_timerCount * 0.1f >= LongPressFirstTime)
                {
                    OnLongPressDown.Invoke();
                    _timerCount = 0;
                    // From the next tick on, the repeat branch above measures against
                    // LongPressTime.
                    _isTriggerLongFirstPress = true;
                }
            }
        }
    }
}
