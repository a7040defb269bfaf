/*
 * Represents one skin tile in a list: on enable it shows the skin's image and prices from
 * settings, hides prices for owned skins and marks the equipped one. Selecting a tile first tells
 * every tile under the same parent to unselect, then marks itself and broadcasts ShowSkinInfoEvent
 * with its skinID through the UI controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkin : MonoBehaviour {
	public int skinID;
	public bool selected;

	// Use this for initialization
	void Start () {
	}
	
	void OnEnable () {
		LoadSkinInfo();
	}

	void LoadSkinInfo() {
		Settings settings = Global.GetSettings();
		Sprite playerSkin = null;
		int price = 0;
		int gold = 0;
		SkinSetting[] skins = settings.playerSkins;
		// Equivalent to indexing by skinID; an out-of-range id leaves a null sprite and zero
		// prices.
		for(int index = 0; index < skins.Length; index ++) {
			if(index != skinID) continue;
			SkinSetting skin = skins[index];
			playerSkin = skin.coverImage;
			price = skin.price;
			gold = skin.gold;

			break;
		}

		Transform equippedMask = transform.FindChild("UI_Image_Equip");
		Transform skinInfoPanel = transform.FindChild("UI_Panel_SkinInfo");
		Transform pricePanel = skinInfoPanel.FindChild("UI_Panel_Price");
		Transform goldPanel = skinInfoPanel.FindChild("UI_Panel_Gold");
		Image imageObj = transform.FindChild("UI_Image_Skin").GetComponent<Image>();
		Text priceText = pricePanel.FindChild ("UI_Text_Price").GetComponent<Text>();
		Text goldText = goldPanel.FindChild ("UI_Text_Price").GetComponent<Text>();
		priceText.text = price.ToString();
		goldText.text = gold.ToString();
		imageObj.sprite = playerSkin;

		bool isMySkin = Global.IsMySkin(skinID);
		if(isMySkin) {
			// Unity's object test: false when the Text component is missing or destroyed.
			if(priceText) {
				pricePanel.gameObject.SetActive(false);
			}
			if(goldText) {
				goldPanel.gameObject.SetActive(false);
			}
			if(Global.IsEquipSkin(skinID)) {
				equippedMask.gameObject.SetActive(true);
			}
			else {
				equippedMask.gameObject.SetActive(false);
			}
		}
		else {
			equippedMask.gameObject.SetActive(false);
			if(priceText) {
				if(price > 0) {
					pricePanel.gameObject.SetActive(true);
				}
				else {
					pricePanel.gameObject.SetActive(false);
					if(gold > 0) {
						// A gold-only skin moves its gold panel into the price panel's slot.
						goldPanel.GetComponent<RectTransform>().anchoredPosition = pricePanel.GetComponent<RectTransform>().anchoredPosition;
					}
				}
			}
			if(goldText) {
				if(gold > 0) {
					goldPanel.gameObject.SetActive(true);
				}
				else {
					goldPanel.gameObject.SetActive(false);
				}
			}
		}

		Transform activeMask = transform.FindChild("UI_Panel_Active");
		// A selected tile re-runs SelectSkin, so reloading repeats both broadcasts.
		if(selected) {
			SelectSkin();
		}
		else {
			activeMask.gameObject.SetActive(false);
		}
	}

	void UpdateSkinEvent() {
		LoadSkinInfo();
	}

	public void SelectSkin() {
		// Broadcasting first matters: this tile also receives UnselectSkinEvent, so its own mask
		// must be activated afterwards.
		transform.parent.BroadcastMessage("UnselectSkinEvent");
		Transform activeMask = transform.FindChild("UI_Panel_Active");
		activeMask.gameObject.SetActive(true);
		Global.GetUIController().BroadcastMessage("ShowSkinInfoEvent", skinID);
		selected = true;
	}

	void UnselectSkinEvent() {
		Transform activeMask = transform.FindChild("UI_Panel_Active");
		activeMask.gameObject.SetActive(false);
		selected = false;
	}
}
