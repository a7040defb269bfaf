/*
 * Displays a money pack's amount, price and image on Start and forwards purchase requests up the
 * hierarchy. The pack is looked up in Global by moneyPack's integer value, once for display and
 * again on each Buy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityIAP;

public class UIMoneyPack : MonoBehaviour {

	public Pack moneyPack;

	/*Widget Content*/
	private int amount = 0;

	// Use this for initialization
	void Start () {
		LoadInfo();
	}
	
	// Update is called once per frame
	void Update () {	
	}

	void LoadInfo() {
		amount = 0;
		float price = 0f;
		Sprite logo = null;
		MoneyPackSetting pack = Global.GetMoneyPack((int)moneyPack);
		// A missing pack leaves the widget showing 0, a price of $0 and no sprite.
		if(pack != null) {
			amount = pack.amount;
			logo = pack.coverImage;
			price = pack.price;
		}

		Transform obj_amount = transform.FindChild("UI_Panel_Amount");
		Text text_amount = obj_amount.FindChild ("UI_Text_Amount").GetComponent<Text>();
		Text text_price = transform.FindChild("UI_Text_Price").GetComponent<Text>();
		Image image_money = transform.FindChild("UI_Image_Money").GetComponent<Image>();

		text_amount.text = amount.ToString();
		text_price.text = "$" + price.ToString();

		image_money.sprite = logo;
	}

	public void Buy() {
		MoneyPackSetting pack = Global.GetMoneyPack((int)moneyPack);

		if(pack == null) return;
		// The enum member's name, not its number, is passed to Event_BuyConsumable.
		gameObject.transform.SendMessageUpwards("Event_BuyConsumable", moneyPack.ToString(), SendMessageOptions.DontRequireReceiver);
	}
}
