/*
 * Shows the player's level number and, on each enable, fills a bar with progress through the
 * current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerLevel : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable() {
		LoadLevelInfo();
	}

	void LoadLevelInfo() {
		Text levelText = transform.FindChild("UI_Text_Level").GetComponent<Text>();
		Image playerProgress = transform.FindChild("UI_Image_LevelProgress").GetComponent<Image>();
		
		int playerExp = Global.GetPlayerExp();
		int totalExpForCurrentLevel = Global.GetPlayerExpForCurrentLevel();
		int totalExpForNextLevel = Global.GetPlayerExpForNextLevel();
		// Progress is relative to the current level's threshold: 150 exp with thresholds 100 and
		// 300 gives 50 of 200, a fill of 0.25.
		int currentLevelExp = playerExp - totalExpForCurrentLevel;
		int nextLevelExp = totalExpForNextLevel - totalExpForCurrentLevel;

		levelText.text = Global.GetPlayerLevel().ToString();
		playerProgress.fillAmount = currentLevelExp * 1f / nextLevelExp;
	}
}
