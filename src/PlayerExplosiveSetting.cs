/*
 * An explosive type with the player's position and rotation, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class PlayerExplosiveSetting {
	public Constants.ExplosiveType explosiveType;
	public Vector3 playerPosition;
	public Vector3 playerRotation;
}
