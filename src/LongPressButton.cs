/*
 * Button that tells a tap from a long press. Pointer down starts a coroutine that ticks every 0.1
 * seconds and fires OnLongPressDown once the hold reaches LongPressTime. The click handler then
 * suppresses OnClick for that press. The three private fields are shared between the pointer
 * handlers and Timer. Releasing ends the loop, and it fires OnLongPressUp only if the long press
 * already fired.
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
/// 長按按鈕(如果是此按鈕則沒有Image Source功能, 請自行設定Image Source component)
/// </summary>
public class LongPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    [Comment("點擊事件(如果觸發了長按就不會觸發這個)", CommentType.Info)]
    public Button.ButtonClickedEvent OnClick;
    [Comment("長按事件", CommentType.Info)]
    public UnityEvent OnLongPressDown;
    [Comment("長按後移開手指事件", CommentType.Info)]
    public UnityEvent OnLongPressUp;

    [Comment("多少時間觸發長按(秒)", CommentType.Info)]
    public float LongPressTime;

    [Comment("點擊按鈕音效", CommentType.Info)]
    public AudioClip OnClickSound;
    [Comment("長按按鈕音效", CommentType.Info)]
    public AudioClip OnLongPressDownSound;

    float _timerCount;
    bool _isTriggerPointerDown;
    bool _isTriggerLongPress;

    void Awake()
    {
        // An unset time of 0 falls back to half a second; negative values are kept as they are.
        if (LongPressTime == 0)
        {
            LongPressTime = 0.5f;
        }

        _isTriggerPointerDown = false;
        _isTriggerLongPress = false;
        _timerCount = 0f;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // 如果有觸發長按則不觸發此事件
        if (!_isTriggerLongPress)
        {
            AudioManagerV2.Play(OnClickSound, AudioKind.Sound);
            OnClick.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(!_isTriggerPointerDown)
        {
            _isTriggerPointerDown = true;
            // Clearing the long-press flag here lets a tap after an earlier long press invoke
            // OnClick again.
            _isTriggerLongPress = false;
            _timerCount = 0;
            CoroutineV2.StartCoroutine(Timer());
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Clearing this flag is what stops Timer at its next tick.
        _isTriggerPointerDown = false;

        if (_isTriggerLongPress)
        {
            OnLongPressUp.Invoke();
        }
    }

    IEnumerator Timer()
    {
        while (_isTriggerPointerDown)
        {
            yield return new WaitForSeconds(0.1f);
            // 如果在等待的時間中被中斷了, 則停止這個協程
            if (!_isTriggerPointerDown)
            {
                yield break;
            }

            _timerCount += 1;

            // Each tick adds 0.1 seconds. With LongPressTime 0.5, the fifth tick gives 5 × 0.1 =
            // 0.5, which meets the threshold.
            if (_timerCount * 0.1f >= LongPressTime)
            {
                AudioManagerV2.Play(OnLongPressDownSound, AudioKind.Sound);
                OnLongPressDown.Invoke();
                // Dropping the pointer-down flag ends the loop, so OnLongPressDown fires once per
                // hold.
                _isTriggerPointerDown = false;
                // This flag stays set until the next pointer down, so the click that follows the
                // release is ignored.
                _isTriggerLongPress = true;
            }
        }
    }
}
