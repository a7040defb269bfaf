using UnityEngine;

/// <summary>
/// Marks a node enemies of a group take position at; an exit node is where vehicles leave.
/// </summary>
public class TargetNode : MonoBehaviour {
	public Constants.NodeGroup group;
	public bool exit;
	public bool crouchShooting;
}
