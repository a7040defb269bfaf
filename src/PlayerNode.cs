using UnityEngine;

/// <summary>
/// Marks a node the player can stand at; the default one is taken at the start.
/// </summary>
public class PlayerNode : MonoBehaviour {
	public bool isDefault;
}
