/*
 * Runs the first-person player during a mission. Awake spawns the mission's controller prefab and
 * moves this body and the "TPSPlayer" object onto the default player node. Start picks the skin,
 * puts the selected guns and every explosive under both weapon holders, restores HP and ammo from
 * Global, spawns squadmates one frame later and equips the current gun. Shooting, reloading,
 * switching and throwing run as coroutines that share the _shooting, _reloading, _switching,
 * _throwing and _cancelReload flags, and each refuses to start while a conflicting flag is set.
 * Supply items set timed flags that GetDamage reads when hit events arrive by SendMessage, and HP
 * reaching zero calls Death.
 */
using UnityEngine;
using System.Collections;
using static Constants;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Per-gun pose for this transform; AdjustGun applies the first entry whose gunType matches the
	/// equipped gun.
	/// </summary>
	public PlayerSetting[] playerSetting;
	/// <summary>
	/// Per-explosive pose for this transform, applied by AdjustExplosive while a throw is in
	/// progress.
	/// </summary>
	public PlayerExplosiveSetting[] playerExplosiveSetting;
	
	[HideInInspector]
	public Levels level;
	
	private Settings settings;
	private Animator playerAnimator;
	private Animator tpsPlayerAnimator;
	private GameObject gameControllerObj;
	private GunController gunScript;
	private ExplosiveWeaponController explosiveScript;
	private Transform weaponHolder;
	/// <summary>
	/// Set in LoadData from the player level. Healing caps hp at this value, and every HP fraction
	/// sent to the UI divides by it.
	/// </summary>
	private int maxHP;
	
	[HideInInspector]
	public Transform playerNode;
	
	[HideInInspector]
	public bool _switching, _cancelReload, _reloading;
	
	/// <summary>
	/// True for a whole single-shot cycle, or from the first full-auto round until
	/// FullAuto_ShootEnd; SwitchGun, ReloadAmmo and ThrowExplosive refuse to start while it is set.
	/// </summary>
	private bool _shooting;
	/// <summary>
	/// Time.time before which FullAuto_Shoot ignores further trigger calls.
	/// </summary>
	private float _nextShootableTime;
	[HideInInspector]
	public bool _throwing;
	
	/// <summary>
	/// Each flag is set by its Enable coroutine and cleared when that timer runs out; while a flag
	/// is true, the matching Use method will not spend another item.
	/// </summary>
	private bool activeSheld, activeSuperSheld,
				 activeRecoverHP, activeSuperRecoverHP,
				 activeX2Damage;
	
	public  PlayerStatus status {get; private set;}

	[HideInInspector]
	public int hp = 100;
	
	void Awake ()
	{
		// Awake loads the settings and the current mission before any Start runs, so the mission
		// controller exists by the time Start and the coroutines send it events.
		settings = Global.GetSettings();
		//Load mission
		MissionSetting missionSetting = Global.GetMissionSetting(Global.CURRENT_MISSION_GROUP_ID, Global.CURRENT_MISSION_ID);
	    
		//Initialize mission
		Transform missionControllerPref = missionSetting.missionController;
		Transform missionControllerObj = (Transform) Instantiate(missionControllerPref, Vector3.zero, Quaternion.identity);
		//Find game controller
		gameControllerObj = missionControllerObj.gameObject;
		// The instance is renamed to the GameController object name and also kept in
		// gameControllerObj, which receives the end-of-shot, end-of-reload and game-completed
		// messages.
		gameControllerObj.name = ObjectNames.GameController.ToString();

		// Positioning happens in Awake, so both bodies stand on the default node before Start
		// loads the skin and weapons.
		LoadPlayerPosition();
	}
	
	// Use this for initialization
	void Start ()
	{
		status = PlayerStatus.Alive;
		playerAnimator = this.gameObject.GetComponent<Animator>();
		// Guns and explosives are parented under this holder, and GetGunWeapon and
		// GetExplosiveWeapon search it by child name.
		weaponHolder = Utils.SearchHierarchyByName(this.transform, ObjectNames.SimpleMilitary_Weapons.ToString());
		
		// A "TPSPlayer" object must exist in the scene; the Animator on its first child is used
		// instead of this object's Animator while the UI reports crouching.
		GameObject tpsPlayer = GameObject.Find("TPSPlayer");
		GameObject tpsPlayerModel = tpsPlayer.transform.GetChild(0).gameObject;
		tpsPlayerAnimator = tpsPlayerModel.GetComponent<Animator>();
		
		// The order matters: LoadWeapons must create the gun objects before EquipGun looks them
		// up, and LoadData must top up the magazines before EquipGun reads the in-gun counts.
		LoadSkin();
		
		LoadWeapons();
		LoadData();
		StartCoroutine(LoadSquad());
		EquipWeapons();
		
		CaculateArmorDamageReduction();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Rebuilds the global armour reduction from scratch and resets it first, so repeated calls do
	/// not accumulate. For example, an equipped helmet at 0.1 and chest at 0.2 give 0.3, and
	/// GetDamage then multiplies incoming damage by 0.7.
	/// </summary>
	private void CaculateArmorDamageReduction ()
	{
		Global.ARMOR_DAMAGE_REDUCTION_PERCENTAGE = 0;
		
		foreach (ArmorSetting armor in settings.armors)
		{
			if (Global.IsEquipArmor(armor.armorType, GetArmorRoleByType(armor.armorType)))
			{
				Global.ARMOR_DAMAGE_REDUCTION_PERCENTAGE += armor.damageReduceRate;
			}
		}
	}
	
	/// <summary>
	/// Maps an armour type to the slot number passed to Global.IsEquipArmor: helmets 1, chest
	/// pieces 2, pants 3, and any other type 0.
	/// </summary>
	private int GetArmorRoleByType (ArmorType type)
	{
		switch (type)
		{
			case ArmorType.HelmetLv1:
			case ArmorType.HelmetLv2:
			case ArmorType.HelmetLv3:
				return 1;
			
			case ArmorType.ChestLv1:
			case ArmorType.ChestLv2:
			case ArmorType.ChestLv3:
				return 2;
			
			case ArmorType.PantsLv1:
			case ArmorType.PantsLv2:
			case ArmorType.PantsLv3:
				return 3;
			
			default:
				return 0;
		}
	}
	
	private void EquipWeapons ()
	{
		// The two coroutines run side by side: EquipItems refreshes the UI after one frame, and
		// EquipGun takes at least 0.375 s before the gun shows.
		StartCoroutine(EquipItems());
		StartCoroutine(EquipGun());
	}
	
	private void LoadData ()
	{
		maxHP = Global.GetPlayerHPByLevel(Global.GetPlayerLevel());
		// HP is always restored to full at mission start; nothing is carried over from earlier
		// play.
		hp = maxHP;
		
		//Load ammo data
		InitAmmo(Global.GetPrimaryGun());
		// Both carried guns get their magazines topped up before either one is equipped.
		InitAmmo(Global.GetSecondaryGun());
	}
	
	/// <summary>
	/// Writes the held gun's counts back to Global after every shot. EquipGun and the next InitAmmo
	/// read these stored values, so ammo survives switching.
	/// </summary>
	private void SaveAmmoData ()
	{
		int ammo = gunScript.GetTotalAmmo();
		int inGun = gunScript.GetAmmoInGun();
		
		Global.SetTotalBullet(gunScript.gunType, ammo);
		Global.SetInGunBullet(gunScript.gunType, inGun);
	}
	
	private void SaveExplosiveData ()
	{
		int amount = explosiveScript.Amount;
		// Stores the remaining count under the supply type that Global maps this explosive to.
		Global.SetSupplyAmount(Global.GetBombType(explosiveScript.explosiveType), amount);
	}
	
	private void InitAmmo (GunType gunType)
	{
		// Clip size is stored as a float gun property and truncated to int here.
		int ammoSetting = (int) Global.GetGunPropertyValue(gunType, Constants.GunProperty.ClipSize);
		int ammo = Global.GetTotalBullet(gunType);
		int inGun = Global.GetInGunBullet(gunType);
		
		// The magazine is topped up from the rounds of the stored total outside it. Clip 30, total
		// 100, in gun 10 gives 10 + min(20, 30) = 30. Clip 30, total 15, in gun 10 gives 15.
		int maxAmmo = Mathf.Min(ammoSetting, ammo - inGun);
		// This is the room left in the magazine, limited by the rounds outside it. Only the in-gun
		// count is written back; the stored total is left unchanged.
		int innitalAmmo = Mathf.Min(ammoSetting - inGun, maxAmmo);
		inGun = inGun + innitalAmmo;
		
		Global.SetInGunBullet(gunType, inGun);
	}
	
	/**
	* Position player=============================================
	*/
	private void LoadPlayerPosition ()
	{
		GameObject playerNodesContainer = GameObject.Find(ObjectNames.AI_PlayerNodes.ToString());
		
		// Without a player-node container, both bodies keep their positions from the scene.
		if (!playerNodesContainer)
			return;
		
		// The first child whose PlayerNode is marked default wins; children without the component
		// are skipped.
		for (int i = 0; i < playerNodesContainer.transform.childCount; i++)
		{
			Transform node = playerNodesContainer.transform.GetChild(i);
			PlayerNode nodeScript = node.GetComponent<PlayerNode>();
			
			if (nodeScript != null && nodeScript.isDefault)
			{
				playerNode = node;
				
				break;
			}
		}
		
		if (playerNode == null)
		{
			return;
		}
		
		GameObject tpsPlayer = GameObject.Find("TPSPlayer");
		// The node's x and z are added to the current positions and y is left unchanged. A body at
		// (0, 1, 0) and a node at (5, 0, 3) give (5, 1, 3), so the body lands on the node only if
		// it started at the origin in x and z.
		tpsPlayer.transform.position += new Vector3(playerNode.position.x, 0, playerNode.position.z);
		this.transform.position += new Vector3(playerNode.position.x, 0, playerNode.position.z);
	}
	
	private IEnumerator LoadSquad ()
	{
		// Waits for the end of the first frame, so scene objects set up in Start exist before
		// squadmates are spawned.
		yield return new WaitForEndOfFrame();
		
		ArrayList selectedSquadmateIds = Global.GetEquippedSquadmateID();
		
		// The list order picks the node. Equipped ids [4, 1] put squad entry 4 at node child 0 and
		// entry 1 at child 1.
		for (int i = 0; i < selectedSquadmateIds.Count; i++)
		{
			int index = (int) selectedSquadmateIds[i];
			SpawnTeammate(index, i);
		}
	}
	
	private void SpawnTeammate (int index, int position)
	{
		//Load Squad Info
		SquadSetting setting = settings.squad[index];
		
		// Squad entries without a prefab are skipped, and they still use up their node slot.
		if (setting.prefab == null)
		{
			return;
		}
		
		//Calculate node position
		GameObject nodesContainer = GameObject.Find(ObjectNames.AI_SquadNodes.ToString());
		
		if (!nodesContainer)
			return;
		
		Transform node = nodesContainer.transform.GetChild(position);
		
		if (!node)
			return;
		
		// The squadmate's level is read from encrypted prefs under the squad-level prefix plus the
		// entry index, defaulting to 0.
		int level = EncryptedPlayerPrefs.GetInt(DATAKEY_SQUAD_LEVEL_PREFIX + index, 0);
		int hp = Global.GetSquadmateHPByLevel((Levels) level);
		
		//Spawn the object
		Transform squadmatePref = setting.prefab;
		Transform squadmateInstance = (Transform) Instantiate(squadmatePref, Vector3.zero, Quaternion.identity);
		// The instance stays inactive while Block, BlockAI, colliders and layers are added. Unity
		// defers the added components' Awake and OnEnable until SetActive(true) below, so they see
		// the configured fields.
		squadmateInstance.gameObject.SetActive(false);
		squadmateInstance.position = node.position;
		squadmateInstance.localScale = new Vector3 (AICharacterScale, AICharacterScale, AICharacterScale);
		squadmateInstance.localRotation = Quaternion.Euler(new Vector3 (0, 60, 0));
		Block blockScript = squadmateInstance.gameObject.AddComponent<Block>();
		blockScript.layer = (int) ObjectLayers.Squad;
		blockScript.level = (Levels) level;
		blockScript.gunType = setting.gunType;
		blockScript.hasExplosive = false;
		blockScript.target = DamageTarget.Enemy;
		blockScript.hp = hp;
		blockScript.MaxHP = hp;
		
		BlockAI blockAI = squadmateInstance.gameObject.AddComponent<BlockAI>();
		blockAI.target = node;
		blockAI.behaviour = setting.AIBehaviour;
		
		// The rig must contain joints named "Head_jnt" and "Body_jnt"; each gets a box hitbox and
		// an EnemyCollider that points back to the squadmate root.
		Transform headJnt = Utils.SearchHierarchyByName(squadmateInstance, "Head_jnt");
		Transform bodyJnt = Utils.SearchHierarchyByName(squadmateInstance, "Body_jnt");
		
		BoxCollider headBox = headJnt.gameObject.AddComponent<BoxCollider>();
		BoxCollider bodyBox = bodyJnt.gameObject.AddComponent<BoxCollider>();
		// Collider centre and size are in the joint's local space, so they follow the joint as it
		// animates.
		headBox.center = new Vector3(-0.37f, 0f, 0f);
		headBox.size = new Vector3(0.58f, 0.63f, 0.72f);
		bodyBox.center = new Vector3(-0.11f, 0f, 0f);
		bodyBox.size = new Vector3(1.84f, 0.7f, 0.36f);
		
		EnemyCollider headEnemy = headJnt.gameObject.AddComponent<EnemyCollider>();
		EnemyCollider bodyEnemy = bodyJnt.gameObject.AddComponent<EnemyCollider>();
		headEnemy.part = EnemyPart.Head;
		bodyEnemy.part = EnemyPart.Body;
		
		headEnemy.root = squadmateInstance;
		bodyEnemy.root = squadmateInstance;
		headJnt.gameObject.layer = (int) ObjectLayers.Squad;
		bodyJnt.gameObject.layer = (int) ObjectLayers.Squad;
		
		squadmateInstance.gameObject.SetActive(true);
		// The AI's target is the node it was just placed on, so it is told straight away that it
		// has arrived.
		blockAI.OnTargetReached();
		
		// Each spawned squadmate is added to the global squad list for other systems to find.
		Global.SQUAD_SELECTED_HUMANS.Add(squadmateInstance);
	}
	
	private IEnumerator EquipItems ()
	{
		// Waits one frame so the UI controller is set up before the supply and bonus-money
		// displays are refreshed.
		yield return new WaitForEndOfFrame();
		GameController.GetUIController().BroadcastMessage("Event_UpdateSupplyAmount", -1);
		GameController.GetUIController().BroadcastMessage("Event_UpdateBonusMoney");
	}
	
	/// <summary>
	/// Public coroutine, so callers must run it with StartCoroutine. It refuses while dead,
	/// throwing, shooting or already switching, and it sets _switching, which EquipGun clears.
	/// </summary>
	public IEnumerator SwitchGun ()
	{
		//Dead, return
		if (status == PlayerStatus.Death)
			yield break;
		
		//Guard
		if (_throwing || _shooting || _switching ) 
			yield break;
		
		_switching = true;
		
		if (_reloading)
		{
			// Interrupts a reload. The reload loops poll this flag once per frame, and the waits
			// that follow give that loop time to notice it before the gun changes.
			_cancelReload = true;
			GameController.GetUIController().SendMessage("Event_CancelDisplayReloadTime");
			
			yield return new WaitForEndOfFrame();
			yield return new WaitForSeconds(0.25f);
		}
		
		// Global swaps which gun counts as primary, and EquipGun always equips the current
		// primary, so "primary" here means the gun in hand.
		Global.SwitchCurrentGun();
		StartCoroutine(EquipGun());
	}
	
	private void LoadSkin ()
	{
		int currentSkin = Global.GetCurrentSkin();
		// The current skin index must be a valid index into the player skin list.
		SkinSetting skinSetting = settings.playerSkins[currentSkin];
		
		//FPSPlayer
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			
			// Only children whose names start with "SA_Char" are skin meshes. The one whose name
			// equals the skin's meshName is shown and every other one is hidden, on both the
			// first-person and third-person bodies.
			if (!child.name.StartsWith("SA_Char"))
			{
				continue;
			}
			
			if (child.name == skinSetting.meshName)
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
		
		//TPSPlayer
		GameObject tpsPlayer = GameObject.Find("TPSPlayer");
		Transform children = tpsPlayer.transform.FindChild(ObjectNames.SA_Character.ToString());
		
		for (int i = 0; i < children.childCount; i++)
		{
			Transform child = children.GetChild(i);
			
			if (!child.name.StartsWith("SA_Char"))
			{
				continue;
			}
			
			//Show child is equip army skin
			if (child.name == skinSetting.meshName)
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
	}
	
	/**
	 * Load weapons to hand
	 */
	private void LoadWeapons ()
	{
		//Gun
		foreach (GunSetting gunSetting in settings.guns)
		{
			// Only the two carried guns are instantiated. Their object names come from the
			// setting, and GetGunWeapon finds them by the name Global gives for the gun type, so
			// the two must agree.
			if (gunSetting.gunType == Global.GetPrimaryGun() || gunSetting.gunType == Global.GetSecondaryGun())
			{
				Transform gunPref = gunSetting.gun;
				Transform gunInstance = (Transform) Instantiate(gunPref, Vector3.zero, Quaternion.identity);
				gunInstance.gameObject.SetActive(false);
				gunInstance.parent = weaponHolder;
				gunInstance.name = gunSetting.name;
				gunInstance.localPosition = gunSetting.position;
				gunInstance.localRotation = Quaternion.Euler(gunSetting.rotation);
				gunInstance.localScale = gunSetting.scale;
			}
		}
		
		//Bomb
		foreach (ExplosiveSetting explosiveSetting in settings.explosives)
		{
			Transform bombPref = explosiveSetting.explosive;
			Transform bombInstance = (Transform) Instantiate(bombPref, Vector3.zero, Quaternion.identity);
			bombInstance.gameObject.SetActive(false);
			bombInstance.parent = weaponHolder;
			bombInstance.name = explosiveSetting.name;
			bombInstance.localPosition = explosiveSetting.position;
			bombInstance.localRotation = Quaternion.Euler(explosiveSetting.rotation);
			// A throw shrinks the held explosive to zero scale, and the throw coroutine sets it
			// back to this unit scale afterwards.
			bombInstance.localScale = new Vector3(1f, 1f, 1f);
		}
		
		LoadTPSWeapon();
	}
	
	/// <summary>
	/// Builds the same two guns, all hidden, on the third-person model; SetTPSWeapon later shows
	/// the one in hand.
	/// </summary>
	private void LoadTPSWeapon () 
	{
		//TPS player
		GameObject tpsPlayer = GameObject.Find("TPSPlayer");
		Transform tpsWeaponHolder = Utils.SearchHierarchyByName(tpsPlayer.transform, ObjectNames.SimpleMilitary_Weapons.ToString());
		
		//Gun
		foreach (GunSetting gunSetting in settings.guns)
		{
			if (gunSetting.gunType == Global.GetPrimaryGun() || gunSetting.gunType == Global.GetSecondaryGun())
			{
				Transform gunPref = gunSetting.gun;
				Transform gunInstance = (Transform) Instantiate(gunPref, Vector3.zero, Quaternion.identity);
				gunInstance.gameObject.SetActive(false);
				gunInstance.parent = tpsWeaponHolder;
				gunInstance.name = gunSetting.name;
				gunInstance.localPosition = gunSetting.position;
				gunInstance.localRotation = Quaternion.Euler(gunSetting.rotation);
				gunInstance.localScale = gunSetting.scale;
				gunInstance.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Shows the third-person child named after the current gun and hides every other child of that
	/// holder. If no gun setting matches, nothing changes.
	/// </summary>
	private void SetTPSWeapon ()
	{
		//TPS player
		GameObject tpsPlayer = GameObject.Find("TPSPlayer");
		Transform tpsWeaponHolder = Utils.SearchHierarchyByName(tpsPlayer.transform, ObjectNames.SimpleMilitary_Weapons.ToString());
		//Gun
		foreach (GunSetting gunSetting in settings.guns)
		{
			if (gunSetting.gunType == Global.GetPrimaryGun())
			{
				for (int i = 0; i < tpsWeaponHolder.childCount; i++)
				{
					Transform child = tpsWeaponHolder.GetChild(i);
					if (child.name == gunSetting.name)
					{
						child.gameObject.SetActive(true);
					}
					else
					{
						child.gameObject.SetActive(false);
					}
				}
				
				break;
			}
		}
	}
	
	private IEnumerator EquipGun () 
	{
		UIGameController uiGameController = GameController.GetUIControllerScript();

		// The previous gun's type sets the first pause: 0.5 s after a shotgun, otherwise 0.25 s,
		// which also applies on the first equip when gunScript is still null.
		if (gunScript != null && gunScript.animationType == GunAnimationType.Shotgun)
		{
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			yield return new WaitForSeconds(0.25f);
		}

		GunType gunType = Global.GetPrimaryGun();
		
		Transform oldWeapon = null;
		
		if (gunScript != null)
		{
			oldWeapon = gunScript.transform;
		}
		
		Transform newWeapon = GetGunWeapon(gunType);
		// From here on Shoot, ReloadAmmo and the getters refer to the new gun, even though its
		// object is shown only after the animator pauses.
		gunScript = newWeapon.GetComponent<GunController>();
		
		// The weapon-type parameter is dropped to 0 and then set to the new animation type 0.125 s
		// later, on whichever animator matches the crouch state.
		if(!uiGameController._crouch)
		{
			playerAnimator.SetInteger(AniPlayerParams.WeaponType_int.ToString(), 0);
			yield return new WaitForSeconds(0.125f);
			playerAnimator.SetInteger(AniPlayerParams.WeaponType_int.ToString(), (int) gunScript.animationType); 
		}
		else
		{
			tpsPlayerAnimator.SetInteger(AniPlayerParams.WeaponType_int.ToString(), 0);
			yield return new WaitForSeconds(0.125f);
			tpsPlayerAnimator.SetInteger(AniPlayerParams.WeaponType_int.ToString(), (int) gunScript.animationType); 
		}

		
		// The old gun stays visible another 0.25 s so it overlaps the draw animation.
		if (oldWeapon)
		{
			yield return new WaitForSeconds(0.25f);
			oldWeapon.gameObject.SetActive(false);
		}
		
		newWeapon.gameObject.SetActive(true);
		AdjustGun(gunType);
		gunScript.Configuration(DamageTarget.Enemy);
		AudioSource audio = newWeapon.GetComponent<AudioSource>();
		audio.volume = SoundPlayerShoot;
		
		int totalAmmo = Global.GetTotalBullet(gunType);
		gunScript.SetTotalAmmo(totalAmmo);
		// _switching is cleared before the in-gun check, so a reload requested there is not
		// blocked by the switch.
		_switching = false;
		
		int ammo = Global.GetInGunBullet(gunType);
		
		// With an empty magazine, the UI reload button handler is invoked at once, so equipping an
		// empty gun starts a reload.
		if (ammo > 0)
		{
			gunScript.SetAmmoInGun(ammo);
		}
		else
		{
			GameController.GetUIController().SendMessage("Event_Action_Reload_OnDown");
		}
		
		GameController.GetUIController().SendMessage("Event_SwitchGunDone");
		SetTPSWeapon();
	}
	
	//Adjust FPS player
	private void AdjustGun (GunType gunType)
	{
		// Uses the first entry for the gun type; if no entry matches, the transform keeps its
		// current local pose.
		for (int i = 0; i < playerSetting.Length; i++)
		{
			PlayerSetting playerSetting = this.playerSetting[i];
			
			if (playerSetting.gunType == gunType)
			{
				transform.localPosition = playerSetting.playerPosition;
				transform.localRotation = Quaternion.Euler(playerSetting.playerRotation);
				
				break;
			}
		}
	}
	
	private void AdjustExplosive (ExplosiveType explosiveType)
	{
		// Same lookup as AdjustGun, keyed by explosive type.
		for (int i = 0; i < playerExplosiveSetting.Length; i++)
		{
			PlayerExplosiveSetting playerSetting = this.playerExplosiveSetting[i];
			
			if (playerSetting.explosiveType == explosiveType)
			{
				transform.localPosition = playerSetting.playerPosition;
				transform.localRotation = Quaternion.Euler(playerSetting.playerRotation);
				
				break;
			}
		}
	}
	
	/**
	 * Weapons============================================
	 */
	public void Shoot () 
	{
		//Dead, return
		if (status == PlayerStatus.Death)
		{
			Debug.Log("Shoot: player death");
			return;
		}
		
		//Guard
		if (_throwing || _reloading) 
		{
			Debug.Log("Shoot: _throwing or _reloading is true");
			return;
		}
		
		switch (gunScript.animationType) 
		{
			case GunAnimationType.Handgun:
			case GunAnimationType.Shotgun:
			case GunAnimationType.Sniper:
			case GunAnimationType.Launcher:
				StartCoroutine(Single_Shoot());
				break;
				
			case GunAnimationType.Assault:
			case GunAnimationType.SMG:
			case GunAnimationType.Machine:
				StartCoroutine(FullAuto_Shoot());
				break;
		}
		
		int usedGun = (int) gunScript.gunClass;
		
		// Each gun class is recorded once in the global list of guns used during the mission.
		if (!Global.CURRENT_GUN_USING.Contains(usedGun))
			Global.CURRENT_GUN_USING.Add(usedGun);
	}
	
	/// <summary>
	/// The delay is subtracted twice for non-shotguns. With a shoot time of 1 and a delay of 0.2,
	/// the round fires after 0.25 + 0.2 s, then waits 0.6 and 0.25 s, for 1.3 s in all. A shotgun
	/// waits 0.2 s, fires, then waits 0.8 and 0.5 s.
	/// </summary>
	private IEnumerator Single_Shoot () 
	{
		//Guard
		if (_shooting) yield break;
		
		_shooting = true;
		
		float timePerRound = gunScript.GetShootTime();
		float speed = gunScript.GetAniShootSpeed();
		float delayShootTime = gunScript.GetDelayShootTime();

		//Animation setting
		playerAnimator.speed = speed;
		playerAnimator.SetBool(AniPlayerParams.Shoot_b.ToString(), true);

		if (gunScript.animationType != GunAnimationType.Shotgun)
		{
			yield return new WaitForSeconds(0.25f);
			timePerRound -= delayShootTime;
		}
		
		// Delays under 0.01 s are treated as none and left in the round time.
		if (delayShootTime >= 0.01f)
		{
			yield return new WaitForSeconds(delayShootTime);
			timePerRound -= delayShootTime;
		}

		// The double-damage flag is copied into the gun before each shot, so a supply that runs
		// out mid-fight affects only the rounds that follow.
		gunScript.x2Damage = activeX2Damage;
		gunScript.gunnerPosition = this.transform.position;
		gunScript.ShootCenter();
		SaveAmmoData();
		
		GameController.GetUIController().SendMessage("Event_CrosshairStart", gunScript.gunType, SendMessageOptions.DontRequireReceiver);
		GameController.GetUIController().BroadcastMessage("Event_UpdateGunBullet", SendMessageOptions.DontRequireReceiver);
		
		yield return new WaitForSeconds(timePerRound);
		
		//Animation override
		playerAnimator.SetBool(AniPlayerParams.Shoot_b.ToString(), false);
		
		if (gunScript.animationType != GunAnimationType.Shotgun)
		{
			yield return new WaitForSeconds(0.25f);
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		playerAnimator.speed = 1;
		gunScript.ShootEnd();
		GameController.GetUIController().SendMessage("Event_CrosshairStop", gunScript.gunType, SendMessageOptions.DontRequireReceiver);
		
		// _shooting is released before the game controller is told the shot ended.
		_shooting = false;
		
		gameControllerObj.SendMessage("Event_SingleShoot_End", gunScript.gunType, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Finishes in a single step with no yield. The first call starts the full-auto animation and
	/// sets _shooting, and later calls only fire if the cooldown has passed: a shoot time of 0.1 s
	/// at Time 5.0 ignores every call until 5.1.
	/// </summary>
	private IEnumerator FullAuto_Shoot ()
	{
		if (Time.time < _nextShootableTime) yield break;
		
		if(!_shooting)
		{
			_shooting = true;
			
			//Animation settings
			playerAnimator.SetBool(AniPlayerParams.Shoot_b.ToString(), true);
			playerAnimator.SetBool(AniPlayerParams.FullAuto_b.ToString(), true);
			float speed = gunScript.GetAniShootSpeed();
			playerAnimator.speed = speed;
		}

		float timePerRound = gunScript.GetShootTime();

		gunScript.x2Damage = activeX2Damage;
		gunScript.gunnerPosition = this.transform.position;
		gunScript.ShootCenter();
		SaveAmmoData();

		_nextShootableTime = Time.time + timePerRound;
		
		GameController.GetUIController().SendMessage("Event_CrosshairStart", gunScript.gunType, SendMessageOptions.DontRequireReceiver);
		GameController.GetUIController().BroadcastMessage("Event_UpdateGunBullet", SendMessageOptions.DontRequireReceiver);
	}
	
	public void FullAuto_ShootEnd ()
	{
		//Guard
		if (!_shooting) return;
		
		switch (gunScript.animationType) 
		{
			case GunAnimationType.SMG:
			case GunAnimationType.Machine:
			case GunAnimationType.Assault:
				
				_shooting = false;
				
				//Animation settings
				playerAnimator.SetBool(AniPlayerParams.Shoot_b.ToString(), false);
				playerAnimator.SetBool(AniPlayerParams.FullAuto_b.ToString(), false);
				playerAnimator.speed = 1;
				
				gunScript.ShootEnd();
				
				GameController.GetUIController().SendMessage("Event_CrosshairStop", gunScript.gunType, SendMessageOptions.DontRequireReceiver);
				gameControllerObj.SendMessage("Event_AutoShoot_End", gunScript.gunType, SendMessageOptions.DontRequireReceiver);
			break;
		}
	}
	
	public void ReloadAmmo () 
	{
		//Dead, return
		if (status == PlayerStatus.Death) return;
		
		//Guard
		if (_shooting || _throwing || _reloading) return;

		// Launchers and machine guns reload through the silent path, which never touches the
		// animators.
		if (gunScript.animationType == GunAnimationType.Launcher || gunScript.animationType == GunAnimationType.Machine)
		{
			StartCoroutine(ProcessSilentReloadAmmo());
		}
		else
		{
			StartCoroutine(ProcessReloadAmmo());
		}
	}

	private IEnumerator ProcessSilentReloadAmmo () 
	{
		// Both reload coroutines wait 0.5 s, show the reload timer, then add up frame time until
		// it exceeds the gun's reload time or a cancel is seen.
		_reloading = true;

		yield return new WaitForSeconds(0.5f);

		GameController.GetUIController().SendMessage("Event_DisplayReloadTime", gunScript.reloadTime, SendMessageOptions.DontRequireReceiver);

		// The gun is captured here, so the cancel or finish call goes to the gun that started the
		// reload even if gunScript is replaced by a switch.
		GunController gun = gunScript;
		gunScript.ReloadStart();
		float time = 0;
		while (time <= gunScript.reloadTime)
		{
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
			
			if (_cancelReload)
				break;
		}
		
		if (_cancelReload)
		{
			gun.ReloadCancel();
		}
		else
		{
			gun.ReloadEnd();
		}
		
		// The game controller is told in both the cancelled and the finished case; the flags reset
		// afterwards, so the next reload or cancel starts clean.
		gameControllerObj.SendMessage("Event_PlayerReloadAmmoEnd", gun);
		_reloading = false;
		_cancelReload = false;
	}
	
	private IEnumerator ProcessReloadAmmo () 
	{
		UIGameController uiGameController = GameController.GetUIControllerScript();
		_reloading = true;

		yield return new WaitForSeconds(0.5f);

		GameController.GetUIController().SendMessage("Event_DisplayReloadTime", gunScript.reloadTime, SendMessageOptions.DontRequireReceiver);

		// The crouch state chooses which animator plays the reload, and the same check is made
		// again when the reload animation is switched off.
		if(!uiGameController._crouch)
		{
			playerAnimator.speed = gunScript.GetAniReloadSpeed();
			playerAnimator.SetBool(AniPlayerParams.Reload_b.ToString(), true);
		}
		else
		{
			tpsPlayerAnimator.speed = gunScript.GetAniReloadSpeed();
			tpsPlayerAnimator.SetBool(AniPlayerParams.Reload_b.ToString(), true);
		}

		GunController gun = gunScript;
		gunScript.ReloadStart();
		float time = 0;
		while (time <= gunScript.reloadTime)
		{
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
			
			if (_cancelReload)
				break;
		}
		
		if(!uiGameController._crouch)
		{
			playerAnimator.SetBool(AniPlayerParams.Reload_b.ToString(), false);
			playerAnimator.speed = 1;
		}
		else
		{
			tpsPlayerAnimator.SetBool(AniPlayerParams.Reload_b.ToString(), false);
			tpsPlayerAnimator.speed = 1;
		}

		// After the animation the reload waits 0.25 s, or 0.5 s for shotguns, before ending or
		// cancelling on the gun.
		if (gunScript.animationType != GunAnimationType.Shotgun)
		{
			yield return new WaitForSeconds(0.25f);
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}

		if (_cancelReload)
		{
			gun.ReloadCancel();
		}
		else
		{
			gun.ReloadEnd();
		}
		
		gameControllerObj.SendMessage("Event_PlayerReloadAmmoEnd", gun);
		_reloading = false;
		_cancelReload = false;
	}
	
	/**=============
	 *  Explosive 
	 * ============*/
	public void ThrowExplosive (Constants.ExplosiveType explosiveType)
	{
		//Dead, return
		if (status == PlayerStatus.Death) return;
		
		//Guard
		if (_shooting || _throwing || _reloading) return;
		
		StartCoroutine(ProcessThrowExplosive(explosiveType));
	}
	
	private IEnumerator ProcessThrowExplosive (Constants.ExplosiveType explosiveType ) 
    {
		// Duplicates ThrowExplosive's guard, so a second coroutine started in the same frame still
		// exits.
		if (_throwing) yield break;
		
		_throwing = true;
		
		Transform gun = GetGunWeapon(Global.GetPrimaryGun());
		Transform explosive = GetExplosiveWeapon(explosiveType);
		explosiveScript = explosive.GetComponent<ExplosiveWeaponController>();
		explosiveScript.Configuration();
		
		float delayThrowTime =  explosiveScript.GetDelayThrowTime();
		float throwTime = ExplosiveAniThrowTime;
		
		// With no stock left, the flag is released and nothing is shown or thrown.
		if (explosiveScript.Amount <= 0)
		{
			_throwing = false;
			yield break;
		}
		
		// The animator switches to the throw pose 0.25 s before the gun is swapped for the
		// explosive.
		playerAnimator.SetInteger(AniPlayerParams.WeaponType_int.ToString(), ExplosiveWeaponType);
		
		yield return new WaitForSeconds(0.25f);
		
		gun.gameObject.SetActive(false);
		explosive.gameObject.SetActive(true);
		playerAnimator.speed = explosiveScript.speed;
		
		AdjustExplosive(explosiveType);
		
		if (delayThrowTime > 0)
		{
			yield return new WaitForSeconds(delayThrowTime);
			// ExplosiveAniThrowTime is the whole animation; the part spent before release is taken
			// off, so the wait after the throw covers only the rest.
			throwTime -= delayThrowTime;
		}
		
		explosiveScript.ThrowCenter(Global.EXPLOSIVE_THROW_DISTANCE);
		
		// The held copy is shrunk to zero but stays active until the animation ends, then is
		// hidden and restored to unit scale.
		explosive.localScale = Vector3.zero;
		
		SaveExplosiveData();
		
		// Only grenades and smoke bombs have a UI count refresh here.
		if (explosiveType == Constants.ExplosiveType.Grenade)
		{
			GameController.GetUIController().BroadcastMessage("Event_UpdateGrenade");
		}
		else if (explosiveType == Constants.ExplosiveType.SmokeBomb)
		{
			GameController.GetUIController().BroadcastMessage("Event_UpdateSmokeBomb");
		}
		
		yield return new WaitForSeconds(throwTime);
		playerAnimator.SetInteger(AniPlayerParams.WeaponType_int.ToString(), (int) gunScript.animationType);
		playerAnimator.speed = 1;
        
		explosive.gameObject.SetActive(false);
		explosive.localScale = new Vector3(1,1,1);
		
		gun.gameObject.SetActive(true);
		AdjustGun(Global.GetPrimaryGun());
		
		// Throwing stays blocked for 0.25 s after the gun is back in hand.
		yield return new WaitForSeconds(0.25f);
		
		_throwing = false;
    }
	
	/**
	 * Actions
	 */
	public void UseSheld ()
	{
		//Dead, return
		if (status == PlayerStatus.Death) return;
		
		// Blocked when out of stock or while a shield is already running.
		if (Global.GetSupplyAmount(SupplyType.Shield) <= 0 || activeSheld)
			return;
		
		// StartCoroutine runs EnableSheld up to its first wait at once, so the supply is already
		// spent when the count broadcast below reaches the UI.
		StartCoroutine(EnableSheld());
		GameController.GetUIController().BroadcastMessage("Event_UpdateSupplyAmount", (int) SupplyType.Shield);
	}
	
	private IEnumerator EnableSheld ()
	{
		if (!Global.UseSupply(SupplyType.Shield)) yield break;
		
		activeSheld = true;
		Hashtable message = new Hashtable();
		// The UI timer receives a Hashtable with "duration" and "type" keys.
		message.Add("duration", SupplySheldTime);
		message.Add("type", SupplyType.Shield);
		GameController.GetUIController().BroadcastMessage("Event_DisplaySupplyTimer", message);
		
		yield return new WaitForSeconds(SupplySheldTime);
		
		activeSheld = false;
	}
	
	public void UseSupperSheld ()
	{
		//Dead, return
		if (status == PlayerStatus.Death) return;
		
		if (Global.GetSupplyAmount(SupplyType.SuperShield) <= 0 || activeSuperSheld)
			return;
		
		// The super shield runs for the same SupplySheldTime as the normal shield.
		StartCoroutine(EnableSupperSheld());
		GameController.GetUIController().BroadcastMessage("Event_UpdateSupplyAmount", (int) SupplyType.SuperShield);
	}
	
	private IEnumerator EnableSupperSheld ()
	{
		if (!Global.UseSupply(SupplyType.SuperShield)) yield break;
		
		activeSuperSheld = true;
		Hashtable message = new Hashtable();
		message.Add("duration", SupplySheldTime);
		message.Add("type", SupplyType.SuperShield);
		GameController.GetUIController().BroadcastMessage("Event_DisplaySupplyTimer", message);
		
		yield return new WaitForSeconds(SupplySheldTime);
		
		activeSuperSheld = false;
	}
	
	public void UseRecoverHP ()
	{
		//Dead, return
		if (status == PlayerStatus.Death) return;
		
		if (Global.GetSupplyAmount(SupplyType.RecoverHP) <= 0 || activeRecoverHP)
			return;
		
		// Healing is a share of max HP, capped at max. With max 200, hp 180 and a ratio of 0.3,
		// this adds 60 and the cap brings hp back to 200.
		hp += Mathf.RoundToInt(maxHP * SupplyRecoverHPRatio);
		if (hp > maxHP) { hp = maxHP; }
		float playerHP = hp * 1.0f / maxHP;
		
		// The UI and the 3-second cooldown are updated only if Global consumes the item.
		if (Global.UseSupply(SupplyType.RecoverHP))
		{
			GameController.GetUIController().BroadcastMessage("Event_UpdatePlayerHpUI", playerHP);
			GameController.GetUIController().BroadcastMessage("Event_UpdateSupplyAmount", (int) SupplyType.RecoverHP);
			StartCoroutine(EnableRecoverHP());
		}
	}
	
	private IEnumerator EnableRecoverHP ()
	{
		activeRecoverHP = true;
		Hashtable message = new Hashtable();
		message.Add("duration", 3f);
		message.Add("type", SupplyType.RecoverHP);
		GameController.GetUIController().BroadcastMessage("Event_DisplaySupplyTimer", message);
		
		// For these 3 seconds activeRecoverHP blocks another use of the same item.
		yield return new WaitForSeconds(3);
		
		activeRecoverHP = false;
	}
	
	public void UseSuperRecoverHP ()
	{
		//Dead, return
		if (status == PlayerStatus.Death) return;
		
		if (Global.GetSupplyAmount(SupplyType.SuperRecoverHP) <= 0 || activeSuperRecoverHP)
			return;
		
		// Same steps as UseRecoverHP with the larger ratio; it has its own cooldown flag, so both
		// heals can be used back to back.
		hp += Mathf.RoundToInt(maxHP * SupplySuperRecoverHPRatio);
		if (hp > maxHP) { hp = maxHP; }
		float playerHP = hp * 1.0f / maxHP;
		
		if (Global.UseSupply(SupplyType.SuperRecoverHP))
		{
			GameController.GetUIController().BroadcastMessage("Event_UpdatePlayerHpUI", playerHP);
			GameController.GetUIController().BroadcastMessage("Event_UpdateSupplyAmount", (int) SupplyType.SuperRecoverHP);
			StartCoroutine(EnableSupperRecoverHP());
		}
	}
	
	private IEnumerator EnableSupperRecoverHP ()
	{
		activeSuperRecoverHP = true;
		Hashtable message = new Hashtable();
		message.Add("duration", 3f);
		message.Add("type", SupplyType.SuperRecoverHP);
		GameController.GetUIController().BroadcastMessage("Event_DisplaySupplyTimer", message);
		
		yield return new WaitForSeconds(3);
		
		activeSuperRecoverHP = false;
	}
	
	public void UseX2Damage ()
	{
		//Dead, return
		if (status == PlayerStatus.Death) return;
		
		if (Global.GetSupplyAmount(SupplyType.X2Damage) <= 0 || activeX2Damage)
			return;
		
		// While active, double damage is read by both shooting coroutines before each round.
		StartCoroutine(EnableX2Damage());
		GameController.GetUIController().BroadcastMessage("Event_UpdateSupplyAmount", (int) SupplyType.X2Damage);
	}
	
	private IEnumerator EnableX2Damage ()
	{
		if (!Global.UseSupply(SupplyType.X2Damage)) yield break;
		
		activeX2Damage = true;
		Hashtable message = new Hashtable();
		message.Add("duration", SupplyX2Time);
		message.Add("type", SupplyType.X2Damage);
		GameController.GetUIController().BroadcastMessage("Event_DisplaySupplyTimer", message);
		
		yield return new WaitForSeconds(SupplyX2Time);
		
		activeX2Damage = false;
	}
	
	private void Death ()
	{
		// Once dead, every public action and hit event returns at its first check.
		status = PlayerStatus.Death;
		Global.GAME_STATUS = GameStatus.Lose;
		
		StartCoroutine(Death_FX());
	}
	
	private IEnumerator Death_FX () 
	{
        // The first-person animator jumps straight to the death state, while the third-person one
        // is driven by its death bool.
        playerAnimator.Play(AniEnemyActions.Death_02.ToString());
		tpsPlayerAnimator.SetBool(AniEnemyParams.Death_b.ToString(), true);
		
		yield return new WaitForSeconds(2);

        // After a 2-second pause the player is hidden, and the game controller is then told the
        // game is over.
        this.transform.gameObject.SetActive(false);

        gameControllerObj.SendMessage("Event_GameCompleted");
	}
	
	/**
	 * Utils
	 */
	private Transform GetGunWeapon (GunType gunType)
	{
		string objectName = Global.GetGunObjectName(gunType);
		// Returns null when no child under the weapon holder has that name.
		Transform weapon = weaponHolder.FindChild(objectName);
		
		return weapon;
	}
	
	private Transform GetExplosiveWeapon ( Constants.ExplosiveType explosiveType)
	{
		string objectName = Global.GetExplosivedObjectName(explosiveType);
		Transform weapon = weaponHolder.FindChild(objectName);

		return weapon;
	}
	
	/**
	 * Utilities
	 */
	 
	public int GetGunROF () 
	{
		// These getters read whichever gun EquipGun last assigned; before the first EquipGun
		// coroutine reaches that assignment, gunScript is still null.
		return gunScript.rof;
	}
	
	public int GetGunAmmo () 
	{
		return gunScript.GetAmmoInGun();
	}
	
	public bool isGunZoomable ()
	{
		return gunScript.allowZoom;
	}
 	
 	public int GetGunMagazineSize ()
 	{
 		return gunScript.magazineSize;
 	}
 	
 	public int GetGunAmmoInMagazine ()
 	{
 		return gunScript.GetAmmoInMagazine();
 	}
 	
 	public int GetGunTotalAmmo () 
 	{
 		return gunScript.GetTotalAmmo();
 	}
 	
 	public void SetGunTotalAmmo (int total)
 	{
 		gunScript.SetTotalAmmo(total);
 	}
 	
 	public Constants.GunAnimationType GetGunAnimationType () 
 	{
 		return gunScript.animationType;
 	}
 	
 	public GunController GetGunScript ()
 	{
 		return gunScript;
 	}
	
	/**
	 * Event
	 */
	private void Event_HitBullet (Hashtable message)
	{
		//Dead, return
		if (status == PlayerStatus.Death) return;
		
		// The message is a Hashtable whose "damage" must hold an int and "hitPoint" a Vector3; the
		// unboxing casts throw if a key is missing or holds another type.
		int damage = GetDamage((int) message["damage"]);
		hp -= damage;
		
		// HP is clamped to 0, and the UI is still sent the resulting 0 fraction after Death
		// starts.
		if (hp <= 0)
		{
			hp = 0;
			Death();
		}
		
		Vector3 hitPoint = (Vector3) message["hitPoint"];
		
		// The hit point only decides whether blood is shown. The effect is spawned 0.5 below the
		// main camera and faces the camera's forward direction.
		if (hitPoint != Vector3.zero)
		{
			Transform bloodPref = settings.enemyBloodFX.prefab;
			hitPoint = Camera.main.transform.position + new Vector3(0, -0.5f, 0);
			Transform bloodIns = (Transform) Instantiate(bloodPref, hitPoint, Quaternion.identity);
			bloodIns.forward = Camera.main.transform.forward;
		}
		
		float playerHP = hp * 1.0f / maxHP;
		GameController.GetUIController().BroadcastMessage("Event_UpdatePlayerHpUI", playerHP);
	}
	
	private void Event_HitBomb (Hashtable message)
	{
		//Dead, return
		if (status == PlayerStatus.Death) return;
		
		// Smoke bombs deal no damage.
		ExplosiveType type = (ExplosiveType) message["explosiveType"];
		
		// Grenade damage goes through the same reductions and death check as bullets.
		if (type == ExplosiveType.Grenade)
		{
			int damage = GetDamage((int) message["damage"]);
			hp -= damage;
			
			if (hp <= 0)
			{
				hp = 0;
				Death();
			}
			
			float playerHP = hp * 1.0f / maxHP;
			GameController.GetUIController().BroadcastMessage("Event_UpdatePlayerHpUI", playerHP);
		}
		else if (type == ExplosiveType.SmokeBomb)
		{
		}
	}
	
	private void Event_HitRPG (Hashtable message)
	{
		//Dead, return
		if (status == PlayerStatus.Death) return;
		
		// RPG hits take the full reduced damage and show no blood effect.
		int damage = GetDamage((int) message["damage"]);
		hp -= damage;
		
		if (hp <= 0)
		{
			hp = 0;
			Death();
		}
		
		float playerHP = hp * 1.0f / maxHP;
		GameController.GetUIController().BroadcastMessage("Event_UpdatePlayerHpUI", playerHP);
	}
	 
	/// <summary>
	/// Reductions multiply and are rounded at each step. Damage 100 with a super shield at 0.5
	/// gives 50, then a shield at 0.3 gives 35, then armour at 0.2 gives 28. Both shields apply if
	/// both are active.
	/// </summary>
	public int GetDamage (int damage)
	{
		if (activeSuperSheld)
		{
			damage = Mathf.RoundToInt(damage * (1.0f - SupplySupperSheldAmount));
		}
		
		if (activeSheld)
		{
			damage = Mathf.RoundToInt(damage * (1.0f - SupplySheldAmount));
		}
		
		if (Global.ARMOR_DAMAGE_REDUCTION_PERCENTAGE > 0)
		{
			damage = Mathf.RoundToInt(damage * (1.0f - Global.ARMOR_DAMAGE_REDUCTION_PERCENTAGE));
		}
		
		
		return damage;
	}
}
