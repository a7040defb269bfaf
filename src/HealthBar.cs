using UnityEngine;

/// <summary>
/// The bar above a unit: its health from the linked value and a status panel with texts and icons.
/// </summary>
public class HealthBar : MonoBehaviour {
	public RectTransform HealthbarPrefab;
	public RemoteIntHealth healthLink;
	public float yOffset;
	public float scale = 1f;
	public bool showHealthInfo;
	public bool showStatusInfo;
	public Constants.ExplosiveType iconGrenade;
	public bool iconRPG;
	public bool visible;

	public void SetText1(string text) {
	}

	public void SetText2(string text) {
	}

	public void SetText3(string text) {
	}

	public void Destroy() {
	}
}
