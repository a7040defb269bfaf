/// <summary>
/// Holds a titled group of missions with its star requirement and its gold unlock cost.
/// </summary>
[System.Serializable]
public class MissionGroupSetting {
	public string title;
	public int starRequirement;
	public int unlockGold;
	public MissionSetting[] missions;
}
