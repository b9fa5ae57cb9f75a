/*
 * Spins a wheel to a chosen area with DOTween and may turn it back slightly at the end. StartSpin
 * and StartSpinByTarget stop this object's tweens and coroutines, reset rotation to zero, run
 * ComputeAngle and then start Spin. ComputeAngle sets spinDegree, reboundDegree and isRebound,
 * which Spin and Skip both read. Spin turns either the Rigidbody2D or the transform, depending on
 * useRigidbody.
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


public class WheelModule : MonoBehaviour {

	[Comment("下面的Spin按鈕按了可以直接旋轉，除了要加上Rigidbody2D之外，還要把Bodytype改成Kinematic，Constraints裡面的Freeze Position都打勾!!!!", CommentType.Info)]
	[Space(30F)]
	[Button("Spin", "StartSpin", true)]
	public Rigidbody2D body;
	public GameObject wheelObj;

	[HeavyDutyInspector.Comment("順或逆時針旋轉")]
	public WheelSpinDirection SpinDir = WheelSpinDirection.Clockwise;

	[Comment("有幾個區塊")]
	public float areaCount;

	[Comment("目標區塊(從零開始)，逆時針算")]
	public int targetArea;

	[Comment("旋轉圈數")]
	public float circles;
	[Comment("旋轉時間")]
	public float spinTime;
	[Comment("回彈所需時間")]
	public float reboundTime;

	[Comment("旋轉曲線")]
	public AnimationCurve spinCurve;
	[Comment("回彈曲線")]
	public AnimationCurve reboundCurve;

	[Comment("單一區塊的角度上限(碰到指針，但是不會讓指針指到下一個區塊的上限)")]
	public float areaMaxRange;
	[Comment("單一區塊的角度下限(經過指針到下一區塊的角度)")]
	public float areaMinRange;
	[Comment("單一區塊角度超過此角度需要回彈")]
	public float needReboundDegree;
	[Comment("一個區塊回彈的角度上限(不能碰到上一個只針)")]
	public float reboundMaxRange;

	[Comment("此次旋轉是否有回彈")]
	[SerializeField] bool isRebound;

	private float targetDgree;
	private float reboundDegree; // 碰到指針後回彈角度
	private float spinDegree;	 // 旋轉總角度

	[Button("Skip", "Skip", false)]
	[Space(30F)]
    public bool useRigidbody = true;

	public UpdateType TweenUpdateType = UpdateType.Fixed;

	void Awake() {
		// The inspector value of body is replaced by wheelObj's Rigidbody2D. It is made kinematic
		// with frozen position, so it moves only when a tween rotates it.
		body = wheelObj.GetComponent<Rigidbody2D>();
		body.bodyType = RigidbodyType2D.Kinematic;
		body.constraints = RigidbodyConstraints2D.FreezePosition;
	}

	public void StartSpin() {
		// Killing earlier tweens and coroutines first keeps an unfinished spin from overriding the
		// reset and the new angles.
		wheelObj.transform.DOKill();
		body.DOKill();
		CoroutineV2.StopCoroutinesBy(this);

		wheelObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

		isRebound = false;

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

        isRebound = false;
        // The target stays in targetArea, so later StartSpin calls reuse it.
        targetArea = target;

        ComputeAngle();
        yield return CoroutineV2.Single(Spin()).Start(this);
    }

	public void Skip() {
		wheelObj.transform.DOKill();
		body.DOKill();
		CoroutineV2.StopCoroutinesBy(this);

		// Jumps straight to the final angle. With no rebound, reboundDegree is 0; before any spin,
		// both values are 0.
		wheelObj.transform.rotation = Quaternion.Euler(0, 0, spinDegree - reboundDegree);
	}

	/// <summary>
	/// 計算旋轉與回彈的角度
	/// </summary>
	void ComputeAngle() {
		targetDgree = UnityEngine.Random.Range(areaMinRange, areaMaxRange);
		reboundDegree = 0;

		// Example: areaCount 8, targetArea 3, circles 5, range 10 to 25, threshold 15,
		// reboundMaxRange 4, offset drawn 20. Then lerpT is 0.5 and the rebound is 2 plus the 5
		// past the threshold, so 7. The spin is 1800 + 135 + 20 = 1955, ending at 1948, each
		// scaled by the direction's integer value.
		if (targetDgree > needReboundDegree) {
			isRebound = true;

			float lerpT = (targetDgree - needReboundDegree) / (areaMaxRange - needReboundDegree);
			reboundDegree = Mathf.Lerp(0, reboundMaxRange, lerpT);
			reboundDegree += targetDgree - needReboundDegree;
			reboundDegree *= (int)SpinDir;
		}

		spinDegree = 360 * circles;
		spinDegree += 360 / areaCount * targetArea;
		spinDegree += targetDgree;
		spinDegree *= (int)SpinDir;
	}

	public IEnumerator Spin() {
		if ( useRigidbody ) {
			body.DORotate(spinDegree, spinTime).SetUpdate(TweenUpdateType).SetEase(spinCurve);
			// Waits a fixed spinTime rather than for the tween to finish, so the rebound starts on
			// that timer.
			yield return CoroutineV2.WaitTime(spinTime).Start(this);

			if (isRebound) {
				body.DORotate(spinDegree - reboundDegree, reboundTime).SetUpdate(TweenUpdateType).SetEase(reboundCurve);
				yield return CoroutineV2.WaitTime(reboundTime).Start(this);
			}

		} else {
			// FastBeyond360 keeps the whole turns instead of taking the shortest way to the final
			// angle.
			wheelObj.transform.DORotate(new Vector3(0,0, spinDegree), spinTime, RotateMode.FastBeyond360).SetUpdate(TweenUpdateType).SetEase(spinCurve);
			yield return CoroutineV2.WaitTime(spinTime).Start(this);

			if (isRebound) {
				wheelObj.transform.DORotate(new Vector3(0,0, spinDegree - reboundDegree), reboundTime, RotateMode.FastBeyond360).SetUpdate(TweenUpdateType).SetEase(reboundCurve);
				yield return CoroutineV2.WaitTime(reboundTime).Start(this);
			}
		}
	}
}
