/*
 * A gun type with the player's position and rotation, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSetting {
	public Constants.GunType gunType;
	public Vector3 playerPosition;
	public Vector3 playerRotation;
}
