using UnityEngine;
using UnityEngine.UI;
using static Constants;

/// <summary>
/// The units of the game scene: the enemy and squad prefabs the settings and the missions name, and the
/// AI nodes they spawn from, walk and take cover at. The player stands at the origin looking along +z; the
/// ground units come from the far side of a field of path nodes, the helicopters along a second field in
/// the sky.
/// </summary>
public static class Units
{
    public static void Build(Settings settings)
    {
        settings.enemyHealthBar.prefab = HealthBar();
        foreach (SquadSetting squad in settings.squad)
            squad.prefab = Soldier("Squadmate_" + squad.gunType);
        Transform tank = Tank(settings, "Tank", GunType.MiniGun);
        Transform car = Tank(settings, "Car", GunType.AutoGun);
        Transform helicopter = Helicopter(settings, "Helicopter", GunType.MiniGun);
        Transform gunship = Helicopter(settings, "MissileHelicopter", GunType.RPG);

        // Each mission's enemies and how many of them may be spawned at once and be playing at once.
        MissionGroupSetting[] groups = settings.missionGroups;
        Mission(groups[0].missions[0], 2, 3, Enemy(EnemyType.Assault, NodeGroup.Assault, GunType.AutoGun), Enemy(EnemyType.Assault, NodeGroup.Assault, GunType.HandGun));
        Mission(groups[0].missions[1], 5, 5, Enemy(EnemyType.Assault, NodeGroup.Assault, GunType.AutoGun), Enemy(EnemyType.Sniper, NodeGroup.Sniper1, GunType.SniperGun),
            Enemy(EnemyType.Bomber, NodeGroup.Assault, GunType.SubMachineGun, null, ExplosiveType.Grenade), Enemy(EnemyType.Corpsman, NodeGroup.Assault, GunType.AutoGun),
            Enemy(EnemyType.RPG, NodeGroup.Sniper1, GunType.RPG), Enemy(EnemyType.Assault, NodeGroup.Assault, GunType.ShotGun));
        Mission(groups[0].missions[2], 2, 3, Enemy(EnemyType.TankAttack, NodeGroup.CarAttack, GunType.MiniGun, tank), Enemy(EnemyType.Assault, NodeGroup.Assault, GunType.AutoGun2));
        Mission(groups[1].missions[0], 4, 4, Enemy(EnemyType.Terminator, NodeGroup.Assault, GunType.MiniGun),
            Enemy(EnemyType.Terminator, NodeGroup.Assault, GunType.AutoGun, null, ExplosiveType.SmokeBomb), Enemy(EnemyType.RPG, NodeGroup.Sniper1, GunType.RPG),
            Enemy(EnemyType.Terminator, NodeGroup.Assault, GunType.SubMachineGun, null, ExplosiveType.Grenade));
        // A carrier leaves without being killed, so it is no target.
        Mission(groups[1].missions[1], 2, 3, Enemy(EnemyType.HeliCarrier, NodeGroup.HeliCarrier, GunType.MiniGun, helicopter, ExplosiveType.None, false),
            Enemy(EnemyType.Assault, NodeGroup.Assault, GunType.AutoGun), Enemy(EnemyType.Assault, NodeGroup.Assault, GunType.SubMachineGun),
            Enemy(EnemyType.HeliMachineGun, NodeGroup.HeliAttack, GunType.MiniGun, helicopter), Enemy(EnemyType.TankAttack, NodeGroup.CarAttack, GunType.MiniGun, tank));
        Mission(groups[1].missions[2], 2, 3, Enemy(EnemyType.CarCarrier, NodeGroup.CarCarrier, GunType.AutoGun, car, ExplosiveType.None, false),
            Enemy(EnemyType.Assault, NodeGroup.Assault, GunType.AutoGun), Enemy(EnemyType.Assault, NodeGroup.Assault, GunType.AutoGun2),
            Enemy(EnemyType.CarAttack, NodeGroup.CarAttack, GunType.AutoGun, car));
        Mission(groups[2].missions[0], 2, 3, Enemy(EnemyType.HeliMissile, NodeGroup.HeliAttack, GunType.RPG, gunship), Enemy(EnemyType.Sniper, NodeGroup.Sniper1, GunType.SniperGun2));
        Mission(groups[2].missions[1], 2, 3, Enemy(EnemyType.Bomber, NodeGroup.Assault, GunType.AutoGun, null, ExplosiveType.Grenade),
            Enemy(EnemyType.Corpsman, NodeGroup.Assault, GunType.SubMachineGun), Enemy(EnemyType.TankAttack, NodeGroup.CarAttack, GunType.MiniGun, tank));
        Mission(groups[3].missions[0], 2, 3, Enemy(EnemyType.HeliMachineGun, NodeGroup.HeliAttack, GunType.MiniGun, helicopter), Enemy(EnemyType.RPG, NodeGroup.Assault, GunType.RPG));
        // The last mission's soldiers are of the top level and stand a grenade and a rocket.
        Mission(groups[3].missions[1], 2, 3, Enemy(EnemyType.Terminator, NodeGroup.Assault, GunType.MiniGun, null, ExplosiveType.None, true, Levels.LVL45),
            Enemy(EnemyType.CarAttack, NodeGroup.CarAttack, GunType.AutoGun, car), Enemy(EnemyType.HeliMissile, NodeGroup.HeliAttack, GunType.RPG, gunship));

        Nodes();
    }

    static void Mission(MissionSetting mission, int spawned, int played, params EnemySetting[] enemies)
    {
        GameController script = mission.missionController.GetComponent<GameController>();
        script.enemies.AddRange(enemies);
        script.maxConcurentEnemySpawned = spawned;
        script.maxConcurentEnemyPlayed = played;
    }

    /// <summary>An enemy; a soldier gets a prefab of its own, named after its type and gun.</summary>
    static EnemySetting Enemy(EnemyType type, NodeGroup group, GunType gun, Transform prefab = null, ExplosiveType grenade = ExplosiveType.None, bool target = true, Levels level = Levels.LVL1)
    {
        return new EnemySetting { enemyType = type, nodeGroup = group, level = level, gunType = gun, grenadeType = grenade, target = target, prefab = prefab ?? Soldier(type + "_" + gun) };
    }

    // ---- the nodes

    static void Nodes()
    {
        Transform path = GameObject.Find(ObjectNames.AI_PathNodes.ToString()).transform;
        for (int x = -8; x <= 8; x += 2)
            for (int z = 10; z <= 34; z += 2)
                Node(path, "PathNode", new Vector3(x, 0f, z));
        for (int x = -4; x <= 4; x += 2)
            for (int z = 16; z <= 44; z += 2)
                Node(path, "SkyPathNode", new Vector3(x, 8f, z));

        Transform spawns = GameObject.Find(ObjectNames.AI_SpawnNodes.ToString()).transform;
        Spawn(spawns, NodeGroup.Assault, new Vector3(-6f, 0f, 32f));
        Spawn(spawns, NodeGroup.Assault, new Vector3(6f, 0f, 32f));
        Spawn(spawns, NodeGroup.Assault, new Vector3(0f, 0f, 30f));
        Spawn(spawns, NodeGroup.Sniper1, new Vector3(-2f, 0f, 34f));
        Spawn(spawns, NodeGroup.Sniper1, new Vector3(2f, 0f, 34f));
        Spawn(spawns, NodeGroup.CarAttack, new Vector3(-8f, 0f, 34f));
        Spawn(spawns, NodeGroup.CarCarrier, new Vector3(8f, 0f, 34f));
        Spawn(spawns, NodeGroup.HeliAttack, new Vector3(-4f, 8f, 44f));
        Spawn(spawns, NodeGroup.HeliCarrier, new Vector3(4f, 8f, 44f));
        // Carriers drop their soldiers from the sky node nearest them, down to its end.
        Drop(spawns, new Vector3(4f, 7f, 20f), new Vector3(4f, 0f, 20f));
        Drop(spawns, new Vector3(6f, 2f, 24f), new Vector3(6f, 0f, 24f));

        Transform targets = GameObject.Find(ObjectNames.AI_TargetNodes.ToString()).transform;
        Target(targets, NodeGroup.Assault, new Vector3(-4f, 0f, 14f)).crouchShooting = true;
        Target(targets, NodeGroup.Assault, new Vector3(0f, 0f, 14f));
        Target(targets, NodeGroup.Assault, new Vector3(4f, 0f, 14f)).crouchShooting = true;
        Target(targets, NodeGroup.Assault, new Vector3(-2f, 0f, 20f));
        Target(targets, NodeGroup.Sniper1, new Vector3(-6f, 0f, 28f));
        Target(targets, NodeGroup.Sniper1, new Vector3(6f, 0f, 28f));
        Target(targets, NodeGroup.CarAttack, new Vector3(-6f, 0f, 24f));
        Target(targets, NodeGroup.CarAttack, new Vector3(-2f, 0f, 26f));
        Target(targets, NodeGroup.CarCarrier, new Vector3(8f, 0f, 24f));
        Target(targets, NodeGroup.CarCarrier, new Vector3(-8f, 0f, 10f)).exit = true;
        Target(targets, NodeGroup.HeliAttack, new Vector3(-2f, 8f, 20f));
        Target(targets, NodeGroup.HeliAttack, new Vector3(2f, 8f, 24f));
        Target(targets, NodeGroup.HeliCarrier, new Vector3(4f, 8f, 20f));
        Target(targets, NodeGroup.HeliCarrier, new Vector3(0f, 8f, 44f)).exit = true;

        Transform squad = GameObject.Find(ObjectNames.AI_SquadNodes.ToString()).transform;
        Node(squad, "SquadNode", new Vector3(-3f, 0f, 0f));
        Node(squad, "SquadNode", new Vector3(3f, 0f, 0f));
        Node(squad, "SquadNode", new Vector3(-5f, 0f, -1f));
        Node(squad, "SquadNode", new Vector3(5f, 0f, -1f));
    }

    static Transform Node(Transform parent, string name, Vector3 position)
    {
        Transform node = Scenes.Child(parent, name).transform;
        node.position = position;
        return node;
    }

    static SpawnNode Spawn(Transform parent, NodeGroup group, Vector3 position)
    {
        SpawnNode node = Node(parent, "SpawnNode_" + group, position).gameObject.AddComponent<SpawnNode>();
        node.group = group;
        return node;
    }

    static void Drop(Transform parent, Vector3 position, Vector3 end)
    {
        SpawnNode node = Spawn(parent, NodeGroup.Assault, position);
        node.inSky = true;
        node.end = Node(node.transform, "End", end);
    }

    static TargetNode Target(Transform parent, NodeGroup group, Vector3 position)
    {
        TargetNode node = Node(parent, "TargetNode_" + group, position).gameObject.AddComponent<TargetNode>();
        node.group = group;
        return node;
    }

    // ---- the prefabs

    /// <summary>A soldier: the model (child 0) with its animator, mesh, joints and weapon holder.</summary>
    static Transform Soldier(string name)
    {
        Transform soldier = Engine.NewPrefab(name).transform;
        Transform model = Scenes.Child(soldier, "Model").transform;
        model.gameObject.AddComponent<Animator>();
        Scenes.Child(model, "Mesh").AddComponent<MeshRenderer>();
        // The joints' bones run down their local x, as the colliders placed on them expect.
        Node(model, "Body_jnt", new Vector3(0f, 1.6f, 0f)).localRotation = Quaternion.Euler(0f, 0f, -90f);
        Node(model, "Head_jnt", new Vector3(0f, 2.3f, 0f)).localRotation = Quaternion.Euler(0f, 0f, -90f);
        // The gun is held across the body, a quarter turn from where the soldier faces.
        Node(model, ObjectNames.SimpleMilitary_Weapons.ToString(), new Vector3(0f, 2.2f, 0.3f)).localRotation = Quaternion.Euler(0f, 90f, 0f);
        return soldier;
    }

    /// <summary>A tank or a car: the body (child 0) with the turret on top; the turret's barrel is at its back.</summary>
    static Transform Tank(Settings settings, string name, GunType gunType)
    {
        Transform tank = Engine.NewPrefab(name).transform;
        Transform body = Node(tank, "Body", new Vector3(0f, 0.75f, 0f));
        body.localScale = new Vector3(3f, 1.5f, 4f);
        body.gameObject.AddComponent<MeshRenderer>();
        Transform turret = VehicleGun(settings, body, ObjectNames.Tank_Turret, gunType, new Vector3(0f, 0f, -1f));
        turret.localPosition = new Vector3(0f, 0.75f, 0f);
        turret.localScale = new Vector3(0.5f, 0.5f, 0.4f);
        Wreck(tank, ObjectNames.Tank_FX);
        return tank;
    }

    /// <summary>A helicopter: the body (child 0) and the gun under its nose.</summary>
    static Transform Helicopter(Settings settings, string name, GunType gunType)
    {
        Transform helicopter = Engine.NewPrefab(name).transform;
        Scenes.Child(helicopter, "Body").AddComponent<MeshRenderer>().transform.localScale = new Vector3(2f, 1.5f, 5f);
        VehicleGun(settings, helicopter, ObjectNames.Helicopter_Gun, gunType, new Vector3(0f, 0f, 1f)).localPosition = new Vector3(0f, -1f, 3f);
        Wreck(helicopter, ObjectNames.Helicopter_FX);
        return helicopter;
    }

    /// <summary>A copy of the enemy gun's prefab, firing from the given point.</summary>
    static Transform VehicleGun(Settings settings, Transform parent, ObjectNames name, GunType gunType, Vector3 muzzle)
    {
        Transform gun = null;
        foreach (GunSetting setting in settings.guns)
            if (setting.gunType == gunType) gun = (Transform)Object.Instantiate(setting.gun);
        gun.name = name.ToString();
        gun.SetParent(parent, false);
        gun.GetComponent<GunController>().bulletSettings[0].position = muzzle;
        return gun;
    }

    /// <summary>The wreck's effect and the explosion sound, kept off until the vehicle dies.</summary>
    static void Wreck(Transform vehicle, ObjectNames fx)
    {
        GameObject effect = Scenes.Child(vehicle, fx.ToString());
        effect.AddComponent<ParticleSystem>();
        effect.SetActive(false);
        GameObject sound = Scenes.Child(vehicle, "ExplosionSound");
        sound.AddComponent<AudioSource>().clip = new AudioClip("Explosion", 2f);
        sound.AddComponent<ExplosionSound>();
        sound.SetActive(false);
    }

    /// <summary>The health bar: its fill and health text, and the status panel with three texts and the icons.</summary>
    static Transform HealthBar()
    {
        Transform bar = Engine.NewPrefab("EnemyHealthBar").AddComponent<RectTransform>();
        Scenes.Ui(bar, "UI_Image_Health", typeof(Image));
        Scenes.Ui(bar, "UI_Text_Health", typeof(Text));
        Transform status = Scenes.Ui(bar, "UI_Panel_Status");
        foreach (string text in new[] { "UI_Text_1", "UI_Text_2", "UI_Text_3" })
            Scenes.Ui(status, text, typeof(Text));
        foreach (string icon in new[] { "UI_Image_Grenade", "UI_Image_SmokeBomb", "UI_Image_RPG" })
            Scenes.Ui(status, icon, typeof(Image));
        return bar;
    }
}
