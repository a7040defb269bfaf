/// <summary>
/// Wraps one mission level value.
/// </summary>
[System.Serializable]
public class MissionLevelSetting {
	public Constants.MissionLevel level;
}
