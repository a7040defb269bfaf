/*
 * A prefab with its position, rotation and scale; scale is one unless set.
 */
using UnityEngine;

[System.Serializable]
public class TransformSetting {
	public Transform prefab;
	public Vector3 position;
	public Vector3 rotation;
	public Vector3 scale = Vector3.one;
}
