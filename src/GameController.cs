/*
 * Runs one mission scene. Awake builds the game UI and its subtitle text. Start resets the
 * per-mission counters in Global, creates the pathfinding, exploder, weather and music objects,
 * places the player, and starts Init, which plays intro voice clips and then spawns the first wave
 * from the enemies list. Spawning consumes that list and borrows spawn and target nodes from
 * shared pools, which are refilled after a delay or when an enemy dies. Death, shot, reload and
 * vehicle events arrive by SendMessage; they update kill statistics and either start the next wave
 * or declare a win once aliveEnemyCount reaches zero. The player handles, UI controller and music
 * source are static so other scripts can reach them without a reference.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Loaded in Awake and read later for prefabs, placements, music and the AI behaviours handed
	/// to each spawned enemy.
	/// </summary>
	private Settings settings;

	/// <summary>
	/// Weather types to add to this scene. Each is matched by type against settings.weathers in
	/// LoadComponents, and a type with no matching entry adds nothing.
	/// </summary>
	public Constants.Env_Weather[] weathers;
	
	/// <summary>
	/// Upper bound on how many enemies one spawn wave creates. Both AI_SpawnEnemies and
	/// AI_SpawnEnemiesFrom apply it.
	/// </summary>
	[HideInInspector]
	public int maxConcurentEnemySpawned = 1;
	/// <summary>
	/// Cap on the size of playingEnemies. AI_SpawnEnemies only fills the gap between this cap and
	/// the current count; for example, a cap of 3 with 2 playing leaves 1 slot.
	/// </summary>
	[HideInInspector]
	public int maxConcurentEnemyPlayed = 3;
	
	/// <summary>
	/// Queue of enemies still to spawn. Init drops entries that cannot be placed, and each entry is
	/// removed as it spawns, so the list shrinks over the mission.
	/// </summary>
	[HideInInspector]
	public List<EnemySetting> enemies = new List<EnemySetting>();
	/// <summary>
	/// Set in Init to the number of entries flagged target. It is decremented only when a dying
	/// enemy was in playingEnemies, and reaching zero wins the mission.
	/// </summary>
	private int aliveEnemyCount = 0;

	/// <summary>
	/// Target nodes not currently claimed. Enqueueing removes the chosen node, and an enemy's death
	/// adds its node back.
	/// </summary>
	[HideInInspector] 
	public ArrayList availTargetNodes;
	/// <summary>
	/// Holds only enemies whose entry is flagged target, so non-target spawns neither count toward
	/// the concurrency cap nor block a win.
	/// </summary>
	[HideInInspector] 
	public List<Transform> playingEnemies = new List<Transform>();

	/// <summary>
	/// Spawn nodes not in use. A node taken by an enqueue is added back one second later by
	/// AI_FreeSpawnNode.
	/// </summary>
	private ArrayList availSpawnNodes;
	
	/// <summary>
	/// Set while a carrier vehicle is alive. While it is set, normal infantry spawning is held back
	/// and soldiers spawn only through the carrier's node.
	/// </summary>
	private bool isSpawningFromVehicle = false;
	/// <summary>
	/// Set while a non-carrier vehicle is alive. No further vehicle is enqueued while either this
	/// flag or isSpawningFromVehicle is set.
	/// </summary>
	private bool isAttackingFromVehicle = false;
	
	/// <summary>
	/// The FPS_Character child of the FPSPlayer object. Its parent is what GetFPSPlayer returns and
	/// what spawned soldiers face.
	/// </summary>
	private Transform player;
	
	private static Transform playerCollider;
	private static Player playerScript;

	private GameObject viewSetting;
	/// <summary>
	/// True from the start of a reload until Event_PlayerReloadAmmoEnd. AutoReload checks it so an
	/// empty gun does not start a second reload while one is running.
	/// </summary>
	static bool reloading = false;
	
	private static Transform trUIGameController;
	private static Transform trBackgroundMusic;

	private static UIGameController uiController = null;
	
	private InputController touchController;
	private Text textSubtitle; 

	/// <summary>
	/// Root of the enemy currently under the screen centre. It is kept so that enemy's info can be
	/// hidden when the aim moves off it or onto another enemy.
	/// </summary>
	private Transform lookingAtEnemy;

	/// <summary>
	/// Runs before Start, so the UI controller and subtitle text exist before Start and the voice
	/// coroutines use them. Global.IsPlayingVoice is shared state, and a value left set would keep
	/// PlayEnemyDeathClips silent, so it is cleared here.
	/// </summary>
	void Awake()
	{
		this.settings = Global.GetSettings();
		trUIGameController = Instantiate(settings.uiGameController.prefab, Vector3.zero, Quaternion.identity) as Transform;
		trUIGameController.name = "UI_Game_Controller";
		uiController = trUIGameController.GetComponent<UIGameController>();

		// The subtitle text must be a direct child named UI_Text_Subtitle of the UI prefab. It
		// starts empty and holds text only while a voice clip plays.
		Transform textSubtitleTransform = trUIGameController.FindChild("UI_Text_Subtitle");
		this.textSubtitle = textSubtitleTransform.GetComponent<Text>();
		this.textSubtitle.text = string.Empty;

		Global.IsPlayingVoice = false;
	}
	
	// Use this for initialization
	void Start ()
	{
		// These Global counters are filled by AddMissionTarget during the mission, so they must
		// start at zero for each mission.
		Global.CURRENT_TIME = 0;
		Global.CURRENT_BONUS_MONEY = 0;
		Global.CURRENT_HEADSHOTS = 0;
		Global.CURRENT_KILL_ENEMIES = 0;
		Global.CURRENT_KILL_VEHICLES = 0;
		Global.CURRENT_GRENADE_KILL = 0;
		Global.CURRENT_RPG_KILL = 0;
		Global.CURRENT_GUN_USING.Clear();
		Global.SQUAD_SELECTED_HUMANS.Clear();
		Global.GAME_STATUS = Constants.GameStatus.Play;
		// The flag is static, so a mission left during a reload would otherwise keep the next
		// mission from ever reloading by itself.
		GameController.reloading = false;
		
		// Creates the AI graph, exploder and weather objects from settings before the player is
		// placed.
		this.LoadComponents();
		
		// The player root is found by name. The character must be its direct child, while the
		// collider may sit anywhere below the root because SearchHierarchyByName is used.
		Transform playerTransform = GameObject.Find(Constants.ObjectNames.FPSPlayer.ToString()).GetComponent<Transform>();
		this.player = playerTransform.FindChild(Constants.ObjectNames.FPS_Character.ToString());
		GameController.playerCollider = playerTransform.SearchHierarchyByName(Constants.ObjectNames.FPS_Collider.ToString());
		GameController.playerScript = this.player.GetComponent<Player>();
		// The placement from settings goes on the FPSPlayer root, so the character and collider
		// move with it.
		playerTransform.localPosition = this.settings.player.position;
		playerTransform.localRotation = Quaternion.Euler(this.settings.player.rotation);
		playerTransform.localScale = this.settings.player.scale;
		
		Camera.main.fieldOfView = Constants.Camera_Default_Zoom;
		// The InputController sits on the main camera's parent. Input is allowed here and turned
		// off in Event_GameCompleted.
		this.touchController = Camera.main.transform.parent.GetComponent<InputController>();
		this.touchController.touchSensitivity = Global.GetSensitivity();
		this.touchController.allow = true;

		// Sound settings are loaded before the music object is created, so its volume comes from
		// the saved music volume.
		Global.LoadSoundSetting();
		trBackgroundMusic = Instantiate(this.settings.music.prefab, Vector3.zero, Quaternion.identity) as Transform;
		GetMusicSource().volume = Global.GetMusicVolume();
		// Init runs as a coroutine so the intro clips and the delayed first spawn do not hold up
		// Start.
		StartCoroutine(Init());
	}
	
	/// <summary>
	/// Each frame refreshes the aim info on enemies, and the Escape key quits the application.
	/// </summary>
	void Update()
	{
		this.UI_LookingAtEnemy();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
	}

	public static Transform GetUIController()
	{
		return trUIGameController;
	}
	public static UIGameController GetUIControllerScript()
	{
		return uiController;
	}
	/// <summary>
	/// Returns null until Start has created the music object, so callers must check the result.
	/// </summary>
	public static AudioSource GetMusicSource()
	{
		if (trBackgroundMusic == null)
		{
			return null;
		}
		
		return trBackgroundMusic.GetComponent<AudioSource>();
	}
	
	// Init Component
	private void LoadComponents()
	{
		// Creates the AI prefab and places it from settings. Its AstarPath point graph is then
		// wired to the scene's AI_PathNodes object and scanned.
		Transform ai = Instantiate(this.settings.ai.prefab, Vector3.zero, Quaternion.identity) as Transform;
		ai.name = "AI";
		ai.localPosition = this.settings.ai.position;
		ai.localRotation = Quaternion.Euler(this.settings.ai.rotation);				
		ai.localScale = this.settings.ai.scale;
		
		AstarPath aStarPath = ai.GetComponent<AstarPath>();		
		AstarData aStatData = aStarPath.astarData;
		if (aStatData != null)
		{
			// The point graph takes its nodes from the children of AI_PathNodes, searched
			// recursively, and links only nodes within 2.5 units of each other.
			PointGraph pointGraph = (PointGraph)aStatData.FindGraphOfType(typeof(PointGraph));
			
			Transform nodes = GameObject.Find(Constants.ObjectNames.AI_PathNodes.ToString()).transform;
			if (pointGraph != null && nodes != null)
			{
        		pointGraph.root = nodes;
				pointGraph.recursive = true;
				pointGraph.maxDistance = 2.5f;
			}
			else
			{
				Debug.LogWarning("Pathfinding is error");
			}
		}
		else
		{
			Debug.LogWarning("Pathfinding is error");
		}
		
		// Scan runs even when wiring did not happen, so the logged warning is the only sign that
		// the graph or node root was not found.
		aStarPath.enabled = true;
		aStarPath.Scan();
				
		// Exploder
		Transform exploder = Instantiate(this.settings.exploder.prefab, Vector3.zero, Quaternion.identity) as Transform;
		exploder.name = Constants.ObjectNames.FX_Exploder.ToString();
		exploder.localPosition = this.settings.exploder.position;
		exploder.localRotation = Quaternion.Euler(this.settings.exploder.rotation);
		exploder.localScale = this.settings.exploder.scale;
		
		// Weather Effects
		WeatherSetting[] weathersSetting = this.settings.weathers;
		// For each requested weather, the first settings entry of the same type is used and
		// instantiated with its own placement.
		foreach (Constants.Env_Weather weather in this.weathers)
		{
			TransformSetting weatherSetting = null;
			foreach (WeatherSetting settingItem in weathersSetting)
			{
				if (weather == settingItem.type)
				{
					weatherSetting = settingItem.prefabSetting;
					break;
				}
			}
			
			if (weatherSetting != null)
			{
				Transform item = Instantiate(weatherSetting.prefab, Vector3.zero, Quaternion.identity) as Transform;
				item.localPosition = weatherSetting.position;
				item.localRotation = Quaternion.Euler(weatherSetting.rotation);				
				item.localScale = weatherSetting.scale;
			}
		}
	}
	
	/// <summary>
	/// Starts the intro clips without waiting for them, then waits to the end of the frame before
	/// filling the node pools. Wrong enemies are dropped before the count is taken, so entries that
	/// cannot spawn cannot keep the mission from being won. The first wave starts 2 seconds later,
	/// possibly while intro clips are still playing.
	/// </summary>
	private IEnumerator Init()
	{
		StartCoroutine(this.PlayEnterGameClips());
		yield return new WaitForEndOfFrame();

		this.availTargetNodes = this.AI_GetAllTargetNodes();
		this.availSpawnNodes = this.AI_GetAllSpawnNodes();

		this.AI_RemoveWrongEnemy();
		this.aliveEnemyCount = this.GetTotalEnemy();

		// Spawn enemies
		yield return new WaitForSeconds(2.0f);
		this.AI_SpawnEnemies();
	}

	/// <summary>
	/// Plays one randomly chosen clip from each enterGameClips group in order, then one clip for
	/// the mission objective's target type, then one from each encourage group. Each subtitle is
	/// shown for clip.length seconds and cleared before the next clip. IsPlayingVoice stays true
	/// for the whole sequence, which keeps enemy death lines from overlapping it.
	/// </summary>
	private IEnumerator PlayEnterGameClips()
	{
		Global.IsPlayingVoice = true;
		Settings setting = Global.GetSettings();
		GameClipSetting[] clipSettings = setting.enterGameClips;

		// Play clips before enter game
		yield return new WaitForSeconds(0.2f);
		{
			for (int i = 0; i < clipSettings.Length; i++)
			{
				GameAudioClipSetting[] clips = clipSettings[i].clips;
				
				int clipIndex = Utils.RandomValue(0, clips.Length);
				GameAudioClipSetting clip = clips[clipIndex];
				
				Vector3 pos = Camera.main.transform.position;
				PlayAudioAtPos.instance.PlayClipAt(clip.clip, pos);				
				this.textSubtitle.text = clip.subtitle;
				yield return new WaitForSeconds(clip.length);
				this.textSubtitle.text = string.Empty;
			}
		}

		// Play clips depend on mission target
		GameMissionObjectiveClipSetting[] objectiveClipSettings = setting.missionObjectiveClips;
		// The current mission's objective supplies the targetType that selects the objective clip
		// group.
		MissionObjectiveSetting objectiveSetting = Global.GetObjective(Global.CURRENT_MISSION_GROUP_ID, Global.CURRENT_MISSION_ID, 3);

		GameMissionObjectiveClipSetting objectiveClipSetting = null;
		// The loop stops at the first entry whose type equals the objective's targetType.
		for (int i = 0; i < objectiveClipSettings.Length; i++)
		{
			objectiveClipSetting = objectiveClipSettings[i];
			if (objectiveClipSetting.type == objectiveSetting.targetType)
			{
				break;
			}
		}

		if (objectiveClipSetting != null)
		{
			GameClipSetting objectiveClips = objectiveClipSetting.clip;
			// A group with no clips plays nothing, and the sequence moves straight on to the
			// encourage clips.
			if (objectiveClips.clips.Length > 0)
			{
				int clipIndex = Utils.RandomValue(0, objectiveClips.clips.Length);
				GameAudioClipSetting clip = objectiveClips.clips[clipIndex];
				
				Vector3 pos = Camera.main.transform.position;
				PlayAudioAtPos.instance.PlayClipAt(clip.clip, pos);				
				this.textSubtitle.text = clip.subtitle;
				yield return new WaitForSeconds(clip.length);
				this.textSubtitle.text = string.Empty;
			}
		}

		// Play encourage clips
		GameClipSetting[] encourageClipSettings = setting.encourageClips;
		yield return new WaitForSeconds(0.2f);
		{
			for (int i = 0; i < encourageClipSettings.Length; i++)
			{
				GameAudioClipSetting[] clips = encourageClipSettings[i].clips;
				
				int clipIndex = Utils.RandomValue(0, clips.Length);
				GameAudioClipSetting clip = clips[clipIndex];
				
				Vector3 pos = Camera.main.transform.position;
				PlayAudioAtPos.instance.PlayClipAt(clip.clip, pos);				
				this.textSubtitle.text = clip.subtitle;
				yield return new WaitForSeconds(clip.length);
				this.textSubtitle.text = string.Empty;
			}
		}
		
		Global.IsPlayingVoice = false;
	}
	
	/// <summary>
	/// Plays one random clip from each end-game group, then records the loss and tells the UI the
	/// game is complete. The lose screen therefore appears only after the voice lines finish.
	/// </summary>
	private IEnumerator PlayLoseGameClips()
	{
		Global.IsPlayingVoice = true;
		Settings setting = Global.GetSettings();
		GameClipSetting[] clipSettings = setting.endGameClips;

		// Play game clips
		yield return new WaitForSeconds(0.2f);
		for (int i = 0; i < clipSettings.Length; i++)
		{
			GameAudioClipSetting[] clips = clipSettings[i].clips;
			
			int clipIndex = Utils.RandomValue(0, clips.Length);
			GameAudioClipSetting clip = clips[clipIndex];
			
			Vector3 pos = Camera.main.transform.position;
			PlayAudioAtPos.instance.PlayClipAt(clip.clip, pos);
			this.textSubtitle.text = clip.subtitle;
			yield return new WaitForSeconds(clip.length);
			this.textSubtitle.text = string.Empty;
		}
		
		Global.IsPlayingVoice = false;
		GameLose();
		
		GameController.GetUIController().SendMessage("Event_GameCompleted");
	}
	
	/// <summary>
	/// Unlike the lose sequence, the win is recorded and the UI told after the 0.2 second pause but
	/// before the clips play, so the win clips play over the completed screen.
	/// </summary>
	private IEnumerator PlayWinGameClips()
	{
		Global.IsPlayingVoice = true;
		Settings setting = Global.GetSettings();
		
		// Play game clips
		GameClipSetting[] clipSettings = setting.winGameClips;
		yield return new WaitForSeconds(0.2f);
		GameWin();
		
		GameController.GetUIController().SendMessage("Event_GameCompleted");

		for (int i = 0; i < clipSettings.Length; i++)
		{
			GameAudioClipSetting[] clips = clipSettings[i].clips;
			
			int clipIndex = Utils.RandomValue(0, clips.Length);
			GameAudioClipSetting clip = clips[clipIndex];
			
			Vector3 pos = Camera.main.transform.position;
			PlayAudioAtPos.instance.PlayClipAt(clip.clip, pos);
			this.textSubtitle.text = clip.subtitle;
			yield return new WaitForSeconds(clip.length);
			this.textSubtitle.text = string.Empty;
		}
		
		Global.IsPlayingVoice = false;
	}
	
	/// <summary>
	/// Does nothing when another voice sequence is playing, so a death during the intro or during
	/// another death line adds no clip and nothing is queued for later.
	/// </summary>
	private IEnumerator PlayEnemyDeathClips()
	{
		if (!Global.IsPlayingVoice)
		{
			Global.IsPlayingVoice = true;
			Settings setting = Global.GetSettings();
			GameClipSetting[] clipSettings = setting.enemyDeathClips;
			
			for (int i = 0; i < clipSettings.Length; i++)
			{
				GameAudioClipSetting[] clips = clipSettings[i].clips;
				
				int clipIndex = Utils.RandomValue(0, clips.Length);
				GameAudioClipSetting clip = clips[clipIndex];
				
				Vector3 pos = Camera.main.transform.position;
				PlayAudioAtPos.instance.PlayClipAt(clip.clip, pos);
				this.textSubtitle.text = clip.subtitle;
				yield return new WaitForSeconds(clip.length);
				this.textSubtitle.text = string.Empty;
			}
			
			Global.IsPlayingVoice = false;
		}
	}

	// Mission
	private void GameWin()
	{
		Global.PlayAudioClip(Constants.AudioType.Win);
	}
	/// <summary>
	/// The loss is recorded first, so GetLoseNumber includes it. On even counts (2, 4, and so on)
	/// one of two offer dialogs appears, picked by the sign from Utils.RandomSign.
	/// </summary>
	private void GameLose()
	{
		Global.LoseGame();
		if (Global.GetLoseNumber()%2==0) {
			if(Utils.RandomSign()>0){
				uiController.Show_UI_Panel_OfferedAd_Dialog();
			}else uiController.Show_UI_Panel_OfferedUpgrade_Dialog();
		}
		Global.PlayAudioClip(Constants.AudioType.Lose);
	}
	
	// AI
	private int GetTotalEnemy()
	{
		int count = 0;
		foreach (EnemySetting eSetting in enemies)
		{
			if (eSetting.target) count++;
		}
		
		return count;
	}

	/// <summary>
	/// An entry is dropped when its group has no free ground spawn node or no non-exit target node.
	/// It reads the pools, so it must run after Init fills them. Entries are collected first and
	/// removed afterwards, because removing from enemies inside its own foreach would break the
	/// enumeration.
	/// </summary>
	void AI_RemoveWrongEnemy()
	{
		ArrayList removeList = new ArrayList();

		foreach (EnemySetting eSetting in enemies)
		{
			Constants.NodeGroup nodeGroup = eSetting.nodeGroup;
			if (this.AI_GetSpawnNodes(nodeGroup).Count == 0 || this.AI_GetTargetNodes(nodeGroup).Count == 0)
			{
				removeList.Add(eSetting);
			}
		}

		foreach (EnemySetting eSetting in removeList)
		{
			enemies.Remove(eSetting);
		}
	}

	/// <summary>
	/// Every direct child of AI_SpawnNodes is a spawn node, and grandchildren are not included.
	/// </summary>
	private ArrayList AI_GetAllSpawnNodes()
	{
		Transform nodesObj = GameObject.Find(Constants.ObjectNames.AI_SpawnNodes.ToString()).transform;
		ArrayList spawnNodes = new ArrayList();
		for (int i = 0; i < nodesObj.childCount; i++)
		{
			Transform node = nodesObj.GetChild(i);
			spawnNodes.Add(node);
		}

		return spawnNodes;
	}
	/// <summary>
	/// Returns free ground nodes of one group; in-sky nodes are excluded here. Each node in the
	/// pool must carry a SpawnNode component.
	/// </summary>
	private ArrayList AI_GetSpawnNodes(Constants.NodeGroup nodeGroup)
	{
		ArrayList spawnNodes = new ArrayList();
		foreach (Transform node in this.availSpawnNodes)
		{
			SpawnNode spawnScript = node.GetComponent<SpawnNode>();
			if (spawnScript.group == nodeGroup && !spawnScript.inSky)
			{
				spawnNodes.Add(node);
			}
		}
		
		return spawnNodes;
	}
	/// <summary>
	/// Returns free in-sky spawn nodes of every group.
	/// </summary>
	public ArrayList AI_GetInSkySpawnNodes()
	{
		ArrayList spawnNodes = new ArrayList();
		foreach (Transform node in this.availSpawnNodes)
		{
			SpawnNode spawnScript = node.GetComponent<SpawnNode>();
			if (spawnScript.inSky)
			{
				spawnNodes.Add(node);
			}
		}
		
		return spawnNodes;
	}
	
	/// <summary>
	/// Every direct child of AI_TargetNodes. The local list shadows the field, and Init assigns the
	/// result to the field.
	/// </summary>
	private ArrayList AI_GetAllTargetNodes()
	{		
		Transform nodesObj = GameObject.Find(Constants.ObjectNames.AI_TargetNodes.ToString()).transform;
		ArrayList availTargetNodes = new ArrayList();
		
		for (int i = 0; i < nodesObj.childCount; i++)
		{
			Transform node = nodesObj.GetChild(i);
			availTargetNodes.Add(node);
		}
		
		return availTargetNodes;
	}
	/// <summary>
	/// Free non-exit target nodes of the group. These are the destinations handed to spawned
	/// enemies.
	/// </summary>
	public ArrayList AI_GetTargetNodes(Constants.NodeGroup nodeGroup)
	{
		ArrayList availTargetNodes = new ArrayList();
		
		foreach (Transform node in this.availTargetNodes)
		{
			TargetNode targetScript = node.GetComponent<TargetNode>();
			if (targetScript.group == nodeGroup && !targetScript.exit)
			{
				availTargetNodes.Add(node);
			}
		}
		
		return availTargetNodes;
	}
	/// <summary>
	/// Free exit nodes of the group, which are exactly the group's nodes that AI_GetTargetNodes
	/// leaves out.
	/// </summary>
	public ArrayList AI_GetExitTargetNodes(Constants.NodeGroup nodeGroup)
	{
		ArrayList availTargetNodes = new ArrayList();
		
		foreach (Transform node in this.availTargetNodes)
		{
			TargetNode targetScript = node.GetComponent<TargetNode>();
			if (targetScript.group == nodeGroup && targetScript.exit)
			{
				availTargetNodes.Add(node);
			}
		}
		
		return availTargetNodes;
	}
	
    /// <summary>
    /// The spawn count is the smallest of the free slots under maxConcurentEnemyPlayed,
    /// maxConcurentEnemySpawned, the queue size and both node pools. For example, a cap of 3 with 1
    /// playing gives 2 slots; with 1 per wave, 8 queued, 6 targets and 4 spawn nodes, one enemy
    /// spawns. It is called from Init and again 1.5 seconds after each death that does not end the
    /// mission.
    /// </summary>
    private void AI_SpawnEnemies()
	{
		// No enemy
		if (this.enemies.Count <= 0) return;
		
		// Check number of currently existing enemy
		int countExistingEnemy = this.playingEnemies.Count;
		int countSupportingEnemy = this.maxConcurentEnemyPlayed - countExistingEnemy;
		if (countSupportingEnemy <= 0) return;
		
		// Calculate maximum enemy can be spawn
		int maxCanSpawn = Mathf.Min(countSupportingEnemy, this.maxConcurentEnemySpawned);
		
		// Spawned number
		int spawnNum = Mathf.Min(maxCanSpawn, this.enemies.Count, this.availTargetNodes.Count, this.availSpawnNodes.Count);
		bool canSpawn = (spawnNum > 0);
		
		if (!canSpawn) return;

		// No delay and no fixed node are given, so each enemy picks its own spawn node.
		StartCoroutine(AI_ProcessSpawnEnemies(spawnNum, 0.0f, null));
	}
	
	/// <summary>
	/// Spawns troops at a node supplied by a carrier vehicle. The concurrency cap and the spawn
	/// pool are not checked because the node is given. Attempts are spaced 2.5 seconds apart.
	/// </summary>
	private void AI_SpawnEnemiesFrom(Transform spawnNode)
	{
		// No enemy
		if (this.enemies.Count <= 0) return;
		
		// Calculate maximum enemy can be spawn
		int maxCanSpawn = this.maxConcurentEnemySpawned;
		
		// Spawned number
		int spawnNum = Mathf.Min(maxCanSpawn, this.enemies.Count, this.availTargetNodes.Count);
		bool canSpawn = (spawnNum > 0);
		
		if (!canSpawn) return;
		
		StartCoroutine(AI_ProcessSpawnEnemies(spawnNum, 2.5f, spawnNode));
	}
	
	// spawn
	IEnumerator AI_ProcessSpawnEnemies(int spawnNum, float delay, Transform spawnNode)
	{		
		int spawned = 0;
		int idx = 0;
		while (spawned < spawnNum && this.enemies.Count > 0 && idx < this.enemies.Count)
		{
			// When the node belongs to a vehicle, unloading stops as soon as that vehicle's
			// BlockAI is disabled.
			if (spawnNode && spawnNode.parent)
			{
				BlockAI blockAIScript = spawnNode.parent.GetComponent<BlockAI>();
				if (!blockAIScript.enabled)
				{
					break;
				}
			}
			
			EnemySetting eSetting = this.enemies[idx];
			
			bool result = false;
			bool isVehicle = Global.IsVehicle(eSetting.enemyType);
			
			if (isVehicle)
			{
				// Only one vehicle is active at a time, because an alive carrier or attacking
				// vehicle blocks another.
				if (this.isSpawningFromVehicle == false && this.isAttackingFromVehicle == false)
				{
					result = this.AI_EnqueueVehicle(eSetting);
				}
			}
			else
			{
				// With no node given, infantry spawn only while no carrier is dropping troops;
				// with a node given, only Assault-group soldiers spawn, and only while the
				// carrier flag is still set.
				if (spawnNode == null && !this.isSpawningFromVehicle || spawnNode != null && this.isSpawningFromVehicle && eSetting.nodeGroup == Constants.NodeGroup.Assault)
				{
					result = this.AI_EnqueueEnemy(eSetting, spawnNode);
				}
			}
			
			if (result)
			{
				spawned++;
				this.enemies.Remove(eSetting);
			}
			else
			{
				idx++;
			}
			
			// The wait follows every attempt, failed or not, so with a 2.5 second delay each queue
			// entry examined costs 2.5 seconds.
			yield return new WaitForSeconds(delay);
		}
		
		// After unloading, the carrier's node is moved under AI_SpawnNodes, the carrier flag is
		// cleared so ground spawning resumes, and the vehicle is told unloading has finished.
		if (spawnNode && spawnNode.parent)
		{
			Transform nodeObj = GameObject.Find(Constants.ObjectNames.AI_SpawnNodes.ToString()).transform;
			Transform parent = spawnNode.parent;
			spawnNode.parent = nodeObj;
			this.isSpawningFromVehicle = false;
			parent.SendMessage("Event_SpawnHumanFromVehicleDone", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Uses the given node or a random free ground node of the group, plus a random free target
	/// node. It returns false with nothing changed if a needed pool is empty, and both nodes leave
	/// their pools before the soldier is built.
	/// </summary>
	private bool AI_EnqueueEnemy(EnemySetting eSetting, Transform spawnNode)
	{
		Transform sPrefab = eSetting.prefab;
		if (spawnNode == null)
		{
			ArrayList availSpawnNodes = this.AI_GetSpawnNodes(eSetting.nodeGroup);
			if (availSpawnNodes.Count <= 0) return false;
			
			int r1 = Random.Range(0, availSpawnNodes.Count);
			spawnNode = availSpawnNodes[r1] as Transform;
		}
		
		SpawnNode spawnScript = spawnNode.GetComponent<SpawnNode>();
		
		ArrayList availTargetNodes = this.AI_GetTargetNodes(eSetting.nodeGroup);
		if (availTargetNodes.Count <= 0) return false;
		
		int r2 = Random.Range(0, availTargetNodes.Count);
		Transform targetNode = availTargetNodes[r2] as Transform;
		
		this.availSpawnNodes.Remove(spawnNode);
		this.availTargetNodes.Remove(targetNode);
		
		Transform sObj = Instantiate(sPrefab, Vector3.zero, Quaternion.identity) as Transform;
		// The object stays inactive while its components are added and configured, so the added
		// scripts start with their final values when it is activated.
		sObj.gameObject.SetActive(false);
		sObj.position = spawnNode.position;
		sObj.localScale = new Vector3(Constants.AICharacterScale, Constants.AICharacterScale, Constants.AICharacterScale);
		
		// Player
		sObj.LookAt(this.GetFPSPlayer().position);
		
		Block blockScript = sObj.gameObject.AddComponent<Block>();
		BlockAI aiScript = sObj.gameObject.AddComponent<BlockAI>();
		blockScript.target = Constants.DamageTarget.Player;
		// hp and MaxHP both come from the level, so the enemy starts at full health.
		blockScript.hp = Global.GetHumanHPByLevel(eSetting.level);
		blockScript.MaxHP = Global.GetHumanHPByLevel(eSetting.level);
		aiScript.target = targetNode;
		aiScript.type = eSetting.enemyType;
		
		// The prefab must have joints named Head_jnt and Body_jnt. Trigger boxes with
		// EnemyCollider parts on them let a hit tell head from body, which AddMissionTarget uses
		// for headshot bonus money.
		Transform head = sObj.SearchHierarchyByName("Head_jnt");
		Transform body = sObj.SearchHierarchyByName("Body_jnt");
		
		BoxCollider headCollider = head.gameObject.AddComponent<BoxCollider>();
		BoxCollider bodyCollider = body.gameObject.AddComponent<BoxCollider>();
		headCollider.center = new Vector3(-0.37f, 0.0f, 0.0f);
		headCollider.size = new Vector3(0.58f, 0.63f, 0.72f);
		bodyCollider.center = new Vector3(-0.11f, 0.0f, 0.0f);
		bodyCollider.size = new Vector3(1.84f, 0.7f, 0.36f);
		headCollider.isTrigger = true;
		bodyCollider.isTrigger = true;
		
		EnemyCollider headScript = head.gameObject.AddComponent<EnemyCollider>();
		EnemyCollider bodyScript = body.gameObject.AddComponent<EnemyCollider>();
		headScript.part = Constants.EnemyPart.Head;
		bodyScript.part = Constants.EnemyPart.Body;
		
		headScript.root = sObj;
		bodyScript.root = sObj;
		
		// The Enemy layer on both joints is what the aim raycast in UI_LookingAtEnemy detects.
		head.gameObject.layer = (int) Constants.ObjectLayers.Enemy;
		body.gameObject.layer = (int) Constants.ObjectLayers.Enemy;
		blockScript.layer = (int) Constants.ObjectLayers.Enemy;
		
		blockScript.level = eSetting.level;
		blockScript.gunType = eSetting.gunType;
		blockScript.hasExplosive = eSetting.grenadeType != Constants.ExplosiveType.None;
		blockScript.explosiveType = eSetting.grenadeType;
		
		sObj.gameObject.SetActive(true);
		
		// Add to played list
		if (eSetting.target) this.playingEnemies.Add(sObj);
		
		// Enemies spawned at in-sky nodes first move from the node before their AI starts, while
		// ground spawns start their AI at once.
		if (spawnScript.inSky)
		{			
			aiScript.MoveBeforeLoadAI(spawnNode, this.settings.aiBehaviours);
		}
		else
		{
			aiScript.LoadAI(this.settings.aiBehaviours);
		}
		
		// A thin capsule on the Foot layer, marked as a body part, is the root's own collider. The
		// Rigidbody has frozen rotation, so gravity moves the character without tipping it over.
		CapsuleCollider cc = sObj.gameObject.AddComponent<CapsuleCollider>();
		cc.height = 2.0f;
		cc.radius = 0.05f;
		cc.center = new Vector3(0.0f, 1.0f, 0.0f);
		cc.gameObject.layer = (int) Constants.ObjectLayers.Foot;
		EnemyCollider enemyScript = cc.gameObject.AddComponent<EnemyCollider>();
		enemyScript.part = Constants.EnemyPart.Body;
		enemyScript.root = sObj;
		
		Rigidbody bodyRB = sObj.gameObject.AddComponent<Rigidbody>();
		bodyRB.freezeRotation = true;
		bodyRB.useGravity = true;
		
		// The spawn node cannot be picked again for one second.
		StartCoroutine(AI_FreeSpawnNode(spawnNode));
		return true;
	}
	
	/// <summary>
	/// Works like AI_EnqueueEnemy, except the target is the free target node closest to the spawn
	/// node and the vehicle faces that node. It returns false with nothing changed if either pool
	/// is empty.
	/// </summary>
	private bool AI_EnqueueVehicle(EnemySetting vSetting)
	{
		Transform vPrefab = vSetting.prefab;
		
		ArrayList availSpawnNodes = this.AI_GetSpawnNodes(vSetting.nodeGroup);
		if (availSpawnNodes.Count <= 0) return false;
		
		int r1 = Random.Range(0, availSpawnNodes.Count);
		Transform spawnNode = availSpawnNodes[r1] as Transform;
		
		ArrayList availTargetNodes = this.AI_GetTargetNodes(vSetting.nodeGroup);
		if (availTargetNodes.Count <= 0) return false;
		
		Transform targetNode = spawnNode.GetClosestTransform(availTargetNodes);

		this.availSpawnNodes.Remove(spawnNode);
		this.availTargetNodes.Remove(targetNode);
		
		Transform vObj = Instantiate(vPrefab, Vector3.zero, Quaternion.identity) as Transform;
		vObj.gameObject.SetActive(false);
		vObj.position = spawnNode.position;
		vObj.LookAt(targetNode.position);
		
		// Helicopters get a Helicopter script, and Tank and Troop share the Tank script with
		// vehicleName set to the type name. Any other type gets no vehicle script and is scaled
		// like a character.
		string typeName = Global.GetEnemyType(vSetting.enemyType);
		if (typeName == Constants.EnemyTypeNameList.Helicopter.ToString())
		{
			Helicopter vScript = vObj.gameObject.AddComponent<Helicopter>();
			vScript.vehicleName = Constants.EnemyTypeNameList.Helicopter.ToString();
			vScript.level = vSetting.level;			
			vScript.target = Constants.DamageTarget.Player;
			vScript.hp = Global.GetVehicleHPByLevel(vSetting.level);
			vScript.MaxHP = Global.GetVehicleHPByLevel(vSetting.level);
			vObj.localScale = new Vector3(Constants.AIVehicleScale, Constants.AIVehicleScale, Constants.AIVehicleScale);
		}
		else if (typeName == Constants.EnemyTypeNameList.Tank.ToString() || typeName == Constants.EnemyTypeNameList.Troop.ToString())
		{
			Tank vScript = vObj.gameObject.AddComponent<Tank>();
			vScript.vehicleName = typeName.Trim();
			vScript.level = vSetting.level;
			vScript.target = Constants.DamageTarget.Player;
			vScript.hp = Global.GetVehicleHPByLevel(vSetting.level);
			vScript.MaxHP = Global.GetVehicleHPByLevel(vSetting.level);
			vObj.localScale = new Vector3(Constants.AIVehicleScale, Constants.AIVehicleScale, Constants.AIVehicleScale);
		}
		else
		{
			vObj.localScale = new Vector3(Constants.AICharacterScale, Constants.AICharacterScale, Constants.AICharacterScale);
		}
		
		BlockAI aiScript = vObj.gameObject.AddComponent<BlockAI>();
		aiScript.target = targetNode;
		aiScript.type = vSetting.enemyType;
		
		// The first child carries the body mesh collider. A TankAttack with a Tank_Turret also
		// gets its turret treated as the head part.
		Transform bodyObj = vObj.GetChild(0);
		bodyObj.gameObject.AddComponent<MeshCollider>();
		EnemyCollider bodyScript = bodyObj.gameObject.AddComponent<EnemyCollider>();
		bodyScript.part = Constants.EnemyPart.Body;
		bodyScript.root = vObj;
		bodyObj.gameObject.layer = (int) Constants.ObjectLayers.Enemy;
		Transform turretObj = bodyObj.SearchHierarchyByName(Constants.ObjectNames.Tank_Turret.ToString());
		if (turretObj && vSetting.enemyType == Constants.EnemyType.TankAttack)
		{
			turretObj.gameObject.AddComponent<MeshCollider>();
			EnemyCollider turretScript = turretObj.gameObject.AddComponent<EnemyCollider>();
			turretScript.part = Constants.EnemyPart.Head;
			turretScript.root = vObj;
			turretObj.gameObject.layer = (int) Constants.ObjectLayers.Enemy;
		}
		
		vObj.gameObject.SetActive(true);
		
		// Add to played list
		if (vSetting.target) this.playingEnemies.Add(vObj);
		
		aiScript.LoadAI(this.settings.aiBehaviours);		
		StartCoroutine(AI_FreeSpawnNode(spawnNode));
		// A carrier sets isSpawningFromVehicle so normal infantry waits for its troops, and any
		// other vehicle sets isAttackingFromVehicle. Either flag blocks further vehicles until
		// Event_EnemyDeath clears it.
		if (Global.IsCarrierVehicle(vSetting.enemyType))
		{
			this.isSpawningFromVehicle = true;
			this.isAttackingFromVehicle = false;
		}
		else
		{
			this.isSpawningFromVehicle = false;
			this.isAttackingFromVehicle = true;
		}
		
		return true;
	}
	
	IEnumerator AI_FreeSpawnNode(Transform node)
	{
		yield return new WaitForSeconds(1.0f);
		this.availSpawnNodes.Add(node);
	}	
	/// <summary>
	/// Called on death with the dead enemy's target node, making it free for the next spawn.
	/// </summary>
	void AI_FreeTargetNode(Transform node)
	{
		this.availTargetNodes.Add(node);
	}
	
	// Player
	public Transform GetFPSPlayer()
	{
		// The character's parent is the FPSPlayer root.
		return this.player.parent;
	}
	public Transform GetPlayer()
	{
		return this.player;
	}
	public static Transform GetPlayerCollider()
	{
		return GameController.playerCollider;
	}
	public static Player GetPlayerScript()
	{
		return GameController.playerScript;
	}
	
	/// <summary>
	/// The reserve is the total minus the rounds in the gun; for example, 40 total with 30 loaded
	/// leaves 10, so a reload starts. With no reserve, a reload starts only if auto-buy bought
	/// rounds. reloading is set before the reload call.
	/// </summary>
	public static void ReloadAmmoStart()
	{
		Constants.GunType gunType = Global.GetPrimaryGun();
		int inGunBullet = Global.GetInGunBullet(gunType);
		int gunBullet = Global.GetTotalBullet(gunType);
		int reserveBullet = gunBullet - inGunBullet;
		
		if (reserveBullet <= 0)
		{
			if (AutoBuyAmmoWhenShooting())
			{
				reloading = true;
				playerScript.ReloadAmmo();
			}
		}
		else
		{
			reloading = true;
			playerScript.ReloadAmmo();
		}
	}
	
	/// <summary>
	/// Starts a reload only when none is in progress and the gun is empty.
	/// </summary>
	private void AutoReload()
	{
		int bullet = playerScript.GetGunAmmo();
		if (!reloading && bullet <= 0) ReloadAmmoStart();
	}
	
	/// <summary>
	/// Buys enough rounds to fill the magazine, or as many as the money covers. For example, with a
	/// magazine of 30, 10 loaded and a price of 5, 20 rounds cost 100; with 72 money, floor(72 / 5)
	/// = 14 rounds cost 70. It returns false for no money, a launcher, a price of zero or less, too
	/// little money for one round, or a full magazine.
	/// </summary>
	static bool AutoBuyAmmoWhenShooting()
	{
		Constants.GunType gunType = Global.GetPrimaryGun();
		GunController gunScript = playerScript.GetGunScript();
	    
		int money = Global.GetCurrentMoney();
		if (money <= 0) return false;
		
		if (gunScript.gunClass == Constants.GunClass.Launcher) return false;
		
		int bulletPrice = Global.GetBulletPrice(gunType);
		Debug.Log("bulletPrice: " + bulletPrice);
		if (bulletPrice <= 0) Debug.LogWarning("Invalid bullet price (missing configuration) :" + bulletPrice);
		
		if (bulletPrice <= 0 || money < bulletPrice) return false;
		
		int magazineSize = playerScript.GetGunMagazineSize();
		int curMagazine = Global.GetInGunBullet(gunType);
		
		int buyBullets = magazineSize - curMagazine;
		if (buyBullets <= 0) return false;
		int moneyMustBeSub = buyBullets * bulletPrice;
		if (money < moneyMustBeSub)
		{
			buyBullets = Mathf.FloorToInt(money * 1.0f / bulletPrice);
			moneyMustBeSub = buyBullets * bulletPrice;
		}
		
		// Money is taken before the ammo totals change, and the UI is then told to refresh both.
		Global.SubMoney(moneyMustBeSub);
		// The reserve is empty, so the new total is the rounds in the gun plus those bought.
		Global.SetTotalBullet(gunType, curMagazine + buyBullets);
		GameController.GetPlayerScript().SetGunTotalAmmo(curMagazine + buyBullets);
		GameController.GetUIController().BroadcastMessage("UpdateMoneyEvent");
		GameController.GetUIController().BroadcastMessage("Event_UpdateGunBullet");
		
		// The cost flash appears only when a ScoreFlash instance exists.
		if (ScoreFlash.Instance != null) ScoreFlash.Instance.PushScreen(new Vector2(800.0f, 280.0f), "-$" + moneyMustBeSub, Color.red);
		return true;
	}
	
	/// <summary>
	/// Counts the finished game, takes energy and stops touch input, then plays the lose or win
	/// sequence chosen by GAME_STATUS. Any other status gets only this bookkeeping.
	/// </summary>
	private void Event_GameCompleted()
	{
		Global.GameCompleted++;
		Global.SubEnergy();
		
		this.touchController.allow = false;
		
		switch (Global.GAME_STATUS)
		{
		case Constants.GameStatus.Lose:
			StartCoroutine(this.PlayLoseGameClips());
			break;
		case Constants.GameStatus.Win:
			StartCoroutine( this.PlayWinGameClips());
			break;
		}
	}
	
	/// <summary>
	/// Clears reloading and copies the gun's total and loaded counts into Global, where
	/// ReloadAmmoStart and AutoBuyAmmoWhenShooting read them.
	/// </summary>
	private void Event_PlayerReloadAmmoEnd(GunController gun)
	{
		// Update ammo
		GameController.reloading = false;
		Global.SetTotalBullet(gun.gunType, gun.GetTotalAmmo());
		Global.SetInGunBullet(gun.gunType, gun.GetAmmoInGun());
		GameController.GetUIController().BroadcastMessage("Event_UpdateGunBullet");
		GameController.GetUIController().BroadcastMessage("Event_PlayerReloadAmmoDone");
	}
	
	/// <summary>
	/// Both shot-end events share AutoReload.
	/// </summary>
	private void Event_SingleShoot_End()
	{
		this.AutoReload();
	}
		
	private void Event_AutoShoot_End()
	{
		this.AutoReload();
	}
	
	/// <summary>
	/// The message must hold EnemyTransform, EnemyPart, WeaponType and GunnerLayer of those types,
	/// since each is cast directly. Remove returns false for non-target enemies, so only target
	/// deaths lower aliveEnemyCount.
	/// </summary>
	private void Event_EnemyDeath(Hashtable message)
	{		
		// Update target
		Transform enemyTransform = (Transform) message["EnemyTransform"];
		Constants.EnemyPart enemyPart = (Constants.EnemyPart) message["EnemyPart"];
		Constants.WeaponType weaponType = (Constants.WeaponType) message["WeaponType"];
		int gunnerLayer = (int) message["GunnerLayer"];
		if (this.playingEnemies.Remove(enemyTransform))
		{
			this.aliveEnemyCount--;
		}
		
		// The dead enemy's target node goes back to the pool, and the kill is recorded by type
		// name.
		BlockAI script = enemyTransform.GetComponent<BlockAI>();
		this.AI_FreeTargetNode(script.target);
		
		string typeName = Global.GetEnemyType(script.type);
		this.AddMissionTarget(gunnerLayer, typeName, enemyPart, weaponType);
		
		// Vehicle
		if (Global.IsVehicle(script.type))
		{
			if (Global.IsCarrierVehicle(script.type))
			{
				this.isSpawningFromVehicle = false;
			}
			else
			{
				this.isAttackingFromVehicle = false;
			}
		}
		
		// The mission is won when no target enemies remain. Otherwise a new wave starts in 1.5
		// seconds, and a death voice line plays if no other voice is playing.
		if (this.aliveEnemyCount <= 0)
		{
			Global.GAME_STATUS = Constants.GameStatus.Win;
			this.gameObject.SendMessage("Event_GameCompleted");
		}
		else
		{
			this.Invoke("AI_SpawnEnemies", 1.5f);
			StartCoroutine(PlayEnemyDeathClips());
		}

		// The UI refreshes bonus money after every death.
		GameController.GetUIController().SendMessage("Event_UpdateBonusMoney");
	}
	
	private void Event_SpawnEnemyFromVehicle(Transform node)
	{
		// The node comes from the carrier vehicle sending this event.
		AI_SpawnEnemiesFrom(node);
	}
	
	#region UI
	
	private void Event_Explosion()
	{		
		StartCoroutine(this.UI_ShakeWorld());
	}
	
	private void Event_SRClampMinX()
	{
		this.UI_ClampX(-1);
	}
	private void Event_SRClampMaxX()
	{
		this.UI_ClampX(1);
	}
	private void Event_SRRemoveClampX()
	{
		this.UI_ClampX(0);
	}
	private void Event_SRClampMinY()
	{
		this.UI_ClampY(-1);
	}
	private void Event_SRClampMaxY()
	{
		this.UI_ClampY(1);
	}
	private void Event_SRRemoveClampY()
	{
		this.UI_ClampY(0);
	}

	private IEnumerator UI_ShakeWorld()
	{
		yield return new WaitForEndOfFrame();
	}
	
	/**
	 * UI looking at enemy
	 */
	private void UI_LookingAtEnemy()
	{
		int mask = Constants.UILookingAtEnemyLayerMask;
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, 100.0f, mask))
		{
            if (hit.transform.gameObject.layer == (int)Constants.ObjectLayers.Enemy || hit.transform.gameObject.layer == (int)Constants.ObjectLayers.Squad || hit.transform.gameObject.layer == (int)Constants.ObjectLayers.Foot)
			{
				// Every collider on these layers must carry an EnemyCollider, or reading root
				// fails.
				EnemyCollider enemyCollider = hit.transform.GetComponent<EnemyCollider>();
				Transform enemy = enemyCollider.root;
				
				if (this.lookingAtEnemy == null)
				{
					enemy.SendMessage("Event_UIShowInfo", SendMessageOptions.DontRequireReceiver);
					this.lookingAtEnemy = enemy;
				}
				else if (this.lookingAtEnemy.GetInstanceID() != enemy.GetInstanceID())
				{
					this.lookingAtEnemy.SendMessage("Event_UIHideInfo", SendMessageOptions.DontRequireReceiver);
					enemy.SendMessage("Event_UIShowInfo", SendMessageOptions.DontRequireReceiver);
					this.lookingAtEnemy = enemy;
				}
			}
			else
			{
				// A hit on any other layer hides the current enemy's info the same way a miss
				// does.
				if (this.lookingAtEnemy != null)
				{
					this.lookingAtEnemy.SendMessage("Event_UIHideInfo", SendMessageOptions.DontRequireReceiver);
					this.lookingAtEnemy = null;
				}
			}
		}
		else
		{
			if (this.lookingAtEnemy != null)
			{
				this.lookingAtEnemy.SendMessage("Event_UIHideInfo", SendMessageOptions.DontRequireReceiver);
				this.lookingAtEnemy = null;
			}
		}
	}
	
	void UI_ClampX(int clamp)
	{
	}

	void UI_ClampY(int clamp)
	{
	}
	#endregion
	
	#region Mission
	/// <summary>
	/// Only kills by the player layer count. Vehicle names add their vehicle bonus and vehicle
	/// kill. Human adds a kill, plus the headshot bonus when a gun hit the head and the normal
	/// bonus otherwise. Grenade and RPG kills are counted whatever the type name, including names
	/// no case matches.
	/// </summary>
	private void AddMissionTarget(int gunnerLayer, string enemyType, Constants.EnemyPart enemyPart, Constants.WeaponType weaponType)
	{
		if (gunnerLayer != (int) Constants.ObjectLayers.Player) return;
		
		switch (enemyType)
		{
		case "Helicopter":
			Global.CURRENT_BONUS_MONEY += Constants.GAME_BONUS_MONEY_KILL_HELLICOPTER;
			Global.CURRENT_KILL_VEHICLES++;
			break;
		case "Troop":
			Global.CURRENT_BONUS_MONEY += Constants.GAME_BONUS_MONEY_KILL_TROOP;
			Global.CURRENT_KILL_VEHICLES++;
			break;
		case "Tank":
			Global.CURRENT_BONUS_MONEY += Constants.GAME_BONUS_MONEY_KILL_TANK;
			Global.CURRENT_KILL_VEHICLES++;
			break;
		case "Human":
			// Identity target
			Global.CURRENT_KILL_ENEMIES++;
			// Identity headshot and calculate bonus money
			if (weaponType == Constants.WeaponType.Gun && enemyPart == Constants.EnemyPart.Head)
			{
				Global.CURRENT_HEADSHOTS++;
				Global.CURRENT_BONUS_MONEY += Constants.GAME_BONUS_MONEY_KILL_ENEMY_HEADSHOT;
			}
			else
			{
				Global.CURRENT_BONUS_MONEY += Constants.GAME_BONUS_MONEY_KILL_ENEMY;
			}
			break;
		}
		
		if (weaponType == Constants.WeaponType.Grenade)
		{
			Global.CURRENT_GRENADE_KILL++;
		}
		else if (weaponType == Constants.WeaponType.RPG)
		{
			Global.CURRENT_RPG_KILL++;
		}
	}
	#endregion
}
