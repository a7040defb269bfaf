/*
 * Creates one panel per configured mission group under UI_Panel_Groups and shows one at a time,
 * paged by Previous and Next. On enable it builds the panels once, opens the last playable group,
 * and asks ancestors to offer an ad when money is low. Next and Previous clamp the shared
 * activeGroupID, then ShowMissionGroup activates the matching panel and sets both buttons'
 * interactability.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMissionGroups : MonoBehaviour {
	public Transform missionGroupPrefab;
	/// <summary>
	/// Set after the first build, so re-enabling keeps the existing panels and the group last
	/// viewed.
	/// </summary>
	private bool loaded = false;

	private int activeGroupID = 0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {	
	}

	void OnEnable() {
		LoadMissionGroups();
		RequestOfferedAd();
	}

	void RequestOfferedAd() {
		int currentMoney = Global.GetCurrentMoney();
		// Checked on every enable; at or below the recommended amount, Event_OfferAd is invoked on
		// any ancestor that has it.
		if(currentMoney <= Constants.GAME_RECOMMEND_MONEY) {
			gameObject.transform.SendMessageUpwards("Event_OfferAd", SendMessageOptions.DontRequireReceiver);
		}
	}

	void LoadMissionGroups() {
		if(loaded) return;
		Transform groupPanel = transform.FindChild("UI_Panel_Groups");
		Settings settings = Global.GetSettings();
		MissionGroupSetting[] missionGroups = settings.missionGroups;
		int count = missionGroups.Length;

		// The last two configured groups get no panel; with fewer than two groups the count is
		// negative and nothing is built.
		count = missionGroups.Length - 2;
		for(int index = 0; index < count; index ++) {
			MissionGroupSetting group = missionGroups[index];
			Transform groupTransform = Instantiate(missionGroupPrefab);
			groupTransform.gameObject.SetActive(false);
			groupTransform.SetParent(groupPanel, false);
			groupTransform.name = group.title;
			UIMissionGroup ui = groupTransform.gameObject.GetComponent<UIMissionGroup>();
			ui.groupId = index;
			ui.groupName = group.title;
			ui.missionSettings = group.missions;
		}
		activeGroupID = Global.GetLastPlayableMissionGroup();
		ShowMissionGroup(activeGroupID);
		loaded = true;
	}

	void ShowMissionGroup(int groupId) {
		Transform groupPanel = transform.FindChild("UI_Panel_Groups");
		Button buttonPrevious = transform.FindChild("UI_Button_Previous").GetComponent<Button>();
		Button buttonNext = transform.FindChild("UI_Button_Next").GetComponent<Button>();

		Transform activeObject = null;
		for(int index = 0; index < groupPanel.childCount; index ++) {
			Transform child = groupPanel.GetChild(index);
			UIMissionGroup missionUI = child.GetComponent<UIMissionGroup>();
			if(missionUI == null) continue;
			if(missionUI.groupId == groupId) {
				activeObject = child;
			}
			else {
				child.gameObject.SetActive(false);
			}
		}
		// If no panel has this id, every panel stays hidden and activeGroupID keeps its previous
		// value for the button checks.
		if(activeObject != null) {
	        activeObject.gameObject.SetActive(true);
	        activeGroupID = groupId;
		}

		if(activeGroupID <= 0) {
			buttonPrevious.interactable = false;
		}
		else {
			buttonPrevious.interactable = true;
		}
		// With three panels, id 0 disables Previous and id 2 disables Next; childCount also counts
		// children without UIMissionGroup.
		if(activeGroupID >= groupPanel.childCount - 1) {
			buttonNext.interactable = false;
		}
		else {
			buttonNext.interactable = true;
		}
		buttonPrevious.gameObject.SetActive(true);
		buttonNext.gameObject.SetActive(true);
	}

	public void Next() {
		Transform groupPanel = transform.FindChild("UI_Panel_Groups");
		activeGroupID ++;
		if(activeGroupID >= groupPanel.childCount - 1) {
			activeGroupID = groupPanel.childCount - 1;
		}
		ShowMissionGroup(activeGroupID);
	}

	public void Previous() {
		activeGroupID --;
		if(activeGroupID <= 0) {
			activeGroupID = 0;
		}
		ShowMissionGroup(activeGroupID);
	}
}
