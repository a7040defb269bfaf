/*
 * Shows one objective of a mission: its name and a star coloured by whether that objective's star
 * was collected. The owner sets groupId and missionId before calling LoadObjectiveInfo, since both
 * default to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMissionObjective : MonoBehaviour {
	public ObjectiveId id;
	[HideInInspector]
	public int groupId = 0;
	[HideInInspector]
	public int missionId = 0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {	
	}

	public void LoadObjectiveInfo() {
		Image star = transform.FindChild("UI_Image_Star").GetComponent<Image>();
		Text text = transform.FindChild("UI_Text_Objective").GetComponent<Text>();
		bool isActive = Global.IsCollectedObjectiveStar(groupId, missionId, (int)id);
		if(isActive) {
			star.color = Utils.ConvertStringToColor("#FFF700FF");
		}
		else {
			star.color = Utils.ConvertStringToColor("#585858FF");
		}

		text.text = GetName();
	}

	string GetName() {
		MissionObjectiveSetting objective = Global.GetObjective(groupId, missionId, (int)id);
		return objective.GetName();
	}

	/// <summary>
	/// Numbering starts at 1, and the int value is what Global receives as the objective index.
	/// </summary>
	public enum ObjectiveId {
		Objective1 = 1,
		Objective2,
		Objective3
	}
}
