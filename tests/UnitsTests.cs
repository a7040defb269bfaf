/*
 * Plays real missions frame by frame through Engine.Step and checks the enemy AI from outside.
 * UnitTest captures console output and errors, loads a mission by group and id, and aims the
 * camera by turning angle differences into look drags. Heard, attached to a unit, records each
 * message the AI sends it and, when told to, answers inside the same send. UnitJobTests watch
 * whole missions, often with a callback after every frame to catch short-lived states, and each
 * ends by requiring an empty error stream. BlockAIRuleTests put a BlockAI on a bare unit and
 * answer it by hand to pin down step order, pausing and arrival reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;
using static Constants;
using Step = Constants.AIBehaviour;

/// <summary>
/// Records the AI's messages to a unit as the unit gets them; told to, it answers each at once, inside
/// the AI's own send, and fails every Switch and Exit.
/// </summary>
public class Heard : MonoBehaviour
{
    /// <summary>
    /// Messages in arrival order, starting with Heard's own Start. Attack entries carry their
    /// duration so a test can check it.
    /// </summary>
    public List<string> all = new List<string>();
    public bool answerAtOnce;

    void Start() { all.Add("Start"); }
    void Event_Run() { all.Add("Run"); }
    void Event_TargetReached(Transform node) { Step("TargetReached", "Event_SwitchDone"); }
    void Event_Attack(float duration) { Step("Attack " + duration, "Event_AttackDone"); }
    void Event_Crouch() { Step("Crouch", "Event_CrouchDone"); }
    /// <summary>
    /// Switch and Exit are answered with their failure messages, so a unit using Heard never
    /// completes these two steps.
    /// </summary>
    void Event_Switch() { Step("Switch", "Event_SwitchFailed"); }
    void Event_StandUp() { Step("StandUp", "Event_StandUpDone"); }
    void Event_LookUp(float duration) { Step("LookUp", "Event_LookUpDone"); }
    void Event_Throw() { Step("Throw", "Event_ThrowDone"); }
    void Event_Recover() { Step("Recover", "Event_RecoverDone"); }
    void Event_Reload() { Step("Reload", "Event_ReloadDone"); }
    void Event_Exit() { Step("Exit", "Event_ExitFailed"); }
    void Event_SpawnHuman() { Step("SpawnHuman", "Event_SpawnHumanDone"); }
    void Event_Warning(float duration) { Step("Warning", "Event_WarningDone"); }

    void Step(string step, string answer)
    {
        all.Add(step);
        // SendMessage reaches every component on the GameObject, BlockAI included. With
        // answerAtOnce the answer is handled while the AI's own send is still on the stack.
        if (answerAtOnce) SendMessage(answer);
    }
}

/// <summary>
/// A mission played in the Game scene the host builds, with the player's commands.
/// </summary>
public abstract class UnitTest : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with empty error and log
    /// text.
    /// </summary>
    protected readonly StringWriter errors = new StringWriter(), log = new StringWriter();

    protected UnitTest()
    {
        // Redirected so tests can require an empty error stream and look for text such as HEADSHOT
        // in the log.
        Console.SetError(errors);
        Console.SetOut(log);
    }

    protected static void Play(int group, int mission)
    {
        // The group and mission are set before the Game scene loads, so the load opens that
        // mission.
        Global.CURRENT_MISSION_GROUP_ID = group;
        Global.CURRENT_MISSION_ID = mission;
        Do("scene Game");
    }

    protected static void Do(string command) { Program.Run(command); }

    /// <summary>Runs the frames of that much game time, calling each after every frame.</summary>
    protected static void Wait(float seconds, Action each = null)
    {
        // The 1e-4 slack stops a float time that lands just under end from running one extra
        // frame, e.g. Wait(1) from time 2 stops once time reaches 2.9999.
        for (float end = Time.time + seconds; Time.time < end - 1e-4f;)
        {
            Engine.Step();
            if (each != null) each();
        }
    }

    protected static List<T> Live<T>() where T : Component
    {
        List<T> list = new List<T>();
        foreach (GameObject root in Engine.Roots)
            if (root.GetComponent<T>() != null && root.GetComponent<BlockAI>().enabled) list.Add(root.GetComponent<T>());
        return list;
    }

    /// <summary>Drags the view onto the point.</summary>
    protected static void Aim(Vector3 point)
    {
        Transform rig = Camera.main.transform.parent;
        // The wanted angles come from a look rotation toward the point. Each axis is turned the
        // short way round and divided by touchSensitivity, because look turns the view by drag
        // times sensitivity. The pitch drag is negated against the x angle.
        Vector3 want = Quaternion.LookRotation(point - rig.position, Vector3.up).eulerAngles, now = rig.localRotation.eulerAngles;
        float sensitivity = rig.GetComponent<InputController>().touchSensitivity;
        Do(string.Format(CultureInfo.InvariantCulture, "look {0} {1}", Turn(now.y, want.y) / sensitivity, -Turn(now.x, want.x) / sensitivity));
    }

    /// <summary>
    /// Gives the signed short turn in [-180, 180). From 350 to 10: (10 - 350 + 540) % 360 - 180 =
    /// 20; from 10 to 350 gives -20. Adding 540 keeps the left side of C#'s sign-keeping %
    /// positive.
    /// </summary>
    static float Turn(float from, float to) { return (to - from + 540f) % 360f - 180f; }

    protected static Vector3 Head(Component unit) { return unit.transform.Find("Model/Head_jnt").position + Vector3.up * 0.2f; }

    protected static void Press(string button) { Do("call UI_Game_Controller Event_Action_" + button + "_OnDown"); }

    protected static void Fire()
    {
        Press("Fire");
        Wait(0.1f);
        Do("call UI_Game_Controller Event_Action_Fire_OnUp");
    }

    /// <summary>Fires at the unit's head until it dies.</summary>
    protected static void Kill(Block soldier)
    {
        // Stops after 20 tries at most. Each try aims at the head again, since the unit may have
        // moved, and waits 1.5 s before the next.
        for (int i = 0; i < 20 && soldier.status == EnemyStatus.Alive; i++)
        {
            Aim(Head(soldier));
            Fire();
            Wait(1.5f);
        }
    }

    protected static string[] Texts(Transform status)
    {
        string[] texts = new string[3];
        // A status panel holds three texts, UI_Text_1 to UI_Text_3; the status test reads them as
        // level, type and distance.
        for (int i = 0; i < 3; i++) texts[i] = status.Find("UI_Text_" + (i + 1)).GetComponent<UnityEngine.UI.Text>().text;
        return texts;
    }

    protected static float Fill(string path) { return Program.Find("UI_Game_Controller/" + path).GetComponent<UnityEngine.UI.Image>().fillAmount; }
}

public class UnitJobTests : UnitTest
{
    [Fact]
    public void EnemiesSpawnWithinTheLimitsTakeFreeCoverOfTheirGroupAndRunTheirSteps()
    {
        Play(0, 1);
        HashSet<string> steps = new HashSet<string>();
        List<Block> spawned = new List<Block>();
        // Runs after every frame, so each soldier is caught on the frame it first becomes live,
        // while still at its spawn node's exact position.
        Wait(16f, () =>
        {
            foreach (Block soldier in Live<Block>())
            {
                if (spawned.Contains(soldier)) continue;
                spawned.Add(soldier);
                SpawnNode from = null;
                foreach (Transform node in GameObject.Find("AI_SpawnNodes").transform)
                    if (node.position == soldier.transform.position) from = node.GetComponent<SpawnNode>();
                // A soldier's target cover must belong to the same node group as the spawn node it
                // came from.
                Assert.Equal(soldier.GetComponent<BlockAI>().target.GetComponent<TargetNode>().group, from.group);
                // With answerAtOnce off, Heard only records; the steps still advance, as the later
                // check of ten step kinds shows.
                soldier.gameObject.AddComponent<Heard>();
            }
            // More than five soldiers may never be live on any frame.
            Assert.True(Live<Block>().Count <= 5);
        });

        // five of the six at once; each stands on a node of its group that no other holds
        Assert.Equal(5, spawned.Count);
        HashSet<Transform> held = new HashSet<Transform>();
        foreach (Block soldier in spawned)
        {
            Transform node = soldier.GetComponent<BlockAI>().target;
            // Sniper and RPG units must hold Sniper1 nodes and every other type an Assault node.
            // HashSet.Add returns false for a node already held, which fails the test.
            NodeGroup group = soldier.GetComponent<BlockAI>().type == EnemyType.Sniper || soldier.GetComponent<BlockAI>().type == EnemyType.RPG ? NodeGroup.Sniper1 : NodeGroup.Assault;
            Assert.Equal(group, node.GetComponent<TargetNode>().group);
            Assert.True(held.Add(node));
            // Only the first word is kept, so "Attack 1.5" counts as Attack.
            foreach (string step in soldier.GetComponent<Heard>().all) steps.Add(step.Split(' ')[0]);
        }
        foreach (string step in new[] { "Attack", "Crouch", "StandUp", "LookUp", "Throw", "Recover", "Reload", "Warning", "Switch", "TargetReached" })
            Assert.Contains(step, steps);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void EnemiesShootThePlayerAndTheirWarningsShowForTheirDuration()
    {
        Play(1, 0);
        Transform warnings = Program.Find("UI_Game_Controller/UI_View_Warning").transform;
        Dictionary<string, float> shown = new Dictionary<string, float>(), hidden = new Dictionary<string, float>();
        // Each frame records when a warning first appears and when it first disappears after that,
        // keyed by the object's name.
        Wait(10f, () =>
        {
            foreach (Transform warning in warnings)
            {
                if (warning.gameObject.activeSelf && !shown.ContainsKey(warning.name)) shown[warning.name] = Time.time;
                if (!warning.gameObject.activeSelf && shown.ContainsKey(warning.name) && !hidden.ContainsKey(warning.name)) hidden[warning.name] = Time.time;
            }
        });
        foreach (WarningType type in Enum.GetValues(typeof(WarningType)))
            Assert.Equal(1.5f, hidden[type.ToString()] - shown[type.ToString()], 1);
        // A bar below 0.9 shows the enemies' shots landed on the player.
        Assert.True(Fill("UI_Panel_HP/UI_Image_HP") < 0.9f);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void ThePlayersShotsKillAndAreCountedAndAGrenadeBlowsASoldierApart()
    {
        // The pref commands write saved supply amounts by key before the mission loads.
        Do("pref DATAKEY_SUPPLY_AMOUNT_11 20");
        Do("pref DATAKEY_SUPPLY_AMOUNT_1 3");
        Play(0, 0);
        // The gun is switched, and the 5 s wait lets the two soldiers indexed below become live.
        Press("SwitchGun");
        Wait(5f);
        Block first = Live<Block>()[0], second = Live<Block>()[1];
        Transform node = first.GetComponent<BlockAI>().target;
        GameController game = GameObject.Find("GameController").GetComponent<GameController>();

        Kill(first);
        Assert.Contains("HEADSHOT", log.ToString());
        // One headshot kill brings a bonus of 30.
        Assert.Equal(new[] { 1, 1, 30 }, new[] { Global.CURRENT_KILL_ENEMIES, Global.CURRENT_HEADSHOTS, Global.CURRENT_BONUS_MONEY });
        // The dead soldier's cover node is back in the free list, and the body is gone within 2 s.
        Assert.Contains(node, game.availTargetNodes.ToArray());
        Wait(2f);
        Assert.True(first == null);

        // The grenade thrown at the second soldier's position kills it. The bonus rises by 20,
        // from 30 to 50, the kill counts as a grenade kill, and the model's mesh is hidden.
        Aim(second.transform.position);
        Press("Grenade");
        Wait(5f);
        Assert.Equal(EnemyStatus.Death, second.status);
        Assert.Equal(new[] { 2, 1, 50 }, new[] { Global.CURRENT_KILL_ENEMIES, Global.CURRENT_GRENADE_KILL, Global.CURRENT_BONUS_MONEY });
        Assert.False(second.transform.Find("Model/Mesh").gameObject.activeSelf);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void AGunshipAndASoldierKilledWhileTakingAimFireNoShot()
    {
        // each dies while another enemy fights on, so the mission goes on and a late shot would fire
        Hashtable rocket = new Hashtable { { "damage", 100000 }, { "distance", 10f } };
        Play(2, 0);
        Helicopter gunship = null;
        GunController gun = null;
        float attack = 0f;
        int ammo = -1;
        Wait(40f, () =>
        {
            foreach (Helicopter helicopter in Live<Helicopter>()) { gunship = helicopter; if (gunship.GetComponent<Heard>() == null) gunship.gameObject.AddComponent<Heard>(); }
            // attack holds the time of the first Attack message. 0.35 s after it, the gun's rounds
            // are counted and the gunship is hit, so any shot still pending would change the
            // count.
            if (attack == 0f && gunship != null && gunship.GetComponent<Heard>().all.Exists(step => step.StartsWith("Attack"))) attack = Time.time;
            // the gunship takes aim 0.25 s into its attack and fires after another 0.25 s and its delay
            if (ammo < 0 && attack > 0f && Time.time >= attack + 0.35f)
            {
                gun = gunship.transform.Find("Helicopter_Gun").GetComponent<GunController>();
                ammo = gun.GetAmmoInGun();
                gunship.SendMessage("Event_HitRPG", rocket);
            }
        });
        // Equal counts after the rest of the 40 s show that no round left the gun after the death.
        Assert.Equal(ammo, gun.GetAmmoInGun());

        // a sniper is killed as it raises its gun
        Play(0, 1);
        Block sniper = null;
        ammo = -1;
        Wait(20f, () =>
        {
            foreach (Block soldier in Live<Block>()) if (soldier.GetComponent<BlockAI>().type == EnemyType.Sniper) sniper = soldier;
            // The sniper is hit on the first frame its first child's Animator has Shoot_b set.
            if (ammo < 0 && sniper != null && sniper.transform.GetChild(0).GetComponent<Animator>().GetBool("Shoot_b"))
            {
                gun = sniper.GetComponentsInChildren<GunController>()[0];
                ammo = gun.GetAmmoInGun();
                sniper.SendMessage("Event_HitRPG", rocket);
            }
        });
        Assert.Equal(ammo, gun.GetAmmoInGun());
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void LookingAtAUnitShowsItsStatusAndLookingAwayHidesIt()
    {
        Play(0, 2);
        Wait(6f);
        Block soldier = Live<Block>()[0];
        Tank tank = Live<Tank>()[0];
        Transform soldierStatus = soldier.transform.Find("EnemyHealthBar(Clone)/UI_Panel_Status"), tankStatus = tank.transform.Find("EnemyHealthBar(Clone)/UI_Panel_Status");

        Aim(Head(soldier));
        // wait 0.1 lets the status panel follow what is now in view.
        Do("wait 0.1");
        Assert.True(soldierStatus.gameObject.activeSelf);
        Vector3 ground = new Vector3(soldier.transform.position.x, 0f, soldier.transform.position.z);
        // The distance is the soldier's position flattened to the ground and measured from the
        // origin, rounded: (6, 1.5, 8) gives 10M.
        Assert.Equal(new[] { "LVL1", "Assault", Mathf.RoundToInt(ground.magnitude) + "M" }, Texts(soldierStatus));

        // straight from the soldier to the tank
        Aim(tank.transform.GetChild(0).position);
        Do("wait 0.1");
        Assert.False(soldierStatus.gameObject.activeSelf);
        Assert.True(tankStatus.gameObject.activeSelf);
        Assert.Equal("Tank", Texts(tankStatus)[1]);

        // A point high above the scene puts neither unit in view, so the tank's panel hides too.
        Aim(new Vector3(0f, 50f, 10f));
        Do("wait 0.1");
        Assert.False(tankStatus.gameObject.activeSelf);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void ACorpsmanHealsTheEnemiesAroundAndASmokeBombStopsAnEnemysAIFor15Seconds()
    {
        Do("pref DATAKEY_SUPPLY_AMOUNT_8 300");
        Do("pref DATAKEY_SUPPLY_AMOUNT_2 3");
        Play(2, 1);
        Wait(5f);
        Block bomber = Live<Block>()[0], corpsman = Live<Block>()[1];
        Assert.Equal(EnemyType.Corpsman, corpsman.GetComponent<BlockAI>().type);
        Assert.Equal("SMG", Texts(corpsman.transform.Find("EnemyHealthBar(Clone)/UI_Panel_Status"))[1]);
        Aim(bomber.transform.position + Vector3.up);
        Fire();
        Wait(0.5f);
        // hp is read 0.5 s after the shot to get the wounded value, which must rise within 6 s
        // with the corpsman nearby.
        int wounded = bomber.hp;
        Assert.True(wounded < bomber.MaxHP);
        Wait(6f);
        Assert.True(bomber.hp > wounded);

        Aim(corpsman.transform.position);
        Press("SmokeBomb");
        // Heard is attached on the first frame pauseAI is set, so everything it records comes
        // after the pause began.
        Wait(8f, () => { if (corpsman.GetComponent<BlockAI>().pauseAI && corpsman.GetComponent<Heard>() == null) corpsman.gameObject.AddComponent<Heard>(); });
        Heard heard = corpsman.GetComponent<Heard>();
        Vector3 standing = corpsman.transform.position;
        Wait(7f);
        // Only Heard's own Start is listed, so the AI sent no message during the pause, and the
        // unit has not moved.
        Assert.Equal(new[] { "Start" }, heard.all);
        Assert.Equal(standing, corpsman.transform.position);
        // Another 8 s goes past 15 s from any pause start within the first 8 s wait, so the AI is
        // running and sending again.
        Wait(8f);
        Assert.False(corpsman.GetComponent<BlockAI>().pauseAI);
        Assert.True(heard.all.Count > 1);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void ACarrierDropsSoldiersVehiclesAimAndFireAndExplodeAndTheNextSpawnFollows()
    {
        Global.AddPlayerExp(90000);
        Global.AddGun(GunType.Player_Rocket1);
        Global.EquipGun(1, GunType.Player_Rocket1);
        Do("pref DATAKEY_SUPPLY_AMOUNT_14 20");
        Play(1, 1);
        Dictionary<Block, float> dropHeight = new Dictionary<Block, float>();
        Helicopter gunship = null;
        Wait(22f, () =>
        {
            // Each soldier's height is taken on its first live frame and must be above 6.9; both
            // must end on their target nodes.
            foreach (Block soldier in Live<Block>()) if (!dropHeight.ContainsKey(soldier)) dropHeight[soldier] = soldier.transform.position.y;
            foreach (Helicopter helicopter in Live<Helicopter>()) if (helicopter.GetComponent<BlockAI>().type == EnemyType.HeliMachineGun) gunship = helicopter;
        });
        Assert.Equal(2, dropHeight.Count);
        foreach (Block soldier in dropHeight.Keys)
            Assert.True(dropHeight[soldier] > 6.9f);
        foreach (Block soldier in dropHeight.Keys)
            Assert.Equal(soldier.GetComponent<BlockAI>().target.position, soldier.transform.position);
        Vector3 toPlayer = (GameController.GetPlayerCollider().position - gunship.transform.position).normalized;
        // A dot product above 0.99 means the gunship faces the player to within about 8 degrees.
        Assert.True(Vector3.Dot(gunship.transform.forward, toPlayer) > 0.99f);
        Assert.True(gunship.transform.Find("Helicopter_Gun").GetComponent<GunController>().GetAmmoInGun() < int.MaxValue);

        // Up to 15 rockets, 4 s apart, aimed again each time as the gunship moves.
        for (int i = 0; i < 15 && gunship.status == EnemyStatus.Alive; i++)
        {
            Aim(gunship.transform.position);
            Fire();
            Wait(4f);
        }
        Assert.True(gunship.transform.Find("Helicopter_FX").gameObject.activeSelf);
        AudioSource sound = gunship.transform.Find("ExplosionSound").GetComponent<AudioSource>();
        Assert.Equal(sound.clip, sound.lastPlayed);
        // One vehicle killed by rocket is worth a 60 bonus.
        Assert.Equal(new[] { 1, 1, 60 }, new[] { Global.CURRENT_KILL_VEHICLES, Global.CURRENT_RPG_KILL, Global.CURRENT_BONUS_MONEY });

        // 8 s later a tank is live. Its turret's forward, flattened to the ground, must lie within
        // 10 degrees of the direction from the player to the turret.
        Wait(8f);
        Tank tank = Live<Tank>()[0];
        Transform turret = tank.transform.Find("Body/Tank_Turret");
        Vector3 away = turret.position - GameController.GetPlayerCollider().position;
        Assert.True(Vector3.Angle(new Vector3(away.x, 0f, away.z), new Vector3(turret.forward.x, 0f, turret.forward.z)) < 10f);
        Assert.True(turret.GetComponent<GunController>().GetAmmoInGun() < int.MaxValue);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void EquippedSquadmatesTakeTheSquadNodesFightAreShotAtAndShowTheirHp()
    {
        // Four squadmates are equipped, so four squad units are expected.
        Global.SetEquippedSquadmateID(new ArrayList { 0, 1, 2, 3 });
        Play(0, 0);
        Wait(3f);
        List<Block> squad = new List<Block>(), enemies = new List<Block>();
        foreach (Block soldier in Live<Block>()) (soldier.layer == 13 ? squad : enemies).Add(soldier);
        Wait(12f);
        Assert.Equal(4, squad.Count);
        Transform nodes = GameObject.Find("AI_SquadNodes").transform;
        // The i-th squad unit found stands on the i-th AI_SquadNodes child.
        for (int i = 0; i < 4; i++) Assert.Equal(nodes.GetChild(i).position, squad[i].transform.position);
        // the player never fires: only the squad hurts the enemies
        Assert.True(enemies[0].hp < enemies[0].MaxHP && enemies[1].hp < enemies[1].MaxHP);
        Assert.Contains(squad, soldier => soldier.hp < soldier.MaxHP);
        // The squad HP bars show hp / MaxHP for the first two squad units, in the same order.
        Assert.Equal((float)squad[0].hp / squad[0].MaxHP, Fill("UI_Panel_Squad/UI_Image_Squadmate1"));
        Assert.Equal((float)squad[1].hp / squad[1].MaxHP, Fill("UI_Panel_Squad/UI_Image_Squadmate2"));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void KillingEveryTargetEnemyWinsTheMissionAndRecordsIt()
    {
        Do("pref DATAKEY_SUPPLY_AMOUNT_11 20");
        Play(0, 0);
        Press("SwitchGun");
        Wait(5f);
        foreach (Block soldier in Live<Block>()) Kill(soldier);
        Wait(0.5f);
        // Half a second after the last kill the game is won, the closing line is shown and the
        // result panel is up.
        Assert.Equal(GameStatus.Win, Global.GAME_STATUS);
        Assert.Equal("Area secured. Good work!", Program.Find("UI_Game_Controller/UI_Text_Subtitle").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(Program.Find("UI_Game_Controller/UI_Panel_Result").activeSelf);

        // Back at the menu, the 500 reward plus a 60 kill bonus is saved, along with 50 experience
        // and all 3 stars, and mission 0, 1 becomes playable.
        Do("scene Menu");
        Assert.Equal(500 + 60, Global.GetCurrentMoney());
        Assert.Equal(50, Global.GetPlayerExp());
        Assert.Equal(3, Global.GetPlayerStarCount());
        Assert.True(Global.IsPlayableMission(0, 1));
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void ASoldierWhoSurvivesAGrenadeAndARocketFightsOnAndIsCountedWhenKilled()
    {
        Global.AddGun(GunType.Player_Rocket1);
        Global.EquipGun(1, GunType.Player_Rocket1);
        Do("pref DATAKEY_SUPPLY_AMOUNT_14 5");
        Do("pref DATAKEY_SUPPLY_AMOUNT_11 20");
        Do("pref DATAKEY_SUPPLY_AMOUNT_1 3");
        Do("pref DATAKEY_SUPPLY_AMOUNT_4 1");
        Play(3, 1);
        // SuperSheld is used first, cutting the damage the player takes while the soldier fights
        // on.
        Press("SuperSheld");
        Wait(4f);
        Block soldier = Live<Block>()[0];
        Aim(soldier.transform.position);
        Press("Grenade");
        Wait(4.5f);
        int hp = soldier.hp;
        // The grenade must wound without killing, leaving hp strictly between 0 and MaxHP.
        Assert.InRange(hp, 1, soldier.MaxHP - 1);
        // the rocket lands on the ground in front of the soldier
        Aim(soldier.transform.position - soldier.transform.position.normalized * 2f);
        Fire();
        Wait(1f);
        // The rocket takes more hp without killing, and the soldier stays Alive.
        Assert.InRange(soldier.hp, 1, hp - 1);
        Assert.Equal(EnemyStatus.Alive, soldier.status);

        Press("SwitchGun");
        Wait(1f);
        Kill(soldier);
        // Having survived two explosions, the soldier is counted once when finally killed.
        Assert.Equal(1, Global.CURRENT_KILL_ENEMIES);
        Assert.Equal("", errors.ToString());
    }
}

/// <summary>
/// The AI's rules, on a bare unit that only hears the AI's messages and answers as the test says.
/// </summary>
public class BlockAIRuleTests : UnitTest
{
    BlockAI ai;
    Heard heard;
    /// <summary>
    /// The two target nodes the unit is moved between: children 1 and 3 of AI_TargetNodes.
    /// </summary>
    Transform[] nodes;

    void Unit(bool answerAtOnce, params Step[] steps)
    {
        // A real mission is loaded so the target nodes exist; the unit itself carries only Heard
        // and BlockAI.
        Play(0, 0);
        nodes = new[] { Program.Find("AI_TargetNodes").transform.GetChild(1), Program.Find("AI_TargetNodes").transform.GetChild(3) };
        GameObject unit = new GameObject("Unit");
        // The unit is built inactive, so both components, with target and speed set, are in place
        // before Unity runs either one's Awake or Start on activation.
        unit.SetActive(false);
        unit.transform.position = new Vector3(0f, 0f, 30f);
        heard = unit.AddComponent<Heard>();
        heard.answerAtOnce = answerAtOnce;
        ai = unit.AddComponent<BlockAI>();
        ai.target = nodes[0];
        ai.speed = 10f;
        unit.SetActive(true);
        float[] durations = new float[steps.Length];
        // Step i gets duration i + 0.5, so an Attack placed second is sent as "Attack 1.5".
        for (int i = 0; i < steps.Length; i++) durations[i] = i + 0.5f;
        // Only the Assault setting carries the steps; the Sniper setting has none.
        ai.LoadAI(new[] { new BehaviourSetting { type = EnemyType.Sniper }, new BehaviourSetting { type = EnemyType.Assault, steps = steps, durations = durations } });
    }

    void Answer(string message)
    {
        // Each answer is followed by 0.1 s of frames so the AI acts on it before the next one.
        ai.SendMessage(message);
        Wait(0.1f);
    }

    [Fact]
    public void StepsGoInOrderEachAfterItsOwnAnswerAndRoundAgain()
    {
        Unit(false, Step.Crouch, Step.Attack, Step.Reload);
        // After 3 s the unit has run to nodes[0], reported arrival and is waiting for an answer.
        Wait(3f);
        Assert.Equal(new[] { "Start", "Run", "TargetReached" }, heard.all);
        // CrouchDone arrives out of turn, since the AI is still waiting for SwitchDone after
        // TargetReached. It is ignored and nothing new is sent.
        Answer("Event_CrouchDone");
        Wait(1f);
        Assert.Equal(3, heard.all.Count);

        // SwitchDone starts the steps with Crouch. The AttackDone after it is again out of turn
        // and is ignored.
        Answer("Event_SwitchDone");
        Answer("Event_AttackDone");
        Wait(1f);
        // From here each Done answer moves one step: Crouch -> Attack 1.5 -> Reload -> Crouch,
        // wrapping back to the first step.
        Answer("Event_CrouchDone");
        Answer("Event_AttackDone");
        Answer("Event_ReloadDone");
        Assert.Equal(new[] { "Start", "Run", "TargetReached", "Crouch", "Attack 1.5", "Reload", "Crouch" }, heard.all);
    }

    [Fact]
    public void AnswersInsideTheSendAndFailedSwitchesAndExitsMoveOnOneStepAFrame()
    {
        Unit(true, Step.Switch, Step.Exit, Step.Reload);
        // Up to 500 frames for the unit to arrive. With answerAtOnce, Heard answers TargetReached
        // with SwitchDone inside the same send.
        for (int i = 0; i < 500 && !heard.all.Contains("TargetReached"); i++) Engine.Step();
        int arrived = heard.all.Count;
        Assert.Equal("TargetReached", heard.all[arrived - 1]);
        string[] expected = { "Switch", "Exit", "Reload", "Switch", "Exit" };
        // Over these five frames each frame adds exactly one entry, so a failed Switch or Exit and
        // a done Reload all advance one step per frame and no chain runs inside one send. After
        // Reload the order wraps to Switch.
        for (int i = 0; i < expected.Length; i++)
        {
            Engine.Step();
            Assert.Equal(expected[i], heard.all[heard.all.Count - 1]);
            Assert.Equal(arrived + i + 1, heard.all.Count);
        }
    }

    [Fact]
    public void ASmokeBombHoldsMovementAndStepsFor15SecondsThenTheAIGoesOn()
    {
        Unit(false, Step.Crouch);
        // The pause starts 0.5 s in, part way along the run from z = 30 to nodes[0].
        Wait(0.5f);
        ai.pauseAI = true;
        Vector3 held = ai.transform.position;
        // At 14.9 s the unit has not moved. After 3 s more the pause has cleared itself and the
        // unit has finished its run.
        Wait(14.9f);
        Assert.Equal(held, ai.transform.position);
        Wait(3f);
        Assert.False(ai.pauseAI);
        Assert.Equal(nodes[0].position, ai.transform.position);

        // SwitchDone would start Crouch, but the pause set right after holds it back: absent at
        // 14.9 s, sent by 15.1 s.
        ai.SendMessage("Event_SwitchDone");
        ai.pauseAI = true;
        Wait(14.9f);
        Assert.DoesNotContain("Crouch", heard.all);
        Wait(0.2f);
        Assert.Contains("Crouch", heard.all);
    }

    [Fact]
    public void AnArrivalIsReportedOncePerMoveAndADisabledUnitStandsStill()
    {
        Unit(false, Step.Crouch);
        Wait(5f);
        Assert.Equal(nodes[0].position, ai.transform.position);
        // Enable with a new target starts another run, giving one Run and one TargetReached per
        // move, five entries in all.
        ai.target = nodes[1];
        ai.Enable();
        Wait(5f);
        Assert.Equal(nodes[1].position, ai.transform.position);
        Assert.Equal(new[] { "Start", "Run", "TargetReached", "Run", "TargetReached" }, heard.all);

        // The unit is disabled 0.3 s into the third run. It stays where it stopped, and the list
        // ends at six entries, the sixth being that run's Run.
        ai.target = nodes[0];
        ai.Enable();
        Wait(0.3f);
        ai.enabled = false;
        Vector3 stopped = ai.transform.position;
        Wait(3f);
        Assert.Equal(stopped, ai.transform.position);
        Assert.Equal(6, heard.all.Count);
    }
}
