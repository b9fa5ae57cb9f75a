// Stand-in for DOTween Pro's DOTweenPath component (DG.Tweening): here only the holder of its waypoints, which the game reads and writes.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
    }
}
