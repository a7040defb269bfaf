/// <summary>
/// Holds the damage reduction rate for one armor type.
/// </summary>
[System.Serializable]
public class ArmorSetting {
	public Constants.ArmorType armorType;
	public float damageReduceRate;
}
