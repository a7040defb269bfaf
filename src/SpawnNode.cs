using UnityEngine;

/// <summary>
/// Marks a node enemies spawn from; a node in the sky drops its soldiers down to end.
/// </summary>
public class SpawnNode : MonoBehaviour {
	public Constants.NodeGroup group;
	public bool inSky;
	public Transform end;
}
