/*
 * Fills the details panel for one supply type when ShowSupplyInfoEvent is called, the same method
 * name that SelectSupply in the supply list broadcasts. It shows the stored amount, a category
 * label from GetClassByType and the setting's type text in upper case. It also keeps the type so
 * that ShowBuyDialog opens the buy dialog for the same supply.
 */
using UnityEngine;
using UnityEngine.UI;
public class UISupplyInfo : MonoBehaviour {
	/// <summary>
	/// Stays at the enum default until ShowSupplyInfoEvent runs, so a ShowBuyDialog call before
	/// that targets the default type.
	/// </summary>
	private Constants.SupplyType supplyType;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	void ShowSupplyInfoEvent(Constants.SupplyType supplyType)
	{
		this.supplyType = supplyType;
		Settings settings = Global.GetSettings();
		string type = string.Empty;
		
		SupplySetting[] allSupplies = settings.supplies;
		// With no matching setting the description is left as an empty string.
		foreach (SupplySetting setting in allSupplies) {        
			if (setting.supplyType == supplyType) {
				type = setting.type;
				break;
			}
		}
		
		int supplyAmount = Global.GetSupplyAmount(supplyType);	
		
		Transform tmpSupplyInfoTransform = this.transform.FindChild ("UI_Panel_Properties");
		Text txtName = tmpSupplyInfoTransform.FindChild ("UI_Text_SupplyName").GetComponent<Text> ();		
		Transform propertyTransform = tmpSupplyInfoTransform.FindChild("UI_Panel_Property");
		Text valueText = propertyTransform.FindChild ("Value").GetComponent<Text> ();	
        Text txtDescription = tmpSupplyInfoTransform.FindChild("UI_Text_Description").GetComponent<Text>();					
		
		valueText.text = supplyAmount.ToString ();		
		txtName.text = GetClassByType (supplyType).ToUpper();
        txtDescription.text = type.ToUpper();	
		
	}
	/// <summary>
	/// Maps a supply type to a short category label. For example, SmokeBomb falls through to the
	/// Grenade case and returns Bomb, shown as BOMB. Any type without a case returns an empty
	/// string.
	/// </summary>
	public string GetClassByType(Constants.SupplyType supplyType)
	{
		string className = string.Empty;
		switch (supplyType) {
		case Constants.SupplyType.RecoverHP:			
			className = "Medical";
			break;
		case Constants.SupplyType.SuperRecoverHP:			
			className = "S-Medical";
			break;
		case Constants.SupplyType.Shield:		
			className = "Shield";
			break;
		case Constants.SupplyType.SuperShield:		
			className = "S-Shield";
			break;
		case Constants.SupplyType.Grenade:			
		case Constants.SupplyType.SmokeBomb:			
			className = "Bomb";
			break;
		case Constants.SupplyType.X2Damage:
		case Constants.SupplyType.X2Exp:
			className = "Boost";
			break;
		case Constants.SupplyType.HandGun_Bullet:
		case Constants.SupplyType.Assault_Bullet:
		case Constants.SupplyType.Shotgun_Bullet:
		case Constants.SupplyType.Sniper_Bullet:
		case Constants.SupplyType.SMG_Bullet:
		case Constants.SupplyType.Machine_Bullet:
			className = "Ammo";
			break;
		case Constants.SupplyType.Launcher_Bullet_Rocket:
		case Constants.SupplyType.Launcher_Bullet_BigGrenade:
		case Constants.SupplyType.Launcher_Bullet_SmallGrenade:
			className = "Ammo";
			break;
		}
		return className;
    }
	public void ShowBuyDialog()
	{
		Global.GetUIController().Show_UI_Panel_Buy_Supply_Dialog(supplyType);
	}
}
