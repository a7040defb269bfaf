/*
 * Asks the player to confirm unlocking a mission group for gold. groupId must be set before the
 * object is enabled, because OnEnable builds the message from missionGroups[groupId] and Unlock
 * charges that group's gold price.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIUnlockMissionGroupDialog : MonoBehaviour {
	[HideInInspector]
	public int groupId;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnEnable()
	{
		LoadGroupMessage();
	}
	
	void LoadGroupMessage()
	{
		Settings settings = Global.GetSettings ();	
		Transform popupTransform = this.transform.FindChild("UI_Panel_Popup");
		Transform messageTransform = popupTransform.FindChild ("UI_Panel_Message");
		Text messageText = messageTransform.FindChild ("UI_Text_Message").GetComponent<Text> ();
		string origin = "To unlock this mission group, you have to pay %s. Are you sure ?";
		MissionGroupSetting setting = settings.missionGroups [groupId];
		// Only the first %s is replaced; for example it becomes 150 golds when unlockGold is 150.
		messageText.text = Utils.ReplaceFirst (origin, "%s", setting.unlockGold + " golds");
	}

	public void Unlock()
	{
		Settings settings = Global.GetSettings ();
		MissionGroupSetting setting = settings.missionGroups [groupId];
		// With too little gold the purchase panel opens and this dialog stays open. Otherwise the
		// gold is spent, the group is unlocked, the money, group and mission displays are told to
		// refresh, and the dialog closes.
		if (Global.GetCurrentGold () < setting.unlockGold) {
			Global.GetUIController ().Show_UI_Panel_Purchase ();
			return;
		}
		Global.SubGold(setting.unlockGold);
		Global.UnlockMissionGroup(groupId);
		Global.BroadcastMessageToUI("UpdateMoneyEvent");
		Global.BroadcastMessageToUI("UpdateGroupStatus_Event");
		Global.BroadcastMessageToUI("UpdateMissionStatus_Event");
		this.gameObject.SetActive(false);
		AnalyticNetworks.LogEvent("UnlockGroup", "UnlockGroup", "Unlock mission group " + groupId,1);
	}

	public void Cancel()
	{
		this.gameObject.SetActive(false);
	}
}
