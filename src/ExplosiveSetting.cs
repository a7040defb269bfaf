/*
 * Holds one explosive type's name and prefab, with its position and rotation.
 */
using UnityEngine;

[System.Serializable]
public class ExplosiveSetting {
	public Constants.ExplosiveType explsiveType;
	public string name;
	public Transform explosive;
	public Vector3 position;
	public Vector3 rotation;
}
