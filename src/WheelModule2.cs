/*
 * Spins a wheel to a chosen area with DOTween after a short pull-back, sometimes overshooting or
 * stopping half an area short and then correcting. StartSpin and StartSpinByTarget stop this
 * object's tweens and coroutines, reset rotation to zero, run ComputeAngle and then run Spin.
 * ComputeAngle picks a stop mode and sets spinDegree, almostDegree and isAlmost, which Spin and
 * Skip read. Skip jumps to the final angle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using HeavyDutyInspector;

using DG.Tweening;

using UniLinq;
using Void = HeavyDutyInspector.Void;


public class WheelModule2 : MonoBehaviour {

	[Comment("下面的Spin按鈕按了可以直接旋轉，除了要加上Rigidbody2D之外，還要把Bodytype改成Kinematic，Constraints裡面的Freeze Position都打勾!!!!", CommentType.Info)]
	[Space(30F)]
	[Button("Spin", "StartSpin", true)]
	public Rigidbody2D body;
	public GameObject wheelObj;
	private WheelStopMode mode = WheelStopMode.Direct;

	[Comment("順或逆時針旋轉")]
	public WheelSpinDirection SpinDir = WheelSpinDirection.Clockwise;

	[Comment("有幾個區塊")]
	public float areaCount;

	[Comment("目標區塊(從零開始)，逆時針算")]
	public int targetArea;

	[Comment("旋轉圈數")]
	public float circles;

	[Comment("開始轉之前的回拉角度")]
	public float beforeSpinBounceDegree;
	[Comment("開始轉之前的回拉時間")]
	public float beforeSpinBounceTime;
	[Comment("開始轉之前的回拉曲線")]
	public AnimationCurve beforeSpinBounceCurve;
	[Comment("旋轉時間")]
	public float spinTime;
	[Comment("回彈所需時間")]
	public float reboundTime;

	[Comment("旋轉曲線")]
	public AnimationCurve spinCurve;
	[Comment("回彈曲線")]
	public AnimationCurve reboundCurve;

	/// <summary>
	/// When true, ComputeAngle always uses Direct mode, so no correction step runs.
	/// </summary>
	[Comment("此次旋轉是否有差點的效果(強制不轉)")]
	[SerializeField] public bool setIsAlmost;

	[Comment("此次旋轉是否有差點的效果")]
	[SerializeField] bool isAlmost;

	private float almostDegree; // 碰到差一點的角度
	private float spinDegree;	 // 旋轉總角度

	[Button("Skip", "Skip", false)]
	[Space(30F)]
    public bool useRigidbody = true;

	public UpdateType TweenUpdateType = UpdateType.Fixed;

	void Awake() {
		body = wheelObj.GetComponent<Rigidbody2D>();
		body.bodyType = RigidbodyType2D.Kinematic;
		body.constraints = RigidbodyConstraints2D.FreezePosition;
	}

	public void StartSpin() {
		wheelObj.transform.DOKill();
		body.DOKill();
		CoroutineV2.StopCoroutinesBy(this);

		wheelObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

		isAlmost = false;

		ComputeAngle();
		CoroutineV2.Single(Spin()).Start(this);
	}

    /// <summary>
    /// (彩蛋用)指定位置旋轉
    /// </summary>
    /// <param name="target">指定區塊</param>
    public IEnumerator StartSpinByTarget(int target) {
        wheelObj.transform.DOKill();
        body.DOKill();
        CoroutineV2.StopCoroutinesBy(this);

        wheelObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

        isAlmost = false;
        // The target stays in targetArea, so later StartSpin calls reuse it.
        targetArea = target;

        ComputeAngle();
        yield return CoroutineV2.Single(Spin()).Start(this);
    }

	/// <summary>
	/// 計算旋轉與回彈的角度
	/// </summary>
	void ComputeAngle() {
        // 是否強化 "即將值得" 類 (是指 會停於 差一點的回轉)
        mode = (WheelStopMode)UnityEngine.Random.Range(0,3);

        if (setIsAlmost) { // 強制停於剛好點
            mode = WheelStopMode.Direct;
        }

		almostDegree = 0;

		// Random.Range with ints excludes 3, so the draw is 0, 1 or 2 cast to a mode. The default
		// branch only logs and leaves spinDegree as it was.
		switch (mode) {
			case WheelStopMode.Direct:
				spinDegree = 360 * circles;
				// areaCount is a float, so this division is not truncated: 7 areas give about
				// 51.43 degrees each.
				spinDegree += 360 / areaCount * targetArea;
				isAlmost = false;
				break;
			// With areaCount 8 (45 degrees each), targetArea 3 and circles 5: Direct spins to
			// 1935. AlmostPass spins to 1957.5, then returns 22.5 to 1935. AlmostNoPass spins to
			// 1912.5, then moves on 22.5 to 1935. All three modes stop on the same angle.
			case WheelStopMode.AlmostPass:
				spinDegree = 360 * circles;
				spinDegree += 360 / areaCount * targetArea + (360 / areaCount) / 2;
				almostDegree = 360 / areaCount / 2;
				isAlmost = true;
				break;
			case WheelStopMode.AlmostNoPass:
				spinDegree = 360 * circles;
				spinDegree += 360 / areaCount * (targetArea - 1) + (360 / areaCount) / 2;
				almostDegree = -(360 / areaCount / 2);
				isAlmost = true;
				break;
			default:
				DebugEx.LogError("This Case don't Exist!!!");
				break;
		}
		// Both angles are scaled by the same direction value, so spinDegree minus almostDegree
		// stays the stop angle scaled by it.
		almostDegree *= (int)SpinDir;
		spinDegree *= (int)SpinDir;
	}

	public IEnumerator Spin() {

		// The pull-back targets beforeSpinBounceDegree as an absolute angle from the reset zero
		// and is not scaled by direction. Each step waits its fixed time rather than for the tween
		// to finish.
		if ( useRigidbody ) {
			// 回彈
			body.DORotate(beforeSpinBounceDegree, beforeSpinBounceTime).SetUpdate(TweenUpdateType).SetEase(beforeSpinBounceCurve);
			yield return CoroutineV2.WaitTime(beforeSpinBounceTime).Start(this);

			body.DORotate(spinDegree, spinTime).SetUpdate(TweenUpdateType).SetEase(spinCurve);
			yield return CoroutineV2.WaitTime(spinTime).Start(this);

			if ( isAlmost ) {
				body.DORotate(spinDegree - almostDegree, reboundTime).SetUpdate(TweenUpdateType).SetEase(reboundCurve);
				yield return CoroutineV2.WaitTime(reboundTime).Start(this);
			}
		} else {
			// 回彈
			wheelObj.transform.DORotate(new Vector3(0,0, beforeSpinBounceDegree), beforeSpinBounceTime, RotateMode.Fast).SetUpdate(TweenUpdateType).SetEase(beforeSpinBounceCurve);
			yield return CoroutineV2.WaitTime(beforeSpinBounceTime).Start(this);

			// The pull-back above uses RotateMode.Fast, the shortest way, while the spin uses
			// FastBeyond360 so whole turns are kept.
			wheelObj.transform.DORotate(new Vector3(0,0, spinDegree), spinTime, RotateMode.FastBeyond360).SetUpdate(TweenUpdateType).SetEase(spinCurve);
			yield return CoroutineV2.WaitTime(spinTime).Start(this);

			if ( isAlmost ) {
				wheelObj.transform.DORotate(new Vector3(0, 0, spinDegree - almostDegree), reboundTime, RotateMode.FastBeyond360).SetUpdate(TweenUpdateType).SetEase(reboundCurve);
				yield return CoroutineV2.WaitTime(reboundTime).Start(this);
			}
		}
	}

	public void Skip() {
		wheelObj.transform.DOKill();
		body.DOKill();
		CoroutineV2.StopCoroutinesBy(this);

		// Without an almost mode, almostDegree is 0, so this lands on spinDegree; either way it
		// matches where Spin stops.
		wheelObj.transform.rotation = Quaternion.Euler(0, 0, spinDegree - almostDegree);
	}
}
