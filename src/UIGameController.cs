/*
 * Drives the in-game HUD: the Event_Action_* button handlers pass presses to the player script
 * through GameController, and the other Event_* methods, reached by name through Unity messages,
 * redraw views from Global and the player's state. Update counts play time only while the status
 * is Play and, while fire is held with an automatic gun, calls Shoot every frame. The zoomed flag
 * holds the zoom state, and Unzoom clears it both from the zoom button and when the player
 * switches to a gun that cannot zoom. Reload and supply timers are coroutines that fill or drain
 * an Image's fillAmount over their duration. On a win the result panel opens first, then rewards
 * and stars are recorded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The in-game HUD, on the root of the instantiated UI prefab: its buttons drive the player
/// (Event_Action_*_OnDown/_OnUp) and the game's events update its views.
/// </summary>
public class UIGameController : MonoBehaviour {
	[HideInInspector]
	public bool _crouch;

	/// <summary>
	/// True from fire press until release or game end; Update reads it for automatic fire.
	/// </summary>
	private bool firing = false;
	/// <summary>
	/// Whether the camera is zoomed; the zoom button zooms in only when this is false.
	/// </summary>
	private bool zoomed = false;
	/// <summary>
	/// Seconds spent in Play status; time under any other status is not counted.
	/// </summary>
	private float playTime = 0f;

	void Update () {
		if(Global.GAME_STATUS == Constants.GameStatus.Play) {
			playTime += Time.deltaTime;
			// Only whole seconds are published: 12.7 s of play gives 12.
			Global.CURRENT_TIME = Mathf.FloorToInt(playTime);
		}
		// Automatic guns fire every frame while the button is held; the player spaces the rounds.
		if(firing && IsAutomatic()) GameController.GetPlayerScript().Shoot();
	}

	/// <summary>
	/// Assault, SMG and machine gun animation types count as automatic; any other type fires once
	/// per press.
	/// </summary>
	bool IsAutomatic() {
		Constants.GunAnimationType type = GameController.GetPlayerScript().GetGunAnimationType();
		return type == Constants.GunAnimationType.Assault || type == Constants.GunAnimationType.SMG || type == Constants.GunAnimationType.Machine;
	}

	/// <summary>
	/// Looks up a direct child named exactly as the enum value; gives null if there is none.
	/// </summary>
	Transform View(Constants.ObjectNames name) {
		return transform.FindChild(name.ToString());
	}

	// ---- buttons

	void Event_Action_Fire_OnDown() {
		firing = true;
		// A semi-automatic gun fires once here; an automatic one starts firing in the next Update,
		// since firing is now true.
		if(!IsAutomatic()) GameController.GetPlayerScript().Shoot();
	}

	void Event_Action_Fire_OnUp() {
		firing = false;
		// Only automatic guns get an end-of-burst call on release.
		if(IsAutomatic()) GameController.GetPlayerScript().FullAuto_ShootEnd();
	}

	void Event_Action_Reload_OnDown() {
		GameController.ReloadAmmoStart();
	}

	void Event_Action_SwitchGun_OnDown() {
		// SwitchGun runs as a coroutine on this HUD object, so deactivating the HUD stops it
		// partway.
		StartCoroutine(GameController.GetPlayerScript().SwitchGun());
	}

	void Event_Action_Grenade_OnDown() {
		ThrowExplosive(Constants.ExplosiveType.Grenade);
	}

	void Event_Action_SmokeBomb_OnDown() {
		ThrowExplosive(Constants.ExplosiveType.SmokeBomb);
	}

	void ThrowExplosive(Constants.ExplosiveType explosiveType) {
		// The explosive lands where the view's centre meets the scene, or at the longest throw.
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
		RaycastHit hit;
		// Reset to the maximum first, so a missed ray gives the longest throw and not the last
		// throw's distance.
		Global.EXPLOSIVE_THROW_DISTANCE = Constants.Explosive_MaxDistance;
		if(Physics.Raycast(ray, out hit, Constants.Explosive_MaxDistance, Constants.BulletCollisionLayerMask)) {
			Global.EXPLOSIVE_THROW_DISTANCE = hit.distance;
		}
		GameController.GetPlayerScript().ThrowExplosive(explosiveType);
	}

	void Event_Action_Sheld_OnDown() {
		GameController.GetPlayerScript().UseSheld();
	}

	void Event_Action_SuperSheld_OnDown() {
		GameController.GetPlayerScript().UseSupperSheld();
	}

	void Event_Action_RecoverHP_OnDown() {
		GameController.GetPlayerScript().UseRecoverHP();
	}

	void Event_Action_SuperRecoverHP_OnDown() {
		GameController.GetPlayerScript().UseSuperRecoverHP();
	}

	void Event_Action_X2Damage_OnDown() {
		GameController.GetPlayerScript().UseX2Damage();
	}

	void Event_Action_Zoom_OnDown() {
		// A press while zoomed, or with a gun that cannot zoom, unzooms instead, so the button
		// toggles. Zooming takes the gun's field of view, shows its scope mask if it has one, and
		// swaps in the zoom-mode touch sensitivity.
		if(!zoomed && GameController.GetPlayerScript().isGunZoomable()) {
			GunController gun = GameController.GetPlayerScript().GetGunScript();
			Camera.main.fieldOfView = gun.zoomFov;
			View(Constants.ObjectNames.UI_Layer_Mask).gameObject.SetActive(gun.zoomMask);
			// The InputController sits on the camera's parent; Unzoom restores the normal
			// sensitivity there.
			Camera.main.transform.parent.GetComponent<InputController>().touchSensitivity = Global.GetSensitivityInZoomMode();
			zoomed = true;
		}
		else {
			Unzoom();
		}
	}

	/// <summary>
	/// Restores the default field of view, hides the mask and resets sensitivity, whether or not
	/// zoomed was set.
	/// </summary>
	void Unzoom() {
		Camera.main.fieldOfView = Constants.Camera_Default_Zoom;
		View(Constants.ObjectNames.UI_Layer_Mask).gameObject.SetActive(false);
		Camera.main.transform.parent.GetComponent<InputController>().touchSensitivity = Global.GetSensitivity();
		zoomed = false;
	}

	void Event_Action_Crouch_OnDown() {
		_crouch = !_crouch;
	}

	void Event_Action_Menu_OnDown() {
		// Leaves the mission at once: no result panel opens and no reward is recorded.
		Application.LoadLevel("Menu");
	}

	public void Show_UI_Panel_OfferedAd_Dialog() {
		transform.FindChild("UI_Panel_OfferedAd").gameObject.SetActive(true);
	}

	public void Show_UI_Panel_OfferedUpgrade_Dialog() {
		transform.FindChild("UI_Panel_OfferedUpgrade").gameObject.SetActive(true);
	}

	// ---- events

	void Event_GameCompleted() {
		// Without this, a held fire button would keep Update calling Shoot for an automatic gun
		// after the game ended.
		firing = false;
		if(Global.GAME_STATUS == Constants.GameStatus.Win) {
			// The result panel reads the rewards and stars as they stand, so the mission is
			// recorded only after it is shown.
			transform.FindChild("UI_Panel_Result").gameObject.SetActive(true);
			RecordMission();
		}
		else {
			transform.FindChild("UI_Panel_Lose").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Rewards come from Global for the current group and mission. Money is the mission's reward
	/// plus the bonus money collected in play.
	/// </summary>
	void RecordMission() {
		int groupId = Global.CURRENT_MISSION_GROUP_ID;
		int missionId = Global.CURRENT_MISSION_ID;
		int exp = Global.GetEXPReward(groupId, missionId);
		// Experience doubles only when x2 EXP is chosen and at least one X2Exp supply is owned, so
		// a reward of 150 becomes 300; this method only checks the count and does not lower it.
		if(Global.USE_X2_EXP && Global.GetSupplyAmount(Constants.SupplyType.X2Exp) > 0) {
			exp *= 2;
		}
		Global.AddMoney(Global.GetMoneyReward(groupId, missionId) + Global.CURRENT_BONUS_MONEY);
		// BroadcastMessage reaches this object and all its children, so every HUD money view can
		// redraw.
		BroadcastMessage("UpdateMoneyEvent");
		Global.AddPlayerExp(exp);
		// Objective ids run from 1 to 3, and each passed objective collects its star.
		for(int objectiveId = 1; objectiveId <= 3; objectiveId++) {
			if(Global.GetObjective(groupId, missionId, objectiveId).IsPassed()) {
				Global.CollectObjectiveStar(groupId, missionId, objectiveId);
			}
		}
	}

	void Event_UpdateBonusMoney() {
		transform.FindChild("UI_Text_Bonus").GetComponent<Text>().text = Global.CURRENT_BONUS_MONEY.ToString();
	}

	void Event_UpdateGunBullet() {
		Transform panel = View(Constants.ObjectNames.UI_Panel_Gun);
		panel.FindChild("UI_Text_Ammo").GetComponent<Text>().text = GameController.GetPlayerScript().GetGunAmmo().ToString();
		panel.FindChild("UI_Text_TotalAmmo").GetComponent<Text>().text = GameController.GetPlayerScript().GetGunAmmoInMagazine().ToString();
	}

	/// <summary>
	/// After a gun switch, sets the gun name, shows the plus or the dot crosshair, and shows the
	/// zoom button only for guns that allow zoom.
	/// </summary>
	void Event_SwitchGunDone() {
		GunController gun = GameController.GetPlayerScript().GetGunScript();
		View(Constants.ObjectNames.UI_Panel_Gun).FindChild("UI_Text_GunName").GetComponent<Text>().text = Global.GetGunNameByType(gun.gunType);
		View(Constants.ObjectNames.UI_Crosshair_Plus).gameObject.SetActive(gun.plusCrosshair);
		View(Constants.ObjectNames.UI_Crosshair_Dot).gameObject.SetActive(!gun.plusCrosshair);
		View(Constants.ObjectNames.UI_Layer_Zoom).gameObject.SetActive(gun.allowZoom);
		// Without this, the camera would stay zoomed with a gun that has no zoom button to leave
		// zoom.
		if(zoomed && !gun.allowZoom) Unzoom();
		Event_UpdateGunBullet();
	}

	/// <summary>
	/// Stopping by name first restarts the loader from empty when a new reload begins during one.
	/// </summary>
	void Event_DisplayReloadTime(float reloadTime) {
		StopCoroutine("DisplayReloadTime");
		StartCoroutine("DisplayReloadTime", reloadTime);
	}

	/// <summary>
	/// Fills the circle from 0 to 1 over reloadTime seconds: with 2 s, it shows 0.25 after 0.5 s. A
	/// reloadTime of zero skips the loop, so the circle shows full at once.
	/// </summary>
	IEnumerator DisplayReloadTime(float reloadTime) {
		Image loader = View(Constants.ObjectNames.UI_CirleLoader).GetComponent<Image>();
		loader.gameObject.SetActive(true);
		float time = 0f;
		while(time < reloadTime) {
			loader.fillAmount = time / reloadTime;
			yield return null;
			time += Time.deltaTime;
		}
		// The loader stays visible and full until a cancel or reload-done event hides it.
		loader.fillAmount = 1f;
	}

	void Event_CancelDisplayReloadTime() {
		StopCoroutine("DisplayReloadTime");
		View(Constants.ObjectNames.UI_CirleLoader).gameObject.SetActive(false);
	}

	void Event_PlayerReloadAmmoDone() {
		// A finished reload hides the loader the same way a cancel does.
		Event_CancelDisplayReloadTime();
	}

	void Event_CrosshairStart(Constants.GunType gunType) {
		// The state is picked from the current gun's fire mode, and its name is the enum value's
		// text.
		Constants.AniCrosshair state = IsAutomatic() ? Constants.AniCrosshair.CrosshairPlus_AutoGun : Constants.AniCrosshair.CrosshairPlus;
		View(Constants.ObjectNames.UI_Crosshair_Plus).GetComponent<Animator>().Play(state.ToString());
	}

	void Event_CrosshairStop(Constants.GunType gunType) {
		View(Constants.ObjectNames.UI_Crosshair_Plus).GetComponent<Animator>().Play(Constants.AniCrosshair.CrosshairPlus_AutoGun_Stop.ToString());
	}

	void Event_UpdateGrenade() {
		// Grenade and smoke bomb buttons sit under the explosive view, not among the five supply
		// buttons.
		SetAmount(View(Constants.ObjectNames.UI_View_Explosive).FindChild("UI_Button_Grenade"), Constants.SupplyType.Grenade);
	}

	void Event_UpdateSmokeBomb() {
		SetAmount(View(Constants.ObjectNames.UI_View_Explosive).FindChild("UI_Button_SmokeBomb"), Constants.SupplyType.SmokeBomb);
	}

	/// <summary>
	/// Refreshes the count on one supply button, or on all of them for -1.
	/// </summary>
	void Event_UpdateSupplyAmount(int supplyType) {
		// Walks the five supply types in step with their buttons: (int)SuperShield redraws index 1
		// only, and -1 redraws all five plus both explosive buttons.
		for(int i = 0; i < 5; i++) {
			Constants.SupplyType type = SupplyTypes[i];
			if(supplyType == -1 || supplyType == (int)type) SetAmount(View(SupplyButtons[i]), type);
		}
		if(supplyType == -1) {
			Event_UpdateGrenade();
			Event_UpdateSmokeBomb();
		}
	}

	/// <summary>
	/// Parallel arrays: SupplyTypes[i] belongs to SupplyButtons[i], and both loops use a fixed
	/// count of 5, so both arrays must keep five entries in the same order.
	/// </summary>
	static readonly Constants.SupplyType[] SupplyTypes = {
		Constants.SupplyType.Shield, Constants.SupplyType.SuperShield, Constants.SupplyType.RecoverHP,
		Constants.SupplyType.SuperRecoverHP, Constants.SupplyType.X2Damage };
	static readonly Constants.ObjectNames[] SupplyButtons = {
		Constants.ObjectNames.UI_Button_Sheld, Constants.ObjectNames.UI_Button_SuperSheld, Constants.ObjectNames.UI_Button_RecoverHP,
		Constants.ObjectNames.UI_Button_SuperRecoverHP, Constants.ObjectNames.UI_Button_X2_Damage };

	void SetAmount(Transform button, Constants.SupplyType supplyType) {
		int amount = Global.GetSupplyAmount(supplyType);
		button.FindChild("UI_Text_Amount").GetComponent<Text>().text = amount.ToString();
		// A supply with none left gets a disabled button.
		button.GetComponent<Button>().interactable = amount > 0;
	}

	/// <summary>
	/// message must hold "type" as a boxed SupplyType and "duration" as a boxed float, or the casts
	/// throw; types not in SupplyTypes, such as Grenade, start no timer.
	/// </summary>
	void Event_DisplaySupplyTimer(Hashtable message) {
		Constants.SupplyType type = (Constants.SupplyType)message["type"];
		for(int i = 0; i < 5; i++) {
			if(SupplyTypes[i] == type) StartCoroutine(DisplaySupplyTimer(View(SupplyButtons[i]), (float)message["duration"]));
		}
	}

	/// <summary>
	/// Drains the timer image from full to empty, then hides it: with a 10 s duration it shows 0.7
	/// at 3 s.
	/// </summary>
	IEnumerator DisplaySupplyTimer(Transform button, float duration) {
		Image timer = button.FindChild("UI_Image_Timer").GetComponent<Image>();
		timer.gameObject.SetActive(true);
		float time = 0f;
		while(time < duration) {
			timer.fillAmount = 1f - time / duration;
			yield return null;
			time += Time.deltaTime;
		}
		timer.gameObject.SetActive(false);
	}

	void Event_UpdatePlayerHpUI(float hp) {
		// hp is a fraction of full health; fillAmount clamps it to 0 to 1.
		View(Constants.ObjectNames.UI_Panel_HP).FindChild("UI_Image_HP").GetComponent<Image>().fillAmount = hp;
	}

	/// <summary>
	/// message holds "type", a WarningType whose name is the child of the warning view to show, and
	/// "duration", a boxed float in seconds.
	/// </summary>
	void Event_Warning(Hashtable message) {
		Constants.WarningType type = (Constants.WarningType)message["type"];
		StartCoroutine(DisplayWarning(View(Constants.ObjectNames.UI_View_Warning).FindChild(type.ToString()), (float)message["duration"]));
	}

	IEnumerator DisplayWarning(Transform warning, float duration) {
		warning.gameObject.SetActive(true);
		yield return new WaitForSeconds(duration);
		warning.gameObject.SetActive(false);
	}

	void Event_UpdateSquadmate1HpUI(float hp) {
		SetSquadmateHp(1, hp);
	}

	void Event_UpdateSquadmate2HpUI(float hp) {
		SetSquadmateHp(2, hp);
	}

	void Event_UpdateSquadmate3HpUI(float hp) {
		SetSquadmateHp(3, hp);
	}

	/// <summary>
	/// index 1 to 3 picks UI_Image_Squadmate1 to 3 under the squad panel, and hp is its fill from 0
	/// to 1.
	/// </summary>
	void SetSquadmateHp(int index, float hp) {
		transform.FindChild("UI_Panel_Squad").FindChild("UI_Image_Squadmate" + index).GetComponent<Image>().fillAmount = hp;
	}
}
