/*
 * Turns an objective into display text and judges it against the current run. GetName and IsPassed
 * both switch on targetType and read targetValue either as a time limit or as a minimum count.
 * IsCollectedStar asks Global for the star saved under the three ids.
 */
using UnityEngine;

/// <summary>
/// One mission objective: what to reach (targetType, targetValue) and the reward shown for it.
/// Global.GetObjective stamps the group, mission and objective ids.
/// </summary>
[System.Serializable]
public class MissionObjectiveSetting {
	public Constants.MissionObjective targetType;
	/// <summary>
	/// This is a limit in seconds for TargetTime and a minimum count for the counting objectives.
	/// Victory and the UseOnly objectives never read it.
	/// </summary>
	public int targetValue;
	public int bonusValue;
	public Sprite bonusAvatar;
	[HideInInspector]
	public int groupId;
	[HideInInspector]
	public int missionId;
	[HideInInspector]
	public int objectiveId;

	public string GetName() {
		switch (targetType) {
		case Constants.MissionObjective.Victory:
			return "Win the mission";
		case Constants.MissionObjective.TargetTime:
			return "Finish within " + targetValue + " seconds";
		case Constants.MissionObjective.KillEnemy:
			return "Kill " + targetValue + " enemies";
		case Constants.MissionObjective.HeadShot:
			return "Get " + targetValue + " headshots";
		case Constants.MissionObjective.DestroyEnemyVehicle:
			return "Destroy " + targetValue + " enemy vehicles";
		case Constants.MissionObjective.GetGrenadeKill:
			return "Kill " + targetValue + " enemies with grenades";
		case Constants.MissionObjective.GetRocketKill:
			return "Kill " + targetValue + " enemies with rockets";
		case Constants.MissionObjective.UseOnlyHandGun:
			return "Use only hand guns";
		case Constants.MissionObjective.UseOnlyAutoGun:
			return "Use only auto guns";
		case Constants.MissionObjective.UseOnlyShotGun:
			return "Use only shotguns";
		case Constants.MissionObjective.UseOnlySniperGun:
			return "Use only sniper guns";
		case Constants.MissionObjective.UseOnlySubmachineGun:
			return "Use only submachine guns";
		case Constants.MissionObjective.UseOnlyMachineGun:
			return "Use only machine guns";
		}
		// Any type not listed above gets an empty name.
		return string.Empty;
	}

	/// <summary>
	/// Compares the objective with this run's counters.
	/// </summary>
	public bool IsPassed() {
		switch (targetType) {
		case Constants.MissionObjective.Victory:
			return Global.GAME_STATUS == Constants.GameStatus.Win;
		case Constants.MissionObjective.TargetTime:
			// This is an upper bound: with a targetValue of 90, a run of 90 seconds passes and one
			// of 91 fails.
			return Global.CURRENT_TIME <= targetValue;
		case Constants.MissionObjective.KillEnemy:
			// The counting objectives pass at or above the value, so 5 kills against a target of 5
			// passes.
			return Global.CURRENT_KILL_ENEMIES >= targetValue;
		case Constants.MissionObjective.HeadShot:
			return Global.CURRENT_HEADSHOTS >= targetValue;
		case Constants.MissionObjective.DestroyEnemyVehicle:
			return Global.CURRENT_KILL_VEHICLES >= targetValue;
		case Constants.MissionObjective.GetGrenadeKill:
			return Global.CURRENT_GRENADE_KILL >= targetValue;
		case Constants.MissionObjective.GetRocketKill:
			return Global.CURRENT_RPG_KILL >= targetValue;
		case Constants.MissionObjective.UseOnlyHandGun:
			return UsedOnly(Constants.GunClass.Handgun);
		case Constants.MissionObjective.UseOnlyAutoGun:
			return UsedOnly(Constants.GunClass.Assault);
		case Constants.MissionObjective.UseOnlyShotGun:
			return UsedOnly(Constants.GunClass.Shotgun);
		case Constants.MissionObjective.UseOnlySniperGun:
			return UsedOnly(Constants.GunClass.Sniper);
		case Constants.MissionObjective.UseOnlySubmachineGun:
			return UsedOnly(Constants.GunClass.SMG);
		case Constants.MissionObjective.UseOnlyMachineGun:
			return UsedOnly(Constants.GunClass.Machine);
		}
		// Any type not listed above never passes.
		return false;
	}

	bool UsedOnly(Constants.GunClass gunClass) {
		// A run with no recorded gun use does not pass, even though nothing else was used.
		if (Global.CURRENT_GUN_USING.Count == 0) return false;
		foreach (int used in Global.CURRENT_GUN_USING) {
			// Entries are compared as ints, and one entry of any other class fails the check; for
			// example, Handgun followed by Sniper fails a hand-gun-only objective.
			if (used != (int)gunClass) return false;
		}
		return true;
	}

	public bool IsCollectedStar() {
		// The ids must already be stamped, or the lookup uses whatever values they hold.
		return Global.IsCollectedObjectiveStar(groupId, missionId, objectiveId);
	}

	/// <summary>
	/// The reward icon, or null when the objective has none.
	/// </summary>
	public Sprite GetBonusAvatar() {
		return bonusAvatar;
	}
}
