/*
 * Marks a collider with an enemy body part and root, and logs an error at start if root is
 * unassigned.
 */
using UnityEngine;

public class EnemyCollider : MonoBehaviour {

	public Constants.EnemyPart part;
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
