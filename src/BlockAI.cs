using UnityEngine;
using Pathfinding;

/// <summary>
/// The AI every unit carries: moves the unit along the path graph and runs its behaviour's steps.
/// </summary>
public class BlockAI : AIPath {
	[HideInInspector]
	public Constants.EnemyType type;
	[HideInInspector]
	public BehaviourSetting behaviour;
	[HideInInspector]
	public bool pauseAI;

	public void LoadAI(BehaviourSetting[] aiBehaviours) {
	}

	public void MoveBeforeLoadAI(Transform spawnNode, BehaviourSetting[] aiBehaviours) {
	}

	public void Enable() {
	}

	public override void OnTargetReached() {
	}
}
