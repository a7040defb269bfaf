/*
 * Holds the game's shared runtime state and persistent player progress behind one static class.
 * Runtime fields carry per-session values such as the current mission and its counters. Most
 * methods read or write flags, counters and upgrade indices through EncryptedPlayerPrefs, under
 * keys built from a Constants prefix plus an id. Configuration comes from a Settings component
 * found in the scene and cached, and nearly every lookup of missions, guns, supplies, squadmates
 * and audio goes through GetSettings. Derived values are recomputed on each call rather than
 * stored: playability from collected objective stars, player level from total experience against
 * Constants.Exps, and gun power from each property's saved upgrade index into the gun's per-level
 * arrays.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public static class Global
{
    public static Constants.GameStatus GAME_STATUS;
    /// <summary>
    /// Cache filled lazily by GetUIController. A destroyed Unity object compares false in the
    /// implicit bool test, so after the canvas is destroyed the next call searches the scene again
    /// instead of returning the dead reference.
    /// </summary>
    private static UIController _uiController;
    /// <summary>
    /// Cache filled lazily by GetSettings, with the same destroyed-object behaviour as
    /// _uiController. Almost every configuration lookup in this class passes through it.
    /// </summary>
    private static Settings _settings;


    /// <summary>
    /// Static fields keep their values across scene loads until something assigns them again.
    /// </summary>
    public static bool IsPlayingVoice = false;

    public static bool RequestPushRegistration = false;
    public static bool RequestAppReview = false;
    public static int GameCompleted = 0;

    public static string Today = string.Empty;

    public static ArrayList SQUAD_SELECTED_HUMANS = new ArrayList();

    public static float ARMOR_DAMAGE_REDUCTION_PERCENTAGE = 0;

    public static int CURRENT_MISSION_GROUP_ID = 0;
    public static int CURRENT_MISSION_ID = 0;
    public static int CURRENT_BONUS_MONEY = 0;

    public static int CURRENT_TIME = 0;
    public static int CURRENT_HEADSHOTS = 0;
    public static int CURRENT_KILL_ENEMIES = 0;
    public static int CURRENT_KILL_VEHICLES = 0;
    public static int CURRENT_GRENADE_KILL = 0;
    public static int CURRENT_RPG_KILL = 0;
    public static List<int> CURRENT_GUN_USING = new List<int>();

    public static bool USE_X2_EXP = false;

    public static string HOME_SCREEN_TARGET_TYPE = string.Empty;
    public static int HOME_SCREEN_TARGET_ID = 0;


    public static float EXPLOSIVE_THROW_DISTANCE = 0;

    // ----

    public static int GetLoseNumber()
    {
        // Reads the counter that LoseGame increments. A player who has never lost reads the
        // default 0.
        return EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_LOSE_TIMES, 0);
    }

    public static void LoseGame()
    {
        // Read-modify-write of the stored counter with a default of 0, so the first loss stores 1
        // and each later loss adds one.
        int lostTimes = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_LOSE_TIMES, 0);
        lostTimes++;

        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_LOSE_TIMES, lostTimes);
    }

    // ---

    public static UIController GetUIController()
    {
        // Unity's overloaded bool test is false both for an unset field and for a destroyed
        // component, so either case triggers a fresh scene search.
        if (!_uiController)
        {
            // If no object with this name is active in the scene, Find yields null and the
            // GetComponent call on the next line throws.
            GameObject uiCanvasObject = GameObject.Find("UI_Canvas_Front");
            _uiController = uiCanvasObject.GetComponent<UIController>();
        }
        return _uiController;
    }

    public static int GetStarRequirementOfMissionGroup(int groupId)
    {
        Settings settings = GetSettings();
        // groupId is used directly as an index into missionGroups, so an id outside the array
        // throws instead of returning a default.
        MissionGroupSetting group = settings.missionGroups[groupId];
        return group.starRequirement;
    }

    public static int GetMissionGroupID()
    {
        // Returns 0 when no current group has been saved, so new players start on the first group.
        return EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_CURRENT_MISSION_GROUP, 0);
    }

    public static void UnlockMissionGroup(int groupId)
    {
        // The key is the prefix followed by the decimal group id, so each group has its own flag.
        // Writing it again leaves the stored value at 1.
        string key = Constants.DATAKEY_BOUGHT_MISSION_GROUP_PREFIX + groupId;
        EncryptedPlayerPrefs.SetInt(key, 1);
    }
    public static bool IsUnlockMissionGroup(int groupId)
    {
        string key = Constants.DATAKEY_BOUGHT_MISSION_GROUP_PREFIX + groupId;
        // Only the value 1 counts as unlocked; a missing key reads 0.
        int value = EncryptedPlayerPrefs.GetInt(key, 0);
        return value == 1;
    }

    /// <summary>
    /// A group is playable in one of two ways. Either it was unlocked directly through
    /// UnlockMissionGroup, or the player has enough stars in total and has passed the group before
    /// it.
    /// </summary>
    public static bool IsPlayableMissionGroup(int groupId)
    {
        // Both values are computed before the bought flag is checked, so the full star scan runs
        // even when the group turns out to be unlocked already.
        int playerStarCount = GetPlayerStarCount();
        int groupRequiredStarToUnlock = GetStarRequirementOfMissionGroup(groupId);

        if (IsUnlockMissionGroup(groupId))
        {
            return true;
        }
        else
        {
            // For group 0 this becomes -1, and IsPassedGroup treats negative ids as passed. The
            // first group therefore needs only its star requirement.
            int preGroupId = groupId - 1;
            // Example: the group requires 12 stars, the player holds 15, and the previous group's
            // last mission has its victory star. The group is playable. With 11 stars, it would
            // not be.
            if (playerStarCount >= groupRequiredStarToUnlock && IsPassedGroup(preGroupId))
            {
                return true;
            }
        }

        return false;
    }

    public static int GetLastPlayableMissionGroup()
    {
        Settings settings = GetSettings();
        MissionGroupSetting[] missionGroups = settings.missionGroups;

        // Scans from the last group downward and returns the highest playable index. An unlocked
        // later group wins even if the groups before it are locked.
        for (int i = missionGroups.Length - 1; i >= 0; i--)
        {
            if (IsPlayableMissionGroup(i))
                return i;
        }

        // Also reached when no group passes the test, for example when group 0's star requirement
        // is above zero and the player has no stars.
        return 0;
    }

    public static bool IsPassedGroup(int groupId)
    {
        // Negative ids stand for the group before the first one, which counts as passed so that
        // group 0 has no predecessor to clear.
        if (groupId < 0)
            return true;

        Settings settings = GetSettings();
        // A group counts as passed when its last mission is passed. The earlier missions are not
        // checked here.
        int lastMissionId = settings.missionGroups[groupId].missions.Length - 1;
        return IsPassedMission(groupId, lastMissionId);
    }


    public static MissionLevelSetting GetMissionLevelSetting(Constants.MissionLevel level)
    {
        Settings settings = GetSettings();
        // Linear scan that returns the first entry with a matching level. Later duplicates are
        // never reached.
        foreach (MissionLevelSetting setting in settings.missionLevels)
        {
            if (setting.level == level)
                return setting;
        }
        Debug.LogWarning("Mission level not found!!!");
        // Callers get null after the warning and must handle it themselves.
        return null;
    }


    public static MissionSetting GetMissionSetting(int groupId, int missionId)
    {
        Settings settings = GetSettings();
        // Direct double index, so both ids must be in range or an IndexOutOfRangeException is
        // thrown.
        MissionSetting setting = settings.missionGroups[groupId].missions[missionId];
        return setting;
    }



    /// <summary>
    /// A mission is playable if it has already been passed. Otherwise its group must be playable
    /// and either the mission is the first one or the mission just before it has been passed.
    /// </summary>
    public static bool IsPlayableMission(int groupId, int missionId)
    {
        // Checked first, so a mission passed earlier stays playable even if its group would no
        // longer qualify, for example after the star requirements change.
        if (IsPassedMission(groupId, missionId))
        {
            return true;
        }
        else
        {
            if (IsPlayableMissionGroup(groupId))
            {
                // The first mission of a playable group needs no predecessor.
                if (missionId == 0)
                    return true;
                else
                {
                    int preMissionId = missionId - 1;
                    if (preMissionId >= 0)
                    {
                        if (IsPassedMission(groupId, preMissionId))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    public static int GetMissionID(int groupId)
    {
        string key = Constants.DATAKEY_CURRENT_MISSION_PREFIX + groupId;
        // The current mission is stored per group under the prefix plus the group id, and reads 0
        // when unset.
        return EncryptedPlayerPrefs.GetInt(key, 0);
    }

    public static bool IsPassedMission(int groupId, int missionId)
    {
        // Passing a mission means having its objective 1 star. GetObjective defines objective 1 as
        // the Victory objective.
        return IsCollectedObjectiveStar(groupId, missionId, 1);
    }

    public static int GetLastPlayableMission(int groupId)
    {
        Settings settings = GetSettings();
        MissionGroupSetting[] groups = settings.missionGroups;
        MissionGroupSetting group = groups[groupId];
        // Scans from the last mission downward and returns the highest playable one. It returns 0
        // when none qualifies, which cannot be told apart from the first mission being playable.
        for (int i = group.missions.Length - 1; i >= 0; i--)
        {
            if (IsPlayableMission(groupId, i))
            {
                return i;
            }
        }
        return 0;
    }

    public static int GetPlayerStarCount()
    {
        // Total stars over all groups. Each mission costs three encrypted preference reads, so the
        // total work is groups × missions × 3 lookups on every call.
        int total = 0;
        Settings settings = GetSettings();
        int groupLength = settings.missionGroups.Length;
        for (int groupId = 0; groupId < groupLength; groupId++)
        {
            total += GetPlayerStarCount(groupId);
        }
        return total;
    }

    public static int GetPlayerStarCount(int groupId)
    {
        int total = 0;
        Settings settings = GetSettings();
        // Sums the per-mission counts for one group, indexing missionGroups directly.
        int missionLength = settings.missionGroups[groupId].missions.Length;
        for (int missionId = 0; missionId < missionLength; missionId++)
        {
            total += GetPlayerStarCount(groupId, missionId);
        }
        return total;
    }

    public static int GetPlayerStarCount(int groupId, int missionId)
    {
        int total = 0;
        // Objectives are numbered 1 to 3, not from 0, matching the ids used by GetObjective and
        // CollectObjectiveStar.
        for (int i = 1; i <= 3; i++)
        {
            if (IsCollectedObjectiveStar(groupId, missionId, i))
                total++;
        }
        return total;
    }

    public static int GetMaxStarCount(int groupId)
    {
        Settings settings = GetSettings();
        // Each mission offers three stars, so a group of 10 missions has a maximum of 30.
        return settings.missionGroups[groupId].missions.Length * 3;
    }

    public static int GetMoneyReward(int groupId, int missionId)
    {
        Settings settings = GetSettings();
        MissionSetting setting = settings.missionGroups[groupId].missions[missionId];

        int moneyReward = setting.moneyReward;
        // A replay of a passed mission pays a third of the configured reward, and the first clear
        // pays it in full.
        if (IsPassedMission(groupId, missionId))
        {
            // Example: a reward of 100 gives 33.33, which rounds to 33. A reward of 90 gives
            // exactly 30.
            return Mathf.RoundToInt(moneyReward*1f/3f);
        }

        return moneyReward;
    }
    public static int GetMoneyRewardFirstTime(int groupId, int missionId)
    {
        Settings settings = GetSettings();
        MissionSetting setting = settings.missionGroups[groupId].missions[missionId];

        // Always the full configured reward, whatever the pass state. GetObjective uses it as the
        // bonus for objective 1.
        int moneyReward = setting.moneyReward;
        return moneyReward;
    }

    public static int GetEXPReward(int groupId, int missionId)
    {
        Settings settings = GetSettings();
        MissionSetting setting = settings.missionGroups[groupId].missions[missionId];
        
        int expReward = setting.expReward;
        // Replays earn a quarter of the configured experience. For example, 100 gives 25, and 10
        // gives 2.5, which Mathf.RoundToInt rounds to 2.
        if (IsPassedMission(groupId, missionId))
        {
            expReward = Mathf.RoundToInt(expReward * 1f / 4f);
        }

        return expReward;
    }

    public static bool IsCollectedObjectiveStar(int groupId, int missionId, int objectiveId)
    {
        // The key is the prefix followed by group, mission and objective joined by underscores.
        // For example, group 2, mission 5, objective 3 gives the prefix plus "2_5_3". Only the
        // value 1 counts as collected.
        int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_COLLECTED_OBJECTIVE_STAR_PREFIX + groupId + "_" + missionId + "_" + objectiveId, 0);
        return value == 1;
    }

    public static void CollectObjectiveStar(int groupId, int missionId, int objectiveId)
    {
        // Marks a star as collected. Nothing resets it here, so stars and mission passes only ever
        // accumulate.
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_COLLECTED_OBJECTIVE_STAR_PREFIX + groupId + "_" + missionId + "_" + objectiveId, 1);
    }

    public static MissionObjectiveSetting GetObjective(int groupId, int missionId, int objectiveId)
    {
        Settings settings = GetSettings();
        MissionGroupSetting groupSetting = settings.missionGroups[groupId];
        MissionSetting missionSetting = groupSetting.missions[missionId];

        // The fresh object only survives for objective 1 or for an id outside 1 to 3. In the
        // latter case it is returned with default fields plus the ids set below.
        MissionObjectiveSetting objectiveSetting = new MissionObjectiveSetting();

        switch (objectiveId)
        {
            // Objective 1 is not configured per mission. It is always a single victory, and its
            // bonus is the full first-time money reward.
            case 1:
                objectiveSetting.targetType = Constants.MissionObjective.Victory;
                objectiveSetting.targetValue = 1;
                objectiveSetting.bonusValue = GetMoneyRewardFirstTime(groupId, missionId);
                break;
            case 2:
                // Objectives 2 and 3 are taken from the mission's settings instead of the object
                // built above.
                objectiveSetting = missionSetting.objective2;
                break;
            case 3:
                objectiveSetting = missionSetting.objective3;
                break;
        }

        // The ids are stamped on whichever object was chosen, so callers can tell which group,
        // mission and objective the returned setting belongs to.
        objectiveSetting.groupId = groupId;
        objectiveSetting.missionId = missionId;
        objectiveSetting.objectiveId = objectiveId;

        return objectiveSetting;
    }


    // ---

    public static int GetCurrentGold()
    {
        return EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_GOLD_TOTAL, 0);
    }

    public static void AddGold(int amount)
    {
        int currentAmount = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_GOLD_TOTAL, 0);
        // No upper bound or sign check, so a negative amount lowers the total and can store a
        // value below zero.
        int newAmount = currentAmount + amount;
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_GOLD_TOTAL, newAmount);
    }

    public static void SubGold(int amount)
    {
        int currentAmount = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_GOLD_TOTAL, 0);
        int newAmount = currentAmount - amount;
        // Spending more than the balance clears it to 0 rather than failing. Callers that need to
        // refuse a purchase must compare against GetCurrentGold first.
        if (newAmount < 0)
            newAmount = 0;
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_GOLD_TOTAL, newAmount);
    }

    public static MoneyPackSetting GetMoneyPack(int packID)
    {
        Settings settings = GetSettings();
        // Returns the entry whose index equals packID, which matches direct indexing when packID
        // is in range. Any other id, negative ones included, falls through to null.
        for (int i = 0; i < settings.moneyPack.Length; i++)
        {
            if (packID == i)
                return settings.moneyPack[i];
        }
        return null;
    }

    public static int GetCurrentMoney()
    {
        return EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_MONEY_TOTAL, 0);
    }

    public static void AddMoney(int money)
    {
        int currentMoney = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_MONEY_TOTAL, 0);
        int newMoney = currentMoney + money;
        // Unclamped addition, like AddGold. AddSupply and the bonus methods below route money
        // through here.
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_MONEY_TOTAL, newMoney);
    }

    public static void SubMoney(int money)
    {
        int currentMoney = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_MONEY_TOTAL, 0);
        int newMoney = currentMoney - money;
        // Clamped at 0 in the same way as SubGold, so overspending empties the balance without
        // reporting failure.
        if (newMoney < 0)
            newMoney = 0;
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_MONEY_TOTAL, newMoney);
    }

    // ---

    public static void BroadcastMessageToUI(string methodName)
    {
        // Sends the message to the UI canvas object and all of its children. DontRequireReceiver
        // keeps Unity from logging an error when no component defines the method.
        GetUIController().gameObject.BroadcastMessage(methodName, SendMessageOptions.DontRequireReceiver);
    }

    public static Settings GetSettings()
    {
        // Same lazy caching as GetUIController. The scene must contain an object named after
        // Constants.ObjectNames.Settings before the first call.
        if (!_settings)
        {
            GameObject settingsObject = GameObject.Find(Constants.ObjectNames.Settings.ToString());
            _settings = settingsObject.GetComponent<Settings>();
        }
        return _settings;
    }

    public static void LoadSoundSetting()
    {
        // Pausing the listener silences all audio when sound is off, and clearing the pause brings
        // it back. The saved volume is applied either way.
        AudioListener.pause = !GetSoundValue();
        AudioListener.volume = Global.GetSoundVolume();
    }

    public static bool GetSoundValue()
    {
        // Defaults to 1, so sound is on for a fresh install, and any positive stored value counts
        // as on.
        int v = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_SOUND_ON, 1);
        return v > 0;
    }

    public static void SetSoundValue(bool value)
    {
        int v = value ? 1 : 0;
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_SOUND_ON, v);
    }

    public static void SetSoundVolume(float value)
    {
        EncryptedPlayerPrefs.SetFloat(Constants.DATAKEY_SOUND_VOLUME, value);
    }

    public static float GetSoundVolume()
    {
        return EncryptedPlayerPrefs.GetFloat(Constants.DATAKEY_SOUND_VOLUME, Constants.Audio_Default_Volume);
    }

    public static float GetMusicVolume()
    {
        return EncryptedPlayerPrefs.GetFloat(Constants.DATAKEY_MUSIC_VOLUME, Constants.Music_Default_Volume);
    }

    public static void SetMusicVolume(float value)
    {
        EncryptedPlayerPrefs.SetFloat(Constants.DATAKEY_MUSIC_VOLUME, value);
    }

    public static float GetSensitivity()
    {
        return EncryptedPlayerPrefs.GetFloat(Constants.DATAKEY_SENSITIVITY_VALUE, Constants.Camera_Default_Touch_Sensitive);
    }

    public static void SetSensitivity(float sensitivity)
    {
        EncryptedPlayerPrefs.SetFloat(Constants.DATAKEY_SENSITIVITY_VALUE, sensitivity);
    }

    public static float GetSensitivityInZoomMode()
    {
        // Zoom sensitivity is not stored separately. It is the saved base sensitivity plus a fixed
        // constant offset, so changing the base shifts both.
        return GetSensitivity() + Constants.Camera_Sniper_Touch_Sensitive_Diff;
    }

    public static bool GetNotificationValue()
    {
        // Defaults to on, like the sound setting.
        int v = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_NOTIFICATION_ON, 1);
        return v > 0;
    }

    public static void SetNotificationValue(bool value)
    {
        int v = value ? 1 : 0;
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_NOTIFICATION_ON, v);
    }

    public static bool IsRegisterNotification()
    {
        // Separate from GetNotificationValue. This flag records the registration state, defaults
        // to 0, and only the value 1 counts as registered.
        int v = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_NOTIFICATION_REGISTER, 0);
        return v == 1;
    }

    public static void RegisterNotification(bool enable)
    {
        int v = enable ? 1 : 0;
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_NOTIFICATION_REGISTER, v);
    }

    // --- PlayAudioClip

    public static void PlayAudioClip(Constants.AudioType type)
    {
        // Returns before any lookup when sound is off, so the Settings object is not needed then.
        if (!GetSoundValue())
            return;

        Settings settings = GetSettings();
        // Plays through the AudioSource on the Settings object. If that object has none, source is
        // null and the call below throws.
        AudioSource source = settings.transform.GetComponent<AudioSource>();

        AudioSetting[] settingAudioClips = settings.audioClips;
        AudioClip clip = null;
        // Takes the first AudioSetting whose type matches. A type with no entry, or an entry with
        // no clip, plays nothing.
        foreach (AudioSetting setting in settingAudioClips)
        {
            if (setting.type == type)
            {
                clip = setting.clip;
                break;
            }
        }

        if (clip != null)
        {
            // PlayOneShot layers the clip over anything already playing on the shared source
            // instead of replacing it.
            source.PlayOneShot(clip);
        }
    }

    public static void PlayAudioClip(AudioSource source, AudioClip clip)
    {
        // Validated before the sound setting, so a missing or inactive source logs the warning
        // even while sound is off.
        if (source == null || clip == null || !source.isActiveAndEnabled)
        {
            Debug.LogWarning("AudioSource or Clip is null");
            return;
        }

        if (!GetSoundValue())
            return;

        // Assigning the clip and calling Play replaces whatever the source was playing, unlike the
        // one-shot variants.
        source.clip = clip;
        source.Play();
    }


    public static void PlayAudioClip(AudioSource source, AudioClip clip, bool isPlayOneShot)
    {
        if (source == null || clip == null || !source.isActiveAndEnabled)
        {
            Debug.LogWarning("AudioSource or Clip is null");
            return;
        }

        if (!GetSoundValue())
            return;

        // The flag chooses between layering the clip with PlayOneShot and replacing the source's
        // current clip with Play.
        if (isPlayOneShot)
        {
            source.PlayOneShot(clip);
        }
        else
        {
            source.clip = clip;
            source.Play();
        }

    }

    // ---

    public static int GetCurrentSkin()
    {
        // Falls back to Constants.Default_Skin when no skin has been equipped.
        return EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_PLAYER_SKIN_CURRENT, Constants.Default_Skin);
    }

    public static bool IsMySkin(int skinID)
    {
        // The default skin is owned without any stored flag, so it can always be equipped.
        if (skinID == Constants.Default_Skin)
            return true;

        // Other skins are owned only when AddSkin has stored 1 under the prefix plus the skin id.
        int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_PLAYER_SKIN_OWNER_PREFIX + skinID, 0);
        return value == 1 ? true : false;
    }

    public static bool IsEquipSkin(int skinID)
    {
        // Compares against GetCurrentSkin, so the default skin reads as equipped until another
        // skin is saved.
        int current = GetCurrentSkin();
        if (current == skinID)
            return true;
        return false;
    }

    public static void AddSkin(int skinID)
    {
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_PLAYER_SKIN_OWNER_PREFIX + skinID, 1);
    }

    public static void EquipSkin(int skinID)
    {
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_PLAYER_SKIN_CURRENT, skinID);
    }

    // ---

    public static int GetCurrentArmor(int kind)
    {
        // One stored value per kind, holding the equipped ArmorType as an int. The default of 0
        // means nothing is equipped in that slot.
        return EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_ARMOR_CURRENT_PREFIX + kind, 0);
    }

    public static bool IsMyArmor(Constants.ArmorType armorType)
    {
        // Ownership is keyed by the armor type's integer value and is independent of the kind
        // slots.
        int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_ARMOR_OWNER_PREFIX + (int)armorType, 0);
        return value == 1 ? true : false;
    }

    public static bool IsEquipArmor(Constants.ArmorType armorType, int kind)
    {
        int currentArmor = GetCurrentArmor(kind);
        // A stored 0 is treated as an empty slot, so it never matches any armor type, including
        // one whose enum value is 0.
        if (currentArmor == 0)
            return false;

        Constants.ArmorType equippedArmor = (Constants.ArmorType)currentArmor;
        if (equippedArmor == armorType)
            return true;

        return false;
    }

    public static void AddArmor(Constants.ArmorType armorType)
    {
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_ARMOR_OWNER_PREFIX + (int)armorType, 1);
    }

    public static void EquipArmor(Constants.ArmorType armorType, int kind)
    {
        // Overwrites the slot for this kind. It does not check ownership through IsMyArmor.
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_ARMOR_CURRENT_PREFIX + kind, (int)armorType);
    }

    // ---

    public static int GetTotalBullet(Constants.GunType gunType)
    {
        // The total is held per supply type, not per gun. All guns that map to the same ammo type
        // in GetBulletType draw from one shared pool.
        Constants.SupplyType supplyType = GetBulletType(gunType);
        return GetSupplyAmount(supplyType);
    }

    public static int GetInGunBullet(Constants.GunType gunType)
    {
        // Rounds loaded in the magazine are stored per gun type, separately from the shared
        // reserve.
        return EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_GUN_INGUN_BULLET_PREFIX + (int)gunType, 0);
    }

    public static void SetTotalBullet(Constants.GunType gunType, int amount)
    {
        Constants.SupplyType supplyType = GetBulletType(gunType);
        // Goes through SetSupplyAmount, so a negative amount is stored as 0.
        SetSupplyAmount(supplyType, amount);
    }

    public static void SetInGunBullet(Constants.GunType gunType, int amount)
    {
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_GUN_INGUN_BULLET_PREFIX + (int)gunType, amount);
    }

    // ---

    public static Constants.SupplyType GetBulletType(Constants.GunType gunType)
    {
        // GetGunSetting returns null for an unknown gun type, and reading gunClass then throws.
        GunSetting setting = GetGunSetting(gunType);

        switch (setting.gunClass)
        {
            case Constants.GunClass.Assault:
                return Constants.SupplyType.Assault_Bullet;
            case Constants.GunClass.Handgun:
                return Constants.SupplyType.HandGun_Bullet;
            case Constants.GunClass.Machine:
                return Constants.SupplyType.Machine_Bullet;
            case Constants.GunClass.Launcher:
                // Launchers are the only class split by gun type. Rocket1, Rocket2 and Rocket3
                // each get their own ammo, and any other launcher uses rocket ammo.
                if (gunType == Constants.GunType.Player_Rocket1)
                    return Constants.SupplyType.Launcher_Bullet_Rocket;
                else if (gunType == Constants.GunType.Player_Rocket2)
                    return Constants.SupplyType.Launcher_Bullet_BigGrenade;
                else if (gunType == Constants.GunType.Player_Rocket3)
                    return Constants.SupplyType.Launcher_Bullet_SmallGrenade;
                else
                    return Constants.SupplyType.Launcher_Bullet_Rocket;
            case Constants.GunClass.Shotgun:
                return Constants.SupplyType.Shotgun_Bullet;
            case Constants.GunClass.Sniper:
                return Constants.SupplyType.Sniper_Bullet;
            case Constants.GunClass.SMG:
                return Constants.SupplyType.SMG_Bullet;
            default:
                // Classes not listed above share the handgun pool.
                return Constants.SupplyType.HandGun_Bullet;
        }
    }

    public static int GetBulletPrice(Constants.GunType gunType)
    {
        Constants.SupplyType supplyType = GetBulletType(gunType);

        Settings settings = GetSettings();
        // Returns the price of the first supply entry for the gun's ammo type, or 0 when none is
        // configured.
        foreach (SupplySetting supply in settings.supplies)
        {
            if (supply.supplyType == supplyType)
                return supply.price;
        }
        return 0;
    }

    // ---

    public static Constants.GunType GetPrimaryGun()
    {
        // Falls back to the configured default primary gun when nothing has been saved.
        int v = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_GUN_PRIMARY, (int)Constants.Default_Primary_Gun);
        return (Constants.GunType)v;
    }

    public static Constants.GunType GetSecondaryGun()
    {
        int v = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_GUN_SECONDARY, (int)Constants.Default_Secondary_Gun);
        return (Constants.GunType)v;
    }

    public static void SwitchCurrentGun()
    {
        Constants.GunType p = Global.GetPrimaryGun();
        Constants.GunType s = Global.GetSecondaryGun();

        // Swaps the two guns through a temporary. Both keys are written afterwards, so the
        // defaults become stored values after the first swap.
        Constants.GunType tmp = p;
        p = s;
        s = tmp;

        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_GUN_PRIMARY, (int)p);
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_GUN_SECONDARY, (int)s);
    }

    public static bool IsMyGun(Constants.GunType gunType)
    {
        int v = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_GUN_OWNER_PREFIX + (int)gunType, 0);
        // Two gun types count as owned whether or not a flag is stored for them.
        return (v == 1 || gunType == Constants.GunType.Player_AutoGun3
            || gunType == Constants.GunType.Player_Sniper2) ? true : false;
    }

    public static void AddGun(Constants.GunType gunType)
    {
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_GUN_OWNER_PREFIX + (int)gunType, 1);
    }

    public static bool IsEquipGun(Constants.GunType gunType)
    {
        // Unlike GetPrimaryGun and GetSecondaryGun, this reads -1 for an unsaved slot, so the
        // default guns do not count as equipped until a choice has been stored.
        int p = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_GUN_PRIMARY, -1);
        int s = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_GUN_SECONDARY, -1);

        if (p == (int)gunType || s == (int)gunType)
            return true;
        return false;
    }

    public static void EquipGun(int role, Constants.GunType gunType)
    {
        // Role 1 writes the primary slot and role 2 the secondary. Any other role is ignored
        // without notice.
        if (role == 1)
            EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_GUN_PRIMARY, (int)gunType);
        else if (role == 2)
            EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_GUN_SECONDARY, (int)gunType);
    }

    /// <summary>
    /// Rates an AI-held gun using only damage and base accuracy. The other inputs are passed as 0,
    /// and a reload time of 0 makes the reload term its full 500.
    /// </summary>
    public static int GetHumanGunPower(Constants.Levels level, Constants.GunType gunType)
    {
        GunSetting setting = GetGunSetting(gunType);

        // Per-hit damage from the level curve, multiplied by bulletNumber, so a gun with
        // bulletNumber 6 and level damage 10 is rated at 60.
        float damage = GetHumanDamageByLevel(level, gunType) * setting.bulletNumber;

        // Always the first accuracy entry; the level is not applied to accuracy.
        int accuracy = GetAccuracyArray(gunType)[0];

        return GetGunPower(0, damage, 0, 0, accuracy, 0);
    }

    public static int GetPlayerGunPower(Constants.GunType gunType)
    {
        GunSetting setting = GetGunSetting(gunType);

        // GetGunPropertyValue returns boxed values, so each cast must match the boxed type
        // exactly. Reload is boxed as float and the others as int; casting Reload to int would
        // throw.
        int magazineSize = (int)GetGunPropertyValue(gunType, Constants.GunProperty.ClipSize);
        int damage = (int)GetGunPropertyValue(gunType, Constants.GunProperty.Damage) * setting.bulletNumber;
        float reloadTime = (float)GetGunPropertyValue(gunType, Constants.GunProperty.Reload);
        int rof = (int)GetGunPropertyValue(gunType, Constants.GunProperty.ROF);
        int accuracy = (int)GetGunPropertyValue(gunType, Constants.GunProperty.Accuracy);
        int critical = (int)GetGunPropertyValue(gunType, Constants.GunProperty.Critical);

        return GetGunPower(magazineSize, damage, reloadTime, rof, accuracy, critical);
    }

    public static int GetPlayerMinGunPower(Constants.GunType gunType)
    {
        GunSetting setting = GetGunSetting(gunType);

        // Each property starts at 0, and a gun with an empty array for a property keeps 0 for it.
        int magazineSize = 0;
        int damage = 0;
        float reloadTime = 0;
        int rof = 0;
        int accuracy = 0;
        int critical = 0;

        // The minimum uses index 0 of every array, the values before any upgrade.
        if (GetMagazineSizeArray(gunType).Length > 0)
            magazineSize = GetMagazineSizeArray(gunType)[0];

        if (GetDamageArray(gunType).Length > 0)
            damage = GetDamageArray(gunType)[0] * setting.bulletNumber;

        if (GetReloadTimeArray(gunType).Length > 0)
            reloadTime = GetReloadTimeArray(gunType)[0];

        if (GetROFArray(gunType).Length > 0)
            rof = GetROFArray(gunType)[0];

        if (GetAccuracyArray(gunType).Length > 0)
            accuracy = GetAccuracyArray(gunType)[0];

        if (GetCriticalArray(gunType).Length > 0)
            critical = GetCriticalArray(gunType)[0];

        return GetGunPower(magazineSize, damage, reloadTime, rof, accuracy, critical);
    }

    public static int GetPlayerMaxGunPower(Constants.GunType gunType)
    {
        GunSetting setting = GetGunSetting(gunType);

        int magazineSize = 0;
        int damage = 0;
        float reloadTime = 0;
        int rof = 0;
        int accuracy = 0;
        int critical = 0;

        // The maximum uses the last entry of every array, the fully upgraded values. Damage [10,
        // 15, 20] with bulletNumber 1 gives 20 here and 10 in the minimum.
        if (GetMagazineSizeArray(gunType).Length > 0)
            magazineSize = GetMagazineSizeArray(gunType)[GetMagazineSizeArray(gunType).Length - 1];
        if (GetDamageArray(gunType).Length > 0)
            damage = GetDamageArray(gunType)[GetDamageArray(gunType).Length - 1] * setting.bulletNumber;
        if (GetReloadTimeArray(gunType).Length > 0)
            reloadTime = GetReloadTimeArray(gunType)[GetReloadTimeArray(gunType).Length - 1];
        if (GetROFArray(gunType).Length > 0)
            rof = GetROFArray(gunType)[GetROFArray(gunType).Length - 1];
        if (GetAccuracyArray(gunType).Length > 0)
            accuracy = GetAccuracyArray(gunType)[GetAccuracyArray(gunType).Length - 1];
        if (GetCriticalArray(gunType).Length > 0)
            critical = GetCriticalArray(gunType)[GetCriticalArray(gunType).Length - 1];

        return GetGunPower(magazineSize, damage, reloadTime, rof, accuracy, critical);
    }

    /// <summary>
    /// Computes the power the gun would have after one more upgrade of a single property. All other
    /// properties stay at their current values, which lets a caller show the gain before buying.
    /// </summary>
    public static int GetPlayerNextGunPowerByProperty(Constants.GunType gunType, Constants.GunProperty gunProperty)
    {
        GunSetting setting = GetGunSetting(gunType);

        int magazineSize = (int)GetGunPropertyValue(gunType, Constants.GunProperty.ClipSize);
        int damage = (int)GetGunPropertyValue(gunType, Constants.GunProperty.Damage) * setting.bulletNumber;
        float reloadTime = (float)GetGunPropertyValue(gunType, Constants.GunProperty.Reload);
        int rof = (int)GetGunPropertyValue(gunType, Constants.GunProperty.ROF);
        int accuracy = (int)GetGunPropertyValue(gunType, Constants.GunProperty.Accuracy);
        int critical = (int)GetGunPropertyValue(gunType, Constants.GunProperty.Critical);

        // At the top level this returns the current value, so the result equals the current power.
        object nextValue = GetNextGunPropertyValue(gunType, gunProperty);
        switch (gunProperty)
        {
            case Constants.GunProperty.Accuracy:
                // A next value of 0 or less leaves the current value in place instead of lowering
                // the rating.
                if ((int)nextValue > 0)
                    accuracy = (int)nextValue;
                break;
            case Constants.GunProperty.ROF:
                if ((int)nextValue > 0)
                    rof = (int)nextValue;
                break;
            case Constants.GunProperty.ClipSize:
                if ((int)nextValue > 0)
                    magazineSize = (int)nextValue;
                break;
            case Constants.GunProperty.Damage:
                // The damage override is multiplied by bulletNumber, as with the current damage
                // above.
                if ((int)nextValue > 0)
                    damage = (int)nextValue * setting.bulletNumber;
                break;
            case Constants.GunProperty.Reload:
                if ((float)nextValue > 0)
                    reloadTime = (float)nextValue;
                break;
            case Constants.GunProperty.Critical:
                if ((int)nextValue > 0)
                    critical = (int)nextValue;
                break;
        }

        return GetGunPower(magazineSize, damage, reloadTime, rof, accuracy, critical);
    }

    public static string GetGunNameByType(Constants.GunType gunType)
    {
        Settings settings = GetSettings();
        string name = string.Empty;
        // First match by gun type wins. An unknown type yields an empty name.
        foreach (GunSetting gun in settings.guns)
        {
            if (gunType == gun.gunType)
            {
                name = gun.gunName;
                break;
            }
        }
        return name;
    }

    public static Constants.GunClass GetGunClassByType(Constants.GunType gunType)
    {
        Settings settings = GetSettings();
        // Assault is returned when no gun setting matches, so an unknown type cannot be told apart
        // from a real assault gun.
        Constants.GunClass gunClass = Constants.GunClass.Assault;
        foreach (GunSetting gun in settings.guns)
        {
            if (gunType == gun.gunType)
            {
                gunClass = gun.gunClass;
                break;
            }
        }
        return gunClass;
    }

    public static string GetGunObjectName(Constants.GunType gunType)
    {
        Settings settings = GetSettings();
        foreach (GunSetting gun in settings.guns)
        {
            if (gunType == gun.gunType)
            {
                // Returns the setting's name field, not gunName. GetExplosivedObjectName uses the
                // same pattern for explosives.
                return gun.name;
            }
        }
        return string.Empty;
    }


    public static GunSetting GetGunSetting(Constants.GunType gunType)
    {
        Settings settings = GetSettings();
        // Returns null when nothing matches. The array getters below and the power methods read
        // fields from the result, so an unknown gun type throws there.
        foreach (GunSetting gun in settings.guns)
        {
            if (gunType == gun.gunType)
            {
                return gun;
            }
        }
        return null;
    }

    private static int GetGunPower(int magazineSize, float damage, float reloadTime, int rof, int accuracy, int criticalRate)
    {
        // Weighted sum with a reload penalty of 6 points per 0.05 seconds. Example: magazine 30,
        // damage 20, reload 2.0, fire rate 600, accuracy 50, critical 5 gives 150 + 100 + (500 −
        // 240) + 600 + 250 + 50 = 1410.
        float power = (magazineSize * 5) + (damage * 5) + (500 - (6 * reloadTime / .05f)) + (rof * 1) + (accuracy * 5) + (criticalRate * 10);

        // Mathf.RoundToInt rounds halves to the nearest even integer, so 12.5 becomes 12.
        return Mathf.RoundToInt(power);
    }


    public static SupplySetting GetSupply(Constants.SupplyType supplyType)
    {
        Settings settings = GetSettings();
        // Returns the first supply configured for the type, or null.
        foreach (SupplySetting supply in settings.supplies)
        {
            if (supply.supplyType == supplyType)
                return supply;
        }
        return null;
    }

    public static int GetSupplyAmount(Constants.SupplyType supplyType)
    {
        // The read is clamped at 0, so a negative stored value never reaches callers.
        int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_SUPPLY_AMOUNT_PREFIX + (int)supplyType, 0);
        if (value < 0)
            value = 0;
        return value;
    }

    public static void SetSupplyAmount(Constants.SupplyType supplyType, int amount)
    {
        // The write is clamped too, so totals below zero are stored as 0.
        if (amount < 0)
            amount = 0;
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_SUPPLY_AMOUNT_PREFIX + (int)supplyType, amount);
    }

    public static void AddSupply(Constants.SupplyType supplyType, int amount)
    {
        // Money is a supply type only for routing. It goes to the money balance and never to a
        // supply key.
        if (supplyType == Constants.SupplyType.Money)
        {
            AddMoney(amount);
            return;
        }

        int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_SUPPLY_AMOUNT_PREFIX + (int)supplyType, 0);
        // A negative amount reduces the stock, and SetSupplyAmount stops it at 0.
        int newValue = value + amount;

        SetSupplyAmount(supplyType, newValue);
    }

    public static Constants.SupplyType GetBombType(Constants.ExplosiveType exposiveType)
    {
        // Explosives map to supply types. Any explosive other than a smoke bomb uses grenade
        // stock.
        switch (exposiveType)
        {
            case Constants.ExplosiveType.Grenade:
                return Constants.SupplyType.Grenade;
            case Constants.ExplosiveType.SmokeBomb:
                return Constants.SupplyType.SmokeBomb;
            default:
                return Constants.SupplyType.Grenade;
        }
    }

    public static bool UseSupply(Constants.SupplyType supplyType)
    {
        int value = GetSupplyAmount(supplyType);
        // Consumes exactly one unit. It returns false without writing anything when the stock is
        // already 0.
        if (value <= 0)
            return false;
        value--;
        SetSupplyAmount(supplyType, value);

        return true;
    }

    public static string GetExplosivedObjectName(Constants.ExplosiveType explosiveType)
    {
        Settings settings = GetSettings();
        foreach (ExplosiveSetting explosive in settings.explosives)
        {
            // Linear scan by explosive type; returns the name field, or an empty string when
            // nothing matches.
            if (explosiveType == explosive.explsiveType)
            {
                return explosive.name;
            }
        }
        return string.Empty;
    }

    public static float GetBombThrowSpeed(Constants.ExplosiveType explosiveType)
    {
        string dataKey = Constants.DATAKEY_EXPLOSIVE_THROWSPEED_PREFIX + (int)explosiveType;
        // Reads a saved speed per explosive type. When none is saved, it falls back to the first
        // entry of the shared throw speed array.
        return EncryptedPlayerPrefs.GetFloat(dataKey, Constants.Explosive_ThrowSpeed[0]);
    }

    public static float GetBombThrowRadius(Constants.ExplosiveType explosiveType)
    {
        string dataKey = Constants.DATAKEY_EXPLOSIVE_RADIUS_PREFIX + (int)explosiveType;

        // The one-element placeholder holds 0, so explosive types other than grenade and smoke
        // bomb default to a radius of 0.
        float[] constantArray = new float[1];
        switch (explosiveType)
        {
            case Constants.ExplosiveType.Grenade:
                constantArray = Constants.Explosive_Grenade_Radius;
                break;
            case Constants.ExplosiveType.SmokeBomb:
                constantArray = Constants.Explosive_SmokeBomb_Radius;
                break;
        }
        // A saved radius overrides the default, which is index 0 of the type's radius array.
        return EncryptedPlayerPrefs.GetFloat(dataKey, constantArray[0]);
    }

    public static int GetSquadmateMaxHP()
    {
        // Squadmate HP at LVL25, the level cap used by GetSquadmateNextLevel.
        return GetSquadmateHPByLevel(Constants.Levels.LVL25);
    }
    public static int GetSquadmateHPByLevel(Constants.Levels level)
    {
        // Linear in the level index: base plus index × step. LVL1 is index 0 and gets exactly the
        // base HP.
        int hp = Constants.AIBaseSquadmateHP + (int)level * Constants.AIBaseSquadmateHPAmount;
        return hp;
    }

    public static int GetHumanHPByLevel(Constants.Levels level)
    {
        // Same linear form as squadmates, with the human constants.
        int hp = Constants.AIBaseHumanHP + (int)level * Constants.AIBaseHumanHPAmount;
        return hp;
    }

    public static int GetVehicleHPByLevel(Constants.Levels level)
    {
        // Same linear form, with the vehicle constants.
        int hp = (int)level * Constants.AIBaseVehicleHPAmount + Constants.AIBaseVehicleHP;
        return hp;
    }

    public static int GetPlayerHPByLevel(Constants.Levels level)
    {
        // Same linear form, with the player constants.
        int hp = (int)level * Constants.AIBasePlayerHPAmount + Constants.AIBasePlayerHP;
        return hp;
    }

    public static float GetGrenadeDamageByLevel(Constants.Levels level)
    {
        int[] constArray = Constants.Grenade_Damage;
        // A one-entry array means a fixed damage with no level scaling.
        if (constArray.Length == 1)
            return constArray[0];

        // Level indices are 0-based, so 1 is added here and the lowest level still gets one step
        // of increase.
        int currentLevel = (int)level + 1;
        int minValue = constArray[0];
        int maxValue = constArray[constArray.Length - 1];
        int rangeValue = maxValue - minValue;
        // 25 is max level
        float increasedValue = currentLevel * rangeValue * 1f / 25f;

        // The interpolated value is halved. Example: array [100, 350] at index 4 gives
        // currentLevel 5, range 250, increase 5 × 250 / 25 = 50, damage (100 + 50) / 2 = 75.
        float damage = (minValue + increasedValue) / 2;

        return damage;
    }

    public static float GetPlayerGrenadeDamage()
    {
        int[] constArray = Constants.Grenade_Damage;
        if (constArray.Length == 1)
            return constArray[0];

        // Scales with the player's own level, over Constants.PlayerMaxLevel steps instead of 25.
        int currentLevel = (int)Global.GetPlayerLevel() + 1;
        int minValue = constArray[0];
        int maxValue = constArray[constArray.Length - 1];
        int rangeValue = maxValue - minValue;
        // 45 is max level
        float increasedValue = currentLevel * rangeValue * 1f / Constants.PlayerMaxLevel;

        // Divided by 1.5 instead of 2. With [100, 350], player level 9 and a max of 45, the
        // increase is 10 × 250 / 45 ≈ 55.6, and the damage is (100 + 55.6) / 1.5 ≈ 103.7.
        float damage = (minValue + increasedValue) / 1.5f;

        return damage;
    }

    public static float GetHumanDamageByLevel(Constants.Levels level, Constants.GunType gunType)
    {
        // Uses the gun's damage array as the range, from its first to its last entry.
        int[] constArray = GetDamageArray(gunType);
        if (constArray.Length == 1)
            return constArray[0];

        int currentLevel = (int)level + 1;
        int minValue = constArray[0];
        int maxValue = constArray[constArray.Length - 1];
        int rangeValue = maxValue - minValue;
        float increasedValue = currentLevel * rangeValue * 1f / 25f;

        // Example: damage [10, 60] at index 9 gives 10 + 10 × 50 / 25 = 30.
        float damage = minValue + increasedValue;
        if (gunType == Constants.GunType.RPG)
        {
            // RPG damage from AI is divided by 5, so the 30 above would become 6.
            damage /= 5;
        }
        return damage;
    }

    public static int GetHumanAccuracyByLevel(Constants.Levels level, Constants.GunType gunType)
    {
        int[] constArray = GetAccuracyArray(gunType);
        // These three gun types use their highest configured accuracy, and the others their first.
        // The level argument does not affect the result.
        if (gunType == Constants.GunType.SniperGun || gunType == Constants.GunType.SniperGun2 || gunType == Constants.GunType.ShotGun)
        {
            return constArray[constArray.Length - 1];
        }
        else if (gunType == Constants.GunType.MiniGun)
        {
            return constArray[0];
        }
        else
        {
            return constArray[0];
        }
    }

    public static int GetHumanROFByLevel(Constants.Levels level, Constants.GunType gunType)
    {
        int[] constArray = GetROFArray(gunType);
        // Always the first fire-rate entry, whatever the level.
        return constArray[0];
    }

    public static float GetHumanReloadTimeByLevel(Constants.Levels level, Constants.GunType gunType)
    {
        float[] constArray = GetReloadTimeArray(gunType);
        // Always the first reload entry, whatever the level.
        return constArray[0];
    }

    public static int GetPlayerLevelValue()
    {
        // Turns the 0-based enum index into the level number players see, so LVL1 shows as 1.
        return (int)GetPlayerLevel() + 1;
    }

    public static Constants.Levels GetPlayerLevel()
    {
        int totalExp = GetPlayerExp();

        int[] levelArray = Constants.Exps;
        int levelValue = 0;
        // Constants.Exps holds ascending thresholds. The level is the index just before the first
        // threshold above the total, or the last index once every threshold is reached. With [0,
        // 100, 250] and 120 exp, the scan stops at 250 and gives index 1.
        for (int i = 0; i < levelArray.Length; i++)
        {
            if (totalExp < levelArray[i])
            {
                levelValue = i - 1;
                break;
            }
            else if (i == levelArray.Length - 1 && totalExp >= levelArray[i])
            {
                levelValue = i;
                break;
            }
        }
        Constants.Levels level = (Constants.Levels)levelValue;
        return level;
    }

    /// <summary>
    /// The next level is capped at the last index of Exps (44), so at the top level it equals the
    /// current level and GetPlayerExpForNextLevel stays within Exps.
    /// </summary>
    public static Constants.Levels GetPlayerNextLevel()
    {
        Constants.Levels level = GetPlayerLevel();


        int levelValue = (int)level;
        int maxLevel = (int)Constants.Levels.LVL45;
        int nextLevelValue = levelValue + 1;
        if (nextLevelValue > maxLevel)
            nextLevelValue = maxLevel;

        return (Constants.Levels)nextLevelValue;
    }

    public static int GetPlayerExp()
    {
        return EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_PLAYER_EXP, 0);
    }

    public static void AddPlayerExp(int amount)
    {
        int currentExp = GetPlayerExp();
        int newExp = currentExp + amount;
        // Unclamped addition. The level is not stored and follows from the new total on the next
        // GetPlayerLevel call.
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_PLAYER_EXP, newExp);
    }

    public static int GetPlayerExpForCurrentLevel()
    {
        Constants.Levels level = GetPlayerLevel();
        int levelValue = (int)level;
        // The threshold for the current level, which a progress bar can pair with
        // GetPlayerExpForNextLevel.
        return Constants.Exps[levelValue];
    }

    public static int GetPlayerExpForNextLevel()
    {
        Constants.Levels nextLevel = GetPlayerNextLevel();
        int nextLevelValue = (int)nextLevel;

        return Constants.Exps[nextLevelValue];
    }

    public static bool IsVehicle(Constants.EnemyType enemyType)
    {

        // The six vehicle enemy types. Any other enemy type is not a vehicle.
        if (enemyType == Constants.EnemyType.HeliCarrier
            || enemyType == Constants.EnemyType.HeliMachineGun
            || enemyType == Constants.EnemyType.HeliMissile
            || enemyType == Constants.EnemyType.TankAttack
            || enemyType == Constants.EnemyType.CarAttack
            || enemyType == Constants.EnemyType.CarCarrier)
        {
            return true;
        }

        return false;
    }

    public static string GetEnemyType(Constants.EnemyType enemyType)
    {
        // Groups enemy types into display categories. Any type not listed, including ones added
        // later, reads as Human.
        switch (enemyType)
        {
            case Constants.EnemyType.HeliMachineGun:
            case Constants.EnemyType.HeliMissile:
            case Constants.EnemyType.HeliCarrier:
                return "Helicopter";

            case Constants.EnemyType.TankAttack:
                return "Tank";

            case Constants.EnemyType.CarAttack:
            case Constants.EnemyType.CarCarrier:
                return "Troop";

            default:
                return "Human";
        }
    }

    public static bool IsCarrierVehicle(Constants.EnemyType enemyType)
    {
        // The two carrier types, a subset of the vehicles in IsVehicle.
        if (enemyType == Constants.EnemyType.HeliCarrier || enemyType == Constants.EnemyType.CarCarrier)
            return true;
        return false;
    }

    public static bool IsMySquadmate(Constants.GunType gunType)
    {
        SquadSetting[] squad = Global.GetSettings().squad;
        Constants.Levels unlockLevel = Constants.Levels.LVL1;
        // A gun type with no squad entry keeps the LVL1 default.
        foreach (SquadSetting setting in squad)
        {
            if (setting.gunType == gunType)
            {
                unlockLevel = setting.unlockLevel;
                break;
            }
        }

        // current game level is better -> unlocked
        if ((int)unlockLevel <= (int)Global.GetPlayerLevel())
            return true;

        // bought
        int ID = GetSquadmateID(gunType);
        // GetSquadmateID returns 0 when no entry matches, so an unknown gun type reads the
        // ownership flag of squadmate 0.
        int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_SQUAD_OWNER_PREFIX + ID, 0);
        if (value > 0)
            return true;

        return false;
    }

    public static SquadSetting GetSquadmate(int squadmateId)
    {
        Settings settings = GetSettings();
        // Range-checked, unlike most index lookups here, so an invalid id returns null instead of
        // throwing.
        if (squadmateId < 0 || squadmateId >= settings.squad.Length)
            return null;
        return settings.squad[squadmateId];
    }


    public static int GetSquadmateID(Constants.GunType gunType)
    {
        Settings settings = GetSettings();
        int squadLength = settings.squad.Length;

        // Starts at 0 and keeps it when no entry matches, so an unmatched gun type maps to the
        // first squadmate.
        int squadmateId = 0;
        for (int i = 0; i < squadLength; i++)
        {
            if (gunType == settings.squad[i].gunType)
            {
                squadmateId = i;
                break;
            }
        }

        return squadmateId;
    }


    public static int GetSquadmateLevelValue(Constants.GunType gunType)
    {
        // Converts the 0-based stored level into a 1-based number, matching GetPlayerLevelValue.
        return (int)GetSquadmateLevel(gunType) + 1;
    }

    public static Constants.Levels GetSquadmateLevel(Constants.GunType gunType)
    {
        int ID = GetSquadmateID(gunType);

        // Stored per squadmate index as the enum's integer value. The default 0 is the first
        // level.
        int levelValue = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_SQUAD_LEVEL_PREFIX + ID, 0);
        Constants.Levels level = (Constants.Levels)levelValue;
        return level;
    }

    public static Constants.Levels GetSquadmateNextLevel(Constants.GunType gunType)
    {
        Constants.Levels level = GetSquadmateLevel(gunType);


        int levelValue = (int)level;
        int maxLevel = (int)Constants.Levels.LVL25;
        int nextLevelValue = levelValue + 1;
        // Capped at LVL25, so at the top level the next level equals the current one.
        if (nextLevelValue > maxLevel)
            nextLevelValue = maxLevel;

        return (Constants.Levels)nextLevelValue;
    }

    public static bool IsSquadmateMaxLevel(Constants.GunType gunType)
    {
        Constants.Levels currentLevel = GetSquadmateLevel(gunType);
        Constants.Levels nextLevel = GetSquadmateNextLevel(gunType);

        // True only at the cap, where GetSquadmateNextLevel returns the current level unchanged.
        return (currentLevel == nextLevel);
    }

    public static bool UpgradeSquadmate(Constants.GunType gunType)
    {
        // Returns false at the cap without writing anything. Otherwise it moves the stored level
        // up by exactly one.
        if (IsSquadmateMaxLevel(gunType))
            return false;

        int ID = GetSquadmateID(gunType);
        int nextLevel = (int)GetSquadmateNextLevel(gunType);
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_SQUAD_LEVEL_PREFIX + ID, nextLevel);
        return true;
    }

    public static void AddSquadmate(Constants.GunType gunType)
    {
        int ID = GetSquadmateID(gunType);
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_SQUAD_OWNER_PREFIX + ID, 1);
    }

    public static ArrayList GetEquippedSquadmateID()
    {
        ArrayList list = new ArrayList();
        // Equipped squadmates are kept as one comma-separated string of ids, for example "2,0,5".
        // An empty string gives an empty list.
        string dataString = EncryptedPlayerPrefs.GetString(Constants.DATAKEY_SQUAD_SELECTED_ID, string.Empty);

        string[] IDs = dataString.Split(',');
        foreach (string ID in IDs)
        {
            // Skips blank entries, so a trailing comma or an empty stored value adds nothing.
            if (ID.Trim() == string.Empty)
                continue;
            // Each id goes through Utils.ConvertStringToInt before being boxed into the ArrayList.
            list.Add(Utils.ConvertStringToInt(ID));
        }
        return list;
    }

    public static bool IsEquippedSquadmate(int squadmateId)
    {
        ArrayList squadmateIDs = GetEquippedSquadmateID();
        // ArrayList.Contains compares with Equals, so the boxed id matches only if the stored
        // entries are boxed ints of the same value.
        if (squadmateIDs.Contains(squadmateId))
            return true;
        return false;
    }

    public static void SetEquippedSquadmateID(ArrayList listSquadmateIDs)
    {
        // Converts each entry with ToString and joins with commas, the format
        // GetEquippedSquadmateID splits apart. An empty list stores an empty string.
        string[] listIds = new string[listSquadmateIDs.Count];
        for (int i = 0; i < listSquadmateIDs.Count; i++)
        {
            listIds[i] = listSquadmateIDs[i].ToString();
        }
        string strList = string.Join(",", listIds);

        EncryptedPlayerPrefs.SetString(Constants.DATAKEY_SQUAD_SELECTED_ID, strList.Trim());
    }


    public static bool IsNewUnlockSquadmate(int squadmateId)
    {
        SquadSetting squadmate = GetSquadmate(squadmateId);
        // A squadmate is newly unlocked when it is owned or reached by level and its alert flag is
        // still 0. SetAlertUnlockSquadmate sets that flag.
        if (Global.IsMySquadmate(squadmate.gunType))
        {
            int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_ALERT_UNLOCK_SQUADMATE_PREFIX + squadmateId, 0);
            if (value == 0)
                return true;
        }
        return false;
    }

    public static void SetAlertUnlockSquadmate(int squadmateId)
    {
        // Once set, IsNewUnlockSquadmate reports false for this squadmate permanently.
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_ALERT_UNLOCK_SQUADMATE_PREFIX + squadmateId, 1);
    }

    public static bool IsPropertyMaxUpgrade(Constants.GunType gunType, Constants.GunProperty gunProperty)
    {
        int current = GetCurrentGunPropertyIndex(gunType, gunProperty);
        int max = GetMaxGunPropertyIndex(gunType, gunProperty);
        // True when the saved index equals the array's last index. For a four-level array that is
        // index 3.
        return current == max;
    }

    public static bool UpgradeProperty(Constants.GunType gunType, Constants.GunProperty gunProperty)
    {
        int value = 0;
        switch (gunProperty)
        {
            case Constants.GunProperty.Accuracy:
                string dataKeyAc = Constants.DATAKEY_GUN_ACCURACY_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyAc, 0);
                // Upgrades only while another array entry exists. With four entries, index 2 moves
                // to 3 and returns true, and index 3 returns false without writing. The other
                // properties follow the same pattern with their own key and array.
                if (value + 1 < GetAccuracyArray(gunType).Length)
                {
                    EncryptedPlayerPrefs.SetInt(dataKeyAc, value + 1);
                    return true;
                }
                else
                    return false;

            case Constants.GunProperty.ClipSize:
                string dataKeyMa = Constants.DATAKEY_GUN_MAGAZINESIZE_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyMa, 0);
                if (value + 1 < GetMagazineSizeArray(gunType).Length)
                {
                    EncryptedPlayerPrefs.SetInt(dataKeyMa, value + 1);
                    return true;
                }
                else
                    return false;

            case Constants.GunProperty.Critical:
                string dataKeyCr = Constants.DATAKEY_GUN_CRITICAL_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyCr, 0);
                if (value + 1 < GetCriticalArray(gunType).Length)
                {
                    EncryptedPlayerPrefs.SetInt(dataKeyCr, value + 1);
                    return true;
                }
                else
                    return false;

            case Constants.GunProperty.Damage:
                string dataKeyDa = Constants.DATAKEY_GUN_DAMAGE_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyDa, 0);
                if (value + 1 < GetDamageArray(gunType).Length)
                {
                    EncryptedPlayerPrefs.SetInt(dataKeyDa, value + 1);
                    return true;
                }
                else
                    return false;

            case Constants.GunProperty.Reload:
                string dataKeyRe = Constants.DATAKEY_GUN_RELOADTIME_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyRe, 0);
                if (value + 1 < GetReloadTimeArray(gunType).Length)
                {
                    EncryptedPlayerPrefs.SetInt(dataKeyRe, value + 1);
                    return true;
                }
                else
                    return false;

            case Constants.GunProperty.ROF:
                string dataKeyRof = Constants.DATAKEY_GUN_ROF_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyRof, 0);
                if (value + 1 < GetROFArray(gunType).Length)
                {
                    EncryptedPlayerPrefs.SetInt(dataKeyRof, value + 1);
                    return true;
                }
                else
                    return false;

            default:
                // Unknown properties are not upgradable.
                return false;
        }

    }

    public static int GetPropertyPrice(Constants.GunType gunType, Constants.GunProperty gunProperty, int index)
    {
        // Price arrays are indexed by upgrade step. A missing array, an empty one, or an index
        // past the end all cost 0.
        int[] list = GetPropertyPriceArray(gunType, gunProperty);

        if (list == null || list.Length == 0)
            return 0;

        if (index >= list.Length)
        {
            return 0;
        }

        return list[index];
    }

    public static object GetGunPropertyValue(Constants.GunType gunType, Constants.GunProperty gunProperty)
    {
        // Each case reads the saved upgrade index for that gun and property, defaulting to 0, and
        // returns the array entry at that index. An index past the end of the array returns 0
        // instead of throwing.
        int value = 0;
        switch (gunProperty)
        {
            case Constants.GunProperty.Accuracy:
                string dataKeyAc = Constants.DATAKEY_GUN_ACCURACY_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyAc, 0);
                int[] accuracyArray = GetAccuracyArray(gunType);
                return accuracyArray.Length > value ? accuracyArray[value] : 0;
            case Constants.GunProperty.ClipSize:
                string dataKeyMa = Constants.DATAKEY_GUN_MAGAZINESIZE_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyMa, 0);
                int[] magazineSizeArray = GetMagazineSizeArray(gunType);
                return magazineSizeArray.Length > value ? magazineSizeArray[value] : 0;
            case Constants.GunProperty.Critical:
                string dataKeyCr = Constants.DATAKEY_GUN_CRITICAL_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyCr, 0);
                int[] criticalArray = GetCriticalArray(gunType);
                return criticalArray.Length > value ? criticalArray[value] : 0;
            case Constants.GunProperty.Damage:
                string dataKeyDa = Constants.DATAKEY_GUN_DAMAGE_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyDa, 0);
                int[] damageArray = GetDamageArray(gunType);
                return damageArray.Length > value ? damageArray[value] : 0;
            case Constants.GunProperty.Reload:
                string dataKeyRe = Constants.DATAKEY_GUN_RELOADTIME_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyRe, 0);
                float[] reloadArray = GetReloadTimeArray(gunType);
                // The reload case boxes a float and the fallback is 0f, so callers can always
                // unbox it as float.
                return reloadArray.Length > value ? reloadArray[value] : 0f;
            case Constants.GunProperty.ROF:
                string dataKeyRof = Constants.DATAKEY_GUN_ROF_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyRof, 0);
                int[] rofArray = GetROFArray(gunType);
                return rofArray.Length > value ? rofArray[value] : 0;
            default:
                // The fallback is a boxed int, which a float cast would fail to unbox.
                return 0;
        }
    }

    public static object GetNextGunPropertyValue(Constants.GunType gunType, Constants.GunProperty gunProperty)
    {
        int value = 0;
        switch (gunProperty)
        {
            case Constants.GunProperty.Accuracy:
                string dataKeyAcc = Constants.DATAKEY_GUN_ACCURACY_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyAcc, 0);
                // Returns the entry one above the saved index, or the current entry at the top
                // level. Accuracy [40, 50, 60] gives 60 at index 1 and also 60 at index 2. The
                // other cases repeat this with their own arrays.
                if (value + 1 < GetAccuracyArray(gunType).Length)
                {
                    return GetAccuracyArray(gunType)[value + 1];
                }
                else
                    return GetAccuracyArray(gunType)[value];
            case Constants.GunProperty.ClipSize:
                string dataKeyMag = Constants.DATAKEY_GUN_MAGAZINESIZE_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyMag, 0);
                if (value + 1 < GetMagazineSizeArray(gunType).Length)
                {
                    return GetMagazineSizeArray(gunType)[value + 1];
                }
                else
                    return GetMagazineSizeArray(gunType)[value];
            case Constants.GunProperty.Critical:
                string dataKeyCri = Constants.DATAKEY_GUN_CRITICAL_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyCri, 0);
                if (value + 1 < GetCriticalArray(gunType).Length)
                {
                    return GetCriticalArray(gunType)[value + 1];
                }
                else
                    return GetCriticalArray(gunType)[value];
            case Constants.GunProperty.Damage:
                string dataKeyDa = Constants.DATAKEY_GUN_DAMAGE_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyDa, 0);
                if (value + 1 < GetDamageArray(gunType).Length)
                {
                    return GetDamageArray(gunType)[value + 1];
                }
                else
                    return GetDamageArray(gunType)[value];
            case Constants.GunProperty.Reload:
                string dataKeyRe = Constants.DATAKEY_GUN_RELOADTIME_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyRe, 0);
                if (value + 1 < GetReloadTimeArray(gunType).Length)
                {
                    return GetReloadTimeArray(gunType)[value + 1];
                }
                else
                    return GetReloadTimeArray(gunType)[value];
            case Constants.GunProperty.ROF:
                string dataKeyRof = Constants.DATAKEY_GUN_ROF_PREFIX + (int)gunType;
                value = EncryptedPlayerPrefs.GetInt(dataKeyRof, 0);
                if (value + 1 < GetROFArray(gunType).Length)
                {
                    return GetROFArray(gunType)[value + 1];
                }
                else
                    return GetROFArray(gunType)[value];
            default:
                return GetGunPropertyValue(gunType, gunProperty);
        }
    }

    public static object GetMaxGunPropertyValue(Constants.GunType gunType, Constants.GunProperty gunProperty)
    {
        switch (gunProperty)
        {
            case Constants.GunProperty.Accuracy:
                // Returns the last entry of each array regardless of the saved index. An empty
                // array throws here, unlike the range-checked current-value lookup.
                return GetAccuracyArray(gunType)[GetAccuracyArray(gunType).Length - 1];
            case Constants.GunProperty.ClipSize:
                return GetMagazineSizeArray(gunType)[GetMagazineSizeArray(gunType).Length - 1];
            case Constants.GunProperty.Critical:
                return GetCriticalArray(gunType)[GetCriticalArray(gunType).Length - 1];
            case Constants.GunProperty.Damage:
                return GetDamageArray(gunType)[GetDamageArray(gunType).Length - 1];
            case Constants.GunProperty.Reload:
                return GetReloadTimeArray(gunType)[GetReloadTimeArray(gunType).Length - 1];
            case Constants.GunProperty.ROF:
                return GetROFArray(gunType)[GetROFArray(gunType).Length - 1];
            default:
                return 0;
        }
    }

    public static int GetCurrentGunPropertyIndex(Constants.GunType gunType, Constants.GunProperty gunProperty)
    {
        switch (gunProperty)
        {
            case Constants.GunProperty.Accuracy:
                string dataKeyAc = Constants.DATAKEY_GUN_ACCURACY_PREFIX + (int)gunType;
                // The raw saved step for the property, with 0 when the gun has never been
                // upgraded.
                return EncryptedPlayerPrefs.GetInt(dataKeyAc, 0);
            case Constants.GunProperty.ClipSize:
                string dataKeyMa = Constants.DATAKEY_GUN_MAGAZINESIZE_PREFIX + (int)gunType;
                return EncryptedPlayerPrefs.GetInt(dataKeyMa, 0);
            case Constants.GunProperty.Critical:
                string dataKeyCr = Constants.DATAKEY_GUN_CRITICAL_PREFIX + (int)gunType;
                return EncryptedPlayerPrefs.GetInt(dataKeyCr, 0);
            case Constants.GunProperty.Damage:
                string dataKeyDa = Constants.DATAKEY_GUN_DAMAGE_PREFIX + (int)gunType;
                return EncryptedPlayerPrefs.GetInt(dataKeyDa, 0);
            case Constants.GunProperty.Reload:
                string dataKeyRe = Constants.DATAKEY_GUN_RELOADTIME_PREFIX + (int)gunType;
                return EncryptedPlayerPrefs.GetInt(dataKeyRe, 0);
            case Constants.GunProperty.ROF:
                string dataKeyRof = Constants.DATAKEY_GUN_ROF_PREFIX + (int)gunType;
                return EncryptedPlayerPrefs.GetInt(dataKeyRof, 0);
            default:
                return 0;
        }
    }

    public static int GetMaxGunPropertyIndex(Constants.GunType gunType, Constants.GunProperty gunProperty)
    {
        switch (gunProperty)
        {
            case Constants.GunProperty.Accuracy:
                // The last valid index of each array, the value IsPropertyMaxUpgrade compares
                // against. An empty array gives -1.
                return GetAccuracyArray(gunType).Length - 1;
            case Constants.GunProperty.ClipSize:
                return GetMagazineSizeArray(gunType).Length - 1;
            case Constants.GunProperty.Critical:
                return GetCriticalArray(gunType).Length - 1;
            case Constants.GunProperty.Damage:
                return GetDamageArray(gunType).Length - 1;
            case Constants.GunProperty.Reload:
                return GetReloadTimeArray(gunType).Length - 1;
            case Constants.GunProperty.ROF:
                return GetROFArray(gunType).Length - 1;
            default:
                return 0;
        }
    }

    public static int[] GetMagazineSizeArray(Constants.GunType gunType)
    {
        GunSetting setting = GetGunSetting(gunType);
        // Returns the array held by the gun setting. Any caller that writes into it changes the
        // configured values for the rest of the session.
        return setting.magazineSize;
    }

    public static int[] GetDamageArray(Constants.GunType gunType)
    {
        GunSetting setting = GetGunSetting(gunType);
        return setting.damage;
    }

    public static float[] GetReloadTimeArray(Constants.GunType gunType)
    {
        GunSetting setting = GetGunSetting(gunType);
        return setting.reloadTime;
    }

    public static int[] GetROFArray(Constants.GunType gunType)
    {
        GunSetting setting = GetGunSetting(gunType);
        return setting.fireRate;
    }

    public static int[] GetAccuracyArray(Constants.GunType gunType)
    {
        GunSetting setting = GetGunSetting(gunType);
        return setting.accuracy;
    }

    public static int[] GetCriticalArray(Constants.GunType gunType)
    {
        GunSetting setting = GetGunSetting(gunType);
        return setting.critical;
    }

    private static int[] GetPropertyPriceArray(Constants.GunType gunType, Constants.GunProperty gunProperty)
    {
        // Maps each property to its matching price array. Unknown properties give null, which
        // GetPropertyPrice treats as costing 0.
        GunSetting setting = GetGunSetting(gunType);
        switch (gunProperty)
        {
            case Constants.GunProperty.Accuracy:
                return setting.accuracyPrice;
            case Constants.GunProperty.ClipSize:
                return setting.magazineSizePrice;
            case Constants.GunProperty.Critical:
                return setting.criticalPrice;
            case Constants.GunProperty.Damage:
                return setting.damagePrice;
            case Constants.GunProperty.Reload:
                return setting.reloadTimePrice;
            case Constants.GunProperty.ROF:
                return setting.fireRatePrice;
            default:
                return null;
        }
    }

    public static bool IsAlreadyReceivedBonus(string date)
    {
        // The flag is keyed by the caller's date string, so the same date format must be used when
        // receiving and when checking.
        int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_DAILY_LOGIN_BONUS_PREFIX + date, 0);
        return value == 1;
    }

    public static void ReceiveDailyBonus(string date)
    {
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_DAILY_LOGIN_BONUS_PREFIX + date, 1);

        // The running count rises by one on every call, including a repeated call for the same
        // date.
        int bonusLoginCount = GetBonusLoginCount();
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_DAILY_LOGIN_BONUS_COUNT, bonusLoginCount + 1);
    }

    public static int GetBonusLoginCount()
    {
        return EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_DAILY_LOGIN_BONUS_COUNT, 0);
    }

    public static bool IsAlreadyReceiveNewInstallBonus()
    {
        int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_RECEIVED_NEW_INSTALL_BONUS, 0);
        return value == 1;
    }

    public static void ReceiveNewInstallBonus()
    {
        // Money is granted before the flag is stored. Whether the bonus was already taken is left
        // to IsAlreadyReceiveNewInstallBonus.
        AddMoney(Constants.NEW_INSTALL_MONEY_BONUS);
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_RECEIVED_NEW_INSTALL_BONUS, 1);
    }

    public static bool DidReceiveShareFBBonus()
    {
        int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_SHARE_APPSTORELINK, 0);
        return value == 1;
    }

    public static void ReceiveShareFBBonus()
    {
        // Same grant-then-flag order as the install bonus, with its own amount and flag key.
        AddMoney(Constants.SHARE_FB_MONEY_BONUS);
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_SHARE_APPSTORELINK, 1);
    }

    // ---

    public static bool DidReceiveRateAppBonus()
    {
        int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_RECEIVED_REVIEW_BONUS, 0);
        return value == 1;
    }

    public static void ReceiveRateAppBonus()
    {
        // Only records the flag; this method grants no money.
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_RECEIVED_REVIEW_BONUS, 1);
    }

    // ---

    public static int GetTimeClickAdMoreGames(string buttonID)
    {
        // Returns the Unix time of the last tracked click for this button, or 0 if it has never
        // been clicked.
        return EncryptedPlayerPrefs.GetInt("DATAKEY_CLICK_AD_MOREGAME_" + buttonID, 0);
    }

    public static void TrackTimeClickAdMoreGames(string buttonID)
    {
        // Each click overwrites the timestamp stored under the button's own key.
        int timeStamp = Utils.CurrentUnixTimestamp();
        EncryptedPlayerPrefs.SetInt("DATAKEY_CLICK_AD_MOREGAME_" + buttonID, timeStamp);
    }

    // ---

    public static int GetCurrentEnergy()
    {
        // A player with no saved value starts at full energy.
        return EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_GAME_ENERGY, Constants.GAME_FULL_ENERY);
    }

    public static void SetEnergy(int energy)
    {
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_GAME_ENERGY, energy);
    }

    public static void RestoreEnergy()
    {
        // Writes the full value explicitly instead of deleting the key.
        SetEnergy(Constants.GAME_FULL_ENERY);
    }

    public static void SubEnergy()
    {
        int energy = GetCurrentEnergy();
        energy--;
        // Energy never drops below 0, so calling this at 0 changes nothing.
        if (energy <= 0)
            energy = 0;
        SetEnergy(energy);
    }

    // ---

    public static MessageSetting GetMessageSetting(Constants.MessageType messageType)
    {
        Settings settings = GetSettings();
        // First message whose Type matches, or null when none is configured.
        foreach (MessageSetting message in settings.messages)
        {
            if (messageType == message.Type)
            {
                return message;
            }
        }
        return null;
    }

    // ---


    public static bool IsPassedTutorial()
    {
        // Only the value 1 counts as done, so a fresh install starts in the tutorial.
        int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_TUTORIAL, 0);
        return value == 1;
    }

    public static void FinishTutorial()
    {
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_TUTORIAL, 1);
    }


    public static string GetAppstoreLink()
    {
        string link = "https://game.example";

        // The platform check picks the store link for iPhone or Android builds. Every other
        // runtime, editor included, keeps the default.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            link = "https://itunes.apple.com/us/app/idYOUR_APP_ID";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            link = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID";
        }
        return link;
    }

    public static bool IsClickAppReviewButton()
    {
        // Only the value 1 counts as clicked. SaveClickAppReviewButton sets it and nothing here
        // clears it.
        int value = EncryptedPlayerPrefs.GetInt(Constants.DATAKEY_APP_REVIEW, 0);
        return value == 1;
    }

    public static void SaveClickAppReviewButton()
    {
        EncryptedPlayerPrefs.SetInt(Constants.DATAKEY_APP_REVIEW, 1);
    }
}
