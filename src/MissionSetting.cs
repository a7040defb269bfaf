/*
 * One mission's money and experience rewards, two objective settings and a controller transform,
 * editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class MissionSetting {
	public int moneyReward;
	public int expReward;
	public MissionObjectiveSetting objective2;
	public MissionObjectiveSetting objective3;
	public Transform missionController;
}
