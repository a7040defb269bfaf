using UnityEngine;

/// <summary>
/// Links a health bar to an int field of a script, read by name.
/// </summary>
public class RemoteIntHealth {
	public MonoBehaviour targetScript;
	public string fieldName;

	public int GetValue() {
		return (int)targetScript.GetType().GetField(fieldName).GetValue(targetScript);
	}
}
