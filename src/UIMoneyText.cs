/*
 * Writes the player's money or gold into the attached Text on Start, on enable and when
 * UpdateMoneyEvent is received, formatted with group separators and no decimals.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMoneyText : MonoBehaviour {
	public Type type = Type.Money;
	public bool embedCurrencyUnit = true;

	// Use this for initialization
	void Start () {
		UpdateMoneyText();
	}
	
	// Update is called once per frame
	void Update () {	
	}

	void UpdateMoneyEvent() {
		UpdateMoneyText();
	}

	void OnEnable() {
		UpdateMoneyText();
	}

	void UpdateMoneyText() {
		if(type == Type.Money) {
			// Money may be prefixed with the currency constant; gold never is.
			if(embedCurrencyUnit) {
				this.GetComponent<Text>().text = Constants.GAME_CURRENCY + Global.GetCurrentMoney().ToString("n0");
			}
			else {
				this.GetComponent<Text>().text = Global.GetCurrentMoney().ToString("n0");
			}
		}
		else if(type == Type.Gold) {
			this.GetComponent<Text>().text = Global.GetCurrentGold().ToString("n0");
		}
	}

	public enum Type {
		Money = 0,
		Gold = 1
	}
}
