/*
 * Central store of the game's shared settings: tuning numbers, enums that give names to integer
 * codes, and the key strings under which progress and settings are saved. It holds no logic beyond
 * static initialization, which builds the readonly arrays and the date-stamped grenade key the
 * first time any member of the class is used. Several enums and arrays reuse each other's numbers:
 * GunAnimationType matches the base GunType values, and the mission bonus arrays match SupplyType.
 * Renumbering one of them therefore means checking the others. Const members are copied into
 * calling code at compile time, while static readonly members are read from the field at run time.
 */
using System;
using UnityEngine;

public static class Constants
{
    /// <summary>
    /// These four are static readonly rather than const, so callers read the field when they run
    /// instead of getting a value baked in when they are compiled.
    /// </summary>
    public static readonly int GAME_RECOMMEND_MONEY = 200;
    public static readonly int GAME_STORE_REVIEW_COMPLETE_TIMES = 4;
    public static readonly int GAME_TIME = 180;
    public static readonly string GAME_CURRENCY = "$";

    /// <summary>
    /// Every entry equals a bullet member of SupplyType: 8 Assault, 7 HandGun, 15 Machine, 10
    /// Shotgun, 11 Sniper, 13 SMG. Readonly guards only the array reference, so any code can still
    /// overwrite an element.
    /// </summary>
    public static readonly int[] MissionBulletBonus = new int[] { 8, 7, 15, 10, 11, 13 };
    /// <summary>
    /// Every entry equals a SupplyType value: items 1 to 6, X2Damage 16, X2Exp 17,
    /// Launcher_Bullet_Rocket 14, and the two launcher grenades 141 and 142. As with the bullet
    /// array, the elements themselves can be written.
    /// </summary>
    public static readonly int[] MissionItemBonus = new int[] {
        1,
        5, 3, 2, 6, 4,
        16, 17, 14, 141, 142 };

    // CAMERA ROTATE
    public const float Camera_Min_Touch_Sensitive = 0.35f;
    /// <summary>
    /// The default of 0.55 lies inside the 0.35 to 1 range set by the minimum and maximum around
    /// it.
    /// </summary>
    public const float Camera_Max_Touch_Sensitive = 1f;
    public const float Camera_Default_Touch_Sensitive = 0.55f;
    public const float Camera_Sniper_Touch_Sensitive_Diff = -0.25f;
    public const float Camera_Default_Zoom = 50f;

    // AUDIO
    public const float Music_Default_Volume = 0.5f;
    public const float Audio_Default_Volume = 0.7f;

    // HEAL
    public const int GAME_FULL_ENERY = 5;
    public const int Game_Energy_Charging_Time = 180;
    public const int Game_Energy_Charging_Gold = 45;

    // GUN
    // - Gun
    public const Constants.GunType Default_Primary_Gun = GunType.Player_AutoGun3;
    /// <summary>
    /// Both defaults use the player gun numbers (13 and 52), not the base gun values 1 to 9. A
    /// const may name GunType even though the enum is declared further down the class.
    /// </summary>
    public const Constants.GunType Default_Secondary_Gun = GunType.Player_Sniper2;
    public const int Default_Skin = 0;

    // UI
    public const string UI_Green_Color = "#77FF56A1";
    public const string UI_Gray_Color = "#FFFFFF48";

    // LEVELS
    public enum Levels
    {
        /// <summary>
        /// The numbering starts at zero, so LVLn has the value n - 1; for example, LVL45 is 44.
        /// There are 45 members, matching PlayerMaxLevel and the length of Exps.
        /// </summary>
        LVL1 = 0,
        LVL2 = 1,
        LVL3 = 2,
        LVL4 = 3,
        LVL5 = 4,
        LVL6 = 5,
        LVL7 = 6,
        LVL8 = 7,
        LVL9 = 8,
        LVL10 = 9,
        LVL11 = 10,
        LVL12 = 11,
        LVL13 = 12,
        LVL14 = 13,
        LVL15 = 14,
        LVL16 = 15,
        LVL17 = 16,
        LVL18 = 17,
        LVL19 = 18,
        LVL20 = 19,
        LVL21 = 20,
        LVL22 = 21,
        LVL23 = 22,
        LVL24 = 23,
        LVL25 = 24,
        LVL26 = 25,
        LVL27 = 26,
        LVL28 = 27,
        LVL29 = 28,
        LVL30 = 29,
        LVL31 = 30,
        LVL32 = 31,
        LVL33 = 32,
        LVL34 = 33,
        LVL35 = 34,
        LVL36 = 35,
        LVL37 = 36,
        LVL38 = 37,
        LVL39 = 38,
        LVL40 = 39,
        LVL41 = 40,
        LVL42 = 41,
        LVL43 = 42,
        LVL44 = 43,
        LVL45 = 44
    }

    // MESSAGES
    public enum MessageType
    {
        /// <summary>
        /// Numbering starts at 1, so default(MessageType), which is 0, has no named member.
        /// WarningType, MissionLevel, MissionObjective and ArmorType also lack a zero member.
        /// </summary>
        NetworkError = 1,
        InAppPurchase = 2,
        BuyArmor = 3,
        GunUpgrade = 4,
        BuySupply = 5,
        SquadmateUpgrade = 6,
        BuySquadmate = 7,
        NewInstallBonus = 8,
        AdUnavailable = 9,
        AdReward = 10,
        PushNotification = 11,
        ShareBonus = 12,
        UnknownError = 13,
        BuyGun = 14,
        NotEnoughGold = 15,
        iCloudSync = 16,
        RateAppBonus = 17,
        BuySkin = 18
    }

    // COLLISION VALUES
    public enum ObjectLayers
    {
        Default = 0,
        /// <summary>
        /// These are layer indices, not bit masks, and must lie in Unity's 0 to 31 layer range. All
        /// but Default are at 8 or above, the part of the range Unity leaves for user layers.
        /// </summary>
        Player = 8,
        Enemy = 9,
        Obstacle = 10,
        Ground = 11,
        Bullet = 12,
        Squad = 13,
        Foot = 14,
    }

	public enum ObjectNames {
		/// <summary>
		/// Values run 0 to 33 with no gaps. Inserting a member in the middle shifts the number of
		/// every member after it.
		/// </summary>
		GameWorld = 0,
		GameController = 1,
		FPSPlayer = 2,
		FPS_Character = 3,
		FPS_Collider = 4,
		FX_Exploder = 5,
		AI_SpawnNodes = 6,
		AI_TargetNodes = 7,
		AI_PathNodes = 8,	
		AI_SquadNodes = 9,
		AI_PlayerNodes = 10,
		UI_TargetPoint = 11,
		UI_Crosshair_Dot = 12,
		UI_Crosshair_Plus = 13,
		UI_Panel_Gun = 14,
		UI_CirleLoader = 15,
		UI_Layer_Zoom = 16,
		UI_Layer_Mask = 17,
		UI_View_Explosive = 18,
		UI_Panel_HP = 19,
		UI_View_Warning = 20,
		UI_View_Eye = 21,
		UI_Button_Sheld = 22,
		UI_Button_SuperSheld = 23,
		UI_Button_RecoverHP = 24,
		UI_Button_SuperRecoverHP = 25,
		UI_Button_X2_Damage = 26,
		SimpleMilitary_Weapons = 27,
		Tank_Turret = 28,
		Tank_FX = 29,
		Helicopter_Gun = 30,
		Helicopter_FX = 31,
		Settings = 32,
		SA_Character = 33
	}

    // WARNING TYPE
    public enum WarningType
    {
        Grenade = 1,
        SmokeBomb = 2,
        RPG = 3,
        MiniGun = 4
    }

    public enum GunClass
    {
        /// <summary>
        /// These numbers differ from GunAnimationType: Sniper is 2 here but 5 there. A cast between
        /// the two enums therefore turns one class into another instead of matching names.
        /// </summary>
        Handgun = 0,
        Assault = 1,
        Sniper = 2,
        Machine = 3,
        Shotgun = 4,
        Launcher = 5,
        SMG = 6
    }

    // GUN TYPES
    public static int[] GunTypeArray = new int[] {
        1, 2, 3, 4, 5, 6, 7, 8, 9
    };

    public enum GunType
    {
        /// <summary>
        /// The base guns 1 to 9 are exactly the entries of GunTypeArray. The player guns group by
        /// tens digit: 1x auto, 2x machine, 3x rocket, 4x shotgun, 5x sniper. Integer division by
        /// 10 gives the group, for example Player_Sniper2 gives 52 / 10 = 5.
        /// </summary>
        None = 0,
        HandGun = 1,
        AutoGun = 2,
        AutoGun2 = 3,

        ShotGun = 4,

        SniperGun = 5,
        SniperGun2 = 6,

        SubMachineGun = 7,

        RPG = 8,
        MiniGun = 9,


        // PLAYER WEAPON
        Player_AutoGun1 = 11,
        Player_AutoGun2 = 12,
        Player_AutoGun3 = 13,
        Player_AutoGun4 = 14,
        Player_AutoGun5 = 15,
        Player_Machine1 = 21,
        Player_Machine2 = 22,
        Player_Machine3 = 23,
        Player_Rocket1 = 31,
        Player_Rocket2 = 32,
        Player_Rocket3 = 33,
        Player_Shotgun1 = 41,
        Player_Shotgun2 = 42,
        Player_Shotgun3 = 43,
        Player_Shotgun4 = 44,
        Player_Sniper1 = 51,
        Player_Sniper2 = 52,
        Player_Sniper3 = 53,
        Player_Sniper4 = 54,
    }

    public enum GunAnimationType
    {
        /// <summary>
        /// Each value equals the number of a base GunType: Handgun 1, Assault 2 = AutoGun, Shotgun
        /// 4, Sniper 5, SMG 7, Launcher 8 = RPG, Machine 9 = MiniGun. Nothing here uses 3 or 6, the
        /// numbers of AutoGun2 and SniperGun2.
        /// </summary>
        None = 0,
        Handgun = 1,
        Assault = 2,
        Shotgun = 4,
        Sniper = 5,
        SMG = 7,
        Launcher = 8,
        Machine = 9
    }

    /// <summary>
    /// Vector2 is a struct and cannot be const, so these are static readonly instead; x holds the
    /// smaller number and y the larger.
    /// </summary>
    public static readonly Vector2 Gun_DamageDistance = new Vector2(10f, 30f);
    public static readonly Vector2 Gun_DamageCriticalRange = new Vector2(0.5f, 1f);
    public enum DamageTarget
    {
        Enemy = 0,
        Squad = 1,
        Player = 2,
    }

    public enum GunProperty
    {
        Critical = 1,
        Damage = 2,
        ROF = 3,
        ClipSize = 4,
        Reload = 5,
        Accuracy = 6
    }

    /// <summary>
    /// Only HandGun, ShotGun, SniperGun and RPG have a DelayShootTime. Only HandGun, AutoGun,
    /// SubMachineGun and ShotGun have a ReloadSpeed. MiniGun has a shoot time alone.
    /// </summary>
    public const float HandGun_ShootTime = 0.17f;
    public const float HandGun_DelayShootTime = 0.03f;
    public const float HandGun_ReloadSpeed = 1.5f;

    public const float AutoGun_ShootTime = 0.17f;
    public const float AutoGun_ReloadSpeed = 1.5f;

    public const float SubMachineGun_ShootTime = 0.15f;
    public const float SubMachineGun_ReloadSpeed = 1.5f;

    public const float ShotGun_ShootTime = 0.2f;
    public const float ShotGun_DelayShootTime = 0.01f;
    public const float ShotGun_ReloadSpeed = 1.25f;

    /// <summary>
    /// At 2.25 this is more than thirteen times the 0.17 of HandGun and AutoGun.
    /// </summary>
    public const float SniperGun_ShootTime = 2.25f;
    public const float SniperGun_DelayShootTime = 0.05f;

    public const float RPG_ShootTime = 0.27f;
    public const float RPG_DelayShootTime = 0.12f;

    public const float MiniGun_ShootTime = 0.12f;

    // EXPLOSIVE TYPE
    public const int ExplosiveWeaponType = 10;

    /// <summary>
    /// Grenade 1 and SmokeBomb 2 carry the same numbers in WarningType and SupplyType, so a cast
    /// among these three enums keeps the name for those two members.
    /// </summary>
    public enum ExplosiveType
    {
        None = 0, 
        Grenade = 1, 
        SmokeBomb = 2
    }

    public const float Exposive_DelayExplosionTime = 3f;
    public const float ExplosiveAniThrowTime = 2.09f;
    public const float Explosive_DelayThrowTime = 1.16f;
    /// <summary>
    /// Each of the three radius arrays has exactly three entries, so valid indices are 0 to 2; any
    /// other index throws IndexOutOfRangeException. As with every readonly array here, the elements
    /// stay writable.
    /// </summary>
    public readonly static float[] Explosive_Grenade_Radius = new float[]
    {
        4f, 5f, 6f
    };
    public readonly static float[] Explosive_SmokeBomb_Radius = new float[]
    {
        5f, 6f, 7f
    };
    public readonly static float[] Explosive_FlashBang_Radius = new float[]
    {
        6f, 7f, 8f
    };
    public readonly static float Explosive_Material_Radius = 4f;
    public readonly static float Explosive_SmokeBomb_PauseAI_Time = 15f;
    /// <summary>
    /// Only two entries, as in Explosive_ThrowSpeed, so valid indices are 0 and 1, unlike the
    /// three-entry radius arrays above.
    /// </summary>
    public readonly static int[] Grenade_Damage = new int[]
    {
        750, 3300
    };
    public readonly static float[] Explosive_ThrowSpeed = new float[] { 1.5f, 2f };
    public const int Explosive_MaxDistance = 40;
    public const int Explosive_ThrowAngle = 45;
    public const float Death_Explosion_Distance = 5f;


    // ANIMATION PARAMETER
    public const float Animation_TransitionTime = 0.25f;
   
    public enum AniPlayerParams
    {
        /// <summary>
        /// The suffixes _int and _b are part of each member name, so any text taken from a name
        /// with ToString includes them.
        /// </summary>
        WeaponType_int = 0,
        Reload_b = 1,
        Shoot_b = 2,
        FullAuto_b = 3
    }

    public enum AniEnemyDeath
    {
        Front = 1,
        Back = 2,
        Fly = 3,
        Explosion = 4
    }

    public enum AniEnemyActions
    {
        Death_02 = 0
    }

    public enum AniEnemyParams
    {
        /// <summary>
        /// Values run 0 to 10. The type suffix stays part of each name, as in AniPlayerParams.
        /// </summary>
        DeathType_int = 0,
        Death_b = 1,
        WeaponType_int = 2,
        Animation_int = 3,
        Speed_f = 4,
        Crouch_b = 5,
        Shoot_b = 6,
        FullAuto_b = 7,
        Reload_b = 8,
        Body_Horizontal_f = 9,
        Body_Vertical_f = 10
    }

	public enum AniCrosshair {
		CrosshairPlus = 0,
		CrosshairPlus_AutoGun= 1,
		CrosshairPlus_AutoGun_Stop = 2
	}

    // INTERVAL
    public const int UNLIMITED_AMOUNT = 2147483647;

    // BONUS MONEY
    public const int GAME_BONUS_MONEY_KILL_ENEMY = 20;
    /// <summary>
    /// A headshot kill pays 30 against 20 for a plain enemy kill. The vehicle and troop amounts sit
    /// between 40 and 60.
    /// </summary>
    public const int GAME_BONUS_MONEY_KILL_ENEMY_HEADSHOT = 30;
    public const int GAME_BONUS_MONEY_KILL_HELLICOPTER = 60;
    public const int GAME_BONUS_MONEY_KILL_TANK = 50;
    public const int GAME_BONUS_MONEY_KILL_TROOP = 40;

    /// <summary>
    /// These four bonuses are const, so changing one requires recompiling every script that reads
    /// it.
    /// </summary>
    public const int NEW_INSTALL_MONEY_BONUS = 3500;
    public const int SHARE_FB_MONEY_BONUS = 3000;
    public const int VIDEO_ADS_GOLD_BONUS = 25;
    public const int REVIEW_STORE_GOLD_BONUS = 50;

    // DATA KEY
    public static string DATAKEY_DAILY_LOGIN_BONUS_PREFIX = "DATAKEY_DAILY_LOGIN_BONUS_";
    /// <summary>
    /// These keys are plain static strings, neither const nor readonly, so any code can reassign
    /// them. The keys further down are const.
    /// </summary>
    public static string DATAKEY_DAILY_LOGIN_BONUS_COUNT = "DATAKEY_DAILY_LOGIN_BONUS_COUNT";
    public static string DATAKEY_RECEIVED_NEW_INSTALL_BONUS = "DATAKEY_NEW_INSTALL_BONUS";
    public static string DATAKEY_RECEIVED_REVIEW_BONUS = "DATAKEY_REVIEW_BONUS";
    public static string DATAKEY_MONEY_TOTAL = "DATAKEY_MONEY_TOTAL";
    public static string DATAKEY_GOLD_TOTAL = "DATAKEY_GOLD_TOTAL";

    /// <summary>
    /// The suffix is the local date as two-digit day, two-digit month and four-digit year, joined
    /// by hyphens. It is computed once when the class is first initialized, so a session that runs
    /// past midnight keeps the earlier day's key until the field is reassigned.
    /// </summary>
    public static string DATAKEY_ITEMS_GRENADE_BY_DAY = "DATAKEY_ITEMS_GRENADE_BY_DAY_" + DateTime.Now.ToString("dd-MM-yyyy");


    /// <summary>
    /// The text of each key is what identifies saved data. Changing a key's text leaves values
    /// saved under the old text unreachable through the new one.
    /// </summary>
    public const string DATAKEY_GAME_ENERGY = "DATAKEY_GAME_ENERGY";
    public const string DATAKEY_CLICK_AD_MOREGAME = "DATAKEY_CLICK_AD_MOREGAME";
    public const string DATAKEY_SHARE_APPSTORELINK = "DATAKEY_SHARE_APPSTORELINK";

    public const string DATAKEY_PLAYER_EXP = "DATAKEY_PLAYER_EXP";

    /// <summary>
    /// Keys named with PREFIX end in an underscore, so an identifier appended to them stays
    /// separated from the key text.
    /// </summary>
    public const string DATAKEY_SQUAD_LEVEL_PREFIX = "DATAKEY_SQUAD_LEVEL_";
    public const string DATAKEY_SQUAD_OWNER_PREFIX = "DATAKEY_SQUAD_OWNER_";
    public const string DATAKEY_SQUAD_SELECTED_ID = "DATAKEY_SQUAD_SELECTED_ID";

    public const string DATAKEY_COLLECTED_OBJECTIVE_STAR_PREFIX = "DATAKEY_COLLECTED_OBJECTIVE_STAR_";

    public const string DATAKEY_BOUGHT_MISSION_GROUP_PREFIX = "DATAKEY_BOUGHT_MISSION_GROUP_";
    public const string DATAKEY_CURRENT_MISSION_GROUP = "DATAKEY_CURRENT_MISSION_GROUP";
    public const string DATAKEY_CURRENT_MISSION_PREFIX = "DATAKEY_CURRENT_MISSION_";
    public const string DATAKEY_LOSE_TIMES = "DATAKEY_LOSE_TIMES";

    public const string DATAKEY_PLAYER_SKIN_OWNER_PREFIX = "DATAKEY_PLAYER_SKIN_OWNER_";
    public const string DATAKEY_PLAYER_SKIN_CURRENT = "DATAKEY_PLAYER_SKIN_CURRENT";

    public const string DATAKEY_ARMOR_OWNER_PREFIX = "DATAKEY_ARMOR_OWNER_";
    /// <summary>
    /// The stored text itself contains the word PREFIX followed by an underscore, unlike the
    /// neighbouring prefix keys.
    /// </summary>
    public const string DATAKEY_ARMOR_CURRENT_PREFIX = "DATAKEY_ARMOR_CURRENT_PREFIX_";

    public const string DATAKEY_GUN_PRIMARY = "DATAKEY_GUN_PRIMARY";
    public const string DATAKEY_GUN_SECONDARY = "DATAKEY_GUN_SECONDARY";
    public const string DATAKEY_GUN_OWNER_PREFIX = "DATAKEY_GUN_OWNER_";
    /// <summary>
    /// This value ends without an underscore, so an appended identifier runs straight on from the
    /// key text.
    /// </summary>
    public const string DATAKEY_GUN_INGUN_BULLET_PREFIX = "DATAKEY_GUN_INGUN_BULLET_PREFIX";
    public const string DATAKEY_GUN_MAGAZINESIZE_PREFIX = "DATAKEY_GUN_MAGAZINESIZE_";
    public const string DATAKEY_GUN_DAMAGE_PREFIX = "DATAKEY_GUN_DAMAGE_";
    public const string DATAKEY_GUN_RELOADTIME_PREFIX = "DATAKEY_GUN_RELOADTIME_";
    public const string DATAKEY_GUN_ROF_PREFIX = "DATAKEY_GUN_ROF_";
    public const string DATAKEY_GUN_ACCURACY_PREFIX = "DATAKEY_GUN_ACCURACY_";
    public const string DATAKEY_GUN_CRITICAL_PREFIX = "DATAKEY_GUN_CRITICAL_";

    public const string DATAKEY_SUPPLY_AMOUNT_PREFIX = "DATAKEY_SUPPLY_AMOUNT_";

    public const string DATAKEY_EXPLOSIVE_THROWSPEED_PREFIX = "DATAKEY_EXPLOSIVE_THROWSPEED_";
    public const string DATAKEY_EXPLOSIVE_RADIUS_PREFIX = "DATAKEY_EXPLOSIVE_RADIUS_";

    public const string DATAKEY_SOUND_ON = "DATAKEY_SOUND_ON";
    public const string DATAKEY_SOUND_VOLUME = "DATAKEY_SOUND_VOLUME";
    public const string DATAKEY_MUSIC_VOLUME = "DATAKEY_MUSIC_VOLUME";

    public const string DATAKEY_SENSITIVITY_VALUE = "DATAKEY_SENSITIVITY_VALUE";
    public const string DATAKEY_NOTIFICATION_ON = "DATAKEY_NOTIFICATION_ON";
    public const string DATAKEY_NOTIFICATION_REGISTER = "DATAKEY_NOTIFICATION_REGISTER";

    public const string DATAKEY_ALERT_UNLOCK_SQUADMATE_PREFIX = "DATAKEY_ALERT_UNLOCK_SQUADMATE_";
    public const string DATAKEY_TUTORIAL = "DATAKEY_TUTORIAL";

    public const string DATAKEY_APP_REVIEW = "DATAKEY_APP_REVIEW";

    // AUDIO
    public const float SoundEnemyShoot = 0.5f;
    public const float SoundPlayerShoot = 0.7f;

    // SUPPLY
    // - PROPERTIES
    public const float SupplyRecoverHPRatio = 0.30f;
    /// <summary>
    /// These are fractions: 0.30 and 0.70 for recovery, and 0.5 and 0.9 for the two shield amounts
    /// below.
    /// </summary>
    public const float SupplySuperRecoverHPRatio = 0.70f;

    /// <summary>
    /// The shield duration and the X2 duration are both 15.
    /// </summary>
    public const float SupplySheldTime = 15f;
    public const float SupplySheldAmount = 0.5f;
    public const float SupplySupperSheldAmount = 0.9f;

    public const float SupplyX2Time = 15f;

    public enum SupplyType
    {
        // Item
        Grenade = 1,
        /// <summary>
        /// Items use 1 to 6 and bullets 7 to 15, with 9 and 12 unused. The launcher grenades 141
        /// and 142 are 14 with one more digit, so dividing them by 10 gives Launcher_Bullet_Rocket.
        /// The specials are 16 and 17, and Money sits far off at 10000.
        /// </summary>
        SmokeBomb = 2,
        Shield = 3,
        SuperShield = 4,
        RecoverHP = 5,
        SuperRecoverHP = 6,

        // Bullet
        HandGun_Bullet = 7,
        Assault_Bullet = 8,
        Shotgun_Bullet = 10,
        Sniper_Bullet = 11,
        SMG_Bullet = 13,
        Launcher_Bullet_Rocket = 14,
        Launcher_Bullet_BigGrenade = 141,
        Launcher_Bullet_SmallGrenade = 142,
        Machine_Bullet = 15,

        // Special
        X2Damage = 16,
        X2Exp = 17,

        // Money
        Money = 10000
    }

    // ENEMY 
    // - AI BEHAVIOUR
    public enum AIBehaviour
    {
        /// <summary>
        /// Values run 0 to 10 with no gaps.
        /// </summary>
        Attack = 0,
        Crouch = 1,
        Switch = 2,
        StandUp = 3,
        Exit = 4,
        Throw = 5,
        Recover = 6,
        Reload = 7,
        LookUp = 8,
        Warning = 9,
        SpawnHuman = 10
    }

    // - CHARACTER
    public const float AICharacterScale = 0.6f;
    public const float AIVehicleScale = 0.8f;

    public const float AIHumanTargetToSquad = 0.4f;

    // - SNIPER
    public const float AISniperLookUpAmplitude = 0.05f;
    public const float AISniperLookUpSpeed = 0.001f;

    // CORPSMAN
    public const float AICorpsmanRecoverHPRadius = 10f;
    public const int AICorpsmanRecoverHPAmount = 20;
    public const float AICorpsmanRecoverHPDuration = 1.5f;

    // - VEHICLES
    public const float AIVehicleLookUpAmplitude = 15f;
    public const float AIVehicleLookUpSpeed = 0.10f;

    // - PROPERTIES
    public const int SquadMaxLevel = 25;
    /// <summary>
    /// The 45 player levels match the 45 members of Levels and the 45 entries of Exps. Squadmates
    /// stop at 25.
    /// </summary>
    public const int PlayerMaxLevel = 45;

    /// <summary>
    /// Each kind of unit has a base HP and a second Amount number. The player has the largest
    /// amount, 170, against 20 for a human enemy.
    /// </summary>
    public const int AIBaseSquadmateHP = 200;
    public const int AIBaseSquadmateHPAmount = 40;

    public const int AIBaseHumanHP = 100;
    public const int AIBaseHumanHPAmount = 20;

    public const int AIBaseVehicleHP = 1000;
    public const int AIBaseVehicleHPAmount = 80;

    public const int AIBasePlayerHP = 1000;
    public const int AIBasePlayerHPAmount = 170;

    public const int AIBaseHumanDamageAmount = 1;

    public const float AIHeadshotDamagePercent = 1.2f;

    // ARMOR
    public enum ArmorType
    {
        /// <summary>
        /// Each body part takes three consecutive values, so for any member (value - 1) / 3 gives
        /// the part and (value - 1) % 3 + 1 gives the level. For example, ChestLv2 is 5, giving
        /// part 1 and level 2.
        /// </summary>
        HelmetLv1 = 1,
        HelmetLv2 = 2,
        HelmetLv3 = 3,
        ChestLv1 = 4,
        ChestLv2 = 5,
        ChestLv3 = 6,
        PantsLv1 = 7,
        PantsLv2 = 8,
        PantsLv3 = 9
    }

    public enum AudioType
    {
        Click = 0,
        Win = 1,
        Lose = 2,
        PlayerLevelUp = 3,
        WeaponLevelUp = 4,
        Close = 5,
        EquipGun = 6,
        EquipSquadmate = 7,
        UISwitch = 8,
        Bonus = 9
    }

    public enum EnemyPart
    {
        Head = 0,
        Body = 1
    }

    public enum EnemyStatus
    {
        Alive = 0,
        Death = 1
    }

    public enum EnemyType
    {
        /// <summary>
        /// Human enemies use 0 to 5 and vehicles 10 to 15. Values 6 to 9 have no member.
        /// </summary>
        Assault = 0,
        Sniper = 1,
        Terminator = 2,
        Corpsman = 3,
        RPG= 4,
        Bomber = 5,

        TankAttack = 10,
        CarAttack = 11,
        HeliMachineGun = 12,
        HeliMissile = 13,
        CarCarrier = 14,
        HeliCarrier = 15
    }

    /// <summary>
    /// Names match the strings from Global.GetEnemyType.
    /// </summary>
    public enum EnemyTypeNameList
    {
        Helicopter = 0,
        Tank = 1,
        Troop = 2
    }

    public enum PlayerStatus
    {
        Alive = 0,
        Death = 1
    }

    // GAME 
    public enum GameStatus
    {
        /// <summary>
        /// None is 0, so a field of this type left at its default reads as None.
        /// </summary>
        None = 0,
        Play = 1,
        Win = 2,
        Lose = 3,
        Pause = 4
    }

    // HUMAN
    public enum HumanPositions
    {
        Crouch = 0,
        Stand = 1
    }

    public enum WeaponType
    {
        Gun = 0,
        Grenade = 1,
        RPG = 2
    }

    public enum Env_Weather
    {
        Snow = 1,
        SnowDense = 2,
        SnowStorm = 3,
        FallingLeaves = 4,
        FallingLeavesLarge = 5,
        Rain = 6,
        RainHeavy = 7,
        RainLight = 8,
        RainTriangle = 9,
        ThundersLight = 10
    }

    public enum MissionLevel
    {
        /// <summary>
        /// Values run 1 to 8, with no member for 0.
        /// </summary>
        BlockadeCity1 = 1,
        BlockadeCity2 = 2,
        Apocalypse1 = 3,
        Apocalypse2 = 4,
        Town1 = 5,
        City1 = 6,
        Airport1 = 7,
        Port1 = 8
    }

    public enum MissionType
    {
        None = 0,
        Easy = 1,
        Medium = 2,
        Hard = 3,
        VeryHard = 4,
        Intense = 5
    }

    public enum MissionObjective {
        /// <summary>
        /// Values run 1 to 13. Eight to 13 are the six single-weapon objectives.
        /// </summary>
        Victory = 1,
        TargetTime = 2,
        KillEnemy = 3,
        HeadShot = 4,
        DestroyEnemyVehicle = 5,
        GetGrenadeKill = 6,
        GetRocketKill = 7,
        UseOnlyHandGun = 8,
        UseOnlyAutoGun = 9,
        UseOnlyShotGun = 10,
        UseOnlySniperGun = 11,
        UseOnlySubmachineGun = 12,
        UseOnlyMachineGun = 13
    }

    public enum NodeGroup
    {
        Assault = 0,
        Sniper1 = 1,
        Sniper2 = 2,
        CarCarrier = 3,
        CarAttack = 4,
        HeliCarrier = 5,
        HeliAttack = 6
    }

    // TAG
    public enum ObjectTags
    {
        Exploder = 0,
        Sand = 1,
        Dirt = 2,
        Concrete = 3,
        Wood = 4,
        Metal = 5
    }

    public const string APPLINK_DOMAIN = "https://game-site.example";
    public const string APPLINK_PRIVACY = "https://game-site.example/privacy.html";
    public const string APPLINK_API_CURRENT_TIME = "https://game-api.example/now";
    public const string APPLINK_IOS = "https://itunes.apple.com/us/app/idYOUR_APP_ID";
    public const string APPLINK_ANDROID = "https://play.google.com/store/apps/details?id=com.example.game";

    /// <summary>
    /// There are 45 ascending entries starting at 0, one for each of the 45 player levels. From
    /// 13400 onward each entry is exactly 2400 above the one before it, up to 83000.
    /// </summary>
    public static readonly int[] Exps = new int[] {0, 25, 75, 250, 500, 900, 1450, 2050, 2800, 3750, 4800, 6000, 7200, 8900, 10850, 13400, 15800, 18200, 20600, 23000, 25400, 27800, 30200, 32600, 35000, 37400, 39800, 42200,
        44600, 47000, 49400, 51800, 54200, 56600, 59000, 61400, 63800, 66200, 68600, 71000, 73400, 75800, 78200, 80600, 83000
    };


    // ANIMATION TIME
    public readonly static float AniTime_EnemyStandUp = 1.16f;
    /// <summary>
    /// Both animation times equal Explosive_DelayThrowTime, 1.16.
    /// </summary>
    public readonly static float AniTime_EnemyCrouchDown = 1.16f;
    /// <summary>
    /// These two values are bit masks, not layer indices like ObjectLayers, so renumbering layers
    /// leaves them unchanged and they must be recalculated by hand.
    /// </summary>
    public readonly static int BulletCollisionLayerMask = 3585;
    public readonly static int UILookingAtEnemyLayerMask = 8704;
};
