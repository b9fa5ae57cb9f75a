/*
 * Recycles spark effect objects through a static queue shared by all instances. Show reuses a
 * queued spark or instantiates the prefab, then parents, positions and activates it;
 * OnAnimationDone hides the spark and queues it for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class GlobalMouseSpark : MonoBehaviour
{
    private const int MAX_CACHE = 4;

    private static Queue<GameObject> _pool = new Queue<GameObject>();

    public static void Show(Transform parent, Vector3 worldPos)
    {
        GameObject spark;
        if (_pool.Count > 0)
        {
            spark = _pool.Dequeue();
        }
        else
        {
            spark = Instantiate(Resources.Load<GameObject>("prefabs/GlobalMouseSpark/GlobalMouseSpark"));
        }
        spark.transform.SetParent(parent);
        spark.transform.position = worldPos;
        spark.SetActive(true);
    }

    private void OnAnimationDone()
    {
        gameObject.SetActive(false);
        // Once four sparks are already queued, further finished sparks are destroyed instead of
        // cached.
        if (_pool.Count >= MAX_CACHE)
        {
            Destroy(gameObject);
        }
        else
        {
            _pool.Enqueue(gameObject);
        }
    }
}
