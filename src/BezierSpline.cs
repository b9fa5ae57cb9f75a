using UnityEngine;

/// <summary>
/// 三次貝茲曲線串成的曲線 (每段 4 個控制點, 相鄰段共用端點)
/// </summary>
public class BezierSpline : MonoBehaviour
{
	[SerializeField]
	private Vector3[] points;

	/// <summary>
	/// 曲線段數
	/// </summary>
	public int CurveCount
	{
		get { return (points.Length - 1) / 3; }
	}

	/// <summary>
	/// 曲線上的點 (t: 0~1, 世界座標)
	/// </summary>
	public Vector3 GetPoint(float t)
	{
		int i = GetCurve(ref t);
		return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
	}

	/// <summary>
	/// 曲線上的方向 (單位向量)
	/// </summary>
	public Vector3 GetDirection(float t)
	{
		int i = GetCurve(ref t);
		Vector3 velocity = transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
		return velocity.normalized;
	}

	/// <summary>
	/// t 所在的曲線段的第一個控制點, t 換成段內的 0~1
	/// </summary>
	private int GetCurve(ref float t)
	{
		int i;
		if (t >= 1f)
		{
			t = 1f;
			i = points.Length - 4;
		}
		else
		{
			t = Mathf.Clamp01(t) * CurveCount;
			i = (int)t;
			t -= i;
			i *= 3;
		}
		return i;
	}
}
