using UnityEngine;

public class RendererSortingOrder : MonoBehaviour
{

	public int orderInLayer;

	// Use this for initialization
	void Awake ()
	{
		// This runs once in Awake. Renderers added later keep their own order, and inactive
		// children are skipped.
		Renderer[] allRenders = GetComponentsInChildren<Renderer>();

		foreach(Renderer cur in allRenders)
		{
			cur.sortingOrder = orderInLayer;
		}
	}

}
