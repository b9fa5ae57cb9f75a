/*
 * Forwards trigger contacts from Enemy-tagged colliders up the hierarchy as a bullet-trigger
 * message carrying the collider.
 */
using UnityEngine;

public class BulletSendTrigger : MonoBehaviour
{
	public BulletSendTrigger()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Enemy")
		{
			this.SendMessageUpwards("OnResultMessage_BulletTrigger", (new object[] { other }), SendMessageOptions.DontRequireReceiver);
		}
	}
}
