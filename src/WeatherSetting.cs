/// <summary>
/// Pairs a weather type with the prefab placement used for it.
/// </summary>
[System.Serializable]
public class WeatherSetting {
	public Constants.Env_Weather type;
	public TransformSetting prefabSetting;
}
