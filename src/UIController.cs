/*
 * Runs the menu's front canvas, finding each panel as a named child and filling its texts before
 * activating it. Message dialogs take title, text and button label from the message type's
 * setting, and each %s in the text is filled in turn by the given arguments. Buying a supply takes
 * two steps: Show_UI_Panel_Buy_Supply_Dialog stores the chosen type, then BuySupplyWithMoney or
 * BuySupplyWithGold charges for that stored type, adds one unit and redraws the dialog. Money
 * packs are bought through AppStore by product id, which must be a Pack name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityIAP;

/// <summary>
/// The menu's front canvas: opens the shared panels and dialogs the screens ask for, and buys
/// supplies and money packs.
/// </summary>
public class UIController : MonoBehaviour {
	public Transform UI_Skin_3D;
	/// <summary>
	/// The supply the buy dialog last showed; the buy methods charge for this one, and before any
	/// dialog opens it holds the enum's default value.
	/// </summary>
	private Constants.SupplyType supplyType;

	void Awake() {
		// The tutorial is shown only until it has been passed.
		transform.FindChild("UI_Tutorial").gameObject.SetActive(!Global.IsPassedTutorial());
	}

	public void Show_UI_Panel_Purchase() {
		transform.FindChild("UI_Panel_Purchase").gameObject.SetActive(true);
	}

	public void Show_UI_Panel_SquadmateDetails(Constants.GunType gunType) {
		Transform panel = transform.FindChild("UI_Panel_SquadmateDetails");
		// Set before the panel is enabled again below, so its loading sees the new gun type.
		panel.GetComponent<UISquadmateDetails>().gunType = gunType;
		// Hiding first makes an open panel load again in OnEnable.
		panel.gameObject.SetActive(false);
		panel.gameObject.SetActive(true);
	}

	public void Show_UI_Panel_Dialog(Constants.MessageType type, string[] args, Sprite image) {
		MessageSetting setting = Global.GetMessageSetting(type);
		string message = setting.message;
		// Each argument fills the next remaining %s: "%s costs %s" with {"Grenade", "500"} gives
		// "Grenade costs 500"; an extra argument finds no %s and changes nothing, and an unfilled
		// %s stays in the text.
		if(args != null) {
			foreach(string arg in args) {
				message = Utils.ReplaceFirst(message, "%s", arg);
			}
		}
		ShowCustomDialog(type, setting.title, message, setting.buttonText, image);
	}

	public void ShowCustomDialog(Constants.MessageType type, string title, string message, string buttonText, Sprite image) {
		Transform dialog = transform.FindChild("UI_Panel_Dialog");
		// A null title shows the one the message type's setting holds.
		dialog.FindChild("UI_Text_Title").GetComponent<Text>().text = title ?? Global.GetMessageSetting(type).title;
		dialog.FindChild("UI_Text_Message").GetComponent<Text>().text = message;
		dialog.FindChild("UI_Button_Close").FindChild("Text").GetComponent<Text>().text = buttonText;
		dialog.FindChild("UI_Image").GetComponent<Image>().sprite = image;
		dialog.gameObject.SetActive(true);
	}

	public void Show_UI_Panel_Buy_Supply_Dialog(Constants.SupplyType supplyType) {
		this.supplyType = supplyType;
		SupplySetting setting = Global.GetSupply(supplyType);
		Transform dialog = transform.FindChild("UI_Panel_BuySupply");
		Transform buttonGold = dialog.FindChild("UI_Button_Gold_Buy");
		// The setting's type string is the shown name, upper-cased.
		dialog.FindChild("UI_Text_Name").GetComponent<Text>().text = setting.type.ToUpper();
		// Shows the amount owned now, so calling this again after a purchase refreshes the count.
		dialog.FindChild("UI_Text_Amount").GetComponent<Text>().text = Global.GetSupplyAmount(supplyType).ToString();
		dialog.FindChild("UI_Button_Money_Buy").FindChild("UI_Text_Price").GetComponent<Text>().text = setting.price.ToString();
		buttonGold.FindChild("UI_Text_Price").GetComponent<Text>().text = setting.gold.ToString();
		// As on the supply tile, the gold button is shown only for a positive gold price.
		buttonGold.gameObject.SetActive(setting.gold > 0);
		dialog.gameObject.SetActive(true);
	}

	public void BuySupplyWithMoney() {
		int price = Global.GetSupply(supplyType).price;
		// A price of zero or less means no sale for money: nothing is charged or added.
		if(price <= 0) return;
		// With too little money the purchase panel opens instead, and nothing is charged.
		if(Global.GetCurrentMoney() < price) {
			Show_UI_Panel_Purchase();
			return;
		}
		Global.SubMoney(price);
		BuySupply();
	}

	public void BuySupplyWithGold() {
		int gold = Global.GetSupply(supplyType).gold;
		// A gold price of zero or less means no sale for gold: nothing is charged or added.
		if(gold <= 0) return;
		// With too little gold the purchase panel opens instead, and nothing is charged.
		if(Global.GetCurrentGold() < gold) {
			Show_UI_Panel_Purchase();
			return;
		}
		Global.SubGold(gold);
		BuySupply();
	}

	/// <summary>
	/// Adds one unit of the stored supply and tells the UI to refresh its money and supply views;
	/// the money or gold is already taken by the caller.
	/// </summary>
	void BuySupply() {
		Global.AddSupply(supplyType, 1);
		Global.BroadcastMessageToUI("UpdateMoneyEvent");
		Global.BroadcastMessageToUI("Event_UpdateSupplyInfo");
		// Reopening the dialog for the same type redraws its owned amount.
		Show_UI_Panel_Buy_Supply_Dialog(supplyType);
	}

	void Event_OfferAd() {
		transform.FindChild("UI_Panel_OfferedAd").gameObject.SetActive(true);
	}

	void Event_BuyConsumable(string productId) {
		// An unpaid purchase shows the in-app purchase message and adds no money.
		if(!AppStore.Buy(productId)) {
			Show_UI_Panel_Dialog(Constants.MessageType.InAppPurchase, null, null);
			return;
		}
		// productId must be a Pack member name, or Enum.Parse throws; "money_30000" parses to 1,
		// so the amount of money pack 1 is added.
		Pack pack = (Pack)System.Enum.Parse(typeof(Pack), productId);
		Global.AddMoney(Global.GetMoneyPack((int)pack).amount);
		Global.BroadcastMessageToUI("UpdateMoneyEvent");
	}
}
