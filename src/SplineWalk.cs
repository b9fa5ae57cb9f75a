using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class SplineWalk : MonoBehaviour
{
    public BezierSpline spline;

    private float Speed { get; set; }

    private float Mass { get; set; }

    private float duration { get; set; }

    public System.Action OnCompleteCallback { get; set; }

    SplineWalkerMode mode;

    float progress;

    bool goingForward = true;

    bool _isRun;

    List<Vector3> WayPoints = new List<Vector3>();

    List<Vector3> DirectionPoints = new List<Vector3>();

    int WayLength;

    /// <summary>
    /// 鱼的速度和质量组合
    /// </summary>
    public void SetData(float speed, float mass)
    {
        Speed = speed;
        Mass = mass;

        mode = SplineWalkerMode.Once;
        SetData();
    }

    /// <summary>
    /// SetData
    /// </summary>
    public void SetData()
    {
        for (float i = 0.0f; i <= 1f; i += 0.001f)
        {
            Vector3 position = spline.GetPoint(i) + this.transform.parent.position;
            WayPoints.Add(position);

            position += spline.GetDirection(i);
            DirectionPoints.Add(position);
            WayLength++;
        }

        this.transform.position = WayPoints[0];

        _isRun = true;

        this.transform.DOPath(WayPoints.ToArray(), 50f, PathType.Linear, PathMode.Ignore, 10, Color.red)
            .OnWaypointChange(OnChange)
            .OnComplete(OnComplete)
            .SetEase(Ease.Linear);
    }

    void OnChange(int waypointIndex)
    {
        if (waypointIndex >= WayLength - 1) return;

        Vector3 dir = DirectionPoints[waypointIndex + 1];

        this.transform.LookAt(dir);

        Vector3 point = this.transform.position;
        var eulerAngles = this.transform.rotation.eulerAngles;
        if (point.x < dir.x)
        {
            this.transform.rotation = Quaternion.Euler(0, 0, -eulerAngles.x - 90);
        }
        else
        {
            this.transform.rotation = Quaternion.Euler(0, 0, eulerAngles.x + 90);
        }
    }

    /// <summary>
    /// OnComplete
    /// </summary>
    void OnComplete()
    {
        _isRun = false;

        if (OnCompleteCallback != null)
            OnCompleteCallback();
    }
}
