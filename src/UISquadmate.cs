/*
 * Shows one squadmate card for the gun type set on the component, refilling its name, level,
 * power, HP, cover and equip badge each time it is enabled or receives Event_UpdateSquadmateInfo.
 * Cards under the same parent share one selection: selecting a card clears the highlight on every
 * card under that parent, lights its own, and tells the UI controller to show that gun type's
 * info.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISquadmate : MonoBehaviour {

	public Constants.GunType gunType;
	/// <summary>
	/// Kept across reloads, so a card that was selected when it was disabled selects itself again,
	/// with its broadcasts, when it is enabled.
	/// </summary>
	public bool selected = false;
	
	private void Start () 
	{
	}

	private void Update () 
	{
	}

	private void OnEnable()
	{
		LoadSquadmateInfo();
	}
	
	private void LoadSquadmateInfo()
	{
		// load settings
		Settings settings = Global.GetSettings();
		
		// find squadSetting that match gunType
		string squadmateName = string.Empty;
		Constants.Levels squadmateLevel = Global.GetSquadmateLevel(gunType);
		string gunName = Global.GetGunNameByType(gunType).ToUpper();
		Constants.Levels unlockLevel = Constants.Levels.LVL1;
		Sprite coverImage = null;
		
		SquadSetting[] squadSettings = settings.squad;
		// Takes the first squad entry with this gun type. With no match, the name stays empty, the
		// cover stays null and the unlock level stays LVL1.
		foreach(SquadSetting squadSetting in squadSettings)
		{
			if(squadSetting.gunType == gunType)
			{
				squadmateName = squadSetting.squadmateName;
				coverImage = squadSetting.coverImage;
				unlockLevel = squadSetting.unlockLevel;
				break;
			}
		}

		// get the control
		Transform UI_Panel_Bar = transform.FindChild("UI_Panel_Bar");
		Transform UI_Image_Squadmate = transform.FindChild("UI_Image_Squadmate");
		Transform UI_Panel_SquadmateInfo = transform.FindChild("UI_Panel_SquadmateInfo");
		
		Transform UI_Panel_Unlock_Level = UI_Image_Squadmate.FindChild("UI_Panel_Unlock_Level");
		
		Transform UI_Panel_Name = UI_Panel_Bar.FindChild("UI_Panel_Name");
		Transform UI_Panel_Level = UI_Panel_Bar.FindChild("UI_Panel_Level");
		Image squadmateImage = UI_Image_Squadmate.GetComponent<Image>();
		Transform UI_Image_Equip = transform.FindChild("UI_Image_Equip");

		Text UI_Text_Name = UI_Panel_Name.FindChild("UI_Text_Name").GetComponent<Text>();
		Text UI_Text_Level = UI_Panel_Level.FindChild("UI_Text_Level").GetComponent<Text>();
		Text UI_Text_GunName = UI_Panel_SquadmateInfo.FindChild("UI_Text_GunName").GetComponent<Text>();
		Text UI_Text_Power = UI_Panel_SquadmateInfo.FindChild("UI_Text_Power").GetComponent<Text>();
		Text UI_Text_MaxPower = UI_Panel_SquadmateInfo.FindChild("UI_Text_MaxPower").GetComponent<Text>();
		Text UI_Text_HP = UI_Panel_SquadmateInfo.FindChild("UI_Text_HP").GetComponent<Text>();
		Text UI_Text_MaxHP = UI_Panel_SquadmateInfo.FindChild("UI_Text_MaxHP").GetComponent<Text>();
		Text UI_Text_Unlock_Level = UI_Panel_Unlock_Level.FindChild("UI_Text_Unlock_Level").GetComponent<Text>();

		// set data
		UI_Text_Name.text = squadmateName.ToUpper();
		UI_Text_GunName.text = gunName;
		// The level enum is shown by its name, not as a number.
		UI_Text_Level.text = squadmateLevel.ToString();
		UI_Text_Power.text = Global.GetHumanGunPower(squadmateLevel, gunType).ToString();
		UI_Text_MaxPower.text = Global.GetHumanGunPower(Constants.Levels.LVL25, gunType).ToString();
		UI_Text_HP.text = Global.GetSquadmateHPByLevel(squadmateLevel).ToString();
		UI_Text_MaxHP.text = Global.GetSquadmateMaxHP().ToString();
		UI_Text_Unlock_Level.text = unlockLevel.ToString();
		squadmateImage.sprite = coverImage;
		
		// The equip badge shows only for an owned squadmate that is equipped. Ownership is looked
		// up by gun type, and the equipped state by the id that GetSquadmateID returns for it.
		if(Global.IsMySquadmate(gunType))
		{
			UI_Panel_Unlock_Level.gameObject.SetActive(false);
			int squadmateId = Global.GetSquadmateID(gunType);
			if(Global.IsEquippedSquadmate(squadmateId))
			{
				UI_Image_Equip.gameObject.SetActive(true);
			}
			else
			{
				UI_Image_Equip.gameObject.SetActive(false);
			}
		}
		else
		{
			UI_Image_Equip.gameObject.SetActive(false);			
		}
		
		Transform active = transform.FindChild("UI_Panel_Active");
		if(selected)
		{
			SelectSquadmate();
		}
		else
		{
			active.gameObject.SetActive(false);	
		}
	}

	public void ShowTrainDialog()
	{
		Global.GetUIController().Show_UI_Panel_SquadmateDetails(gunType);
	}
	
	private void Event_UpdateSquadmateInfo()
	{
		LoadSquadmateInfo();
	}
	
	public void SelectSquadmate()
	{
		// activate select
		transform.parent.BroadcastMessage("UnselectSquadmateEvent");
		Transform active = transform.FindChild("UI_Panel_Active");
		active.gameObject.SetActive(true);
		
		Global.GetUIController().BroadcastMessage("ShowSquadmateInfoEvent", gunType);
		
		selected = true;
	}
	
	private void SelectSquadmateEvent(Constants.GunType gunType)
	{
		// Reached by the SelectSquadmateEvent broadcasts sent from UISquadmateDetails and
		// UISquadmateDialog; only the card whose gun type matches selects itself.
		if(gunType == this.gunType)
		{
			SelectSquadmate();
		}
	}
	
	private void UnselectSquadmateEvent()
	{
		Transform active = transform.FindChild("UI_Panel_Active");
		active.gameObject.SetActive(false);	

		selected = false;
	}

	public void ShowSquadmateDetails()
	{
		Global.GetUIController().Show_UI_Panel_SquadmateDetails(gunType);
	}
	
}
