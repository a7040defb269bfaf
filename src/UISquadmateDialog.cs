using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a popup that lists every squad entry as a grid of UISquadmateButton, shows the details of
/// one entry, and lets the player equip or unequip it. A squadmate id here is both the index into
/// settings.squad and the value kept in the equipped list. The grid is built once, guarded by
/// loaded; later loads only refresh the info panel. That refresh also broadcasts the id to every
/// button so each one redraws its highlight.
/// </summary>
public class UISquadmateDialog : MonoBehaviour
{

	public Transform uiButtonSquadmatePrefab;
	
	private bool loaded = false;
	private int squadmateId = -1;
	
	private void Start ()
	{
		
	}
	
	private void Update ()
	{
		
	}

	private void OnEnable()
	{
		// Each enable starts on id 0, so settings.squad needs at least one entry for the index
		// lookup.
		LoadSquadmateList(0);
	}
	
	private void LoadSquadmateList(int selectSquadmateId)
	{
		// load squadmate list
		if(!loaded)
		{
			// create buttons
			Transform UI_Panel_Popup = transform.FindChild("UI_Panel_Popup");
			Transform UI_Panel_Squadmates = UI_Panel_Popup.FindChild("UI_Panel_Squadmates");
			Settings settings = Global.GetSettings();
			
			SquadSetting[] squadSettings = settings.squad;
			
			float buttonStartX = 58f;
			float buttonStartY = 55f;
			float buttonBorder = 15f;
			
			for(int i = 0; i < squadSettings.Length; i++)
			{
				SquadSetting squadSetting = squadSettings[i];
				Transform newButton = Instantiate(uiButtonSquadmatePrefab) as Transform;
				newButton.SetParent(UI_Panel_Squadmates, false);
				newButton.name = squadSetting.squadmateName;
				
				// Three columns filled left to right: for i = 4, indexX is 1 and indexY is 1. With
				// a 100 by 80 button, x = 58 + 1 * (15 + 100) = 173 and y = -(55 + 1 * (15 + 80))
				// = -150; the negative y moves rows downward.
				int indexX = i % 3;
				int indexY = Mathf.FloorToInt(i * 1.0f / 3);
				RectTransform rect = newButton.GetComponent<RectTransform>();
				float buttonWidth = rect.rect.width;
				float buttonHeight = rect.rect.height;
				float newX = buttonStartX + indexX * (buttonBorder + buttonWidth);
				float newY = -(buttonStartY + indexY * (buttonBorder + buttonHeight));
	
				rect.anchoredPosition = new Vector2(newX, newY);
				
				UISquadmateButton uiSquadmateButton = newButton.GetComponent<UISquadmateButton>();
				uiSquadmateButton.squadmateSetting = squadSetting;
				// Every button starts inactive; the broadcast at the end of ShowSquadmateInfo
				// marks the active one.
				uiSquadmateButton.active = false;
				uiSquadmateButton.LoadButtonInfo();
			}

			loaded = true;
		}
		
		ShowSquadmateInfo(selectSquadmateId);
	}
	
	private void ShowSquadmateInfo(int squadmateId)
	{
		this.squadmateId = squadmateId;
		
		Transform UI_Panel_Popup = transform.FindChild("UI_Panel_Popup");
		
		Transform UI_Panel_SquadmateInfo = UI_Panel_Popup.FindChild("UI_Panel_SquadmateInfo");
		
		// load settings
		Settings settings = Global.GetSettings();
		SquadSetting[] squadSettings = settings.squad;
		// The id indexes settings.squad directly, so it must lie within the array.
		SquadSetting squadSetting = squadSettings[squadmateId];

		Constants.Levels squadmateLevel = Global.GetSquadmateLevel(squadSetting.gunType);

		// load data
		Text UI_Text_Level = UI_Panel_SquadmateInfo.FindChild("UI_Text_Level").GetComponent<Text>();		
		Text UI_Text_Name = UI_Panel_SquadmateInfo.FindChild("UI_Text_Name").GetComponent<Text>();		
		Text UI_Text_Gun = UI_Panel_SquadmateInfo.FindChild("UI_Text_Gun").GetComponent<Text>();		
		Text UI_Text_Power = UI_Panel_SquadmateInfo.FindChild("UI_Text_Power").GetComponent<Text>();		
		Text UI_Text_HP = UI_Panel_SquadmateInfo.FindChild("UI_Text_HP").GetComponent<Text>();	
		
		Button UI_Button_Select = UI_Panel_SquadmateInfo.FindChild("UI_Button_Select").GetComponent<Button>();
		Text UI_Text_Select = UI_Button_Select.transform.FindChild("Text").GetComponent<Text>();		
		Button UI_Button_Unlock = UI_Panel_SquadmateInfo.FindChild("UI_Button_Unlock").GetComponent<Button>();		
	
		// visualize
		UI_Text_Level.text = "LEVEL " + ((int)squadmateLevel + 1);
		UI_Text_Name.text = "Name: " + squadSetting.squadmateName;
		UI_Text_Gun.text = "Gun: " + Global.GetGunNameByType(squadSetting.gunType);
		UI_Text_Power.text = "Power: " + Global.GetHumanGunPower(squadmateLevel, squadSetting.gunType);
		UI_Text_HP.text = "Hp: " + Global.GetSquadmateHPByLevel(squadmateLevel);

		// check squad is mine
		if(Global.IsMySquadmate(squadSetting.gunType))
		{
			UI_Button_Select.gameObject.SetActive(true);
			UI_Button_Unlock.gameObject.SetActive(false);
			
			// check squad is equipped
			if(Global.IsEquippedSquadmate(squadmateId))
			{
				UI_Text_Select.text = "UNSELECT";
			}
			else
			{
				UI_Text_Select.text = "SELECT";
			}
		}
		else
		{
			UI_Button_Select.gameObject.SetActive(false);
			UI_Button_Unlock.gameObject.SetActive(true);
		}

		transform.BroadcastMessage("UpdateSquadmateButton_Event", this.squadmateId);
	}
	
	public void Unlock()
	{
		// Asks the roster card for this squadmate's gun type to select itself, then closes the
		// popup.
		Global.GetUIController().BroadcastMessage("SelectSquadmateEvent", Global.GetSquadmate(squadmateId).gunType);
		gameObject.SetActive(false);
	}
	
	public void Equip()
	{
		// Toggles this id: it is removed if equipped, otherwise added up to three, and the list is
		// written back as a whole.
		ArrayList equippedIds = Global.GetEquippedSquadmateID();
		if(Global.IsEquippedSquadmate(squadmateId))
		{
			equippedIds.Remove(squadmateId);
		}
		else 
		{
			// The cap of three is checked only when adding, so it never blocks unequipping.
			if(equippedIds.Count >= 3)
			{
				Global.GetUIController().ShowCustomDialog(Constants.MessageType.UnknownError,null,"You can't lead more than 3 squadmates.","GOT IT",Global.GetSquadmate(squadmateId).coverImage);
				return;
			}
			equippedIds.Add(squadmateId);
		}
		Global.SetEquippedSquadmateID(equippedIds);
		
		// Reloading with the same id redraws the select text and the button badges. The message
		// sent through BroadcastMessageToUI lets other views that handle Event_UpdateSquadmateInfo
		// refresh.
		LoadSquadmateList(squadmateId);
		Global.BroadcastMessageToUI("Event_UpdateSquadmateInfo");
		
		// The equipped state is read after saving, so the log names the action just taken.
		AnalyticNetworks.LogEvent("UseSupplyItem", "EquipSquadmate", (Global.IsEquippedSquadmate(squadmateId) ? "Equip" : "Unequip") + " Squadmate " + squadmateId, 1);
	}
	
	private void Event_UpdateSquadmateInfo()
	{
		LoadSquadmateList(squadmateId);
	}

}
