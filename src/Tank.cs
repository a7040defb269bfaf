/*
 * Runs an enemy tank. Start finds the game controller and turret, then coroutines equip the turret
 * gun and build a world-space health bar over the next frames. AI hook overrides start routines
 * that turn the turret's yaw, fire at the player, or move between target nodes taken from the game
 * controller's shared availTargetNodes list. Each routine reports completion to its own object
 * with SendMessage, for example Event_AttackDone. Hit events subtract from hp, and at zero Death
 * stops everything, plays an explosion, lifts the hull with physics, reports Event_EnemyDeath and
 * destroys the object. gunRotationValue carries the turret yaw between the aiming routines.
 */
using System.Collections;
using UnityEngine;

public class Tank : AIMonoBehaviour {

	/// <summary>
	/// Set to Alive in Start and to Death only in Death; the hit handlers and most AI routines
	/// return early once it is Death.
	/// </summary>
	public Constants.EnemyStatus status
	{
		get;
		private set;
	}
	/// <summary>
	/// Read by the health bar through RemoteIntHealth using the field name "hp", so renaming it
	/// breaks that link.
	/// </summary>
	[HideInInspector] public int hp;
	public int MaxHP
	{
		get;
		set;
	}
	public Constants.DamageTarget target
	{
		get;
		set;
	}
	public Constants.Levels level
	{
		get;
		set;
	}
	public string vehicleName
	{
		get;
		set;
	}

	private GameController gameController;
	private Transform gunObject;
	private GameObject gameControllerObj;

	private Settings settings;
	private GunController gunScript;
	private HealthBar healthScript;
	/// <summary>
	/// Accumulated turret yaw in degrees, never wrapped to 0–360; AI_LookTarget, AI_LookUp and
	/// LookImmidiate all read and write it, so they build on each other's results.
	/// </summary>
	private float gunRotationValue;

	/// <summary>
	/// True while a shot is in progress: it blocks overlapping Single_Shoot calls, and
	/// AI_SimulateShoot waits for it to clear before reporting the attack done.
	/// </summary>
	private bool _shooting = false;
	/// <summary>
	/// Earliest Time.time at which FullAuto_Shoot may fire its next round.
	/// </summary>
	private float _nextShootableTime = 0f;

	#region PRIVATE

	#region MONOBEHAVIOUR

	private void Start() 
	{
		status = Constants.EnemyStatus.Alive;

		settings = Global.GetSettings();
		// There is no null check, so the scene must contain an object with this name that carries
		// a GameController.
		gameControllerObj = GameObject.Find(Constants.ObjectNames.GameController.ToString());
		gameController = gameControllerObj.GetComponent<GameController>();
		gunObject = Utils.SearchHierarchyByName(transform, Constants.ObjectNames.Tank_Turret.ToString ());

		// Each coroutine waits for the end of the frame, so values such as level, target and
		// vehicleName that are assigned after Start runs are already set when they are read.
		StartCoroutine(EquipWeapons());

		StartCoroutine(LoadUI());
	}

	private void Update ()
	{
		// Nothing is updated unless the game is in Play status.
		if(Global.GAME_STATUS != Constants.GameStatus.Play) return;

		if(status == Constants.EnemyStatus.Alive)
		{
			if (healthScript != null && healthScript.visible) 
			{
				// Y is zeroed on both points, so only the horizontal distance counts. For example,
				// the tank at (0,5,0) and the player at (3,0,4) give 5, shown as "5M"; 5.6 would
				// be rounded to "6M".
				var pos = new Vector3(transform.position.x, 0f, transform.position.z);
				var targetPos = new Vector3 (gameController.GetFPSPlayer ().position.x, 0f, gameController.GetFPSPlayer ().position.z);
				var _distance = Vector3.Distance(pos, targetPos);
				healthScript.SetText3 (_distance.ToString ("0M"));
			}
		}
	}

	#endregion MONOBEHAVIOUR

	#region UI
	// **********************************
	// UI
	// **********************************

	private IEnumerator LoadUI()
	{
		// Waiting for Start function complesly.
		yield return new WaitForEndOfFrame();

		// The bar has to exist before the second wait because UI_SetHealthBarValues writes into
		// it.
		UI_LoadHealthBar ();

		yield return new WaitForEndOfFrame();

		// EquipWeapons waits only one frame end, so by now gunScript is normally assigned and the
		// RPG check can see the gun.
		UI_SetHealthBarValues ();
	}

	private void UI_LoadHealthBar()
	{
		Transform healthBar = settings.enemyHealthBar.prefab;//World space enmemy health bar
		healthScript = gameObject.AddComponent<HealthBar>();
		healthScript.HealthbarPrefab = healthBar as RectTransform;//Pass the health bar prefab to the HealthBar script instance
		var remote = new RemoteIntHealth ();
		remote.targetScript = this;
		remote.fieldName = "hp";
		healthScript.healthLink = remote;//Pass the link to the health bar
		// The configured Y position plus 3 units sets how high the bar floats above the tank.
		healthScript.yOffset = settings.enemyHealthBar.position.y + 3f;//Pass the Y offset to the HealthBar so that the healthbar's position is based on the height which is different per enemy
		healthScript.scale = settings.enemyHealthBar.scale.y;//Pass the scale of the healthbar
		healthScript.showHealthInfo = false;
		healthScript.showStatusInfo = true;
	}

	private void UI_SetHealthBarValues()
	{
		healthScript.SetText1(level.ToString ().ToUpper());
		healthScript.SetText2(vehicleName);

		// The grenade icon is None in every case; only the RPG flag depends on the gun.
		healthScript.iconGrenade = Constants.ExplosiveType.None;
		if(gunScript && gunScript.gunType == Constants.GunType.RPG)
		{
			healthScript.iconGrenade = Constants.ExplosiveType.None;
			healthScript.iconRPG = true;
		}
		else
		{
			healthScript.iconRPG = false;
		}
	}

	private void UI_DestroyUIBar()
	{
		healthScript.Destroy();
	}
	#endregion UI

	#region WEAPONS

	// **********************************
	// Weapons
	// **********************************

	private IEnumerator EquipWeapons()
	{
		// Waiting for Start function complesly.
		yield return new WaitForEndOfFrame();

		EquipGun();		
	}

	private void EquipGun()
	{
		// Without a turret, gunScript stays null; UI_SetHealthBarValues and AI_Warning test for
		// that.
		if(!gunObject) return;

		gunScript = gunObject.GetComponent<GunController>();
		gunScript.gunnerLevel = level;
		gunScript.Configuration_Enemy(target);
		// Total ammo is set to int.MaxValue and the magazine is filled, so only the magazine count
		// limits firing.
		gunScript.SetTotalAmmo(int.MaxValue);
		gunScript.SetAmmoInGun(gunScript.magazineSize);
		gunScript.accuracy = 100;	

		// A new AudioSource is added each time this runs, at the enemy shot volume.
		AudioSource audio = gunObject.gameObject.AddComponent<AudioSource>();
		audio.volume = Constants.SoundEnemyShoot;
	}

	#endregion WEAPONS

	#region SHOOTING

	/// <summary>
	/// Single-shot gun types run one timed shot coroutine per call. Automatic types fire at most
	/// one round per call, limited by the gun's round time. Any other type is ignored.
	/// </summary>
	public void Shoot(Vector3 target)
	{
		switch(gunScript.gunType)
		{
			case Constants.GunType.HandGun:
			case Constants.GunType.ShotGun:
			case Constants.GunType.SniperGun:
			case Constants.GunType.SniperGun2:
			case Constants.GunType.RPG:
				StartCoroutine(Single_Shoot(target));
				break;
			case Constants.GunType.AutoGun:
			case Constants.GunType.AutoGun2:
			case Constants.GunType.SubMachineGun:
			case Constants.GunType.MiniGun:
				StartCoroutine(FullAuto_Shoot(target));
				break;
			default:
				break;
		}
	}

	private IEnumerator Single_Shoot(Vector3 target)
	{
		// A call made while a shot is already running is dropped.
		if(_shooting) yield break;
		LookImmidiate(GameController.GetPlayerCollider().position);

		_shooting = true;

		// The delay is taken out of the round time. For example, a non-shotgun with round time 1.0
		// and delay 0.3 waits 0.25, then 0.3, fires, waits 0.7 and then 0.25, which is 1.5 seconds
		// in total.
		var timePerRound = gunScript.GetShootTime();
		var delayShootTime = gunScript.GetDelayShootTime ();
		if(gunScript.gunType != Constants.GunType.ShotGun) yield return new WaitForSeconds (0.25f);
		if(delayShootTime >= 0.01f)
		{
			yield return new WaitForSeconds (delayShootTime);
			timePerRound -= delayShootTime;
		}
		// If the tank died during the waits, it leaves without firing.
		if(status == Constants.EnemyStatus.Death) yield break;
		gunScript.ShootTarget (target);
		yield return new WaitForSeconds (timePerRound);

		if(gunScript.gunType != Constants.GunType.ShotGun) 
			yield return new WaitForSeconds (0.25f);
		else
			yield return new WaitForSeconds (0.5f);
		
		gunScript.ShootEnd();

		_shooting = false;
		// Tells this object's components that the shot sequence has finished.
		transform.SendMessage("Event_ShootEnd", gunScript.gunType);
	}

	private IEnumerator FullAuto_Shoot(Vector3 target)
	{
		// AI_SimulateShoot calls this every frame. With a round time of 0.1, at most ten rounds
		// fire per second.
		if(Time.time < _nextShootableTime) yield break;

		LookImmidiate(GameController.GetPlayerCollider().position);

		// Only the first round of a burst changes the flag; FullAuto_ShootEnd clears it.
		if(!_shooting) _shooting = true;

		var timePerRound = gunScript.GetShootTime();
		gunScript.ShootTarget (target);
		_nextShootableTime = Time.time + timePerRound;
	}

	public void FullAuto_ShootEnd()
	{
		if(!_shooting) return;

		// Only automatic types are closed here; Single_Shoot clears _shooting for the other types
		// itself.
		switch(gunScript.gunType)
		{
			case Constants.GunType.AutoGun:
			case Constants.GunType.AutoGun2:
			case Constants.GunType.SubMachineGun:
			case Constants.GunType.MiniGun:
				_shooting = false;
				gunScript.ShootEnd();
				transform.SendMessage("Event_ShootEnd", gunScript.gunType);
				break;
		}
	}

	#endregion SHOOTING

	#region AI

	private void AI_Run()
	{
		if(status == Constants.EnemyStatus.Death) return;

		Utils.EnableAllAnimators (transform, true);

		var blockAI = transform.GetComponent<BlockAI>();
		// Movement speed on resuming is fixed at 10.
		blockAI.speed = 10f;
	}

	private IEnumerator AI_TargetReached(Transform targetPoint)
	{
		var nodeScript = targetPoint.GetComponent<TargetNode>();
		// An exit node removes the tank through Destroy one second later, with no further events.
		if(nodeScript.exit)//Exit
		{
			Destroy();
			yield break;
		}
		transform.BroadcastMessage("Event_Pause_Rotor", SendMessageOptions.DontRequireReceiver);

		Utils.EnableAllAnimators(transform, false);

		// The turret turn lasts 1.5 seconds and Event_SwitchDone follows at 1.75, after the turn
		// has ended.
		StartCoroutine(AI_LookTarget(1.5f));
		yield return new WaitForSeconds(1.75f);
		transform.SendMessage("Event_SwitchDone", SendMessageOptions.RequireReceiver);
	}

	private IEnumerator AI_LookUp(float duration)
	{
		if(status == Constants.EnemyStatus.Death) yield break;
		// The first 0.5 seconds go to aiming at the player; the sweep then runs for the rest of
		// the duration minus 0.25.
		StartCoroutine(AI_LookTarget(0.25f));
		duration -= 0.5f;
		yield return new WaitForSeconds(0.5f);

		float aniDuration = duration - 0.25f;
		float _times = 0f;
		float _max = Constants.AIVehicleLookUpAmplitude;
		float _step = Constants.AIVehicleLookUpSpeed;
		var hozValue = 0f;
		// The step is applied per frame, not scaled by time, so sweep speed follows frame rate.
		// With amplitude 15 and speed 1, the turret swings about 15 degrees one way, then 31
		// degrees back and forth, because _max becomes 30 after the first flip.
		while (_times <= aniDuration)
		{
			yield return new WaitForEndOfFrame();
			if(status == Constants.EnemyStatus.Death) yield break;
			_times += Time.deltaTime;
			hozValue += Mathf.Abs(_step);
			if(hozValue > _max)
			{
				_step = -_step;
				hozValue = 0f;
				_max = 30f;
			}
			gunRotationValue += _step;
			// Only the Y Euler angle is driven; the turret keeps its own pitch and roll.
			gunObject.localRotation = Quaternion.Euler(gunObject.localRotation.eulerAngles.x, gunRotationValue, gunObject.localRotation.eulerAngles.z);
		}

		// With RequireReceiver, Unity logs an error if no component on this object handles the
		// message.
		transform.SendMessage("Event_LookUpDone", SendMessageOptions.RequireReceiver);
	}

	private void AI_SpawnHuman(Transform node)
	{
		if(status == Constants.EnemyStatus.Death) return;

		// Parenting the spawn node under the tank makes it move with the tank; completion arrives
		// later through Event_SpawnHumanFromVehicleDone.
		node.parent = transform;
		//Hack to invoke "Event_SpawnEnemyFromVehicle" to GameController
		gameController.SendMessage("Event_SpawnEnemyFromVehicle", node, SendMessageOptions.DontRequireReceiver);
	}

	private void AI_Exit()
	{
		if(status == Constants.EnemyStatus.Death) return;

		// An empty shared pool fails at once, before the group's exit nodes are queried.
		if(gameController.availTargetNodes.Count <= 0)
		{
			transform.SendMessage ("Event_ExitFailed", SendMessageOptions.RequireReceiver);
			return;
		}
		var blockAI = transform.GetComponent<BlockAI>();
		var currentTarget = blockAI.target;
		var targetScript = currentTarget.GetComponent<TargetNode>();

		// This differs from AI_Switch only in asking for exit nodes instead of ordinary target
		// nodes.
		var nodes = gameController.AI_GetExitTargetNodes(targetScript.group);
		if(nodes.Count <= 0)
		{
			transform.SendMessage ("Event_ExitFailed", SendMessageOptions.RequireReceiver);
			return;
		}

		// The integer overload of Random.Range excludes the upper bound, so index runs from 0 to
		// Count-1.
		var index = UnityEngine.Random.Range(0, nodes.Count);
		var next = nodes[index] as Transform;//Next target
		// The chosen node leaves the shared pool and the current node is returned to it, so the
		// pool size stays the same.
		gameController.availTargetNodes.Remove (next);

		gameController.availTargetNodes.Add(currentTarget);
		blockAI.target = next;
		blockAI.Enable();

		transform.BroadcastMessage("Event_Run_Rotor", SendMessageOptions.DontRequireReceiver);
	}

	private void AI_Switch()
	{
		if(status == Constants.EnemyStatus.Death) return;

		// Same node swap as AI_Exit, but with the group's ordinary target nodes.
		if(gameController.availTargetNodes.Count <= 0)
		{
			transform.SendMessage ("Event_SwitchFailed", SendMessageOptions.RequireReceiver);
			return;
		}
		var blockAI = transform.GetComponent<BlockAI>();
		var currentTarget = blockAI.target;
		var targetScript = currentTarget.GetComponent<TargetNode>();

		var nodes = gameController.AI_GetTargetNodes(targetScript.group);
		if(nodes.Count <= 0)
		{
			transform.SendMessage ("Event_SwitchFailed", SendMessageOptions.RequireReceiver);
			return;
		}

		var index = UnityEngine.Random.Range(0, nodes.Count);
		var next = nodes[index] as Transform;//Next target
		gameController.availTargetNodes.Remove (next);

		gameController.availTargetNodes.Add(currentTarget);
		blockAI.target = next;
		blockAI.Enable();

		transform.BroadcastMessage("Event_Run_Rotor", SendMessageOptions.DontRequireReceiver);
	}

	private IEnumerator AI_Warning(float duration)
	{
		if(status == Constants.EnemyStatus.Death) yield break;

		var warning = false;
		var message = new Hashtable();
		message.Add("duration", duration);
		// Any equipped gun raises a warning: RPG for an RPG, and the MiniGun type for every other
		// gun. With no gun, Event_WarningDone is sent at once.
		if(gunScript)
		{
			if(gunScript.gunType == Constants.GunType.RPG)
			{
				message.Add("type", Constants.WarningType.RPG);
				warning = true;
			}
			else
			{
				message.Add("type", Constants.WarningType.MiniGun);	
				warning = true;
			}
		}
		if(warning)
		{
			GameController.GetUIController().SendMessage("Event_Warning", message, SendMessageOptions.DontRequireReceiver);	
			yield return new WaitForSeconds(duration);
		}
		transform.SendMessage("Event_WarningDone", SendMessageOptions.RequireReceiver);
	}

	private IEnumerator AI_Attack(float duration)
	{
		if(status == Constants.EnemyStatus.Death) yield break;
		// Half a second is taken off the duration before firing; a duration of 3 leaves 2.5
		// seconds of shooting.
		StartCoroutine(AI_LookTarget(0.25f));
		duration -= 0.25f;
		yield return new WaitForSeconds(0.25f);
		duration -= 0.25f;

		var target = GameController.GetPlayerCollider();
		// An RPG aims at the player's transform instead of the player collider.
		if(gunScript && gunScript.gunType == Constants.GunType.RPG) target = gameController.GetFPSPlayer();

		StartCoroutine(AI_SimulateShoot(target, duration));
	}

	private IEnumerator AI_LookTarget(float duration)
	{
		if(status == Constants.EnemyStatus.Death) yield break;
		if(!gunObject) yield break;

		// Both directions are flattened onto the horizontal plane, so only yaw is computed. The
		// offset is 180 minus their angle, multiplied by the result of Utils.AngleSigned.
		var eyeFw = GameController.GetPlayerCollider().position - gunObject.position;
		var hozFw1 = Vector3.ProjectOnPlane(eyeFw, Vector3.up);
		var hozFw2 = Vector3.ProjectOnPlane(gunObject.forward, Vector3.up);
		var angle = Vector3.Angle(hozFw1, hozFw2);
		var angleSigned = Utils.AngleSigned(hozFw1, hozFw2, Vector3.up);
		var hAngle = (180f - angle) * angleSigned;

		var currentValue = gunRotationValue;
		var targetValue = currentValue + hAngle;
		var delta = targetValue - currentValue;
		var _times = 0f;
		while(_times <= duration)
		{
			yield return new WaitForEndOfFrame();

			_times += Time.deltaTime;
			// Each frame moves by its share of delta in proportion to deltaTime, so the whole turn
			// is spread over the duration.
			var step = (Time.deltaTime * delta) / duration;
			currentValue += step;
			// The last frame can overshoot because _times may pass duration, so the value is
			// clamped to the target in either direction.
			if((delta >= 0f && currentValue > targetValue) || (delta < 0f && currentValue < targetValue)) currentValue = targetValue;
			gunRotationValue = currentValue;
			gunObject.localRotation = Quaternion.Euler(gunObject.localRotation.eulerAngles.x, currentValue, gunObject.localRotation.eulerAngles.z);
		}
	}

	/// <summary>
	/// Uses the same yaw math as AI_LookTarget but applies the result in one step.
	/// </summary>
	private void LookImmidiate(Vector3 point)
	{
		if(status == Constants.EnemyStatus.Death) return;
		if(!gunObject) return;

		var eyeFw = point - gunObject.position;
		var hozFw1 = Vector3.ProjectOnPlane(eyeFw, Vector3.up);
		var hozFw2 = Vector3.ProjectOnPlane(gunObject.forward, Vector3.up);
		var angle = Vector3.Angle(hozFw1, hozFw2);
		var angleSigned = Utils.AngleSigned(hozFw1, hozFw2, Vector3.up);
		var hAngle = (180f - angle) * angleSigned;
		var currentValue = gunRotationValue;
		var targetValue = currentValue + hAngle;

		gunRotationValue = targetValue;
		gunObject.localRotation = Quaternion.Euler(gunObject.localRotation.eulerAngles.x, targetValue, gunObject.localRotation.eulerAngles.z);
	}

	private IEnumerator AI_SimulateShoot(Transform target, float duration)
	{
		if(status == Constants.EnemyStatus.Death) yield break;
		var timeAmount = 0f; 
		var time = Time.time;
		while(timeAmount < duration)
		{
			if(status == Constants.EnemyStatus.Death) yield break;
			yield return new WaitForEndOfFrame();

			timeAmount = Time.time - time; 
			// While the magazine holds rounds it keeps firing at the target's current position; an
			// empty magazine ends any automatic burst.
			if(gunScript.GetAmmoInGun() > 0)
				Shoot(target.position);
			else
				FullAuto_ShootEnd();
		}

		// Waits for a running single shot to finish before reporting the attack done.
		FullAuto_ShootEnd();

		while(_shooting) yield return new WaitForEndOfFrame();
		transform.SendMessage("Event_AttackDone", SendMessageOptions.RequireReceiver);
	}

	#endregion AI

	#region EVENTS

	// **********************************
	// Events
	// **********************************

	private void Event_ShootEnd()
	{} 

	private void Event_HitBullet(Hashtable message)
	{
		if(status == Constants.EnemyStatus.Death) return;

		// Each key must hold a value of the cast type; a missing key unboxes null and throws.
		// "critical" is read only for player hits with a hit point.
		var damage = (int) message["damage"];
		var gunnerLayer = (int)message ["gunnerLayer"];

		var enemyPart = (Constants.EnemyPart)message ["bodyPart"];
		var hitPoint = (Vector3)message ["hitPoint"];
		// A zero hit point skips the impact effect and score popup, but the damage still applies.
		if(hitPoint != Vector3.zero)
		{
			var impactPrefab = settings.bulletImpactMetal.prefab;
			var impact = Instantiate(impactPrefab, hitPoint, Quaternion.identity) as Transform;
			impact.localScale = settings.bulletImpactMetal.scale;
			impact.LookAt(gameController.GetFPSPlayer().position);
			// The impact is shifted 0.1 along world -Z after it is turned to face the player.
			impact.position = new Vector3(impact.position.x, impact.position.y, impact.position.z - 0.1f);

			// Body hits attach the impact to the first child and head hits to the turret, so it
			// moves with the tank. Other parts leave it unparented.
			if(enemyPart == Constants.EnemyPart.Body)
			{
				impact.parent = transform.GetChild(0);
			}
			else if(enemyPart == Constants.EnemyPart.Head && gunObject)
			{
				impact.parent = gunObject;
			}

			if(gunnerLayer == (int)Constants.ObjectLayers.Player)
			{
				Vector2 screenPosition = Camera.main.WorldToScreenPoint(hitPoint);
				var critical = (bool)message ["critical"];

				// Popup score
				if (ScoreFlash.Instance != null)
					ScoreFlash.Instance.PushScreen (screenPosition, damage.ToString(), critical ? Color.red : Color.white);
			}
		}

		hp -= damage;
		// hp is clamped at 0, and the death is credited as a Body hit by Gun whatever part was
		// struck.
		if(hp <= 0)
		{
			hp = 0;
			Death(Constants.EnemyPart.Body, Constants.WeaponType.Gun, gunnerLayer);
		}		
	}

	private void Event_HitBomb(Hashtable message)
	{
		if(status == Constants.EnemyStatus.Death) return;

		var explosiveType = (Constants.ExplosiveType) message ["explosiveType"];
		// Only grenades deal damage; other explosive types are ignored.
		if(explosiveType == Constants.ExplosiveType.Grenade)
		{
			var damage = (int) message["damage"];
			hp -= damage;
			if(hp <= 0)
			{
				hp = 0;
				// Grenade and RPG kills are always credited to the Player layer.
				Death(Constants.EnemyPart.Body, Constants.WeaponType.Grenade, (int)Constants.ObjectLayers.Player);
			}
		}
	}

	private void Event_HitRPG(Hashtable message)
	{
		if(status == Constants.EnemyStatus.Death) return;

		var damage = (int) message["damage"];
		hp -= damage;
		if(hp <= 0)
		{
			hp = 0;
			Death(Constants.EnemyPart.Body, Constants.WeaponType.RPG, (int)Constants.ObjectLayers.Player);
		}
	}

	private void Event_UIShowInfo()
	{
		healthScript.visible = true;
	}

	private void Event_UIHideInfo()
	{
		healthScript.visible = false;
	}

	#endregion EVENTS

	#endregion PRIVATE

	#region OVERRIDE FUNCTIONS

	// **********************************
	// Override Functions
	// **********************************

	protected override void Event_TargetReached(Transform targetPoint)
	{
		StartCoroutine(AI_TargetReached (targetPoint));
	}

	protected override void Event_Attack(float duration)
	{
		StartCoroutine(AI_Attack (duration));
	}

	protected override void Event_Switch()
	{
		AI_Switch();
	}

	protected override void Event_Run()
	{
		AI_Run();
	}

	protected override void Event_LookUp(float duration)
	{
		StartCoroutine(AI_LookUp(duration));
	}

	protected override void Event_Exit()
	{
		AI_Exit();
	}

	protected override void Event_SpawnHuman()
	{
		var node = Utils.GetClosestTransform(transform, gameController.AI_GetInSkySpawnNodes());
		if(node)
			AI_SpawnHuman(node);
		else
			transform.SendMessage ("Event_SpawnHumanDone", SendMessageOptions.RequireReceiver);
	}

	private void Event_SpawnHumanFromVehicleDone()
	{
		transform.SendMessage ("Event_SpawnHumanDone", SendMessageOptions.RequireReceiver);
	}

	protected override void Event_Warning(float duration)
	{
		StartCoroutine(AI_Warning (duration));
	}

	#endregion OVERRIDE FUNCTIONS

	/// <summary>
	/// Used when the tank reaches an exit node: animation and BlockAI stop, and the object is
	/// removed one second later.
	/// </summary>
	private void Destroy()
	{
		Utils.EnableAllAnimators(transform, false);
		var blockAI = transform.GetComponent<BlockAI>();
		blockAI.enabled = false;
		Object.Destroy(gameObject, 1f); 
	}

	void DestroySoundFX(){
		// Scans direct children only and activates each one that has an ExplosionSound component.
		for (int c = 0; c < transform.childCount; c++)
		{
			ExplosionSound soundFX= transform.GetChild (c).GetComponent<ExplosionSound>();
			if (soundFX != null) {
				soundFX.gameObject.SetActive(true);
			}
		}

	}

	private void Death(Constants.EnemyPart enemyPart, Constants.WeaponType weaponType, int gunnerLayer)
	{
		// Set first, so hits that arrive and coroutines that resume during the teardown return
		// early.
		status = Constants.EnemyStatus.Death;

		UI_DestroyUIBar();

		if(_shooting && gunScript != null)
		{
			// A shot in progress is cancelled on the gun.
			gunScript.ShootCancel();
		}
		DestroySoundFX();
		transform.BroadcastMessage("Event_Pause_Rotor", SendMessageOptions.DontRequireReceiver);
		Utils.EnableAllAnimators(transform, false);
		Utils.DisableHierarchyColliders(transform);

		// After the hierarchy's colliders are disabled, a unit box centred half a unit up on the
		// root becomes the only collider the physics drop uses.
		var boxCollider = transform.GetComponent<BoxCollider>();
		if(boxCollider == null) boxCollider = transform.gameObject.AddComponent<BoxCollider>();
		boxCollider.size = new Vector3(1f,1f,1f);
		boxCollider.center = new Vector3(0f, 0.5f, 0f);

		var rigidbody = transform.GetComponent<Rigidbody>();
		if(rigidbody == null) rigidbody = transform.gameObject.AddComponent<Rigidbody>();

		var explosionFX = Global.GetSettings().explosionFX;
		var explosion = Instantiate(explosionFX.prefab, transform.position, Quaternion.Euler(Vector3.zero)) as Transform;
		// The explosion is instantiated without a parent, so its local position is its world
		// position: the tank position plus the configured offset.
		explosion.localPosition = transform.position + explosionFX.position;
		explosion.localScale = explosionFX.scale;
		explosion.localRotation = Quaternion.Euler(explosionFX.rotation);
		gameControllerObj.SendMessage("Event_Explosion");

		// Frozen rotation plus an upward push of 300 in local space makes the hull lift and fall
		// back upright under gravity.
		rigidbody.freezeRotation = true;
		rigidbody.useGravity = true;
		rigidbody.AddRelativeForce(Vector3.up * 300f);

		var fx = Utils.SearchHierarchyByName(transform, Constants.ObjectNames.Tank_FX.ToString());
		if(fx) fx.gameObject.SetActive(true);

		var blockAI = transform.GetComponent<BlockAI>();
		blockAI.enabled = false;

		// The receiver reads the keys EnemyTransform, EnemyPart, WeaponType and GunnerLayer.
		var message = new Hashtable();
		message.Add ("EnemyTransform", transform);
		message.Add ("EnemyPart", enemyPart);
		message.Add ("WeaponType", weaponType);
		message.Add ("GunnerLayer", gunnerLayer);
		gameControllerObj.SendMessage("Event_EnemyDeath", message, SendMessageOptions.DontRequireReceiver);
		// The wreck remains for five seconds before removal.
		Object.Destroy(gameObject, 5f); 
	}
}
