/*
 * Fills the energy bar with current energy over the full-energy constant on each enable and on
 * Event_UpdateEnergyInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerEnergy: MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable() {
		LoadEnergyInfo();
	}

	void LoadEnergyInfo() {
		Image energyProgress = transform.FindChild("UI_Image_EnergyProgress").GetComponent<Image>();
		
		int currentEnergy = Global.GetCurrentEnergy();
		int totalEnergy = Constants.GAME_FULL_ENERY;

		// Multiplying by 1f avoids integer division: 30 of 100 gives 0.3, not 0.
		energyProgress.fillAmount = currentEnergy * 1f / totalEnergy;
	}

	void Event_UpdateEnergyInfo() {
		LoadEnergyInfo();
	}
}
