/*
 * Spins the wheel about its Y axis by a set number of full turns over a set time with DOTween,
 * through the Rigidbody or the Transform, on the fixed update. StartRotate continues from the
 * current angle, and StartRotateWithStartAngle first sets Y to a given angle. When a tween
 * completes, it sets the final rotation directly. StopRotate kills the running tween without
 * completing it, so that final step does not run.
 */
using UnityEngine;
using DG.Tweening;
using HeavyDutyInspector;

/// <summary>
/// 控制輪盤的旋轉
/// </summary>
public class RouletteRoller : MonoBehaviour
{
    [HeavyDutyInspector.Comment ("旋轉圈數")]
    public float circle;

    [HeavyDutyInspector.Comment ("旋轉時間")]
    public float time;

    [HideInInspector]
    public Ease ease;

    [HideInInspector] public bool UseRigidbody = true;
    public Rigidbody RB;

    [HeavyDutyInspector.Button ("旋轉一次","StartRotate")]
    public bool button;

    [HeavyDutyInspector.Button ("停止旋轉","StopRotate")]
    public bool button2;

    /// <summary>
    /// 開始旋轉
    /// </summary>
    public void StartRotate ()
    {
        Debug.Log ("Now Rotation is " + transform.rotation.eulerAngles.y);
        float targetRotation;
        // For example, Y at 30 with circle 2 gives 750; FastBeyond360 keeps the full turns rather
        // than taking the shortest path to 30.
        targetRotation = transform.rotation.eulerAngles.y + 360f * circle;
        Debug.Log ("Target Rotation is " + targetRotation);
        
        Vector3 eulerAngle = new Vector3
            (
            transform.localRotation.eulerAngles.x,
            targetRotation,
            transform.localRotation.eulerAngles.z
            );

        if(UseRigidbody)
        {
            RB.DORotate (eulerAngle, time, RotateMode.FastBeyond360).SetEase (ease).SetUpdate (UpdateType.Fixed).OnComplete (() =>
            {
                // Sets the local rotation to the target at the end, so the wheel rests exactly on
                // the target angle.
                transform.localRotation = Quaternion.Euler (eulerAngle);
            });
        }
        else
        {
            transform.DORotate (eulerAngle, time, RotateMode.FastBeyond360).SetEase (ease).SetUpdate (UpdateType.Fixed).OnComplete (() =>
            {
                transform.localRotation = Quaternion.Euler (eulerAngle);
            });
        }
    }

	public void StartRotateWithStartAngle(float startRotation = 0f)//開始旋轉
	{
		transform.localRotation = Quaternion.Euler (
            transform.localRotation.eulerAngles.x,
			startRotation,
            transform.localRotation.eulerAngles.z);

		Debug.Log ("Now Rotation is " + transform.rotation.eulerAngles.y);
		float targetRotation;
        // Y is read back after being set, so a start of 0 with circle 3 gives 1080.
        targetRotation = transform.localRotation.eulerAngles.y + 360f * circle; //算出目標角度
		Debug.Log ("Target Rotation is " + targetRotation);

		Vector3 eulerAngle = new Vector3
			(
            transform.localRotation.eulerAngles.x, 
            targetRotation,
            transform.localRotation.eulerAngles.z
			);

        if(UseRigidbody)
        {
            RB.DORotate (eulerAngle, time, RotateMode.FastBeyond360).SetEase (ease).SetUpdate (UpdateType.Fixed).OnComplete (() =>
            {
                transform.localRotation = Quaternion.Euler (eulerAngle);
            });
        }
        else
        {
        transform.DOLocalRotate (eulerAngle, time, RotateMode.FastBeyond360).SetEase (ease).SetUpdate (UpdateType.Fixed).OnComplete (() =>
			{
				transform.localRotation = Quaternion.Euler (eulerAngle);
			});
        }
	}

    public void StopRotate() //停止旋轉
    {
        if(UseRigidbody)
        {
            // Passing false kills the tween without jumping to its end, so the wheel stays at its
            // current angle.
            RB.DOKill (false);
        }
        else
        {
        transform.DOKill (false);
        }
    }
}
