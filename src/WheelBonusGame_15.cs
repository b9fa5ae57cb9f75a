/*
 * Builds and spins a prize wheel of equal slices, then stops it on a requested slice. init lays
 * out the items and stores the start angle, and resetRotate returns to that angle between rounds.
 * run computes how many slices to travel and optionally swings back first. doRateWheel then drives
 * the wheel and its glow ring with matching DOTween rotations shaped by a custom ease. While the
 * wheel slows, the ease triggers the pointer strike animation for the last few slices. Only the
 * wheel's tween completes the spin: it grays the winner, shows the win block, calls back and snaps
 * both angles.
 */
using System;
using Common.Audio;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class WheelBonusGame_15 : MonoBehaviour
{
    
    [Comment("wheelItem", CommentType.Info)]
    public GameObject WheelItem;
    [Comment("贏分區塊提示動態", CommentType.Info)]
    public Animator WinBlockAni;
    [Comment("旋轉時外圈的動態", CommentType.Info)]
    public Animator EffectWinning;
    [Comment("指針動態", CommentType.Info)]
    public Animator StrikeAni;
    [Comment("轉盤的「距離/時間」曲線 沒事不要亂動 乾蝦乾蝦", CommentType.Info)]
    public AnimationCurve curve;
    private int _totalSymbol { get; set; }
    private Sprite[] symbols { get; set; }
    /// <summary>
    /// Items are indexed from 0, while _wheelIdx is 1-based, so the current item is
    /// _wheelItems[_wheelIdx - 1].
    /// </summary>
    private WheelItem_15[] _wheelItems { get; set; }
    private int _distance;
    private int _wheelIdx { get; set; }
    private TweenCallback callback { get; set; }
    [Comment("是否要回彈", CommentType.Info)]
    public bool IsBounce = true;
    public float BounceAngle = 6;
    private float _extraAngle;
    private float _baseAngle { get; set; }
    private float _offsetAngle { get; set; }
    private float _AngleBeforeStart { get; set; }
    private bool _killRotatingSequence;
    private Sequence _wheelRotating;
    private Sequence _circleRotating;
    private float _startWinBlockAniTiming;
    private bool _crossToNext;
    private float _totalRotateZ;
    private int _playStrikeAniOnLast;
    private int _strikeAniTimesInOneRotate;
    private float _baseAngleProgress;
    private float _bounceAngleProgress;

    [Comment("選轉圈數", CommentType.Info)]
    public int Circles=5;
    [Comment("旋轉時間", CommentType.Info)]
    public float SpinTime = 10;
    public AnimationCurve[] RotatingCurve;
    public WheelItem_15[] WheelItms
    {
        get
        {
            return _wheelItems;
        }
    }

    //item 總數， 位移角度(預設為0)
    public void init(string path, int total, float offsetAngle = 0)
    {
        _totalSymbol = total;
        _wheelItems = new WheelItem_15[_totalSymbol];
        // With 12 items, each slice spans 30°, each item i is turned by -30·i, and the wheel turns
        // by 360 - 15 + offset = 345°.
        _baseAngle = 360f / total;
        _offsetAngle = offsetAngle;
        _wheelIdx = 1;
        for (int i = 0; i < _totalSymbol; i++)
        {
            GameObject go = gameObject.ExAddChild(WheelItem);
            var tmp = go.GetComponentInChildren<WheelItem_15>();
            _wheelItems[i] = tmp;
            _wheelItems[i].transform.Rotate(0,0,-_baseAngle*i);
        }
        
        gameObject.transform.Rotate(0,0,360-_baseAngle/2+_offsetAngle);
    
        // resetRotate restores this angle, so every round starts from the same layout.
        _AngleBeforeStart = gameObject.transform.localRotation.eulerAngles.z;
        WinBlockAni.gameObject.SetActive(false);
        PlayStrikeAni(false);
        EffectWinning.gameObject.SetActive(false);
        EffectWinning.enabled = false;
        StrikeAni.gameObject.SetActive(false);
    }

    //每轮resetRotate
    public void resetRotate()
    {
        
        gameObject.transform.localRotation = Quaternion.Euler(0, 0, _AngleBeforeStart);
        _wheelIdx = 1;

        foreach (var wheelItem_15 in _wheelItems)
        {
            wheelItem_15.RecoverFromGray();
        }
        WinBlockAni.gameObject.SetActive(false);
    }


    //idx 缩放到第几个item
    //fn 缩放后调用的方法
    public void run(int getIdx, TweenCallback fn)
    {
        WinBlockAni.gameObject.SetActive(false);
        // The distance wraps forward. With 12 items, going from index 10 to index 3 gives 3 - 10 =
        // -7, and -7 + 12 = 5 slices.
        _distance = GetDistance(getIdx, _wheelIdx);
        _wheelIdx = getIdx;
        callback = fn;
        _crossToNext = false;
        // This is how many final slice crossings trigger a pointer strike as the wheel stops.
        _playStrikeAniOnLast = RandomEx.GetInt(5, 9);
        _strikeAniTimesInOneRotate = 0;

        if (IsBounce)
        {
            // The wheel first swings forward by BounceAngle over half a second, and the main spin
            // starts only when that swing ends.
            gameObject.transform.DORotate(new Vector3(0, 0, BounceAngle), 0.5f, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear).OnComplete(()=>{ doRateWheel(); });
        }
        else
        {
            doRateWheel();
        }
    }

    private void doRateWheel()
    {
        var circles = Circles;
        float dis = _distance * _baseAngle;
        // Full turns are negative and the slice distance is added. With 5 circles, 5 slices of 30°
        // and a 6° bounce, the result is -1800 + 150 - 6 = -1656. The bounce is subtracted to
        // cancel the forward swing.
        _totalRotateZ = -360 * circles + dis;
        if (IsBounce)
        {
            _totalRotateZ -= BounceAngle;
        }
        // One slice as a fraction of the whole rotation: 30 / 1656 ≈ 0.018.
        _baseAngleProgress = Math.Abs(_baseAngle / _totalRotateZ);
        _bounceAngleProgress = BounceAngle / _totalRotateZ;
        var temp = RandomEx.GetBool();
        _startWinBlockAniTiming = temp ? 0.8f : 0.8f;
        CSAudio.Play(15901);
        _wheelRotating = RotatingSequence(gameObject, _totalRotateZ, gameObject.GetInstanceID(), () =>
        {
        }).Play();
        // The glow ring turns by the same amount over the same time with the same ease, so it
        // stays aligned with the wheel. It becomes visible only 2 seconds into the spin.
        _circleRotating = RotatingSequence(EffectWinning.gameObject, _totalRotateZ, EffectWinning.gameObject.GetInstanceID()).Play();

        TimerEx.Count(2.0f).OnCompleted(x =>
            {
                EffectWinning.gameObject.SetActive(true);
                EffectWinning.enabled = true;
            }).Start();
    }

    public Sequence RotatingSequence(GameObject obj, float totalRotateZ, int instanceID, TweenCallback onUpdate = null)
    {
        var sequence1 = DOTween.Sequence();
        // Only the wheel's own sequence gets OnComplete, so TweenComplete runs once per spin, not
        // once per sequence.
        if (instanceID == gameObject.GetInstanceID())
        {
            sequence1.Append(obj.transform.DORotate(new Vector3(0, 0, totalRotateZ), SpinTime, RotateMode.LocalAxisAdd)
            .SetEase(
                (float time, float duration, float overshootOrAmplitude, float preiod) =>
                    CustomEase(time, duration, overshootOrAmplitude, preiod, instanceID))
                .OnComplete(() => { TweenComplete(); }));
        }
        else
        {
            sequence1.Append(obj.transform.DORotate(new Vector3(0, 0, totalRotateZ), SpinTime, RotateMode.LocalAxisAdd)
            .SetEase(
                (float time, float duration, float overshootOrAmplitude, float preiod) =>
                    CustomEase(time, duration, overshootOrAmplitude, preiod, instanceID)));
            
        }

        return sequence1;
    }
    

    private void FixAngle(GameObject obj)
    {
        var z = obj.transform.localEulerAngles.z;

        for (int i = 0; i < _totalSymbol; i++)
        {
            // This snaps to the first boundary (i - 0.5)·slice for which z minus the boundary is
            // at most half a slice. With 30° slices and z = 100, i = 4 gives 105, and 100 - 105 =
            // -5 ≤ 15, so z becomes 105. If no boundary matches, the angle is left unchanged.
            float angle = (i - 0.5f)* _baseAngle;
            if ((z-angle)<=_baseAngle/2)
            {
                obj.transform.localEulerAngles = new Vector3(0, 0, angle);
                break;
            }
            
        }
    }

    private void SetEffectWinningOnSpeedDown()
    {
        if (EffectWinning.enabled)
        {
            EffectWinning.enabled = false;
            EffectWinning.transform.Find("Image03").gameObject.SetActive(false);
        }
    }

    public void TweenComplete()
    {
        EffectWinning.gameObject.SetActive(false);
        // _wheelIdx was set to the target in run, so this grays the slice the wheel landed on.
        _wheelItems[_wheelIdx - 1].Gray();
        SlotController.SlotSoundPool.Play(15407);
        // The win block, the callback and the angle snapping wait 0.25 s after the stop sound.
        TimerEx.Count(0.25f).OnCompleted(x =>
        {
            WinBlockAni.gameObject.SetActive(true);
            callback();
            FixAngle(gameObject);
            FixAngle(EffectWinning.gameObject);
            
        }).Start();
    }


    private float CustomEase(float time, float duration, float overshootOrAmplitude, float period, int instanceID)
    {
        float easeValue = 0;
        // The curve is sampled at 1 - progress, so it is read from its end back to its start over
        // the spin.
        float progress = time / duration;
        float absaluteProgress = 1 - progress;
        easeValue= curve.Evaluate(absaluteProgress);
        
        // Once the eased value passes _startWinBlockAniTiming (0.8), the wheel's tween dims the
        // glow and checks for strikes on every update. The ring's tween never does this.
        if (easeValue>_startWinBlockAniTiming && instanceID == gameObject.GetInstanceID())
        {
            SetEffectWinningOnSpeedDown();
            PlayStrikeAni(true, easeValue);
        }
        return easeValue;
    }

    private float ExtraEase(float time, float duration, float overshootOrAmplitude, float preiod, int instanceID)
    {
        float easeValue = 0;
        
        return easeValue;
    }

    private void PlayStrikeAni(bool play, float progress=0)
    {
        if (play)
        {
            // The strike threshold moves one slice at a time. With 7 strikes left and a slice
            // fraction of 0.018, it is 1 - 0.126 = 0.874. After that strike, 6 remain and the next
            // threshold is 0.892, so the pointer strikes at each of the final slice crossings.
            float stopComesFrom = 1 - ((_playStrikeAniOnLast - _strikeAniTimesInOneRotate) * _baseAngleProgress);
            if (progress >= stopComesFrom)
            {
                _strikeAniTimesInOneRotate++;
                StrikeAni.enabled = true;
                StrikeAni.Play(StrikeAni.runtimeAnimatorController.animationClips[0].name, 0, 0);
            }
        }
        else
        {
            // The first clip is rewound to frame 0 before the Animator is disabled, so the pointer
            // freezes at its resting pose.
            StrikeAni.Play(StrikeAni.runtimeAnimatorController.animationClips[0].name, 0, 0);
            StrikeAni.enabled = false;
        }
    }
    private int GetDistance(int end, int start)
    {
        int distance = end - start;
        return distance >= 0 ? distance : distance + _totalSymbol;
    }
}
