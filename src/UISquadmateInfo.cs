/*
 * Shows one squadmate's details, lets the player buy it with either currency, and equips or
 * unequips it. ShowSquadmateInfoEvent takes a gun type, copies the matching entry's name, cover,
 * money price and gold price into fields, fills the panel's texts and chooses which buttons
 * appear. BuyWithMoney, BuyWithGold, Equip and Unequip then act on those stored fields, so the
 * info call must come first for them to target the right squadmate. After a purchase or an equip
 * change the code broadcasts Event_UpdateSquadmateInfo to the UI so that displays can refresh.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class UISquadmateInfo : MonoBehaviour {
	/// <summary>
	/// Set by ShowSquadmateInfoEvent and read by the buy and equip methods; until that call it
	/// holds the enum's default value.
	/// </summary>
	private Constants.GunType gunType;
	private Sprite coverImage;
	private int price = 0;
	private int gold = 0;
	private string squadmateName = string.Empty;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {	
	}
    private void ShowSquadmateInfoEvent(Constants.GunType gunType)
    {
		this.gunType = gunType;
		Settings settings = Global.GetSettings();
		SquadSetting[] allSquadmates = settings.squad;
        // If no entry matches, the name, cover and prices keep whatever the previous call stored,
        // because they are fields and are not reset here.
        foreach (SquadSetting squadmate in allSquadmates) {        
            if (squadmate.gunType == gunType) {
				squadmateName = squadmate.squadmateName;
                coverImage = squadmate.coverImage;
				price = squadmate.unlockPrice;
				gold = squadmate.unlockGold;
                break;
            }
		}
		// The displayed power is always the level 25 value, whatever the player's current level.
		int power = Global.GetHumanGunPower(Constants.Levels.LVL25, gunType);
		Transform propertiesTransform = this.transform.FindChild("UI_Panel_Properties");
		Text objectName = propertiesTransform.FindChild("UI_Text_Name").GetComponent<Text>();
		Transform propertyTransform = propertiesTransform.FindChild("UI_Panel_Property");
		Text valueText = propertyTransform.FindChild("UI_Panel_Value").FindChild("Value").GetComponent<Text>();	
		Transform equipButtonTransform = this.transform.FindChild("UI_Button_Equip");
		Transform unequipButtonTransform = this.transform.FindChild("UI_Button_Unequip");

		Transform buyButtonTransform = this.transform.FindChild("UI_Button_Money_Buy");
		Transform buyWithGoldButtonTransform = this.transform.FindChild("UI_Button_Gold_Buy");
		Text buyMoneyText = buyButtonTransform.FindChild("UI_Text_Money").GetComponent<Text>();
		Text buyGoldText = buyWithGoldButtonTransform.FindChild("UI_Text_Money").GetComponent<Text>();
		valueText.text = power.ToString();
		objectName.text = squadmateName.ToUpper();
		buyMoneyText.text = price.ToString();
		buyGoldText.text = gold.ToString();

		// The three blocks below choose the buy buttons. With only a gold price (price 0, gold 20)
		// the gold button shows alone, centred at x 0. With only a money price the money button
		// shows alone in the same way. With both prices positive both buttons show, at x -55 and
		// 55. With neither positive both are hidden. Each case keeps the button's y position.
		if(price <= 0)
		{
			buyButtonTransform.gameObject.SetActive(false);
			if(gold > 0)
			{
				buyWithGoldButtonTransform.gameObject.SetActive(true);
				buyWithGoldButtonTransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,buyWithGoldButtonTransform.GetComponent<RectTransform>().anchoredPosition.y);
			}
		}
		if(gold <= 0)
		{
			buyWithGoldButtonTransform.gameObject.SetActive(false);
			if(price > 0)
			{
				buyButtonTransform.gameObject.SetActive(true);
				buyButtonTransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,buyButtonTransform.GetComponent<RectTransform>().anchoredPosition.y);
			}
		}

		if(price > 0 && gold > 0)
		{
			buyButtonTransform.gameObject.SetActive(true);
			buyWithGoldButtonTransform.gameObject.SetActive(true);
			buyButtonTransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-55f,buyButtonTransform.GetComponent<RectTransform>().anchoredPosition.y);
			buyWithGoldButtonTransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(55f,buyWithGoldButtonTransform.GetComponent<RectTransform>().anchoredPosition.y);
		}



		// An owned squadmate never shows buy buttons, whatever its prices, and shows exactly one
		// of equip or unequip depending on whether its id is in the equipped set. An unowned
		// squadmate shows neither.
		bool isMySquadmate = Global.IsMySquadmate(gunType);
		if(isMySquadmate)
		{
			buyButtonTransform.gameObject.SetActive(false);
			buyWithGoldButtonTransform.gameObject.SetActive(false);
			int id = Global.GetSquadmateID(this.gunType);
			if(Global.IsEquippedSquadmate(id))
			{
				equipButtonTransform.gameObject.SetActive(false);
				unequipButtonTransform.gameObject.SetActive(true);
			}
			else
			{
				equipButtonTransform.gameObject.SetActive(true);
				unequipButtonTransform.gameObject.SetActive(false);
			}
		}
		else 
		{
			equipButtonTransform.gameObject.SetActive(false);
			unequipButtonTransform.gameObject.SetActive(false);
		}
    }
    /// <summary>
    /// A price of zero or less means money can't buy this squadmate, so the call does nothing. With
    /// price 500 and 300 money the purchase panel opens and nothing is spent; with 600 money, 500
    /// is subtracted before the squadmate is added.
    /// </summary>
    public void BuyWithMoney()
    {
		if(price <= 0)
			return;
		int currentMoney = Global.GetCurrentMoney();
		if(currentMoney < price)
		{
			Global.GetUIController().Show_UI_Panel_Purchase();
			return;
		}
		Global.SubMoney(price);
		Global.AddSquadmate(gunType);
		ShowDialog();
    }
	/// <summary>
	/// Same flow as BuyWithMoney, but checked against the gold balance and the gold price.
	/// </summary>
	public void BuyWithGold()
	{
		if(gold <= 0)
			return;
		int currentGold = Global.GetCurrentGold();
		if(currentGold < gold)
		{
			Global.GetUIController().Show_UI_Panel_Purchase();
			return;
		}
		Global.SubGold(gold);
		Global.AddSquadmate(gunType);
		ShowDialog();
	}
	/// <summary>
	/// Runs after a successful purchase. It refreshes the money and squadmate displays, shows the
	/// confirmation dialog with the stored name and cover, flags the unlock alert for this
	/// squadmate's id and plays the level-up sound.
	/// </summary>
	void ShowDialog()
	{
		Global.BroadcastMessageToUI("UpdateMoneyEvent");
		Global.BroadcastMessageToUI("Event_UpdateSquadmateInfo");
		string[] content = new string[]{ squadmateName };		  
		Global.GetUIController().Show_UI_Panel_Dialog(Constants.MessageType.BuySquadmate,content,coverImage);	
		Global.SetAlertUnlockSquadmate(Global.GetSquadmateID(gunType));
		Global.PlayAudioClip(Constants.AudioType.WeaponLevelUp);
	}

	/// <summary>
	/// Equipping is capped at three squadmates. An already equipped squadmate returns before the
	/// cap check, so equipping it again at the cap shows no dialog.
	/// </summary>
	public void Equip()
	{
		int id = Global.GetSquadmateID(gunType);
		ArrayList squadmates = Global.GetEquippedSquadmateID();
		if(Global.IsEquippedSquadmate(id))
			return;
		if(squadmates.Count >= 3)
		{
			Global.GetUIController().ShowCustomDialog(Constants.MessageType.UnknownError,null,"You can't lead more than 3 squadmates.","GOT IT",coverImage);	
			return;
		}
		// The list is changed and then written back with SetEquippedSquadmateID, so the new set is
		// stored through Global.
		squadmates.Add(id);
		Global.SetEquippedSquadmateID(squadmates);
		Global.BroadcastMessageToUI("Event_UpdateSquadmateInfo");
		
		AnalyticNetworks.LogEvent("UseSupplyItem", "EquipSquadmate","Equip Squadmate " + id, 1);
	}

	public void Unequip()
	{
		int id = Global.GetSquadmateID(gunType);
		ArrayList squadmates = Global.GetEquippedSquadmateID();
		if(!Global.IsEquippedSquadmate(id))
			return;
		// ArrayList.Remove compares the boxed id by value, so the entry with the same id is
		// removed.
		squadmates.Remove(id);
		Global.SetEquippedSquadmateID(squadmates);
		Global.BroadcastMessageToUI("Event_UpdateSquadmateInfo");
		AnalyticNetworks.LogEvent("UseSupplyItem", "EquipSquadmate","Unequip Squadmate "+ id, 1);
	}

}
