/*
 * Runs an enemy helicopter: it keeps hit points, answers AI events from its AIMonoBehaviour base,
 * fires a mounted gun and plays a crash sequence when hp runs out. Start finds the GameController
 * and the gun child, then starts two end-of-frame coroutines. The gun is configured at the end of
 * the first frame and the health bar's values are set at the end of the second, so the RPG icon
 * sees the equipped gun. Most AI handlers do their work and then report back through SendMessage
 * with RequireReceiver. The shared status field gates nearly everything: once Death sets it, AI
 * actions, shots and further hits return early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Helicopter : AIMonoBehaviour
{
	/// <summary>
	/// Start sets this to Alive and only Death sets it to Death.
	/// </summary>
	public Constants.EnemyStatus status { get; private set; }
	public int MaxHP { get; set; }
	public Constants.DamageTarget target { get; set; }
	public Constants.Levels level { get; set; }
	public string vehicleName { get; set; }

	[HideInInspector]
	public int hp;

	
	GameController gameController;
	Transform gunObject;
	GameObject gameControllerObj;
	private Settings settings;
	private GunController gunScript;
	private HealthBar healthScript;

	/// <summary>
	/// True while a shot sequence runs. Single_Shoot refuses to start while it is set, and
	/// AI_SimulateShoot waits for it to clear before reporting the attack done.
	/// </summary>
	private bool _shooting;
	/// <summary>
	/// Fire-rate gate for full-auto guns: each round fired pushes it forward by one round time.
	/// </summary>
	private float _nextShootableTime;

	void Start()
	{
		status = Constants.EnemyStatus.Alive;
		settings = Global.GetSettings();

		// find main gameController
		gameControllerObj = GameObject.Find(Constants.ObjectNames.GameController.ToString());
		// Needs a scene object named after ObjectNames.GameController; GameObject.Find returns
		// null otherwise, and this call then throws.
		gameController = gameControllerObj.GetComponent<GameController>();

		// find gun Object
		gunObject = Utils.SearchHierarchyByName(transform, Constants.ObjectNames.Helicopter_Gun.ToString());

		// init Weapons
		StartCoroutine(EquipWeapons());

		// load UI Bar
		StartCoroutine(LoadUI());
	}

	void Update()
	{
		// The distance text updates only while the game is in Play and the bar is visible.
		if (Global.GAME_STATUS != Constants.GameStatus.Play) return;

		if (status == Constants.EnemyStatus.Alive)
		{
			// user interface - distance
			if (healthScript != null)
			{
				if (healthScript.visible)
				{
					// distance to player is for display only

					// convert the Vector3 and find the distance between enemy and player
					Vector3 enemy = new Vector3(transform.position.x, 0.0f, transform.position.z);
					Vector3 player = new Vector3(gameController.GetFPSPlayer().position.x, 0.0f, gameController.GetFPSPlayer().position.z);

					float dist = Vector3.Distance(enemy, player);

					healthScript.SetText3(dist.ToString("0") + "M");
				}
			}
		}
 
	}

	IEnumerator LoadUI()
	{
		yield return new WaitForEndOfFrame();
		// Runs at the end of the first frame, when EquipWeapons has also run, because both
		// coroutines start in the same frame.
		UI_LoadHealthBar();

		yield return new WaitForEndOfFrame();
		UI_SetHealthBarValues();
	}

	void UI_LoadHealthBar()
	{
		Transform healthBar = settings.enemyHealthBar.prefab;
		healthScript = gameObject.AddComponent<HealthBar>();

		// The `as` cast yields null if the configured prefab is not a RectTransform.
		healthScript.HealthbarPrefab = healthBar as RectTransform;
		RemoteIntHealth remoteHealth = new RemoteIntHealth();
		remoteHealth.targetScript = this;
		remoteHealth.fieldName = "hp";
		healthScript.healthLink = remoteHealth;
		// The bar sits 4 units above the configured health-bar height.
		healthScript.yOffset = settings.enemyHealthBar.position.y + 4;
		healthScript.scale = settings.enemyHealthBar.scale.y;
		healthScript.showHealthInfo = false;
		healthScript.showStatusInfo = true;

	}

	void UI_SetHealthBarValues()
	{
		healthScript.SetText1(level.ToString().ToUpper());
		healthScript.SetText2(vehicleName);

		healthScript.iconGrenade = Constants.ExplosiveType.None;

		// The RPG icon is shown only when a gun was found and is an RPG. The grenade icon is
		// cleared in every case.
		if (gunScript && gunScript.gunType == Constants.GunType.RPG)
		{
			healthScript.iconGrenade = Constants.ExplosiveType.None;
			healthScript.iconRPG = true;
		}
		else
		{
			healthScript.iconRPG = false;
		}
	}

	void UI_DestroyUIBar()
	{
		healthScript.Destroy();
	}

	IEnumerator EquipWeapons()
	{
		yield return new WaitForEndOfFrame();
		EquipGun();
	}

	void EquipGun()
	{
		// With no gun child, gunScript stays null. The UI, warning, attack and death paths check
		// for that.
		if (!gunObject) return;

		gunScript = gunObject.GetComponent<GunController>();
		gunScript.gunnerLevel = level;
		gunScript.Configuration_Enemy(target);
		// Reserve ammo is effectively unlimited, and the magazine starts full.
		gunScript.SetTotalAmmo(int.MaxValue);
		gunScript.SetAmmoInGun(gunScript.magazineSize);
		gunScript.accuracy = 100;
		AudioSource audioScript = gunObject.gameObject.AddComponent<AudioSource>();
		audioScript.volume = Constants.SoundEnemyShoot;
	}
	
	/// <summary>
	/// Single-shot gun types run a whole timed sequence per call. Automatic types fire one
	/// rate-limited round per call. Any other gun type matches no case and fires nothing.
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
		}
	}	
	
	IEnumerator Single_Shoot(Vector3 target)
	{
		// Guard against re-entry: AI_SimulateShoot calls Shoot every frame, so extra calls are
		// dropped until the current sequence clears _shooting.
		if (_shooting) yield break;
		LookImmidiate(GameController.GetPlayerCollider().position);
		_shooting = true;
		
		// calculate the shoot time per round and the delay time
		float timePerRound = gunScript.GetShootTime();
		float delayShootTime = gunScript.GetDelayShootTime();
		
		// Shotguns skip the 0.25 s wind-up before firing.
		if (gunScript.gunType != Constants.GunType.ShotGun)
		{
			yield return new WaitForSeconds(0.25f);
		}
		
		// if delay time exist, wait for delay time and re-caculate the shoot time
		if (delayShootTime >= 0.01f)
		{
			yield return new WaitForSeconds(delayShootTime);
			// The delay counts as part of the round time, so the total cycle stays near
			// GetShootTime. With a shoot time of 1.0 and a delay of 0.3, the code waits 0.25, then
			// 0.3, fires, then waits 0.7 and 0.25.
			timePerRound -= delayShootTime;
		}

		// Checked again because the helicopter may have died during the waits above.
		if (status == Constants.EnemyStatus.Death) yield break;
		gunScript.ShootTarget(target);
		
		// recoil
		yield return new WaitForSeconds (timePerRound);
		
		// The tail pause before ShootEnd is 0.25 s, or 0.5 s for shotguns.
		if (gunScript.gunType != Constants.GunType.ShotGun)
		{
			yield return new WaitForSeconds(0.25f);
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}
		gunScript.ShootEnd();
		
		_shooting = false;

		transform.SendMessage("Event_ShootEnd", gunScript.gunType);
	}
	
	IEnumerator FullAuto_Shoot(Vector3 target)
	{
		// The caller invokes this once per frame. For example, a round time of 0.1 limits fire to
		// about ten rounds per second whatever the frame rate.
		if (Time.time < _nextShootableTime) yield break;
		
		LookImmidiate(GameController.GetPlayerCollider().position);

		// Marks a burst in progress so that FullAuto_ShootEnd has something to end.
		if (!_shooting) _shooting = true;
	
		// calculate the shoot time per round
		float timePerRound = gunScript.GetShootTime();
		gunScript.ShootTarget(target);
		_nextShootableTime = Time.time + timePerRound;
	}
	
	/// <summary>
	/// Acts only for automatic types. Single-shot types clear _shooting and call ShootEnd inside
	/// Single_Shoot.
	/// </summary>
	public void FullAuto_ShootEnd()
	{
		if (!_shooting) return;
		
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
	
	#region AI

	void AI_Run()
	{
		if (status == Constants.EnemyStatus.Death) return;

		BlockAI aiScript = transform.GetComponent<BlockAI>();
		// Sets the BlockAI movement speed to 10 units.
		aiScript.speed = 10;
	}

	IEnumerator AI_TargetReached(Transform targetPoint)
	{
		TargetNode nodeScript = targetPoint.GetComponent<TargetNode>();
		// Reaching an exit node removes the helicopter (via the local Destroy, with no death
		// report) and asks the controller to spawn more enemies.
		if (nodeScript.exit)
		{
			Destroy();
			gameControllerObj.SendMessage("AI_SpawnEnemies", SendMessageOptions.DontRequireReceiver);
			yield break;
		}

		BlockAI aiScript = transform.GetComponent<BlockAI>();
		// Non-carriers turn toward the player over 2.5 s and wait 2.75 s. Carriers wait only 0.25
		// s before reporting the switch done.
		if (aiScript.type != Constants.EnemyType.HeliCarrier)
		{
			StartCoroutine(AI_LookTarget(2.5f));
			yield return new WaitForSeconds(2.75f);
		}
		else
		{
			yield return new WaitForSeconds(0.25f);
		}

		transform.SendMessage("Event_SwitchDone", SendMessageOptions.RequireReceiver);
	}

	void AI_SpawnHuman(Transform spawnNode)
	{
		if (status == Constants.EnemyStatus.Death) return;

		if (!spawnNode)
		{
			Event_SpawnHumanFromVehicleDone();
			return;
		}

		// set the parent
		spawnNode.parent = transform;

		// By this point the spawn node has been parented to the helicopter, so it moves with it.
		// Without an end point there is nothing to draw, and the spawn ends at once.
		SpawnNode nodeScript = spawnNode.GetComponent<SpawnNode>();
		if (!nodeScript.end)
		{
			Event_SpawnHumanFromVehicleDone();
			return;
		}

		// Draws a gray line from the spawn node to its end point. Event_SpawnHumanFromVehicleDone
		// removes it.
		LineRenderer lr = gameObject.transform.gameObject.AddComponent<LineRenderer>();
		lr.SetColors(Color.white, Color.black);
		lr.material.color = Color.gray;
		lr.SetWidth(0.1f, 0.1f);
		lr.SetPosition(0, spawnNode.position);
		lr.SetPosition(1, nodeScript.end.position);
	
		// ropping a ladder
		gameController.SendMessage("Event_SpawnEnemyFromVehicle", spawnNode, SendMessageOptions.DontRequireReceiver);
	}

	void AI_Exit()
	{
		if (status == Constants.EnemyStatus.Death) return;

		// check if there is any target nodes available
		if (gameController.availTargetNodes.Count <= 0)
		{
			transform.SendMessage("Event_ExitFailed", SendMessageOptions.RequireReceiver);
			return;
		}

		BlockAI aiScript = transform.GetComponent<BlockAI>();
	
		Transform currentNode = aiScript.target;
		TargetNode targetNodeScript = currentNode.GetComponent<TargetNode>();

		// get exit target nodes
		ArrayList exitNodes = gameController.AI_GetExitTargetNodes(targetNodeScript.group);
		
		// check if exit point exist
		if (exitNodes.Count <= 0)
		{
			transform.SendMessage("Event_ExitFailed", SendMessageOptions.RequireReceiver);
			return;
		}	
		
		// get a random node
		int index = Random.Range(0, exitNodes.Count);
		Transform newTargetNode = exitNodes[index] as Transform;

		// perform updating
		gameController.availTargetNodes.Remove(newTargetNode);
		gameController.availTargetNodes.Add(currentNode);

		// switch target
		aiScript.target = newTargetNode;
		aiScript.Enable();		
	}	

	/// <summary>
	/// Same flow as AI_Exit, but it picks from the group's ordinary target nodes and reports
	/// Event_SwitchFailed on failure.
	/// </summary>
	void AI_Switch()
	{
		if (status == Constants.EnemyStatus.Death) return;
		
		// check if there is any target nodes available
		if (gameController.availTargetNodes.Count <= 0)
		{
			transform.SendMessage("Event_SwitchFailed", SendMessageOptions.RequireReceiver);
			return;
		}

		BlockAI aiScript = transform.GetComponent<BlockAI>();
	
		Transform currentNode = aiScript.target;
		TargetNode targetNodeScript = currentNode.GetComponent<TargetNode>();

		// get other target nodes
		ArrayList nodes = gameController.AI_GetTargetNodes(targetNodeScript.group);
		
		// check if target point exist
		if (nodes.Count <= 0)
		{
			transform.SendMessage("Event_SwitchFailed", SendMessageOptions.RequireReceiver);
			return;
		}	
		
		// get a random node
		int index = Random.Range(0, nodes.Count);
		Transform newTargetNode = nodes[index] as Transform;

		// perform updating
		gameController.availTargetNodes.Remove(newTargetNode);
		gameController.availTargetNodes.Add(currentNode);

		// switch target
		aiScript.target = newTargetNode;
		aiScript.Enable();		
	}	

	IEnumerator AI_Warning(float duration)
	{
		if (status == Constants.EnemyStatus.Death) yield break;

		bool warning = false;
		Hashtable message = new Hashtable();
		message.Add("duration", duration);

		// Any gun other than an RPG shows the MiniGun warning. Without a gun, no warning is sent,
		// there is no wait, and WarningDone is reported at once.
		if (gunScript)
		{
			if (gunScript.gunType == Constants.GunType.RPG)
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

		if (warning)
		{
			GameController.GetUIController().SendMessage("Event_Warning", message, SendMessageOptions.DontRequireReceiver);				
			yield return new WaitForSeconds (duration);
		}

		transform.SendMessage("Event_WarningDone", SendMessageOptions.RequireReceiver);				
	}
	
	IEnumerator AI_Attack(float duration)
	{
		if (status == Constants.EnemyStatus.Death) yield break;

		// look at the target
		StartCoroutine(AI_LookTarget(0.25f));
		// Half a second is taken off in total, but only 0.25 s is waited here because the turn
		// runs alongside. For example, a duration of 3 gives a 0.25 s pause, then 2.5 s of
		// shooting.
		duration -= 0.25f;

		// delay a little bit
		yield return new WaitForSeconds(0.25f);
		duration -= 0.25f;

		Transform target = GameController.GetPlayerCollider();
		// RPGs aim at the FPS player's transform; other guns aim at the player collider.
		if (gunScript && gunScript.gunType == Constants.GunType.RPG)
		{
			target = gameController.GetFPSPlayer();
		}
		
		StartCoroutine(AI_SimulateShoot(target, duration));
	}

	IEnumerator AI_LookTarget(float duration)
	{
		if (status == Constants.EnemyStatus.Death) yield break;

		iTween.LookTo(gameObject, GameController.GetPlayerCollider().position, duration);
	}

	void LookImmidiate(Vector3 point)
	{
		if (status == Constants.EnemyStatus.Death) return;

		transform.LookAt(point);
	}

	/// <summary>
	/// Shoots every frame while the magazine has rounds and ends the burst when it is empty. Dying
	/// mid-loop exits without sending Event_AttackDone.
	/// </summary>
	IEnumerator AI_SimulateShoot(Transform target, float duration)
	{
		if (status == Constants.EnemyStatus.Death) yield break;

		float timeAmount = 0;
		float time = Time.time;

		while(timeAmount < duration)
		{
			if (status == Constants.EnemyStatus.Death) yield break;

			yield return new WaitForEndOfFrame();
			timeAmount = Time.time - time;

			if (gunScript != null && gunScript.GetAmmoInGun() > 0)
			{
				Shoot(target.position);
			}
			else
			{
				FullAuto_ShootEnd();
			}
		}

		// Ends any automatic burst, then waits for a running single-shot sequence to clear
		// _shooting, so AttackDone never arrives while a shot is still in flight.
		FullAuto_ShootEnd();
		while(_shooting)
		{
			yield return new WaitForEndOfFrame();
		}
		
		transform.SendMessage("Event_AttackDone", SendMessageOptions.RequireReceiver);
	}
	
	#endregion AI

	#region Event

	void Event_ShootEnd()
	{
	}

	void Event_HitBullet(Hashtable message)
	{
		if (status == Constants.EnemyStatus.Death) return;

		// The message must carry bodyPart, damage, gunnerLayer and hitPoint, plus critical when
		// the gunner is the player. These casts throw if a key is missing or has another type.
		Constants.EnemyPart body = (Constants.EnemyPart)message["bodyPart"];
		int damage = (int)message["damage"];
		int gunnerLayer = (int)message["gunnerLayer"];
		Vector3 hitPoint = (Vector3)message["hitPoint"];


		// create metal impact when bullet hit
		if (hitPoint != Vector3.zero)
		{
			Transform impactEmoObj = settings.bulletImpactMetal.prefab;
			Transform impactEmo = Instantiate(impactEmoObj, hitPoint, Quaternion.identity) as Transform;
			impactEmo.localScale = settings.bulletImpactMetal.scale;
			impactEmo.LookAt(gameController.GetFPSPlayer().position);
			// The effect is moved 0.1 units back on world Z and parented to the first child or to
			// the gun, so it moves with the hit part.
			impactEmo.position = new Vector3(impactEmo.position.x, impactEmo.position.y, impactEmo.position.z - 0.1f);
			
			if (body == Constants.EnemyPart.Body) impactEmo.parent = transform.GetChild(0);
			// The turret collider is registered as the head part.
			else if (body == Constants.EnemyPart.Head && gunObject) impactEmo.parent = gunObject;
			
			// Damage numbers are shown only for the player's shots, in red when critical.
			if (gunnerLayer == (int)Constants.ObjectLayers.Player)
			{
				Vector2 pos = Camera.main.WorldToScreenPoint(hitPoint);
				bool critical = (bool)message["critical"];
				if (ScoreFlash.Instance != null)
				{
					ScoreFlash.Instance.PushScreen(pos, damage.ToString(), critical ? Color.red : Color.white);
				}
			}
		}

		hp -= damage;

		// destory
		if (hp <= 0)
		{
			// hp is clamped at 0. The death is always reported as a body kill by a gun, whatever
			// part was hit.
			hp = 0;
			Death(Constants.EnemyPart.Body, Constants.WeaponType.Gun, gunnerLayer);
		}
	}

	void Event_HitBomb(Hashtable message)
	{
		if (status == Constants.EnemyStatus.Death) return;

		Constants.ExplosiveType explosiveType = (Constants.ExplosiveType)message["explosiveType"];
		
		// Only grenades do damage; other explosive types are ignored.
		if (explosiveType == Constants.ExplosiveType.Grenade)
		{
			int damage = (int)message["damage"];

			hp -= damage;

			if (hp <= 0)
			{
				hp = 0;
				Death(Constants.EnemyPart.Body, Constants.WeaponType.Grenade, (int)Constants.ObjectLayers.Player);
			}
		}
	}

	void Event_HitRPG(Hashtable message)
	{
		if (status == Constants.EnemyStatus.Death) return;

		int damage = (int)message["damage"];

		hp -= damage;

		if (hp <= 0)
		{
			hp = 0;
			// RPG kills are always credited to the player layer.
			Death(Constants.EnemyPart.Body, Constants.WeaponType.RPG, (int)Constants.ObjectLayers.Player);
		}
	}

	void Event_UIShowInfo()
	{
		// Sets the flag Update checks before drawing the distance text.
		healthScript.visible = true;
	}

	void Event_UIHideInfo()
	{
		healthScript.visible = false;
	}

	#endregion Event

	#region AI-Event

	protected override void Event_TargetReached(Transform targetPoint)
	{
		StartCoroutine(AI_TargetReached(targetPoint));
	}
	
	protected override void Event_Attack(float duration)
	{
		StartCoroutine(AI_Attack(duration));
	}	

	protected override void Event_Switch()
	{
		AI_Switch();
	}		

	protected override void Event_Run()
	{
		AI_Run();
	}

	protected override void Event_Exit()
	{
		AI_Exit();
	}
	
	protected override void Event_SpawnHuman()
	{
		// Uses the nearest in-sky spawn node. With none, the spawn is reported done at once.
		Transform spawnNode = Utils.GetClosestTransform(transform, gameController.AI_GetInSkySpawnNodes());
		
		if (spawnNode)
		{
			AI_SpawnHuman(spawnNode);
		}
		else
		{
			transform.SendMessage("Event_SpawnHumanDone", SendMessageOptions.RequireReceiver);
		}
	}

	void Event_SpawnHumanFromVehicleDone()
	{
		LineRenderer lr = transform.GetComponent<LineRenderer>();
		if (lr)
		{
			// Removes the line that AI_SpawnHuman drew.
			Destroy(lr);
		}
		
		transform.SendMessage("Event_SpawnHumanDone", SendMessageOptions.RequireReceiver);
	}
	
	protected override void Event_Warning(float duration)
	{
		StartCoroutine(AI_Warning(duration));
	}

	#endregion AI-Event

	#region support function

	/// <summary>
	/// Used for leaving at an exit, not for dying: it stops the animators and the AI and removes
	/// the object after 3 s.
	/// </summary>
	void Destroy()
	{
		Utils.EnableAllAnimators(transform, false);
		
		BlockAI aiScript = transform.GetComponent<BlockAI>();
		aiScript.enabled = false;
		
		Destroy (gameObject, 3);
	}

	void DestroySoundFX()
	{
		for(int i = 0; i < transform.childCount; i++)
		{	
			// Activates every direct child that carries an ExplosionSound.
			ExplosionSound script = transform.GetChild(i).GetComponent<ExplosionSound>();
			if (script != null)
			{
				script.gameObject.SetActive(true);
			}
		}
	}
	#endregion support function
	
	#region shooting code

	void Death(Constants.EnemyPart enemyPart, Constants.WeaponType weaponType, int gunnerLayer)
	{
		// Set first, so that hits arriving during the rest of this method are ignored.
		status = Constants.EnemyStatus.Death;
		UI_DestroyUIBar();

		// A shot in progress is cancelled, not finished.
		if ((_shooting) && (gunScript != null))
		{
			gunScript.ShootCancel();
		}

		DestroySoundFX();

		transform.BroadcastMessage ("Event_Pause_Rotor", SendMessageOptions.DontRequireReceiver);
		Utils.EnableAllAnimators(transform, false);
		Utils.DisableHierarchyColliders(transform);

		// remove path
		LineRenderer lr = transform.GetComponent<LineRenderer>();
		if (lr != null) Destroy(lr);

		// add collider
		BoxCollider bc = transform.GetComponent<BoxCollider>();
		if (bc == null) bc = transform.gameObject.AddComponent<BoxCollider>();
		// A unit box centered at half height, so its bottom sits at the object's origin.
		bc.size = new Vector3(1, 1, 1);
		bc.center = new Vector3(0, 0.5f, 0);

		Rigidbody r = transform.GetComponent<Rigidbody>();
		if (!r) r = transform.gameObject.AddComponent<Rigidbody>();
		
		TransformSetting explosion = Global.GetSettings().explosionFX;
		Transform explotionFX = Instantiate(explosion.prefab, transform.position, Quaternion.Euler(Vector3.zero)) as Transform;
		explotionFX.localPosition = transform.position + explosion.position;
		explotionFX.localScale = explosion.scale;
		explotionFX.localRotation = Quaternion.Euler(explosion.rotation);
		
		
		// trigger event
		gameControllerObj.SendMessage("Event_Explosion");
		
		// let helicopter fall down
		r.freezeRotation = true;
		// Rotation is frozen, so the helicopter falls level. A 300-unit upward push along its own
		// axis starts the fall with a small lift.
		r.useGravity = true;
		r.AddRelativeForce(Vector3.up * 300);

		// show dead body
		Transform vehicleFX = Utils.SearchHierarchyByName(transform, Constants.ObjectNames.Helicopter_FX.ToString());
		if (vehicleFX != null)
		{
			vehicleFX.gameObject.SetActive(true);
		}
		
		// remove AI Engine
		BlockAI ai = transform.GetComponent<BlockAI>();
		ai.enabled = false;
		
		// report back to main controller
		Hashtable h = new Hashtable();
		// The controller receives the kill as a Hashtable with keys EnemyTransform, EnemyPart,
		// WeaponType and GunnerLayer.
		h.Add("EnemyTransform", transform);
		h.Add("EnemyPart", enemyPart);
		h.Add("WeaponType", weaponType);
		h.Add("GunnerLayer", gunnerLayer);
		gameControllerObj.SendMessage("Event_EnemyDeath", h, SendMessageOptions.DontRequireReceiver);
		
		// performance issue
		// if destruction is too quick, might cause no exist references and script messages
		Destroy(gameObject, 5f);
	}

	#endregion shooting code
}
