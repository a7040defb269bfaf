/*
 * One mission enemy: its type, node group, level, gun, explosive, target flag and prefab.
 */
using UnityEngine;

[System.Serializable]
public class EnemySetting {
	public Constants.EnemyType enemyType;
	public Constants.NodeGroup nodeGroup;
	public Constants.Levels level;
	public Constants.GunType gunType;
	public Constants.ExplosiveType grenadeType;
	public bool target;
	public Transform prefab;
}
