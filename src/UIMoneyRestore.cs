/*
 * Button that opens the iCloud sync dialog through the UI controller when RestorePurchases is
 * called; its Start leaves the object inactive.
 */
using UnityEngine;

public class UIMoneyRestore : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
			gameObject.SetActive(true);
		}
		else {
			gameObject.SetActive(false);
		}
		gameObject.SetActive(false);

	}
	
	// Update is called once per frame
	void Update () {	
	}

	void Awake () {
	}

	public void RestorePurchases() {
		Global.GetUIController().Show_UI_Panel_Dialog(Constants.MessageType.iCloudSync, null, null);
	}
}
