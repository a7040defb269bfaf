using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shows the current quality level, refreshed every frame.
/// </summary>
public class UITextDebug : MonoBehaviour {
	Text uiText;
	string currentLine = string.Empty;
	// Use this for initialization
	void Start () {
		uiText = transform.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		currentLine = string.Format("Quality: {0}",QualitySettings.GetQualityLevel());
		uiText.text = currentLine;
	}
}
