/*
 * Shows the upgrade details of the squadmate for gunType and lets the player train it one level
 * for money or gold. LoadSquadmateInfo runs on enable, on Event_UpdateSquadmateInfo and after each
 * upgrade. It works out current and next-level HP and power, progress bars between the LVL1 and
 * maximum values, and both upgrade costs, storing the costs and cover in fields. Train and
 * TrainWithGold spend those stored costs, so the reload after each upgrade is what moves the costs
 * on to the following level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISquadmateDetails : MonoBehaviour {

	[HideInInspector]
	public Constants.GunType gunType;
	/// <summary>
	/// Next-level costs from the last load; both stay 0 if no squad entry matches the gun type,
	/// which makes both train methods return early.
	/// </summary>
	private int price;
	private int gold;
	private Sprite coverImage;
	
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
		Constants.Levels squadmateNextLevel = Global.GetSquadmateNextLevel(gunType);
		
		int squadmateHP = Global.GetSquadmateHPByLevel(squadmateLevel);
		int squadmateNextHP = Global.GetSquadmateHPByLevel(squadmateNextLevel);
		int minSquadmateHP = Global.GetSquadmateHPByLevel(Constants.Levels.LVL1);
		int maxSquadmateHP = Global.GetSquadmateMaxHP();
		// The bars measure progress from the LVL1 value up to the maximum. For example, with HP
		// 100 at LVL1, a maximum of 500 and a current 300, the fill is (300 - 100) / (500 - 100) =
		// 0.5.
		int totalSquadmateHPNeed = maxSquadmateHP - minSquadmateHP;
		int currentSquadmateHPNeed = squadmateHP - minSquadmateHP;
		
		int squadmatePower = Global.GetHumanGunPower(squadmateLevel, gunType);
		int squadmateNextPower = Global.GetHumanGunPower(squadmateNextLevel, gunType);
		int minSquadmatePower = Global.GetHumanGunPower(Constants.Levels.LVL1, gunType);
		int maxSquadmatePower = Global.GetHumanGunPower(Constants.Levels.LVL25, gunType);
		int totalSquadmatePowerNeed = maxSquadmatePower - minSquadmatePower;
		int currentSquadmatePowerNeed = squadmatePower - minSquadmatePower;
		
		string description = string.Empty;
		Constants.GunClass gunClass = Global.GetGunClassByType(gunType);
		string gunClassName = Utils.SplitCamelCase(gunClass.ToString()).Trim();

		SquadSetting[] squadSettings = settings.squad;
		foreach(SquadSetting squadSetting in squadSettings)
		{
			if(squadSetting.gunType == gunType)
			{
				squadmateName = squadSetting.squadmateName;
				coverImage = squadSetting.coverImage;
				// Costs grow linearly with the integer value of the next level: a value of 4 with
				// an upgradePrice of 50 gives a price of 200.
				price = ((int)squadmateNextLevel) * squadSetting.upgradePrice;
				gold = ((int)squadmateNextLevel) * squadSetting.upgradeGold;
				description = squadSetting.description;
				break;
			}
		}
		
		// get the control
		Transform UI_Panel_Avatar = transform.FindChild("UI_Panel_Avatar");
		Transform UI_Panel_Squadmate = transform.FindChild("UI_Panel_Squadmate");
		
		Transform UI_Panel_Level = UI_Panel_Squadmate.FindChild("UI_Panel_Level");
		
		Transform UI_Panel_Properties = UI_Panel_Squadmate.FindChild("UI_Panel_Properties");
		Transform UI_Panel_Upgrade = transform.FindChild("UI_Panel_Upgrade");
		Transform UI_Panel_Action = UI_Panel_Upgrade.FindChild("UI_Panel_Action");
		
		Transform UI_Panel_HP = UI_Panel_Properties.FindChild("UI_Panel_HP");
		Transform UI_Panel_Power = UI_Panel_Properties.FindChild("UI_Panel_Power");
		
		Transform UI_Button_Upgrade = UI_Panel_Action.FindChild("UI_Button_Upgrade");
		Transform UI_Button_Upgrade_Gold = UI_Panel_Action.FindChild("UI_Button_Upgrade_Gold");
		Image UI_Image_Squad = UI_Panel_Avatar.FindChild("UI_Image_Squad").GetComponent<Image>();

		Text UI_Text_Name = transform.FindChild("UI_Text_Name").GetComponent<Text>();
		Text UI_Text_GunName = UI_Panel_Squadmate.FindChild("UI_Text_GunName").GetComponent<Text>();
		Text UI_Text_Level = UI_Panel_Level.FindChild("UI_Text_Level").GetComponent<Text>();
		
		Image UI_Image_HP = UI_Panel_HP.FindChild("UI_Image_Bar").FindChild("UI_Image_BarValue").GetComponent<Image>();
		Image UI_Image_Power = UI_Panel_Power.FindChild("UI_Image_Bar").FindChild("UI_Image_BarValue").GetComponent<Image>();
		
		Text UI_Text_HP = UI_Panel_HP.FindChild("UI_Text_Value").GetComponent<Text>();
		Text UI_Text_HPUp = UI_Panel_HP.FindChild("UI_Text_ValueUp").GetComponent<Text>();
		Text UI_Text_Power = UI_Panel_Power.FindChild("UI_Text_Value").GetComponent<Text>();
		Text UI_Text_PowerUp = UI_Panel_Power.FindChild("UI_Text_ValueUp").GetComponent<Text>();
		
		Text UI_Text_Level_Up = UI_Panel_Level.FindChild("UI_Text_Level").GetComponent<Text>();
		Text UI_Text_Price = UI_Button_Upgrade.FindChild("UI_Text_Price").GetComponent<Text>();
		Text UI_Text_Price_Gold = UI_Button_Upgrade_Gold.FindChild("UI_Text_Price").GetComponent<Text>();
		Text UI_Text_Description = UI_Panel_Upgrade.FindChild("UI_Text_Description").GetComponent<Text>();

		// set data
		UI_Image_Squad.sprite = coverImage;
		UI_Text_Name.text = squadmateName;
		UI_Text_GunName.text = gunClassName.ToUpper();
		// The level number shown is the enum's integer value plus one.
		UI_Text_Level.text = ((int)squadmateLevel + 1).ToString();
		
		UI_Text_HP.text = squadmateHP.ToString();
		// The gains are the differences to the next level, shown with a leading plus sign.
		UI_Text_HPUp.text = "+" + (squadmateNextHP - squadmateHP);
		UI_Text_Power.text = squadmatePower.ToString();
		UI_Text_PowerUp.text = "+" + (squadmateNextPower - squadmatePower);
		
		// Multiplying by 1.0f forces float division. If the maximum equals the LVL1 value, the
		// divisor is zero and the fill becomes NaN or infinity instead of throwing.
		UI_Image_HP.fillAmount = currentSquadmateHPNeed * 1.0f / totalSquadmateHPNeed;
		UI_Image_Power.fillAmount = currentSquadmatePowerNeed * 1.0f / totalSquadmatePowerNeed;
		
		UI_Text_Level_Up.text = squadmateLevel.ToString();
		UI_Text_Price.text = price.ToString();
		UI_Text_Price_Gold.text = gold.ToString();
		UI_Text_Description.text = description;

		//hide upgrade if max level
		bool isMaxLevel = Global.IsSquadmateMaxLevel(gunType);
		if(isMaxLevel)
		{
			UI_Panel_Action.gameObject.SetActive(false);
			UI_Text_Description.gameObject.SetActive(true);
		}
		else
		{
			UI_Panel_Action.gameObject.SetActive(true);
			UI_Text_Description.gameObject.SetActive(false);
		}
		
		// if squadmate is locked, hide upgrade
		if(!Global.IsMySquadmate(gunType))
		{
			UI_Panel_Action.gameObject.SetActive(false);	
			UI_Text_Description.gameObject.SetActive(true);
		}
			
	}

	/// <summary>
	/// The checks run in order: a locked squadmate goes to the unlock flow, a maxed one or a
	/// non-positive price stops, and too little money opens the purchase panel.
	/// </summary>
	public void Train()
	{
		// if squadmate is locked, show dialog unlock
		if(!Global.IsMySquadmate(gunType))
		{
			ShowUnlockDialog();
			return;
		}
		
		// check squadmate is max level
		if(Global.IsSquadmateMaxLevel(gunType))
		{
			return;
		}
		
		if(price <= 0)
		{
			return;
		}
		
		int currentMoney = Global.GetCurrentMoney();
		
		if(currentMoney < price)
		{
			Global.GetUIController().Show_UI_Panel_Purchase();
			return;
		}
		
		// The upgrade is tried before any money is taken, so a failed upgrade costs nothing.
		bool result = Global.UpgradeSquadmate(gunType);
		if(!result)
		{
			return;
		}
		
		Global.SubMoney(price);
		
		ShowSuccessDialog();
	}

	/// <summary>
	/// Mirrors Train, using the gold cost and the gold balance.
	/// </summary>
	public void TrainWithGold()
	{
		// if squadmate is locked, show dialog unlock
		if(!Global.IsMySquadmate(gunType))
		{
			ShowUnlockDialog();
			return;
		}
		
		// check squadmate is max level
		if(Global.IsSquadmateMaxLevel(gunType))
		{
			return;
		}
		
		if(gold <= 0)
		{
			return;
		}
		
		int currentGold = Global.GetCurrentGold();
		
		if(currentGold < gold)
		{
			Global.GetUIController().Show_UI_Panel_Purchase();
			return;
		}
		
		bool result = Global.UpgradeSquadmate(gunType);
		if(!result)
		{
			return;
		}
		
		Global.SubGold(gold);
		
		ShowSuccessDialog();
	}
	
	private void ShowSuccessDialog()
	{
		// update info
		LoadSquadmateInfo();
		Global.BroadcastMessageToUI("UpdateMoneyEvent");
		
		// The dialog receives the new level's enum name as its only message part.
		string[] message = new string[]{Global.GetSquadmateLevel(gunType).ToString()};
		Global.GetUIController().Show_UI_Panel_Dialog(Constants.MessageType.SquadmateUpgrade, message, coverImage);
		Global.PlayAudioClip(Constants.AudioType.PlayerLevelUp);
		
		AnalyticNetworks.LogEvent("UseSupplyItem", "TrainSquadmate", "Train Squadmate " + gunType, 1);
	}
	
	public void ShowUnlockDialog()
	{
		// Asks the roster card with this gun type to select itself through SelectSquadmateEvent,
		// then closes this panel.
		Global.GetUIController().BroadcastMessage("SelectSquadmateEvent", gunType);
		HideSquadmateDetails();
	}
	
	private void Event_UpdateSquadmateInfo()
	{
		LoadSquadmateInfo();
	}
	
	public void HideSquadmateDetails()
	{
		gameObject.SetActive(false);
	}
	
}
