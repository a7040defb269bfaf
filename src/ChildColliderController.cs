/*
 * Forwards each trigger entry on this object to OnCollider handlers on the hierarchy root.
 */
using UnityEngine;

public class ChildColliderController : MonoBehaviour {

	private void OnTriggerEnter(Collider collider)
	{
		var root = transform.root;
		if(root) root.SendMessage("OnCollider", collider);
	}
}
