/*
 * Holds a root transform for a player collider and logs an error at start if it is unassigned.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour {

	public Transform root;

	// Use this for initialization
	void Start () 
	{
		if(!root)
		{
			Debug.LogError("Missing root transform on " + transform.name);	
		}
	}
}
