/*
 * Shows one player skin, chosen by its index into settings.playerSkins, and lets the player buy it
 * with money or gold or equip it once owned. ShowSkinInfoEvent fills the texts, picks which buy
 * and equip buttons appear, and switches the preview model. It also caches the costs, name and
 * cover that the purchase, dialog and equip methods read afterwards, so those act on whichever
 * skin was shown last.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkinInfo : MonoBehaviour {

	private int skinID;
	/// <summary>
	/// Costs cached by the last ShowSkinInfoEvent; both stay 0 until it runs, so either purchase
	/// method returns at once before any skin is shown.
	/// </summary>
	private int skinPrice;
	private int skinGold;
	private int skinAge;
	private Sprite skinCover;
	private string skinName = string.Empty;
	private string skinSex = string.Empty;
	
	private void Start () 
	{

	}
	
	/// <summary>
	/// Being private, this is reachable from other objects only through Unity's by-name messaging.
	/// skinID indexes settings.playerSkins directly, so it must be a valid position in that array.
	/// </summary>
	private void ShowSkinInfoEvent(int skinID)
	{
		this.skinID = skinID;
		
		// load settings
		Settings settings = Global.GetSettings();
		SkinSetting skinSetting = settings.playerSkins[skinID];
		
		// These locals shadow the fields of the same names; the fields only get the values at the
		// copy below, and that copy is what the purchase methods read.
		int skinPrice = 0;
		int skinGold = 0;
		
		// set properties
		skinPrice = skinSetting.price;
		skinGold = skinSetting.gold;

		skinName = Utils.SplitCamelCase(skinSetting.name);
		skinCover = skinSetting.coverImage;
		skinSex = skinSetting.sex;
		skinAge = skinSetting.age;
		
		this.skinPrice = skinPrice;
		this.skinGold = skinGold;
		
		// show skin info
		Transform UI_Panel_Properties = transform.FindChild("UI_Panel_Properties");
		Text UI_Text_SkinName = UI_Panel_Properties.FindChild("UI_Text_SkinName").GetComponent<Text>();
		Transform UI_Panel_Property_Sex = UI_Panel_Properties.FindChild("UI_Panel_Property_Sex");
		Text UI_Text_Property_Sex = UI_Panel_Property_Sex.FindChild("Value").GetComponent<Text>();	
		Transform UI_Panel_Property_Age = UI_Panel_Properties.FindChild("UI_Panel_Property_Age");
		Text UI_Text_Property_Age = UI_Panel_Property_Age.FindChild("Value").GetComponent<Text>();	

		Transform UI_Button_Money_Buy = transform.FindChild("UI_Button_Money_Buy");
		Transform UI_Button_Gold_Buy = transform.FindChild("UI_Button_Gold_Buy");
		Transform UI_Button_Equip = transform.FindChild("UI_Button_Equip");
		Text UI_Text_Money_Money = UI_Button_Money_Buy.FindChild("UI_Text_Money").GetComponent<Text>();
		Text UI_Text_Gold_Money = UI_Button_Gold_Buy.FindChild("UI_Text_Money").GetComponent<Text>();
		
		// set value
		UI_Text_SkinName.text = skinName.ToUpper();
		UI_Text_Property_Sex.text = skinSex.ToUpper();
		UI_Text_Property_Age.text = skinAge.ToString();
		UI_Text_Money_Money.text = skinPrice.ToString();
		UI_Text_Gold_Money.text = skinGold.ToString();

		// Every cost case ends with both buy buttons set, so nothing carries over from the
		// previous skin: price 0 and gold 30 shows only the gold button at x 0; price 100 and gold
		// 0 shows only the money button at x 0; both positive places them at x -55 and 55; both
		// zero hides both.
		if(skinPrice <= 0)
		{
			UI_Button_Money_Buy.gameObject.SetActive(false);
			if(skinGold > 0)
			{
				UI_Button_Gold_Buy.gameObject.SetActive(true);
				UI_Button_Gold_Buy.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, UI_Button_Gold_Buy.GetComponent<RectTransform>().anchoredPosition.y);
			}
		}

		if(skinGold <= 0)
		{
			UI_Button_Gold_Buy.gameObject.SetActive(false);
			if(skinPrice > 0)
			{
				UI_Button_Money_Buy.gameObject.SetActive(true);
				UI_Button_Money_Buy.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, UI_Button_Money_Buy.GetComponent<RectTransform>().anchoredPosition.y);
			}
		}

		if(skinPrice > 0 && skinGold > 0)
		{
			UI_Button_Money_Buy.gameObject.SetActive(true);
			UI_Button_Gold_Buy.gameObject.SetActive(true);
			UI_Button_Money_Buy.GetComponent<RectTransform>().anchoredPosition = new Vector2(-55, UI_Button_Money_Buy.GetComponent<RectTransform>().anchoredPosition.y);
			UI_Button_Gold_Buy.GetComponent<RectTransform>().anchoredPosition = new Vector2(55, UI_Button_Gold_Buy.GetComponent<RectTransform>().anchoredPosition.y);
		}

		// check player has skin
		bool hasSkin = Global.IsMySkin(skinID);
		// Ownership overrides the layout above by hiding both buy buttons; the equip button
		// appears only for an owned skin that is not already equipped.
		if(hasSkin)
		{
			UI_Button_Money_Buy.gameObject.SetActive(false);
			UI_Button_Gold_Buy.gameObject.SetActive(false);
			
			bool isEquipSkin = Global.IsEquipSkin(skinID);
			if(isEquipSkin)
			{
				UI_Button_Equip.gameObject.SetActive(false);
			}
			else
			{
				UI_Button_Equip.gameObject.SetActive(true);
			}		
		}
		else
		{
			UI_Button_Equip.gameObject.SetActive(false);
		}

		// set 3d model
		Transform UI_Skin_3D = Global.GetUIController().UI_Skin_3D;
		Transform SA_Character = UI_Skin_3D.FindChild("SA_Character");
		
		// Only children named with the SA_Char prefix are toggled. The one whose name equals
		// meshName is shown and the rest are hidden, so if none matches, every such model is
		// hidden.
		for(int i = 0; i < SA_Character.childCount; i++)
		{	
			Transform SA_CharacterChild = SA_Character.GetChild(i);
			if(!SA_CharacterChild.name.StartsWith("SA_Char"))
			{
				continue;
			}
			
			if(SA_CharacterChild.name == skinSetting.meshName)
			{
				SA_CharacterChild.gameObject.SetActive(true);
			}
			else
			{
				SA_CharacterChild.gameObject.SetActive(false);
			}
		}
	}

	public void PurchaseWithMoney()
	{
		int currentMoney = Global.GetCurrentMoney();
		
		// A non-positive price means the skin is not sold for money; too little money opens the
		// purchase panel instead of buying.
		if(skinPrice <= 0)
		{
			return;
		}
		
		if(currentMoney < skinPrice)
		{
			Global.GetUIController().Show_UI_Panel_Purchase();
			return;
		}
		
		Global.SubMoney(skinPrice);
		Global.AddSkin(skinID);
		
		ShowDialog();
	}

	public void PurchaseWithGold()
	{
		int currentGold = Global.GetCurrentGold();
		
		if(skinGold <= 0)
		{
			return;
		}
		
		// Same checks as PurchaseWithMoney, made against the gold balance and the cached gold
		// cost.
		if(currentGold < skinGold)
		{
			Global.GetUIController().Show_UI_Panel_Purchase();
			return;
		}
		
		Global.SubGold(skinGold);
		Global.AddSkin(skinID);
		
		ShowDialog();
	}

	private void ShowDialog()
	{
		// Lets other views re-read skins and balances after the purchase.
		Global.BroadcastMessageToUI("UpdateSkinEvent");
		Global.BroadcastMessageToUI("UpdateMoneyEvent");
		
		string[] message = new string[]{"1", skinName};
		Global.GetUIController().Show_UI_Panel_Dialog(Constants.MessageType.BuySkin, message, skinCover);
		Global.PlayAudioClip(Constants.AudioType.WeaponLevelUp);
	}
	
	public void Equip()
	{
		// Acts only when the shown skin is owned and not yet equipped, the same conditions under
		// which the equip button is visible.
		bool hasSkin = Global.IsMySkin(skinID);
		if(!hasSkin)
		{
			return;
		}
		
		bool isEquip = Global.IsEquipSkin(skinID);
		if(isEquip)
		{
			return;
		}

		Global.EquipSkin(skinID);
		
		Global.BroadcastMessageToUI("UpdateSkinEvent");
	}
	
}
