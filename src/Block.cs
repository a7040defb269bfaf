/*
 * Drives one AI-controlled human, either an enemy or a squad member, and handles its weapons,
 * aiming animation, damage and death. The AIMonoBehaviour base calls the protected Event_*
 * overrides, which start AI_* routines. Those routines drive the Animator and the GunController or
 * ExplosiveWeaponController, then report back by sending an Event_*Done message to this transform.
 * Shooting, reloading and throwing share the _shooting, _reloading and _throwing flags, so each
 * blocks the others, and bodyHorizontalValue carries the upper-body twist from one aim to the
 * next. Start must run first: it caches the controller, animator and weapon holder, and equips
 * weapons and builds the health bar only at the end of the frame.
 */
using UnityEngine;
using System;
using System.Collections;

public class Block : AIMonoBehaviour {

	/// <summary>
	/// The health bar reads this field by name through RemoteIntHealth (fieldName "hp"), so
	/// renaming it breaks that link. It is clamped to 0 on a bullet kill and to MaxHP when healed.
	/// </summary>
	[HideInInspector]	public int						hp;

	private GameController					gameController;
	private Animator						blockAnimator;
	private Transform						blockObject;
	private GameObject						gameControllerObj;

	private Settings						settings;

	private GunController					gunScript;
	private GunSetting						gunSetting;
	private ExplosiveWeaponController		explosiveScript;
	private ExplosiveSetting				explosiveSetting;

	private Transform						weaponHolder;
	private HealthBar						healthScript;

	/// <summary>
	/// The last value written to the Body_Horizontal_f animator parameter. LookImmidiate and
	/// AI_LookTarget add their offset to it, and AI_Run, AI_Crouch and Death set the parameter back
	/// to 0.
	/// </summary>
	private float							bodyHorizontalValue;
	/// <summary>
	/// Set for a whole Single_Shoot cycle, or from the first full-auto round until
	/// FullAuto_ShootEnd. While it is set, reloads and throws are refused, and AI_SimulateShoot
	/// waits for it to clear before reporting Event_AttackDone.
	/// </summary>
	private bool							_shooting = false;
	private bool							_reloading = false;
	/// <summary>
	/// The earliest Time.time at which FullAuto_Shoot may fire again. For example, a round fired at
	/// 5.0 s with a shoot time of 0.1 s sets it to 5.1 s.
	/// </summary>
	private float							_nextShootableTime = 0f;
	private bool							_throwing = false;
	/// <summary>
	/// Stops RecoverHP from stacking while one heal is already pending on this block.
	/// </summary>
	private bool							_restoringHp = false;

	public bool								hasExplosive;

	public Constants.EnemyStatus 			status			{ get; private set; }
	public bool								crouchShooting	{ get; private set; }
	/// <summary>
	/// The side this block's weapons hit. It is passed to Configuration_Enemy on both weapons.
	/// AI_LookTarget aims at a random playing enemy when it is Enemy, and AI_Recover heals only
	/// blocks whose value is Player.
	/// </summary>
	public Constants.DamageTarget			target			{ get; set; }
	/// <summary>
	/// Compared with ObjectLayers.Squad and ObjectLayers.Enemy to choose attack targets, squad HUD
	/// updates and how a death is reported.
	/// </summary>
	public int								layer			{ get; set; }
	public int								MaxHP			{ get; set; }

	public Constants.Levels					level			{ get; set; }
	public Constants.GunType				gunType			{ get; set; }
	public Constants.HumanPositions 		positionState	{ get; private set; }
	public Constants.ExplosiveType			explosiveType	{ get; set; }


#region MonoBehaviour Loops
	////////////////////////////////////////////////////////////////////////////
	void Start() {
		this.status = Constants.EnemyStatus.Alive;
		this.crouchShooting = false;
		this.positionState = Constants.HumanPositions.Stand;

		// Settings supplies every prefab used here: guns, explosives, health bar, blood, restore,
		// pause and death effects.
		this.settings 			= Global.GetSettings();

		this.gameControllerObj 	= GameObject.Find(Constants.ObjectNames.GameController.ToString());
		// If no object with the GameController name exists, Find returns null and this line
		// throws.
		this.gameController 	= gameControllerObj.GetComponent<GameController>();
		
		// The first child is the animated body. Aiming writes a yaw to its local rotation on top
		// of the root's LookAt.
		this.blockObject		= this.transform.GetChild(0);
		this.blockAnimator 		= this.blockObject.GetComponent<Animator>();
		// With root motion off, the animation clips do not move the transform.
		this.blockAnimator.applyRootMotion = false;

		this.weaponHolder 		= Utils.SearchHierarchyByName(this.transform, Constants.ObjectNames.SimpleMilitary_Weapons.ToString());
		// Both coroutines wait for the end of this frame. By the time LoadUI sets the texts a
		// frame later, EquipWeapons has already filled gunSetting.
		StartCoroutine(EquipWeapons());
		StartCoroutine(LoadUI());
	}

	////////////////////////////////////////////////////////////////////////////
	void Update() {
		// Nothing updates unless the game is in Play status.
		if (Global.GAME_STATUS != Constants.GameStatus.Play)
			return;

		if (this.status == Constants.EnemyStatus.Alive && this.healthScript != null) {
			if (this.healthScript.visible) {
				// Y is zeroed on both points, so the distance is horizontal only. A block at (3,
				// 2, 4) and a player at (0, 0, 0) are 5 apart, which formats as "5M"; "0M" rounds
				// to a whole number followed by the letter M.
				var blockPosition	= new Vector3(this.transform.position.x, 0f, this.transform.position.z);
				var playerPosition	= new Vector3(this.gameController.GetFPSPlayer().position.x, 
												0f, 
												this.gameController.GetFPSPlayer().position.z);
				float distance	= Vector3.Distance(blockPosition, playerPosition);
				var text		= distance.ToString("0M");
				healthScript.SetText3(text);
			}
		}
	}
#endregion


#region UI
	////////////////////////////////////////////////////////////////////////////
	IEnumerator LoadUI() {
		// The bar is created at one end of frame and filled at the next, so the newly added
		// HealthBar gets a frame before the SetText calls.
		yield return new WaitForEndOfFrame();
		UI_LoadHealthBar();
		
		yield return new WaitForEndOfFrame();
		UI_SetHealthBarValues();
	}

	////////////////////////////////////////////////////////////////////////////
	void UI_LoadHealthBar() {
		var model				= this.settings.enemyHealthBar.prefab;
		// The HealthBar is added as a component on this object and is removed again through
		// UI_DestroyUIBar at death.
		healthScript			= this.gameObject.AddComponent<HealthBar>();
		healthScript.HealthbarPrefab = model as RectTransform;

		var link				= new RemoteIntHealth();
		link.targetScript		= this;
		link.fieldName			= "hp";

		healthScript.healthLink	= link;
		healthScript.yOffset	= this.settings.enemyHealthBar.position.y;
		healthScript.scale		= this.settings.enemyHealthBar.scale.y;

		// The bar shows only the status texts and icons, not the numeric health.
		healthScript.showHealthInfo = false;
		healthScript.showStatusInfo = true;
	}

	////////////////////////////////////////////////////////////////////////////
	void UI_SetHealthBarValues() {
		var levelString = this.level.ToString();
		this.healthScript.SetText1(levelString.ToUpper());
		
		// gunSetting stays null when EquipGun found no setting or prefab, and in that case the gun
		// name text is skipped.
		if (this.gunSetting != null) {
			var gunName 		= gunSetting.gunClass.ToString();
			// The enum name is split at its capitals and trimmed for display.
			var splitText		= Utils.SplitCamelCase(gunName).Trim();
			this.healthScript.SetText2(splitText);
		}

		if (this.hasExplosive)
			this.healthScript.iconGrenade = this.explosiveType;
		else
			this.healthScript.iconGrenade = Constants.ExplosiveType.None;

		
		// An RPG carrier shows the RPG icon, and this replaces any grenade icon chosen just above.
		if (this.gunType == Constants.GunType.RPG) {
			this.healthScript.iconGrenade = Constants.ExplosiveType.None;
			this.healthScript.iconRPG = true;
		} else {
			this.healthScript.iconRPG = false;
		}

	}

	////////////////////////////////////////////////////////////////////////////
	void UI_DestroyUIBar() {
		healthScript.Destroy();
	}

	////////////////////////////////////////////////////////////////////////////
	void UI_UpdateSquadmateHP() {
		// Only squad members have HUD slots, so enemies return here.
		if (this.layer != (int)Constants.ObjectLayers.Squad)
			return;

		// The cast to float avoids integer division: hp 30 and MaxHP 120 give 0.25. A MaxHP of 0
		// gives Infinity, or NaN when hp is also 0.
		var fillAmount			= (float)this.hp/this.MaxHP;
		var humanSquadID		= Global.GetSquadmateID(this.gunType);
		var blockSquadIDs 		= Global.GetEquippedSquadmateID();
		// The squadmate's position in the equipped list picks HUD slot 1, 2 or 3. An index of -1
		// or above 2 sends nothing.
		var index 				= blockSquadIDs.IndexOf(humanSquadID);
		
		var uiController		= GameController.GetUIController();
		if (index == 0)
			uiController.BroadcastMessage("Event_UpdateSquadmate1HpUI", fillAmount);
		else if (index == 1)
			uiController.BroadcastMessage("Event_UpdateSquadmate2HpUI", fillAmount);
		else if (index == 2)
			uiController.BroadcastMessage("Event_UpdateSquadmate3HpUI", fillAmount);
	}
#endregion


#region weapons and bullet

	////////////////////////////////////////////////////////////////////////////
	IEnumerator EquipWeapons() {
		yield return new WaitForEndOfFrame();

		// gunType and hasExplosive are read only now, one end-of-frame after Start.
		EquipGun(this.gunType);
		if (hasExplosive)
			EquipExplosive(this.explosiveType);
	}

	////////////////////////////////////////////////////////////////////////////
	void EquipGun(Constants.GunType gunType) {
		// Equipping the gun type already held does nothing.
		if (this.gunSetting != null && this.gunSetting.gunType == gunType)
			return;
		
		var gunSetting						= LoadGunSetting(gunType);
		// If no setting or no prefab exists, the current gun is kept and nothing changes.
		if (gunSetting == null || gunSetting.gun == null)
			return;

		if (this.gunSetting != null) {
			// The old gun is found under weaponHolder by its setting name, which is the name given
			// to each clone below, and destroyed at once so the name is free for the new clone.
			var curGunObj					= weaponHolder.FindChild(this.gunSetting.name);
			MonoBehaviour.DestroyImmediate(curGunObj.gameObject);
		}

		var clone							= MonoBehaviour.Instantiate(gunSetting.gun, Vector3.zero, Quaternion.identity) as Transform;
		// The clone stays inactive while it is parented and placed, and is switched on only once
		// its local transform is final.
		clone.gameObject.SetActive(false);
		clone.parent						= weaponHolder;
		clone.name							= gunSetting.name;
		clone.localPosition					= gunSetting.position;
		clone.localRotation					= Quaternion.Euler(gunSetting.rotation);
		clone.localScale					= new Vector3(1f, 1f, 1f);
		clone.gameObject.SetActive(true);
		// The animator's weapon pose follows the gun type's integer value.
		this.blockAnimator.SetInteger(Constants.AniEnemyParams.WeaponType_int.ToString(), (int)gunType);

		this.gunScript						= clone.GetComponent<GunController>();
		this.gunSetting						= gunSetting;

		this.gunScript.gunnerLevel			= this.level;
		this.gunScript.Configuration_Enemy(this.target);
		// The gun gets the largest int as its total ammo and a full magazine.
		this.gunScript.SetTotalAmmo(Int32.MaxValue);
		this.gunScript.SetAmmoInGun(this.gunScript.magazineSize);

		var gunAudio						= clone.GetComponent<AudioSource>();
		gunAudio.volume						= Constants.SoundEnemyShoot;
	}

	////////////////////////////////////////////////////////////////////////////
	void EquipExplosive(Constants.ExplosiveType explosiveType) {
		if (this.explosiveSetting != null && this.explosiveSetting.explsiveType == explosiveType)
			return;
		
		var explosiveSetting				= LoadExplosiveSetting(explosiveType);
		if (explosiveSetting == null || explosiveSetting.explosive == null)
			return;

		if (this.explosiveSetting != null) {
			var curExpObj					= weaponHolder.FindChild(this.explosiveSetting.name);
			MonoBehaviour.DestroyImmediate(curExpObj.gameObject);
		}

		// Unlike the gun, the explosive clone is never activated here. ProcessThrowExplosive
		// switches it on only while throwing.
		var clone							= MonoBehaviour.Instantiate(explosiveSetting.explosive, Vector3.zero, Quaternion.identity) as Transform;
		clone.gameObject.SetActive(false);
		clone.parent						= weaponHolder;
		clone.name							= explosiveSetting.name;
		clone.localPosition					= explosiveSetting.position;
		clone.localRotation					= Quaternion.Euler(explosiveSetting.rotation);
		clone.localScale					= new Vector3(1f, 1f, 1f);

		this.explosiveScript				= clone.GetComponent<ExplosiveWeaponController>();
		this.explosiveSetting				= explosiveSetting;

		// Grenade damage comes from the block's level, rounded to an int.
		this.explosiveScript.damage			= Mathf.RoundToInt(Global.GetGrenadeDamageByLevel(this.level));
		this.explosiveScript.Configuration_Enemy(this.target);
	}

	////////////////////////////////////////////////////////////////////////////
	void DeactiveGun() {
		this.gunScript.transform.gameObject.SetActive(false);
	}
#endregion


#region Shoot and Reload
	////////////////////////////////////////////////////////////////////////////
	public void Shoot(Vector3 target) {
		// Calls during a throw or reload are ignored. Gun types not listed in either branch never
		// fire.
		if (this._throwing || this._reloading)
			return;

		if (this.gunScript.gunType == Constants.GunType.HandGun 
			|| this.gunScript.gunType == Constants.GunType.ShotGun
			|| this.gunScript.gunType == Constants.GunType.SniperGun
			|| this.gunScript.gunType == Constants.GunType.SniperGun2
			|| this.gunScript.gunType == Constants.GunType.RPG)
		{
			// These types fire one timed cycle per call. Single_Shoot ignores calls while a cycle
			// is running.
			StartCoroutine(Single_Shoot(target));
		}
		else if (this.gunScript.gunType == Constants.GunType.AutoGun 
				|| this.gunScript.gunType == Constants.GunType.AutoGun2 
				|| this.gunScript.gunType == Constants.GunType.SubMachineGun
				|| this.gunScript.gunType == Constants.GunType.MiniGun)
		{
			// These types fire at most one round per call. FullAuto_Shoot rate-limits the calls,
			// and AI_SimulateShoot makes one per frame.
			StartCoroutine(FullAuto_Shoot(target));
		}
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator Single_Shoot(Vector3 target) {
		// One complete shot cycle. For a non-shotgun with a shoot time of 1.0 s and a delay of 0.3
		// s, it waits 0.25 s, then 0.3 s, fires, waits 0.7 s, then 0.25 s: 1.5 s in all.
		if (this._shooting)
			yield break;
		
		LookImmidiate(target);
		
		this._shooting				= true;
		float timePerRound			= this.gunScript.GetShootTime();
		float speed					= this.gunScript.GetAniShootSpeed();
		float delayShootTime		= this.gunScript.GetDelayShootTime();

		this.blockAnimator.speed	= speed;
		this.blockAnimator.SetBool(Constants.AniEnemyParams.Shoot_b.ToString(), true);

		if (this.gunScript.gunType != Constants.GunType.ShotGun)
			yield return new WaitForSeconds(0.25f);

		// Delays below 0.01 s are skipped, and the full shoot time is then kept.
		if (delayShootTime >= 0.01f) {
			yield return new WaitForSeconds(delayShootTime);
			timePerRound			-= delayShootTime;
		}

		// A block that died during the waits returns without firing. Death has already cancelled
		// the shot and reset the animator.
		if (this.status == Constants.EnemyStatus.Death)
			yield break;

		// The gun is given the shooter's current position before each round.
		this.gunScript.gunnerPosition = this.transform.position;
		this.gunScript.ShootTarget(target);
		yield return new WaitForSeconds(timePerRound);

		this.blockAnimator.SetBool(Constants.AniEnemyParams.Shoot_b.ToString(), false);
		if (this.gunScript.gunType != Constants.GunType.ShotGun)
			yield return new WaitForSeconds(0.25f);
		else
			yield return new WaitForSeconds(0.5f);

		this.blockAnimator.speed	= 1f;
		this.gunScript.ShootEnd();
		this._shooting				= false;

		// The gun type is sent with the message so receivers on this object know which kind of
		// shot ended.
		this.transform.SendMessage("Event_ShootEnd", this.gunScript.gunType);
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator FullAuto_Shoot(Vector3 target) {
		// Calls that arrive before _nextShootableTime are dropped, so the gun's shoot time sets
		// the fire rate even when this is called every frame.
		if (Time.time < this._nextShootableTime)
			yield break;

		LookImmidiate(target);

		// The Shoot and FullAuto animator bools are set only on the first round of a burst, and
		// stay on until FullAuto_ShootEnd.
		if (!this._shooting) {
			this._shooting = true;
			this.blockAnimator.SetBool(Constants.AniEnemyParams.Shoot_b.ToString(), true);
			this.blockAnimator.SetBool(Constants.AniEnemyParams.FullAuto_b.ToString(), true);
		}
		
		var timePerRound		= this.gunScript.GetShootTime();
		this.gunScript.gunnerPosition = this.transform.position;
		this.gunScript.ShootTarget(target);
		this._nextShootableTime	= Time.time + timePerRound;
	}

	////////////////////////////////////////////////////////////////////////////
	public void FullAuto_ShootEnd() {
		// Does nothing unless a burst is running, and only full-auto types end here. Single_Shoot
		// clears its own flag when its cycle ends.
		if (!this._shooting)
			return;

		if (this.gunScript.gunType == Constants.GunType.AutoGun 
		 || this.gunScript.gunType == Constants.GunType.AutoGun2 
		 || this.gunScript.gunType == Constants.GunType.SubMachineGun
		 || this.gunScript.gunType == Constants.GunType.MiniGun) 
		{
			this._shooting			= false;
			this.blockAnimator.SetBool(Constants.AniEnemyParams.Shoot_b.ToString(), false);
			this.blockAnimator.SetBool(Constants.AniEnemyParams.FullAuto_b.ToString(), false);
			this.gunScript.ShootEnd();

			this.transform.SendMessage("Event_ShootEnd", this.gunScript.gunType);
		}
	}

	////////////////////////////////////////////////////////////////////////////
	public void ReloadAmmo() {
		// Refused while shooting, throwing or already reloading.
		if (this._shooting || this._throwing || this._reloading)
			return;
		
		if (this.gunScript.gunType == Constants.GunType.SniperGun 
		 || this.gunScript.gunType == Constants.GunType.SniperGun2
		 || this.gunScript.gunType == Constants.GunType.RPG
		 || this.gunScript.gunType == Constants.GunType.MiniGun)
		{
			// These types reload with no animation: just the gun's reload time.
			StartCoroutine(ProcessSilentReloadAmmo());
		}
		else
		{
			StartCoroutine(ProcessReloadAmmo());
		}
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator ProcessSilentReloadAmmo() {
		this._reloading				= true;

		this.gunScript.ReloadStart();
		yield return new WaitForSeconds(this.gunScript.reloadTime);

		this.gunScript.ReloadEnd();
		this._reloading				= false;

		this.transform.SendMessage("Event_ReloadDone");
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator ProcessReloadAmmo() {
		// Setting the flag first blocks new shots during the initial 0.5 s pause.
		this._reloading				= true;

		yield return new WaitForSeconds(0.5f);

		// For the animated reload, the total time is 0.5 s plus reloadTime plus 0.25 s, or 0.5 s
		// for a shotgun. The animator speed comes from the gun and is reset to 1 before the final
		// pause.
		this.blockAnimator.speed	= this.gunScript.GetAniReloadSpeed();
		this.blockAnimator.SetBool(Constants.AniEnemyParams.Reload_b.ToString(), true);

		this.gunScript.ReloadStart();
		yield return new WaitForSeconds(this.gunScript.reloadTime);

		this.blockAnimator.SetBool(Constants.AniEnemyParams.Reload_b.ToString(), false);
		this.blockAnimator.speed	= 1f;
		if (this.gunScript.gunType != Constants.GunType.ShotGun)
			yield return new WaitForSeconds(0.25f);
		else
			yield return new WaitForSeconds(0.5f);

		this.gunScript.ReloadEnd();
		this._reloading				= false;

		this.transform.SendMessage("Event_ReloadDone");
	}
#endregion


#region Explosive weapons
	////////////////////////////////////////////////////////////////////////////
	public void ThrowExplosive(Constants.ExplosiveType explosiveType) {
		// Dead blocks and busy blocks ignore the request.
		if (this.status == Constants.EnemyStatus.Death)
			return;

		if (this._shooting || this._throwing || this._reloading)
			return;

		if (!this.hasExplosive) {
			// Without an explosive, the completion message is still sent so the caller gets its
			// Event_ThrowDone.
			this.transform.SendMessage("Event_ThrowDone");
		} else {
			StartCoroutine(ProcessThrowExplosive(explosiveType));
		}
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator ProcessThrowExplosive(Constants.ExplosiveType explosiveType) {
		if (this._throwing)
			yield break;

		this._throwing				= true;
		// The gun and explosive objects are found under weaponHolder by the names Global gives for
		// their types.
		var gun 					= GetGunWeapon(this.gunType);
		var explosive				= GetExplosiveWeapon(this.explosiveType);

		float delayThrowTime		= this.explosiveScript.GetDelayThrowTime();
		float throwTime				= Constants.ExplosiveAniThrowTime;

		// When the controller's Amount is used up, nothing is thrown, but Event_ThrowDone is still
		// sent.
		if (this.explosiveScript.Amount <= 0) {
			this._throwing			= false;
			this.transform.SendMessage("Event_ThrowDone");
			yield break;
		}

		// The throw pose is selected through the same WeaponType_int parameter, and the gun's
		// value is restored after the throw.
		this.blockAnimator.SetInteger(Constants.AniEnemyParams.WeaponType_int.ToString(), Constants.ExplosiveWeaponType);
		yield return new WaitForSeconds(0.25f);

		gun.gameObject.SetActive(false);
		explosive.gameObject.SetActive(true);
		this.blockAnimator.speed	= this.explosiveScript.speed;

		// Any pre-throw delay is taken out of the fixed animation time, so a 0.4 s delay leaves
		// ExplosiveAniThrowTime minus 0.4 s for the wait after the release.
		if (delayThrowTime > 0f) {
			yield return new WaitForSeconds(delayThrowTime);
			throwTime				-= delayThrowTime;
		}

		// A block that died during the delay throws nothing.
		if (this.status == Constants.EnemyStatus.Death)
			yield break;

		// The throw always aims at the player collider's position, whatever the block's target
		// setting.
		this.explosiveScript.ThrowTarget(GameController.GetPlayerCollider().position);
		// Zero scale hides the hand-held model after release while it stays active. Both the scale
		// and the active state are restored below.
		explosive.localScale		= Vector3.zero;
		yield return new WaitForSeconds(throwTime);

		this.blockAnimator.SetInteger(Constants.AniEnemyParams.WeaponType_int.ToString(), (int)this.gunType);
		this.blockAnimator.speed	= 1f;
		explosive.gameObject.SetActive(false);
		explosive.localScale		= new Vector3(1f, 1f, 1f);

		gun.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.25f);

		this._throwing				= false;
		this.transform.SendMessage("Event_ThrowDone");
	}
#endregion


#region Recover HP

	////////////////////////////////////////////////////////////////////////////
	IEnumerator RecoverHP() {
		// Each call adds (level index + 1) × AICorpsmanRecoverHPAmount after
		// AICorpsmanRecoverHPDuration, capped at MaxHP. For example, level index 2 heals three
		// times the amount. No heal is applied if the block died during the wait.
		if (this.status == Constants.EnemyStatus.Death)
			yield break;

		if (this._restoringHp)
			yield break;

		// The flag is set before the first yield. When AI_Recover starts this again for a second
		// collider of the same block in the same loop, that call exits at once.
		this._restoringHp			= true;

		var fx						= this.settings.enemyRestoreFX.prefab;
		// The restore effect is parented to this block, so it moves with the block.
		var clone					= Instantiate(fx, this.transform.position, Quaternion.identity) as Transform;

		clone.parent				= this.transform;
		clone.localPosition			= this.settings.enemyRestoreFX.position;
		clone.localRotation			= Quaternion.Euler(this.settings.enemyRestoreFX.rotation);
		clone.localScale			= this.settings.enemyRestoreFX.scale;

		yield return new WaitForSeconds(Constants.AICorpsmanRecoverHPDuration);

		if (this.status != Constants.EnemyStatus.Death) {
			int amount				= ((((int)this.level)+1) * Constants.AICorpsmanRecoverHPAmount);
			this.hp					+= amount;

			if (this.hp > this.MaxHP)
				this.hp				= this.MaxHP;
		}

		this._restoringHp			= false;
	}
#endregion


#region Animation Event
	////////////////////////////////////////////////////////////////////////////
	void AI_Run() {
		if (this.status == Constants.EnemyStatus.Death)
			return;

		// Running always happens standing, so a crouch is cancelled first.
		if (this.positionState == Constants.HumanPositions.Crouch) {
			this.positionState		= Constants.HumanPositions.Stand;
			this.blockAnimator.SetBool(Constants.AniEnemyParams.Crouch_b.ToString(), false);
		}

		// The body twist and the Animation_int state are reset before moving.
		this.blockObject.localRotation	= Quaternion.Euler(Vector3.zero);

		this.bodyHorizontalValue							= 0f;
		this.blockAnimator.SetFloat(Constants.AniEnemyParams.Body_Horizontal_f.ToString(), this.bodyHorizontalValue);
		this.blockAnimator.SetInteger(Constants.AniEnemyParams.Animation_int.ToString(), 0);

		// The run target comes from the BlockAI component on the same object, which also receives
		// the speed.
		var aiScript					= this.transform.GetComponent<BlockAI>();
		var v3Target					= aiScript.target.position;
		float aniSpeed					= 1f;
		float runSpeed					= 10f;

		float distance					= Vector3.Distance(this.transform.position, v3Target);
		// Within 4.5 units of the target, both move speed and animation speed are halved: 10
		// becomes 5, and 1 becomes 0.5.
		if (distance <= 4.5f) {
			aniSpeed					= 0.5f;
			runSpeed					/= 2f;
		}

		aiScript.speed					= runSpeed;
		this.blockAnimator.SetFloat(Constants.AniEnemyParams.Speed_f.ToString(), aniSpeed);
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator AI_TargetReached(Transform targetPoint) {
		// Only nodes with a TargetNode component are cover. There the block stops, turns toward
		// the player over 0.25 s and crouches. Other points leave it standing.
		TargetNode nodeScript			= targetPoint.GetComponent<TargetNode>();
		if (nodeScript) {
			// Crouch shooting needs both the node and the gun to allow it. AI_Attack then picks
			// crouching or standing at random.
			if (nodeScript.crouchShooting && this.gunScript.crouchShooting)
				this.crouchShooting		= true;
			else
				this.crouchShooting		= false;

			var lookPoint				= new Vector3(this.gameController.GetPlayer().position.x, 0f, this.gameController.GetPlayer().position.z);
			this.blockAnimator.SetFloat(Constants.AniEnemyParams.Speed_f.ToString(), 0f);
			iTween.LookTo(this.transform.gameObject, lookPoint, 0.25f);

			this.blockAnimator.SetBool(Constants.AniEnemyParams.Crouch_b.ToString(), true);
			this.positionState			= Constants.HumanPositions.Crouch;
		} else {
			this.positionState			= Constants.HumanPositions.Stand;
		}

		yield return new WaitForSeconds(0.25f);
		// Event_SwitchDone is sent 0.25 s later, in both branches.
		this.transform.SendMessage("Event_SwitchDone");
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator AI_Crouch() {
		// Crouching also zeroes the body twist and the body yaw, and Event_CrouchDone follows 0.25
		// s later.
		if (this.status == Constants.EnemyStatus.Death)
			yield break;

		this.blockAnimator.SetBool(Constants.AniEnemyParams.Crouch_b.ToString(), true);
		this.bodyHorizontalValue		= 0f;
		this.blockAnimator.SetFloat(Constants.AniEnemyParams.Body_Horizontal_f.ToString(), 0f);
		this.blockObject.localRotation	= Quaternion.Euler(Vector3.zero);

		this.positionState				= Constants.HumanPositions.Crouch;

		yield return new WaitForSeconds(0.25f);
		this.transform.SendMessage("Event_CrouchDone");
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator AI_StandUp() {
		// Standing up keeps bodyHorizontalValue but resets the body yaw, and Event_StandUpDone
		// follows 0.25 s later.
		if (this.status == Constants.EnemyStatus.Death)
			yield break;

		this.blockAnimator.SetBool(Constants.AniEnemyParams.Crouch_b.ToString(), false);
		this.blockObject.localRotation	= Quaternion.Euler(Vector3.zero);
		
		this.positionState				= Constants.HumanPositions.Stand;

		yield return new WaitForSeconds(0.25f);
		this.transform.SendMessage("Event_StandUpDone");
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator AI_LookUp(float duration) {
		if (this.status == Constants.EnemyStatus.Death)
			yield break;

		// The block first turns to its target for 0.25 s while this waits 0.5 s, and that 0.5 s is
		// taken from the duration.
		StartCoroutine(AI_LookTarget(0.25f));
		duration						-= 0.5f;	
		yield return new WaitForSeconds(0.5f);	

		//turn on the shooter's look up effect
		if (this.target == Constants.DamageTarget.Player)
			this.gunScript.StartLookUp();

		// The sway runs for the remaining duration minus 0.25 s. A duration of 3 s gives 0.5 s of
		// aiming and about 2.25 s of sway.
		float aniDuration				= duration - 0.25f;

		float currentHozValue			= this.bodyHorizontalValue;

		float _times					= 0f;
		float _max						= Constants.AISniperLookUpAmplitude;
		float _step						= Constants.AISniperLookUpSpeed;
		float hozValue					= 0f;
		while (_times <= aniDuration) {
			yield return new WaitForEndOfFrame();
			_times						+= Time.deltaTime;

			// The sway moves by a fixed step per frame, not per second. Once the total passes
			// AISniperLookUpAmplitude, the step reverses and the limit drops to 0.1, so the first
			// sweep is wide and the later ones oscillate in a narrow band.
			hozValue					+= Mathf.Abs(_step);
			if (hozValue > _max) {
				_step					= -_step;
				hozValue				= 0f;
				_max					= 0.1f;
			}

			currentHozValue				+= _step;
			this.blockAnimator.SetFloat(Constants.AniEnemyParams.Body_Horizontal_f.ToString(), currentHozValue);
		}

		// The final sway value is kept as the base for the next aim.
		this.bodyHorizontalValue		= currentHozValue;

		//turn off the shooter's look up effect
		if (this.target == Constants.DamageTarget.Player)
			this.gunScript.StopLookUp();
		
		this.transform.SendMessage("Event_LookUpDone");
	}

	////////////////////////////////////////////////////////////////////////////
	void AI_Switch() {
		if (this.status == Constants.EnemyStatus.Death)
			return;

		// The move fails at once when no free target node is left, or when the current node's
		// group has none.
		if (this.gameController.availTargetNodes.Count <= 0) { 
			this.transform.SendMessage("Event_SwitchFailed");
			return;
		}

		var aiScript					= this.transform.GetComponent<BlockAI>();
		var target						= aiScript.target;
		var nodeScript					= target.GetComponent<TargetNode>();

		// Only nodes in the same group as the current target are candidates.
		var targetList					= gameController.AI_GetTargetNodes(nodeScript.group);
		if (targetList.Count <= 0) { 
			this.transform.SendMessage("Event_SwitchFailed");
			return;
		}

		int randomIndex					= UnityEngine.Random.Range(0, targetList.Count);
		var randTargetTransform			= targetList[randomIndex] as Transform;

		// The chosen node is taken from the free list and the old one is put back, so two blocks
		// do not hold the same node.
		gameController.availTargetNodes.Remove(randTargetTransform);
		gameController.availTargetNodes.Add(target);
		
		aiScript.target					= randTargetTransform;
		// The new target is set before BlockAI is enabled, so movement starts toward the new
		// target.
		aiScript.Enable();
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator AI_Attack(float duration) {
		if (this.status == Constants.EnemyStatus.Death)
			yield break;

		// Position values follow the animator: 0 sets Crouch_b and means crouching, 1 means
		// standing. A block can crouch to shoot only when crouchShooting was set at a cover node.
		int state						= 1;
		if (this.crouchShooting)
			state						= UnityEngine.Random.Range(0, 2);
		
		// A posture change costs 0.25 s. Aiming costs 0.25 s more, counted twice. A 3 s attack
		// that changes posture leaves 2.25 s of shooting.
		if (state != (int)this.positionState) {
			this.positionState			= (Constants.HumanPositions)state;
			if (state == 0) {
				this.blockAnimator.SetBool(Constants.AniEnemyParams.Crouch_b.ToString(), true);
				yield return new WaitForSeconds(0.25f);
				duration				-= 0.25f;
			} else if (state == 1) {
				this.blockAnimator.SetBool(Constants.AniEnemyParams.Crouch_b.ToString(), false);
				yield return new WaitForSeconds(0.25f);
				duration				-= 0.25f;
			}
		}

		StartCoroutine(AI_LookTarget(0.25f));
		duration						-= 0.25f;	

		yield return new WaitForSeconds(0.25f);
		duration						-= 0.25f;

		Vector3 v3Target				= Vector3.zero;
		// A squad member shoots a random playing enemy, aimed 1.5 units above its position, and
		// reports Event_AttackDone at once if there are none or the pick is destroyed.
		if (this.layer == (int)Constants.ObjectLayers.Squad) {
			if (this.gameController.playingEnemies.Count <= 0) {
				this.transform.SendMessage("Event_AttackDone");
				yield break;
			}

			int idx						= UnityEngine.Random.Range(0, this.gameController.playingEnemies.Count);
			var myTarget				= this.gameController.playingEnemies[idx];

			if (Utils.IsDestroyed(myTarget)) {
				this.transform.SendMessage("Event_AttackDone");
				yield break;
			}

			v3Target					= myTarget.position + new Vector3(0, 1.5f, 0);

			if(this.gunScript != null)
				this.gunScript.damageTarget = Constants.DamageTarget.Enemy;
		}
		else if (this.layer == (int)Constants.ObjectLayers.Enemy) {
			// Range(1, 100) yields 1 to 99, so a 40 or lower is a 40-in-99 chance to shoot a squad
			// member instead of the player. RPG carriers never take that branch.
			int rand					= UnityEngine.Random.Range(1, 100);
			if (Global.SQUAD_SELECTED_HUMANS.Count > 0 && this.gunScript.gunType != Constants.GunType.RPG && rand <= 40f) {
				int idx					= UnityEngine.Random.Range(0, Global.SQUAD_SELECTED_HUMANS.Count);
				var myTarget			= (Transform)Global.SQUAD_SELECTED_HUMANS[idx];

				if (myTarget != null && !Utils.IsDestroyed(myTarget)) {
					v3Target			= myTarget.position + new Vector3(0, 1.5f, 0);
					
					if(this.gunScript != null)
						this.gunScript.damageTarget = Constants.DamageTarget.Squad;
				}
				else {
					this.transform.SendMessage("Event_AttackDone");
					yield break;
				}
			} else {
				var target				= GameController.GetPlayerCollider();
				// RPG shots go at the FPS player, and other guns at the player collider.
				if (this.gunScript != null && this.gunScript.gunType == Constants.GunType.RPG) 
					target				= this.gameController.GetFPSPlayer();

				if(this.gunScript != null)
					this.gunScript.damageTarget = Constants.DamageTarget.Player;

				v3Target				= target.position;
			}
		}
		else {
			this.transform.SendMessage("Event_AttackDone");
			yield break;
		}

		StartCoroutine(AI_SimulateShoot(v3Target, duration));
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator AI_LookTarget(float duration) {
		// Turns the root toward the target, then eases the upper-body twist over the given
		// duration, then sets a yaw on the body child for whatever angle is left. The player is
		// the target unless target is Enemy.
		if (this.status == Constants.EnemyStatus.Death)
			yield break;

		this.blockObject.localRotation	= Quaternion.Euler(Vector3.zero);
		
		var lookAt						= GameController.GetPlayerScript().transform.position;
		var colliderPosition			= GameController.GetPlayerCollider().position;

		if (this.target == Constants.DamageTarget.Enemy) {
			if (this.gameController.playingEnemies.Count <= 0)
				yield break;

			int idx						= UnityEngine.Random.Range(0, this.gameController.playingEnemies.Count);
			var myTarget				= this.gameController.playingEnemies[idx];


			if (Utils.IsDestroyed(myTarget)) {
				yield break;
			}

			lookAt						= new Vector3(myTarget.position.x, 0, myTarget.position.z);
			colliderPosition			= myTarget.position + new Vector3(0, 1.5f, 0);
		}
		
		this.transform.LookAt(lookAt);

		var eyeFw						= colliderPosition - this.gunScript.transform.position;
		// Both directions are flattened onto the ground plane, so only the horizontal angle
		// counts.
		var hozFw1						= Vector3.ProjectOnPlane(eyeFw, Vector3.up);
		var hozFw2						= Vector3.ProjectOnPlane(this.gunScript.transform.forward, Vector3.up);

		// Vector3.Angle returns 0 to 180, so subtracting 90 gives -90 to 90, and dividing by 90
		// gives -1 to 1. For example, 120° gives an offset of 30/90 ≈ 0.33. The minigun's angle is
		// not offset, so its value runs from 0 to 2.
		float hAngle					= Vector3.Angle(hozFw1, hozFw2)-90f;
		if (this.gunType == Constants.GunType.MiniGun)
			hAngle						= Vector3.Angle(hozFw1, hozFw2);

		float bodyHozirontal			= hAngle/90f;

		float currentHozValue			= this.bodyHorizontalValue;
		float targetHozValue			= currentHozValue + bodyHozirontal;

		float delta						= targetHozValue - currentHozValue;

		float _times					= 0f;
		while (_times <= duration) {
			yield return new WaitForEndOfFrame();
			_times						+= Time.deltaTime;

			// Each frame adds its share of the change (deltaTime / duration), so the whole change
			// lands after about duration seconds. The cap stops a rising value at the target.
			float step					= Time.deltaTime * delta / duration;
			currentHozValue				+= step;
			if (currentHozValue > targetHozValue)
				currentHozValue			= targetHozValue;

			this.bodyHorizontalValue	= currentHozValue;
			this.blockAnimator.SetFloat(Constants.AniEnemyParams.Body_Horizontal_f.ToString(), this.bodyHorizontalValue);
		}

		// The angle is measured again after the twist, and what remains becomes a body yaw that is
		// never positive: a remaining 20° becomes -20°.
		eyeFw							= colliderPosition - this.gunScript.transform.position;
		hozFw1							= Vector3.ProjectOnPlane(eyeFw, Vector3.up);
		hozFw2							= Vector3.ProjectOnPlane(this.gunScript.transform.forward, Vector3.up);
		
		hAngle							= Vector3.Angle(hozFw1, hozFw2)-90f;
		
		if (this.gunType == Constants.GunType.MiniGun)
			hAngle						= Vector3.Angle(hozFw1, hozFw2);

		float angle						= hAngle;
		if (hAngle > 0)
			angle 						= -hAngle;

		this.blockObject.localRotation	= Quaternion.Euler(new Vector3(0, angle, 0));
	}

	////////////////////////////////////////////////////////////////////////////
	void LookImmidiate(Vector3 lookPoint) {
		if (this.status == Constants.EnemyStatus.Death)
			return;

		// Same calculation as AI_LookTarget but applied in one frame. The root faces the point at
		// ground level, and the full point is used for the twist.
		var lookAt						= new Vector3(lookPoint.x, 0, lookPoint.z);
		this.transform.LookAt(lookAt);

		this.blockObject.localRotation	= Quaternion.Euler(Vector3.zero);

		var eyeFw						= lookPoint - this.gunScript.transform.position;
		var hozFw1						= Vector3.ProjectOnPlane(eyeFw, Vector3.up);
		var hozFw2						= Vector3.ProjectOnPlane(this.gunScript.transform.forward, Vector3.up);

		float hAngle					= Vector3.Angle(hozFw1, hozFw2)-90f;
		if (this.gunType == Constants.GunType.MiniGun)
			hAngle						= Vector3.Angle(hozFw1, hozFw2);

		float bodyHozirontal			= hAngle/90f;

		float currentHozValue			= this.bodyHorizontalValue;
		float targetHozValue			= currentHozValue + bodyHozirontal;

		this.bodyHorizontalValue		= targetHozValue;		
		this.blockAnimator.SetFloat(Constants.AniEnemyParams.Body_Horizontal_f.ToString(), targetHozValue);

		eyeFw							= lookPoint - this.gunScript.transform.position;
		hozFw1							= Vector3.ProjectOnPlane(eyeFw, Vector3.up);
		hozFw2							= Vector3.ProjectOnPlane(this.gunScript.transform.forward, Vector3.up);
		
		hAngle							= Vector3.Angle(hozFw1, hozFw2)-90f;
		if (this.gunType == Constants.GunType.MiniGun)
			hAngle						= Vector3.Angle(hozFw1, hozFw2);

		float angle						= hAngle;
		if (hAngle > 0)
			angle 						= -hAngle;

		this.blockObject.localRotation	= Quaternion.Euler(new Vector3(0, angle, 0));
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator AI_SimulateShoot(Vector3 v3Target, float duration) {
		if (this.status == Constants.EnemyStatus.Death)
			yield break;

		// Time.time is measured from the start, so the loop lasts duration seconds of game time
		// whatever the frame rate.
		float timeAmount				= 0;
		float time						= Time.time;
		while (timeAmount < duration) {
			if (this.status == Constants.EnemyStatus.Death)
				yield break;
			
			yield return new WaitForEndOfFrame();
			timeAmount					= Time.time - time;

			int ammoInGun				= this.gunScript.GetAmmoInGun();
			// Each frame fires while the magazine has ammo and no reload or throw is running.
			// Otherwise any full-auto burst is ended, and firing resumes if ammo returns.
			if (ammoInGun > 0 && !this._reloading && !this._throwing) {
				Shoot(v3Target);
			} else {
				FullAuto_ShootEnd();
			}
		}

		// After the time runs out, any burst is ended. The routine then waits for a running
		// single-shot cycle to clear _shooting, so Event_AttackDone comes after the last shot.
		FullAuto_ShootEnd();
		while (this._shooting) {
			yield return new WaitForEndOfFrame();
		}

		this.transform.SendMessage("Event_AttackDone");
	}

	////////////////////////////////////////////////////////////////////////////
	void AI_Recover() {
		if (this.status == Constants.EnemyStatus.Death)
			return;

		// Every Enemy-layer collider in the radius leads through EnemyCollider.root to its Block.
		// Blocks aimed at the player are healed, and this can include the caller itself.
		Collider[] hitColliders 		= Physics.OverlapSphere(this.transform.position, Constants.AICorpsmanRecoverHPRadius);
		foreach (var hitCollider in hitColliders) {
			int hitLayer				= hitCollider.gameObject.layer;
			if (hitLayer != (int)Constants.ObjectLayers.Enemy)
				continue;

			var enemyColliderScript		= hitCollider.transform.GetComponent<EnemyCollider>();
			var root					= enemyColliderScript.root;
			var blockScript				= root.GetComponent<Block>();

			if (blockScript != null && blockScript.target == Constants.DamageTarget.Player) {
				// The heal coroutine runs on this block's MonoBehaviour, not on the healed one.
				StartCoroutine(blockScript.RecoverHP());
			}
		}

		// Event_RecoverDone is sent at once. The heals finish later, on their own timers.
		this.transform.SendMessage("Event_RecoverDone");
	}

	////////////////////////////////////////////////////////////////////////////
	void AI_Reload() {
		if (this.status == Constants.EnemyStatus.Death)
			return;

		if (!this._reloading) {
			ReloadAmmo();
		}
	}

	////////////////////////////////////////////////////////////////////////////
	IEnumerator AI_Warning(float duration) {
		if (this.status == Constants.EnemyStatus.Death)
			yield break;

		bool warning					= false;	
		var message						= new Hashtable();
		message.Add("duration", duration);

		// Only the first matching warning type is sent, in this order: grenade, smoke bomb,
		// minigun, RPG. With no match, Event_WarningDone is sent at once without waiting.
		if (this.hasExplosive && this.explosiveType == Constants.ExplosiveType.Grenade) {
			message.Add("type", Constants.WarningType.Grenade);
			warning						= true;
		} else if (this.hasExplosive && this.explosiveType == Constants.ExplosiveType.SmokeBomb) {
			message.Add("type", Constants.WarningType.SmokeBomb);
			warning						= true;
		} else if (this.gunType == Constants.GunType.MiniGun) {
			message.Add("type", Constants.WarningType.MiniGun);
			warning						= true;
		} else if (this.gunType == Constants.GunType.RPG) {
			message.Add("type", Constants.WarningType.RPG);
			warning						= true;
		}

		if (warning) {
			var uiController			= GameController.GetUIController();
			// The UI gets a Hashtable with "duration" and "type", and nothing fails if no receiver
			// exists.
			uiController.SendMessage("Event_Warning", message, SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(duration);
		}

		this.transform.SendMessage("Event_WarningDone");
	}
#endregion


#region Events
	////////////////////////////////////////////////////////////////////////////
	private void Event_ShootEnd() {

	}

	////////////////////////////////////////////////////////////////////////////
	private void Event_HitBullet(Hashtable message) {
		if (status == Constants.EnemyStatus.Death)
			return;

		
		var healthString		= String.Empty;
		var fontColor			= Color.white;

		// The sender must supply these keys with exactly these types, or the unboxing casts throw.
		var bodyPart			= (Constants.EnemyPart)message["bodyPart"];
		var gunnerLayer			= (int)message["gunnerLayer"];
		Boolean critical		= (Boolean)message["critical"];
		float collisionAngle	= (float)message["collisionAngle"];
		int damage				= (int)message["damage"];

		var deathType			= Constants.AniEnemyDeath.Back;
		// A collision angle above 120° selects the front death animation, and anything else the
		// back one.
		if (collisionAngle > 120f)
			deathType			= Constants.AniEnemyDeath.Front;
		
		// Only hits to the head by the player get the AIHeadshotDamagePercent multiplier: a factor
		// of 1.5 turns 40 into 60. The HEADSHOT label appears only when that hit kills.
		if (bodyPart == Constants.EnemyPart.Head && gunnerLayer == (int)Constants.ObjectLayers.Player) {
			damage					= Mathf.RoundToInt(damage * Constants.AIHeadshotDamagePercent);
			hp						-= damage;

			if (hp <= 0) {
				hp					= 0;
				healthString		= "HEADSHOT";
				fontColor			= Color.green;
				Death(deathType, bodyPart, Constants.WeaponType.Gun, gunnerLayer);
			} else {
				healthString		= damage.ToString();	
				if (critical)
					fontColor		= Color.red;
			}
		}
		else {
			// Bullets from squad or enemy gunners, and body hits, take plain damage.
			hp						-= damage;

			if (hp <= 0) {
				hp					= 0;
				Death(deathType, bodyPart, Constants.WeaponType.Gun, gunnerLayer);
			}

			healthString			= damage.ToString();	
			if (critical)
				fontColor			= Color.red;
		}

		var hitPoint					= (Vector3) message["hitPoint"];
		// Vector3.zero in "hitPoint" means no hit position, and then no blood or score flash is
		// shown.
		if (hitPoint != Vector3.zero) {
			var bloodFX					= this.settings.enemyBloodFX.prefab;
			var clone					= Instantiate(bloodFX, hitPoint, Quaternion.identity) as Transform;
			clone.LookAt(gameController.GetFPSPlayer().position);
			// The blood effect faces the FPS player and is parented to the body, so it moves with
			// the body.
			clone.parent				= blockObject;

			// Floating damage numbers appear only for the player's own hits.
			if (gunnerLayer == (int)Constants.ObjectLayers.Player) {
				var hitPos				= Camera.main.WorldToScreenPoint(hitPoint);
				if (ScoreFlash.Instance != null)
					ScoreFlash.Instance.PushScreen(hitPos, healthString, fontColor);
			}
		}

		// Runs even when the hit killed the block, so a squadmate's HUD slot drops to zero.
		UI_UpdateSquadmateHP();
	}

	////////////////////////////////////////////////////////////////////////////
	private void Event_HitBomb(Hashtable message) {
		if (status == Constants.EnemyStatus.Death)
			return;

		var explosiveType		= (Constants.ExplosiveType) message["explosiveType"];

		// Grenades deal damage and pick the death style by distance. Smoke bombs deal no damage
		// but pause the AI and attach an effect.
		if (explosiveType == Constants.ExplosiveType.Grenade) {
			var damage			= (int) message["damage"];
			var distance		= (float) message["distance"];
			hp					-= damage;

			var deathType		= Constants.AniEnemyDeath.Explosion;
			if (hp <= 0) {
				if (distance < Constants.Death_Explosion_Distance)
					deathType	= Constants.AniEnemyDeath.Explosion;
				else
					deathType	= Constants.AniEnemyDeath.Fly;

				// Explosive kills are always credited to the Player layer.
				Death(deathType, Constants.EnemyPart.Body, Constants.WeaponType.Grenade, (int)Constants.ObjectLayers.Player);
			}

		}
		else if (explosiveType == Constants.ExplosiveType.SmokeBomb) {
			var aiScript		= this.transform.GetComponent<BlockAI>();
			aiScript.pauseAI	= true;

			var model			= this.settings.enemyPauseAiFX.prefab;
			var clone			= Instantiate(model, this.transform.position, Quaternion.identity) as Transform;
			clone.parent		= this.transform;
			clone.localPosition	= this.settings.enemyPauseAiFX.position;
			clone.localRotation	= Quaternion.Euler(this.settings.enemyPauseAiFX.rotation);
			clone.localScale	= this.settings.enemyPauseAiFX.scale;
		}

		UI_UpdateSquadmateHP();
	}

	////////////////////////////////////////////////////////////////////////////
	private void Event_HitRPG(Hashtable message) {
		if (status == Constants.EnemyStatus.Death)
			return;
		
		var damage			= (int) message["damage"];
		var distance		= (float) message["distance"];
		hp					-= damage;

		var deathType		= Constants.AniEnemyDeath.Explosion;
		if (hp <= 0) {
			// RPG kills closer than Death_Explosion_Distance, or exactly at it, shatter the body,
			// and farther ones send it flying.
			if (distance <= Constants.Death_Explosion_Distance)
				deathType	= Constants.AniEnemyDeath.Explosion;
			else
				deathType	= Constants.AniEnemyDeath.Fly;

			Death(deathType, Constants.EnemyPart.Body, Constants.WeaponType.RPG, (int)Constants.ObjectLayers.Player);
		}

		UI_UpdateSquadmateHP();
	}

	////////////////////////////////////////////////////////////////////////////
	private void Event_UIShowInfo() {
		if (healthScript != null)
			healthScript.visible	= true;
	}

	////////////////////////////////////////////////////////////////////////////
	private void Event_UIHideInfo() {
		healthScript.visible		= false;
	}
#endregion


#region Private
	////////////////////////////////////////////////////////////////////////////
	GunSetting LoadGunSetting(Constants.GunType gunType) {
		// Returns the first setting of the requested type, or null when none matches.
		foreach (GunSetting gun in settings.guns) {
			if (gun.gunType == gunType)
				return gun;
		}
		return null;
	}

	////////////////////////////////////////////////////////////////////////////
	ExplosiveSetting LoadExplosiveSetting(Constants.ExplosiveType explosiveType) {
		foreach (ExplosiveSetting exp in settings.explosives) {
			if (exp.explsiveType == explosiveType)
				return exp;
		}
		return null;
	}

	////////////////////////////////////////////////////////////////////////////
	Transform GetGunWeapon(Constants.GunType gunType) {
		string name				= Global.GetGunObjectName(gunType);
		return this.weaponHolder.FindChild(name);
	}

	////////////////////////////////////////////////////////////////////////////
	Transform GetExplosiveWeapon(Constants.ExplosiveType explosiveType) {
		string name				= Global.GetExplosivedObjectName(explosiveType);
		return this.weaponHolder.FindChild(name);
	}
#endregion


#region Protected
	////////////////////////////////////////////////////////////////////////////
	protected override void Event_TargetReached(Transform targetPoint) {
		// Entry points called by AIMonoBehaviour. Each one starts the matching routine, which
		// reports its end with an Event_*Done or Event_SwitchFailed message.
		StartCoroutine(AI_TargetReached(targetPoint));
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void Event_Attack(float duration) {
		StartCoroutine(AI_Attack(duration));
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void Event_Crouch() {
		StartCoroutine(AI_Crouch());
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void Event_Switch() {
		AI_Switch();
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void Event_Run() {
		AI_Run();
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void Event_StandUp() {
		StartCoroutine(AI_StandUp());
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void Event_LookUp(float duration) {
		StartCoroutine(AI_LookUp(duration));
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void Event_Throw() {
		ThrowExplosive(this.explosiveType);
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void Event_Recover() {
		AI_Recover();
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void Event_Reload() {
		AI_Reload();
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void Event_Warning(float duration) {
		StartCoroutine(AI_Warning(duration));
	}
#endregion


#region Death
	////////////////////////////////////////////////////////////////////////////
	void Death(Constants.AniEnemyDeath deadType, Constants.EnemyPart enemyPart, Constants.WeaponType weaponType, int gunnerLayer) {
		// Status is set first. Every coroutine that checks for Death after a wait stops from then
		// on, and later hit messages are ignored.
		this.status				= Constants.EnemyStatus.Death;

		UI_DestroyUIBar();
		DeactiveGun();
		
		this.blockAnimator.SetFloat(Constants.AniEnemyParams.Body_Horizontal_f.ToString(), 0f);
		this.blockAnimator.SetFloat(Constants.AniEnemyParams.Body_Vertical_f.ToString(), 0f);
		this.blockAnimator.SetFloat(Constants.AniEnemyParams.Speed_f.ToString(), 0f);

		// A running shot or reload is cancelled on the gun, and its animator bools are cleared.
		if (this._shooting) {
			this.blockAnimator.SetBool(Constants.AniEnemyParams.Shoot_b.ToString(), false);
			this.blockAnimator.SetBool(Constants.AniEnemyParams.FullAuto_b.ToString(), false);
			this.gunScript.ShootCancel();
		}

		if (this._reloading) {
			this.blockAnimator.SetBool(Constants.AniEnemyParams.Reload_b.ToString(), false);
			this.gunScript.ReloadCancel();
		}

		this.blockAnimator.SetInteger(Constants.AniEnemyParams.WeaponType_int.ToString(), 0);
		// Back and Front deaths use the animator's death state. Fly plays Death_01 and adds an
		// explosion force of 450 with radius 2 from the block's own position. Explosion tags the
		// renderers and breaks the object apart.
		if (deadType == Constants.AniEnemyDeath.Back || deadType == Constants.AniEnemyDeath.Front) {
			this.blockAnimator.SetInteger(Constants.AniEnemyParams.DeathType_int.ToString(), (int)deadType);
			this.blockAnimator.SetBool(Constants.AniEnemyParams.Death_b.ToString(), true);
		}
		else if (deadType == Constants.AniEnemyDeath.Fly) {
			this.blockAnimator.Play("Death_01");

			var rigidbody								= this.transform.GetComponent<Rigidbody>();
			// A Rigidbody is added when none exists, and then fetched again with GetComponent.
			if (!rigidbody) {
				rigidbody								= new Rigidbody();
				this.transform.gameObject.AddComponent<Rigidbody>();
				rigidbody								= this.transform.GetComponent<Rigidbody>();
			}

			rigidbody.freezeRotation					= false;
			rigidbody.useGravity						=true;
			rigidbody.AddExplosionForce(450f, this.transform.position, 2f);
		}
		else if (deadType == Constants.AniEnemyDeath.Explosion) {
			Utils.AddTagToRendererTransform(this.transform, Constants.ObjectTags.Exploder.ToString());
			Utils.ExplodeObject(this.transform.gameObject);
		}

		// The object is destroyed 2 s later by FX_Destroy, and BlockAI is disabled now so it
		// issues no more orders.
		Invoke("FX_Destroy", 2f);
		var aiScript							= this.transform.GetComponent<BlockAI>();
		aiScript.enabled						= false;

		// Enemy deaths go to the GameController with the part, weapon and gunner layer. A dead
		// squad member is removed from SQUAD_SELECTED_HUMANS, so enemies stop choosing it as a
		// target.
		if (this.layer == (int)Constants.ObjectLayers.Enemy) {
			var info							= new Hashtable();
			info.Add("EnemyTransform", 			this.transform);
			info.Add("EnemyPart", 				enemyPart);
			info.Add("WeaponType", 				weaponType);
			info.Add("GunnerLayer", 			gunnerLayer);
			gameControllerObj.SendMessage("Event_EnemyDeath", info, SendMessageOptions.DontRequireReceiver);
		}
		else if (this.layer == (int)Constants.ObjectLayers.Squad) {
			UI_UpdateSquadmateHP();
			Global.SQUAD_SELECTED_HUMANS.Remove(this.transform);
		}
	}

	////////////////////////////////////////////////////////////////////////////
	void FX_Destroy() {
		// The death effect is optional. It has no parent, so its local position is a world
		// position: the setting's offset plus the block's position.
		var fx						= this.settings.enemyDeathFX.prefab;
		if (fx) {
			var clone				= Instantiate(fx, this.transform.position, Quaternion.identity) as Transform;
			clone.localPosition		= this.settings.enemyDeathFX.position + this.transform.position;
			clone.localScale		= this.settings.enemyDeathFX.scale;
			clone.localRotation		= Quaternion.Euler(this.settings.enemyDeathFX.rotation);
		}

		Destroy(this.gameObject);
	}
#endregion

}
