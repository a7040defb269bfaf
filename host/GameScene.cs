/*
 * Assembles the game scene in one call to Build. It loads a Settings object and fills its prefab
 * slots with new prefabs. Then it creates the ground, the camera rig holding the first-person
 * player, the separate third-person player, the AI node roots with one default player node, the
 * units, and the audio and score helpers. Every prefab comes from Prefab, which wraps
 * Engine.NewPrefab. Scene objects are parented with Scenes.Child, and HUD objects are placed by
 * path through Scenes.Ui. Units.Build receives the same settings only after every prefab slot has
 * been replaced.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// The game scene: the settings with the prefabs they name, the player rigs under the camera rig, the
/// AI nodes, the audio and score helpers. The prefabs' own inspector values are set where they are built.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        // Scenes.NewSettings creates the Settings root object and loads its values. The arrays and
        // names read below are already filled when it returns.
        Settings settings = Scenes.NewSettings();
        settings.uiGameController.prefab = Hud();
        settings.music.prefab = Prefab("Music", typeof(AudioSource));
        AudioSource music = settings.music.prefab.GetComponent<AudioSource>();
        music.clip = new AudioClip("Music", 120f);
        // Looping makes the source start the clip again each time it ends.
        music.loop = true;
        settings.ai.prefab = Prefab("AI", typeof(AstarPath));
        // The pathfinding prefab gets data holding a single empty PointGraph, so its graphs array
        // has exactly one entry.
        settings.ai.prefab.GetComponent<AstarPath>().astarData = new AstarData { graphs = new NavGraph[] { new PointGraph() } };
        settings.exploder.prefab = Prefab("Exploder", typeof(ExploderObject));
        // Each effect slot only lends its current prefab's name. Effect builds a fresh prefab
        // under that name, with a ParticleSystem on the root and on a Particles child. Every slot
        // must therefore hold a prefab when loading finishes.
        foreach (TransformSetting fx in new[] { settings.enemyBloodFX, settings.explosionFX, settings.bulletImpactMetal, settings.enemyRestoreFX, settings.enemyPauseAiFX, settings.enemyDeathFX })
            fx.prefab = Effect(fx.prefab.name);
        // Gun and Explosive store their new prefab back on the same setting object, so the arrays
        // keep their order and length.
        foreach (GunSetting gun in settings.guns)
            gun.gun = Gun(gun);
        foreach (ExplosiveSetting explosive in settings.explosives)
            explosive.explosive = Explosive(explosive);
        // Every mission in every group gets its own controller, named by both indices. For
        // example, group 1 mission 0 gives MissionController_1_0.
        for (int g = 0; g < settings.missionGroups.Length; g++)
            for (int m = 0; m < settings.missionGroups[g].missions.Length; m++)
                settings.missionGroups[g].missions[m].missionController = MissionController(g, m);

        // The box is 400 by 400 and one unit thick, centred half a unit down, so its top face lies
        // at -0.5 + 0.5 = 0.
        GameObject ground = new GameObject("Ground");
        ground.layer = (int)Constants.ObjectLayers.Ground;
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ground.AddComponent<BoxCollider>().size = new Vector3(400f, 1f, 400f);

        // The rig stands at height 1.6 with a 4-degree pitch about x. The camera and the FPS
        // player below it are children with zero local offset, so they share that pose.
        Transform rig = new GameObject("CameraRig", typeof(InputController)).transform;
        rig.position = new Vector3(0f, 1.6f, 0f);
        rig.rotation = Quaternion.Euler(4f, 0f, 0f);
        Transform camera = Scenes.Child(rig, "MainCamera").transform;
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.AddComponent<Camera>();
        FpsPlayer(settings, Scenes.Child(camera, Constants.ObjectNames.FPSPlayer.ToString()).transform);
        TpsPlayer(settings);

        // These node roots are made empty at the scene root under their Constants.ObjectNames
        // names. Only the player node root gets a child: one PlayerNode marked isDefault.
        new GameObject(Constants.ObjectNames.AI_SpawnNodes.ToString());
        new GameObject(Constants.ObjectNames.AI_TargetNodes.ToString());
        new GameObject(Constants.ObjectNames.AI_PathNodes.ToString());
        new GameObject(Constants.ObjectNames.AI_SquadNodes.ToString());
        Transform playerNodes = new GameObject(Constants.ObjectNames.AI_PlayerNodes.ToString()).transform;
        Scenes.Child(playerNodes, "PlayerNode").AddComponent<PlayerNode>().isDefault = true;

        Units.Build(settings);

        new GameObject("PlayAudioAtPos", typeof(PlayAudioAtPos));
        new GameObject("ScoreFlash", typeof(ScoreFlash));
    }

    // ---- the player

    static void FpsPlayer(Settings settings, Transform fpsPlayer)
    {
        Transform character = Scenes.Child(fpsPlayer, Constants.ObjectNames.FPS_Character.ToString()).transform;
        Player player = character.gameObject.AddComponent<Player>();
        character.gameObject.AddComponent<Animator>();
        // Builds one PlayerSetting per configured gun, in settings.guns order, carrying only its
        // gunType. So the i-th pose belongs to the i-th gun, and an empty gun list leaves the
        // array empty.
        List<PlayerSetting> poses = new List<PlayerSetting>();
        foreach (GunSetting gun in settings.guns)
            poses.Add(new PlayerSetting { gunType = gun.gunType });
        player.playerSetting = poses.ToArray();
        // The two explosive entries, Grenade and SmokeBomb, are fixed here and are not read from
        // settings.explosives.
        player.playerExplosiveSetting = new[] {
            new PlayerExplosiveSetting { explosiveType = Constants.ExplosiveType.Grenade },
            new PlayerExplosiveSetting { explosiveType = Constants.ExplosiveType.SmokeBomb } };
        Skins(settings, character);
        Scenes.Child(character, Constants.ObjectNames.SimpleMilitary_Weapons.ToString());

        // The collider sits 0.7 below the FPS player, which is at about 1.6 through the rig. So
        // its centre is near 0.9, and the 1.8-high capsule spans roughly 0 to 1.8, from the ground
        // to just above eye height.
        GameObject collider = Scenes.Child(fpsPlayer, Constants.ObjectNames.FPS_Collider.ToString());
        collider.layer = (int)Constants.ObjectLayers.Player;
        collider.transform.localPosition = new Vector3(0f, -0.7f, 0f);
        CapsuleCollider capsule = collider.AddComponent<CapsuleCollider>();
        capsule.radius = 0.4f;
        capsule.height = 1.8f;
        // As a trigger the capsule reports overlaps without blocking movement. PlayerCollider is
        // pointed at the character, not at the collider object itself.
        capsule.isTrigger = true;
        collider.AddComponent<PlayerCollider>().root = character;
    }

    static void TpsPlayer(Settings settings)
    {
        // The third-person player is its own scene root. TPS_Character holds the animator and the
        // weapons holder, while the skin meshes go under a separate SA_Character sibling.
        Transform tps = new GameObject("TPSPlayer").transform;
        GameObject model = Scenes.Child(tps, "TPS_Character");
        model.AddComponent<Animator>();
        Scenes.Child(model.transform, Constants.ObjectNames.SimpleMilitary_Weapons.ToString());
        Skins(settings, Scenes.Child(tps, Constants.ObjectNames.SA_Character.ToString()).transform);
    }

    static void Skins(Settings settings, Transform parent)
    {
        // Adds one child per configured skin, named by meshName, with only a MeshRenderer. An
        // empty skin list adds nothing.
        foreach (SkinSetting skin in settings.playerSkins)
            Scenes.Child(parent, skin.meshName).AddComponent<MeshRenderer>();
    }

    // ---- prefabs

    static Transform Prefab(string name, params System.Type[] components)
    {
        // Components are added in the order given, so callers can fetch one with GetComponent
        // right after Prefab returns.
        GameObject go = Engine.NewPrefab(name);
        foreach (System.Type type in components) go.AddComponent(type);
        return go.transform;
    }

    static Transform Effect(string name)
    {
        Transform fx = Prefab(name, typeof(ParticleSystem), typeof(CFX_ShurikenThreadFix));
        Scenes.Child(fx, "Particles").AddComponent<ParticleSystem>();
        return fx;
    }

    static Transform Gun(GunSetting setting)
    {
        // The prefab takes the setting's name, and its sounds are named after it. For example, a
        // gun named X gets X_Shoot and X_Reload.
        Transform gun = Prefab(setting.name, typeof(AudioSource));
        GunController script = gun.gameObject.AddComponent<GunController>();
        script.gunType = setting.gunType;
        script.gunClass = setting.gunClass;
        script.animationType = AnimationType(setting.gunClass);
        script.shootSound = new AudioClip(setting.name + "_Shoot", 0.3f);
        script.reloadSound = new AudioClip(setting.name + "_Reload", 1f);
        // These flags follow the gun class. A Sniper gets no plus crosshair, zoom with mask, and
        // 20 field of view. A Launcher cannot shoot crouching and gets damage radius 5. Every
        // other class gets the plus crosshair, no zoom, crouch shooting and radius 0.
        script.plusCrosshair = setting.gunClass != Constants.GunClass.Sniper;
        script.allowZoom = setting.gunClass == Constants.GunClass.Sniper;
        script.zoomMask = script.allowZoom;
        script.zoomFov = 20f;
        script.crouchShooting = setting.gunClass != Constants.GunClass.Launcher;
        script.damageRadius = setting.gunClass == Constants.GunClass.Launcher ? 5f : 0f;
        // Each gun gets its own new Bullet prefab in a single bullet setting at position (0, 0,
        // 1).
        script.bulletSettings = new[] { new TransformSetting { prefab = Bullet(), position = new Vector3(0f, 0f, 1f) } };
        Scenes.Child(gun, "GunShots");
        // Only launchers get the Weapon_Launcher_Bullet child, and only snipers get an AimLine
        // prefab with a LineRenderer.
        if (setting.gunClass == Constants.GunClass.Launcher)
            Scenes.Child(gun, "Weapon_Launcher_Bullet");
        if (setting.gunClass == Constants.GunClass.Sniper)
            script.aimSetting = new TransformSetting { prefab = Prefab("AimLine", typeof(LineRenderer)) };
        return gun;
    }

    static Constants.GunAnimationType AnimationType(Constants.GunClass gunClass)
    {
        // Each listed gun class maps to the animation type of the same name. Any other class falls
        // through to Assault.
        switch (gunClass)
        {
            case Constants.GunClass.Handgun: return Constants.GunAnimationType.Handgun;
            case Constants.GunClass.Shotgun: return Constants.GunAnimationType.Shotgun;
            case Constants.GunClass.Sniper: return Constants.GunAnimationType.Sniper;
            case Constants.GunClass.SMG: return Constants.GunAnimationType.SMG;
            case Constants.GunClass.Launcher: return Constants.GunAnimationType.Launcher;
            case Constants.GunClass.Machine: return Constants.GunAnimationType.Machine;
            default: return Constants.GunAnimationType.Assault;
        }
    }

    static Transform Bullet()
    {
        // Bullets sit on the Bullet layer, have no gravity and use a 0.1 trigger box, so hits
        // arrive as trigger overlaps.
        Transform bullet = Prefab("Bullet", typeof(Bullet), typeof(TrailRenderer));
        bullet.gameObject.layer = (int)Constants.ObjectLayers.Bullet;
        bullet.gameObject.AddComponent<Rigidbody>().useGravity = false;
        BoxCollider box = bullet.gameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(0.1f, 0.1f, 0.1f);
        box.isTrigger = true;
        return bullet;
    }

    static Transform Explosive(ExplosiveSetting setting)
    {
        Transform explosive = Prefab(setting.name, typeof(ExplosiveWeaponController));
        // The type is copied from the setting's explsiveType field. The only child is a Mesh
        // object with a MeshRenderer.
        explosive.GetComponent<ExplosiveWeaponController>().explosiveType = setting.explsiveType;
        Scenes.Child(explosive, "Mesh").AddComponent<MeshRenderer>();
        return explosive;
    }

    static Transform MissionController(int group, int mission)
    {
        Transform controller = Prefab("MissionController_" + group + "_" + mission, typeof(GameController));
        GameController script = controller.GetComponent<GameController>();
        // Weather depends only on the mission index. Even indices get Rain and odd ones Snow, so
        // missions 0, 1 and 2 give Rain, Snow and Rain in every group. The enemy caps are 2
        // spawned and 3 played for all missions.
        script.weathers = new[] { mission % 2 == 0 ? Constants.Env_Weather.Rain : Constants.Env_Weather.Snow };
        script.maxConcurentEnemySpawned = 2;
        script.maxConcurentEnemyPlayed = 3;
        return controller;
    }

    // ---- the HUD

    static Transform Hud()
    {
        // Scenes.Ui finds each path segment by name before creating it. A second call with the
        // same name therefore returns the existing child instead of a duplicate.
        Transform hud = Prefab("UI_Game_Controller", typeof(RectTransform), typeof(UIGameController));
        Ui(hud, "UI_Text_Subtitle", typeof(Text));
        Ui(hud, "UI_Text_Bonus", typeof(Text));
        Ui(hud, "UI_Text_Money", typeof(Text), typeof(UIMoneyText));
        Ui(hud, Constants.ObjectNames.UI_TargetPoint.ToString(), typeof(Image));
        Ui(hud, Constants.ObjectNames.UI_Crosshair_Dot.ToString(), typeof(Image));
        Ui(hud, Constants.ObjectNames.UI_Crosshair_Plus.ToString(), typeof(Image), typeof(Animator));
        Transform gun = Ui(hud, Constants.ObjectNames.UI_Panel_Gun.ToString());
        Ui(gun, "UI_Text_GunName", typeof(Text));
        Ui(gun, "UI_Text_Ammo", typeof(Text));
        Ui(gun, "UI_Text_TotalAmmo", typeof(Text));
        // The loader, mask layer, warnings, supply timers, lose panel, offered panels and result
        // panel are saved inactive. Everything else starts active.
        Ui(hud, Constants.ObjectNames.UI_CirleLoader.ToString(), typeof(Image)).gameObject.SetActive(false);
        Ui(hud, Constants.ObjectNames.UI_Layer_Zoom.ToString(), typeof(Button));
        Ui(hud, Constants.ObjectNames.UI_Layer_Mask.ToString(), typeof(Image)).gameObject.SetActive(false);
        Transform explosives = Ui(hud, Constants.ObjectNames.UI_View_Explosive.ToString());
        SupplyButton(explosives, "UI_Button_Grenade");
        SupplyButton(explosives, "UI_Button_SmokeBomb");
        Ui(Ui(hud, Constants.ObjectNames.UI_Panel_HP.ToString()), "UI_Image_HP", typeof(Image));
        Transform warnings = Ui(hud, Constants.ObjectNames.UI_View_Warning.ToString());
        // Makes one hidden warning image per WarningType value, named by the value's string form.
        foreach (Constants.WarningType type in System.Enum.GetValues(typeof(Constants.WarningType)))
            Ui(warnings, type.ToString(), typeof(Image)).gameObject.SetActive(false);
        // Each of these five buttons gets an amount text from SupplyButton, plus a hidden timer
        // image as its child.
        foreach (Constants.ObjectNames name in new[] { Constants.ObjectNames.UI_Button_Sheld, Constants.ObjectNames.UI_Button_SuperSheld,
            Constants.ObjectNames.UI_Button_RecoverHP, Constants.ObjectNames.UI_Button_SuperRecoverHP, Constants.ObjectNames.UI_Button_X2_Damage })
            Ui(SupplyButton(hud, name.ToString()), "UI_Image_Timer", typeof(Image)).gameObject.SetActive(false);
        Transform squad = Ui(hud, "UI_Panel_Squad");
        for (int i = 1; i <= 3; i++) Ui(squad, "UI_Image_Squadmate" + i, typeof(Image));
        ResultPanel(hud);
        // Ui returns the innermost object, the menu button. Going up through parent hides the lose
        // panel while the button's own flag stays active.
        Ui(Ui(hud, "UI_Panel_Lose"), "UI_Button_Menu", typeof(Button)).parent.gameObject.SetActive(false);
        Ui(hud, "UI_Panel_OfferedAd").gameObject.SetActive(false);
        Ui(hud, "UI_Panel_OfferedUpgrade").gameObject.SetActive(false);
        return hud;
    }

    static void ResultPanel(Transform hud)
    {
        Transform result = Ui(hud, "UI_Panel_Result");
        Transform victory = Ui(result, "UI_Panel_Victory");
        Ui(victory, "UI_Text_Name", typeof(Text));
        Ui(Ui(victory, "UI_Panel_Amount"), "UI_Text_VictoryAmount", typeof(Text));
        Ui(Ui(Ui(result, "UI_Panel_Bonus"), "UI_Panel_Amount"), "UI_Text_Bonus_Amount", typeof(Text));
        Transform total = Ui(result, "UI_Panel_Total");
        Ui(Ui(total, "UI_Panel_Money_Amount"), "UI_Text_TotalMoney", typeof(Text));
        Ui(Ui(total, "UI_Panel_Exp_Amount"), "UI_Text_TotalExp", typeof(Text));
        // The three target rows are numbered 1 to 3, and each UIGameBonusTarget's objectiveNo
        // equals its row number.
        for (int i = 1; i <= 3; i++)
        {
            Transform row = Ui(result, "UI_Panel_Target" + i);
            row.gameObject.AddComponent<UIGameBonusTarget>().objectiveNo = i;
            Ui(row, "UI_Image_Star", typeof(Image));
            Ui(row, "UI_Panel_Passed", typeof(Image));
            // Each reward image gets a new Sprite named Money.
            Ui(row, "UI_Image_Reward", typeof(Image)).GetComponent<Image>().sprite = new Sprite("Money");
            Ui(row, "UI_Text_Amount", typeof(Text));
            Ui(row, "UI_Text_Target", typeof(Text));
        }
        Ui(result, "UI_Button_Menu", typeof(Button));
        result.gameObject.AddComponent<UIGameBonuses>();
        // The result panel is hidden only after all its children exist. Their own active flags
        // stay true, so they show as soon as the panel is activated.
        result.gameObject.SetActive(false);
    }

    static Transform SupplyButton(Transform parent, string name)
    {
        // Returns the button so callers can nest further objects under it, as the supply timers
        // do.
        Transform button = Ui(parent, name, typeof(Button));
        Ui(button, "UI_Text_Amount", typeof(Text));
        return button;
    }
}
