/*
 * Holds the game's tables, prefab placements and clip lists as public Inspector fields; the class
 * has no logic of its own.
 */
using UnityEngine;

/// <summary>
/// The game's data, on the scene object named Settings (with the AudioSource Global plays through).
/// </summary>
public class Settings : MonoBehaviour {
	public MissionGroupSetting[] missionGroups;
	public MissionLevelSetting[] missionLevels;
	/// <summary>
	/// UIController adds the amount of the entry at a Pack enum value's index, so this array's
	/// order must match UnityIAP.Pack.
	/// </summary>
	public MoneyPackSetting[] moneyPack;
	public AudioSetting[] audioClips;
	public SupplySetting[] supplies;
	public GunSetting[] guns;
	public ExplosiveSetting[] explosives;
	public ArmorSetting[] armors;
	public SquadSetting[] squad;
	public SkinSetting[] playerSkins;
	public MessageSetting[] messages;
	public BehaviourSetting[] aiBehaviours;

	/// <summary>
	/// Each TransformSetting pairs a prefab with the position, rotation and scale to place it at.
	/// </summary>
	public TransformSetting uiGameController;
	public TransformSetting player;
	public TransformSetting music;
	public TransformSetting ai;
	public TransformSetting exploder;
	public WeatherSetting[] weathers;

	/// <summary>
	/// Effect and health bar prefabs, each with its own placement.
	/// </summary>
	public TransformSetting enemyHealthBar;
	public TransformSetting bulletImpactMetal;
	public TransformSetting explosionFX;
	public TransformSetting enemyRestoreFX;
	public TransformSetting enemyBloodFX;
	public TransformSetting enemyPauseAiFX;
	public TransformSetting enemyDeathFX;

	public GameClipSetting[] enterGameClips;
	public GameMissionObjectiveClipSetting[] missionObjectiveClips;
	public GameClipSetting[] encourageClips;
	public GameClipSetting[] endGameClips;
	public GameClipSetting[] winGameClips;
	public GameClipSetting[] enemyDeathClips;
}
