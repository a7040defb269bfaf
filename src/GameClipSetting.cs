/// <summary>
/// Holds an ordered array of subtitled audio clips.
/// </summary>
[System.Serializable]
public class GameClipSetting {
	public GameAudioClipSetting[] clips;
}
