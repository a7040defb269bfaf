/// <summary>
/// Links a mission objective type to one set of clips.
/// </summary>
[System.Serializable]
public class GameMissionObjectiveClipSetting {
	public Constants.MissionObjective type;
	public GameClipSetting clip;
}
