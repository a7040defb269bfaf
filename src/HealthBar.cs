using UnityEngine;
using UnityEngine.UI;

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

	private RectTransform bar;
	private Transform status;
	private int maxValue;

	// The links are set after AddComponent, so the bar is made here rather than in Awake. It is a
	// child of the unit and goes with it; the first value read is the maximum.
	void Start() {
		bar = Instantiate(HealthbarPrefab, transform.position + Vector3.up * yOffset, Quaternion.identity) as RectTransform;
		bar.SetParent(transform);
		bar.localScale = Vector3.one * scale;
		status = bar.FindChild("UI_Panel_Status");
		maxValue = healthLink.GetValue();
	}

	void Update() {
		int value = healthLink.GetValue();
		bar.FindChild("UI_Image_Health").GetComponent<Image>().fillAmount = (float)value / maxValue;
		Text healthText = bar.FindChild("UI_Text_Health").GetComponent<Text>();
		healthText.text = value + "/" + maxValue;
		healthText.gameObject.SetActive(showHealthInfo);

		status.gameObject.SetActive(showStatusInfo && visible);
		status.FindChild("UI_Image_Grenade").gameObject.SetActive(iconGrenade == Constants.ExplosiveType.Grenade);
		status.FindChild("UI_Image_SmokeBomb").gameObject.SetActive(iconGrenade == Constants.ExplosiveType.SmokeBomb);
		status.FindChild("UI_Image_RPG").gameObject.SetActive(iconRPG);
	}

	public void SetText1(string text) {
		status.FindChild("UI_Text_1").GetComponent<Text>().text = text;
	}

	public void SetText2(string text) {
		status.FindChild("UI_Text_2").GetComponent<Text>().text = text;
	}

	public void SetText3(string text) {
		status.FindChild("UI_Text_3").GetComponent<Text>().text = text;
	}

	public void Destroy() {
		Destroy(bar.gameObject);
		Destroy(this);
	}
}
