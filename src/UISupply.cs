/*
 * Drives one supply entry in a list. When enabled it looks up the entry's setting by supplyType
 * and fills in its name, icon, owned count, money price and gold price. Selecting the entry clears
 * the highlight on every object under the same parent, highlights this one and asks the UI
 * controller's hierarchy to show details for this supply. Event_UpdateSupplyInfo reloads the entry
 * and keeps its selection state.
 */
using UnityEngine;
using UnityEngine.UI;
public class UISupply : MonoBehaviour {
    /// <summary>
    /// Set per entry outside this code; it decides which setting and which stored amount are shown.
    /// </summary>
    public Constants.SupplyType supplyType;
    public bool selected = false;
    // Use this for initialization
    private void Start () {
	
	}
	
	void Update () {
	
	}
	void OnEnable()
	{
		LoadSupplyInfo();
	}
	
	void LoadSupplyInfo()
	{
		Settings settings = Global.GetSettings();
		string supplyName = string.Empty;
		Sprite coverImage = null;
		int price = 0;
		// If no setting matches, these defaults stay: an empty name, no sprite, price 0 and gold
		// 0, which hides the gold panel.
		float gold = 0;
		
		SupplySetting[] allSupplies = settings.supplies;
		foreach (SupplySetting setting in allSupplies) {        
			if (setting.supplyType == supplyType) {
                supplyName = setting.type;
				coverImage = setting.coverImage;
				price = setting.price;
				gold = setting.gold;
				break;
			}
		}
		int supplyAmount = Global.GetSupplyAmount(supplyType);	
		
		Transform tmpSupplyInfoTransform = this.transform.FindChild ("UI_Panel_SupplyInfo");
		Transform moneyPanelTransform = tmpSupplyInfoTransform.FindChild ("UI_Panel_Price");
        Transform goldPanelTransform = tmpSupplyInfoTransform.FindChild("UI_Panel_Gold");
		Image supplyIcon = this.transform.FindChild("UI_Image_Supply").GetComponent<Image>();
		Transform tmpSupplyCountTransform = supplyIcon.transform.FindChild ("UI_Panel_Count");
		Text txtSupplyCount = tmpSupplyCountTransform.FindChild ("UI_Text_Count").GetComponent<Text> ();
		Text supplyText = tmpSupplyInfoTransform.FindChild ("UI_Text_Description").GetComponent<Text> ();	
		Text priceText = moneyPanelTransform.FindChild ("UI_Text_Price").GetComponent<Text> ();
        Text goldText = goldPanelTransform.FindChild("UI_Text_Price").GetComponent<Text> ();			
		
		
		supplyText.text = supplyName.ToUpper ();	
		priceText.text = price.ToString ();
        goldText.text = gold.ToString ();
		supplyIcon.sprite = coverImage;
		txtSupplyCount.text = supplyAmount.ToString ();
        // A gold price of zero or less hides the gold panel; the money panel is never hidden here.
        if (gold <= 0.0f)
        {
            goldPanelTransform.gameObject.SetActive(false);
        }
        else
        {
            goldPanelTransform.gameObject.SetActive(true);
        }

		Transform activeObject = this.transform.FindChild ("UI_Panel_Active");
		// An entry marked selected reruns SelectSupply, which sends the details message again on
		// every enable or refresh.
		if(selected)
		{
			SelectSupply();
		}
		else 
		{
			activeObject.gameObject.SetActive(false);
		}
	}
	public void ShowBuyDialog()
	{
		Global.GetUIController().Show_UI_Panel_Buy_Supply_Dialog(supplyType);
	}
	void Event_UpdateSupplyInfo()
	{
		LoadSupplyInfo();
	}
	public void SelectSupply()
	{
		// This must run before the highlight is turned on. The broadcast also reaches this object,
		// so sending it afterwards would switch off its own highlight and clear selected.
		this.transform.parent.BroadcastMessage("UnselectSupplyEvent"); 
		Transform activeObject = this.transform.FindChild ("UI_Panel_Active");
		activeObject.gameObject.SetActive(true);	
		Global.GetUIController().BroadcastMessage("ShowSupplyInfoEvent",supplyType);
		selected = true;
	}
	void UnselectSupplyEvent()
	{
		Transform activeObject = this.transform.FindChild ("UI_Panel_Active");
		activeObject.gameObject.SetActive(false);
		selected = false;
	}
}
