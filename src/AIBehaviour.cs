using UnityEngine;
using System.Collections.Generic;

public class AIBehaviour : MonoBehaviour {

	/// <summary>
	/// Hidden in the Inspector; starts as an empty list.
	/// </summary>
	[HideInInspector]
	public List<BehaviourSetting> behaviors = new List<BehaviourSetting>();

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
