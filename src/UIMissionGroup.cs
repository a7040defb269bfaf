using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mission group: its name, an unlock button while it is locked, and one entry per mission
/// with its play button and objective stars. UIMissionGroups sets the fields while the group is
/// hidden, so it loads in OnEnable.
/// </summary>
public class UIMissionGroup : MonoBehaviour {
	public Transform missionPrefab;
	[HideInInspector]
	public int groupId;
	[HideInInspector]
	public string groupName;
	[HideInInspector]
	public MissionSetting[] missionSettings;
	private bool loaded = false;

	void OnEnable() {
		LoadGroupStatus();
		LoadMissionStatus();
	}

	void LoadGroupStatus() {
		transform.FindChild("UI_Text_Name").GetComponent<Text>().text = groupName;
		transform.FindChild("UI_Button_Unlock").gameObject.SetActive(!Global.IsPlayableMissionGroup(groupId));
	}

	void LoadMissionStatus() {
		Transform missionPanel = transform.FindChild("UI_Panel_Missions");
		if(!loaded) {
			for(int index = 0; index < missionSettings.Length; index ++) {
				Transform mission = Instantiate(missionPrefab);
				mission.SetParent(missionPanel, false);
				mission.name = "UI_Panel_Mission" + (index + 1);
			}
			loaded = true;
		}
		for(int index = 0; index < missionPanel.childCount; index ++) {
			Transform mission = missionPanel.GetChild(index);
			mission.FindChild("UI_Button_Play").GetComponent<Button>().interactable = Global.IsPlayableMission(groupId, index);
			foreach(UIMissionObjective objective in mission.GetComponentsInChildren<UIMissionObjective>()) {
				objective.groupId = groupId;
				objective.missionId = index;
				objective.LoadObjectiveInfo();
			}
		}
	}

	void UpdateGroupStatus_Event() {
		LoadGroupStatus();
	}

	void UpdateMissionStatus_Event() {
		LoadMissionStatus();
	}

	public void ShowUnlockDialog() {
		Transform dialog = Global.GetUIController().transform.FindChild("UI_Panel_UnlockMissionGroup");
		dialog.GetComponent<UIUnlockMissionGroupDialog>().groupId = groupId;
		dialog.gameObject.SetActive(true);
	}

	public void PlayMission(int missionId) {
		// A locked mission does not start.
		if(!Global.IsPlayableMission(groupId, missionId)) return;
		Global.CURRENT_MISSION_GROUP_ID = groupId;
		Global.CURRENT_MISSION_ID = missionId;
		Application.LoadLevel("Game");
	}
}
