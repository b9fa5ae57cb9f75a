/*
 * Copies orderInLayer to the TrailRenderer's sortingOrder once, in Awake.
 */
using UnityEngine;

//设置TrailRenderer的SortingOrder
[RequireComponent(typeof(TrailRenderer))]
public class TrailRendererSortingOrder : MonoBehaviour
{
    public int orderInLayer;

    void Awake()
    {
        gameObject.GetComponent<TrailRenderer>().sortingOrder = orderInLayer;
    }
}
