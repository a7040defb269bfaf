/*
 * Drives missions through the host's command runner. Each test sets saved state through Global,
 * then opens a mission with Play or a direct PlayMission call, presses HUD actions through Hud and
 * lets game time pass with Wait. It then reads back scene objects, UI texts and fills, and
 * Global's saved counts. The static helpers look the player, animators and widgets up again on
 * each access, so they still work after a later Play reloads the scene. Several checks are timed
 * against an action's length, such as a gun switch waited out in 1.5 s or a reload in 3 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Constants;

/// <summary>
/// A mission, the player's side: the Game scene as the host builds it, driven by the HUD's calls.
/// </summary>
public class MissionTests : GameTest
{
    static void Run(string command) { Program.Run(command); }
    static void Wait(float seconds) { Program.Wait(seconds); }
    static GameObject Find(string path) { return Program.Find(path); }
    /// <summary>
    /// Text and Fill both resolve the path under UI_Game_Controller, so callers pass only the
    /// HUD-relative part.
    /// </summary>
    static string Text(string path) { return Find("UI_Game_Controller/" + path).GetComponent<Text>().text; }
    static float Fill(string path) { return Find("UI_Game_Controller/" + path).GetComponent<Image>().fillAmount; }
    /// <summary>
    /// Prefixes Event_Action_, so "Zoom_OnDown" calls Event_Action_Zoom_OnDown. Press and release
    /// are separate actions, so a held button needs both an _OnDown and an _OnUp call.
    /// </summary>
    static void Hud(string action) { Run("call UI_Game_Controller Event_Action_" + action); }
    /// <summary>
    /// Fetched through GameController on every read, so a test that calls Play again gets the
    /// player of the newly loaded scene.
    /// </summary>
    static Player Player { get { return GameController.GetPlayerScript(); } }
    static Animator FpsAnimator { get { return Player.GetComponent<Animator>(); } }
    static Animator TpsAnimator { get { return Find("TPSPlayer/TPS_Character").GetComponent<Animator>(); } }

    /// <summary>Plays the first mission from the menu, with no enemies: the player's side alone.</summary>
    static void Play()
    {
        // Reloading the menu first gives each call a fresh Game scene, which lets one test play
        // several missions in a row to check what carries over between them.
        Run("scene Menu");
        Run("call \"UI_Canvas_Front/UI_Panel_Missions/UI_Panel_Groups/Blockade City\" PlayMission 0");
        // The list is cleared right after the mission loads and before the 1 s wait, so it is
        // empty by the time game time starts to pass.
        Find("GameController").GetComponent<GameController>().enemies.Clear();
        Wait(1f);
    }

    [Fact]
    public void MissionStartsWithThePlayerArmedAndTheBriefingSpoken()
    {
        // The skin bought and equipped here is what the SA_Char_Urban and SA_Char_Desert
        // visibility checks below are read against.
        Global.AddSkin(1);
        Global.EquipSkin(1);
        // With 100 assault rounds saved, the rifle starts with a 30-round magazine, and the other
        // 70 show as the total.
        Global.SetSupplyAmount(SupplyType.Assault_Bullet, 100);
        Run("call \"UI_Canvas_Front/UI_Panel_Missions/UI_Panel_Groups/Blockade City\" PlayMission 0");
        Assert.Equal("Game", Engine.CurrentScene);
        // At 0.4 s the briefing's first line is up. The later 2.5 s wait lands on its second line,
        // which may be either of two texts.
        Wait(0.4f);
        Assert.Equal("Command here. The city is under blockade.", Text("UI_Text_Subtitle"));
        Wait(0.6f);

        Assert.True(Find("CameraRig/MainCamera/FPSPlayer/FPS_Character/SA_Char_Urban").activeSelf);
        Assert.False(Find("TPSPlayer/SA_Character/SA_Char_Desert").activeSelf);
        // Only the x coordinate of the player is compared with the player node.
        Assert.Equal(Find("AI_PlayerNodes/PlayerNode").transform.position.x, Player.transform.position.x);
        Assert.True(Find("CameraRig/MainCamera/FPSPlayer/FPS_Character/SimpleMilitary_Weapons/Weapon_Assault_Rifle").activeSelf);
        // The sniper only has to exist here, not be active, since the rifle is the gun in hand.
        Assert.NotNull(Find("CameraRig/MainCamera/FPSPlayer/FPS_Character/SimpleMilitary_Weapons/Weapon_Heavy_Sniper"));
        Assert.Equal("Assault Rifle", Text("UI_Panel_Gun/UI_Text_GunName"));
        Assert.Equal("30", Text("UI_Panel_Gun/UI_Text_Ammo"));
        Assert.Equal("70", Text("UI_Panel_Gun/UI_Text_TotalAmmo"));
        Assert.Equal(1f, Fill("UI_Panel_HP/UI_Image_HP"));
        Assert.True(GameController.GetMusicSource().isPlaying);

        Wait(2.5f);
        Assert.Contains(Text("UI_Text_Subtitle"), new[] { "Hold your position and clear the area.", "Stay sharp, soldier." });
    }

    [Fact]
    public void DraggingTurnsTheViewAndTheSniperZoomsIn()
    {
        Play();
        Run("look 10 0");
        // look turns the view by the drag times touchSensitivity: 10 * 0.55 = 5.5 degrees of yaw
        // on the rig, checked to two decimals.
        Assert.Equal(5.5f, Find("CameraRig").transform.localRotation.eulerAngles.y, 2);

        // SwitchGun brings up the Heavy Sniper. The 1.5 s wait lets the switch finish before Zoom
        // is pressed.
        Hud("SwitchGun_OnDown");
        Wait(1.5f);
        Hud("Zoom_OnDown");
        InputController input = Find("CameraRig").GetComponent<InputController>();
        // Zoom toggles. The first press narrows the field of view to 20, lowers sensitivity from
        // 0.55 to 0.3 and shows the scope mask; the second press restores both values.
        Assert.Equal(20f, Camera.main.fieldOfView);
        Assert.Equal(0.3f, input.touchSensitivity, 3);
        Assert.True(Find("UI_Game_Controller/UI_Layer_Mask").activeSelf);
        Hud("Zoom_OnDown");
        Assert.Equal(Camera_Default_Zoom, Camera.main.fieldOfView);
        Assert.Equal(0.55f, input.touchSensitivity, 3);

        // a gun that can't zoom takes the view back and hides the zoom button
        Hud("Zoom_OnDown");
        // Zoom is left on before switching to the rifle, so the switch itself has to give the view
        // back.
        Hud("SwitchGun_OnDown");
        Wait(1.5f);
        Assert.Equal(Camera_Default_Zoom, Camera.main.fieldOfView);
        Assert.False(Find("UI_Game_Controller/UI_Layer_Zoom").activeSelf);
    }

    [Fact]
    public void AutomaticGunsFireWhileHeldAndSingleShotsOncePerPress()
    {
        Global.SetSupplyAmount(SupplyType.Assault_Bullet, 100);
        Global.SetSupplyAmount(SupplyType.Sniper_Bullet, 10);
        Play();
        // about ten rounds a second while held (600 a minute)
        Hud("Fire_OnDown");
        // One second held at about ten rounds a second takes a 30-round magazine down to about 20;
        // 19 to 21 allows for where the frames fall.
        Wait(1f);
        Hud("Fire_OnUp");
        int left = Player.GetGunAmmo();
        Assert.InRange(left, 19, 21);
        Assert.Equal(left.ToString(), Text("UI_Panel_Gun/UI_Text_Ammo"));
        Assert.Equal(left, Global.GetInGunBullet(GunType.Player_AutoGun3));
        // The total includes the rounds still in the magazine: 70 in reserve plus those left, e.g.
        // 70 + 20 = 90.
        Assert.Equal(70 + left, Global.GetTotalBullet(GunType.Player_AutoGun3));

        Hud("SwitchGun_OnDown");
        Wait(1.5f);
        // The sniper is held down for a full second yet fires once: its magazine goes from 5 to 4
        // and its total from 10 to 9.
        Hud("Fire_OnDown");
        Wait(1f);
        Hud("Fire_OnUp");
        Wait(3f);
        Assert.Equal(4, Player.GetGunAmmo());
        Assert.Equal(9, Global.GetTotalBullet(GunType.Player_Sniper2));
    }

    [Fact]
    public void AnEmptyMagazineReloadsItselfAndBuysAmmoWithMoney()
    {
        // Only 30 rounds are saved, so 3.5 s of fire empties the one magazine and leaves no
        // reserve.
        Global.SetSupplyAmount(SupplyType.Assault_Bullet, 30);
        Global.AddMoney(1000);
        Play();
        Hud("Fire_OnDown");
        Wait(3.5f);
        Hud("Fire_OnUp");
        // The 3 s wait covers the automatic reload that follows the empty magazine.
        Wait(3f);
        // 30 rounds at 3 each were bought when the reserve ran dry, and the magazine refilled
        Assert.Equal(910, Global.GetCurrentMoney());
        // 1000 - 30 * 3 = 910. Every bought round went into the magazine, so the magazine and the
        // total both read 30.
        Assert.Equal(30, Player.GetGunAmmo());
        Assert.Equal(30, Global.GetTotalBullet(GunType.Player_AutoGun3));

        // the rounds in the gun are part of the total: a reload, the next mission and a refill bought
        // for a part-filled magazine load only the rounds the total holds
        Global.SetSupplyAmount(SupplyType.Assault_Bullet, 40);
        // With 40 saved, two seconds of fire spend about 20 of the first 30. The total falls to
        // roughly 20, and the manual reload can load only that many.
        Play();
        Hud("Fire_OnDown");
        Wait(2f);
        Hud("Fire_OnUp");
        Hud("Reload_OnDown");
        Wait(3f);
        int total = Global.GetTotalBullet(GunType.Player_AutoGun3);
        // The range of 15 to 25 allows for frame timing around the expected 20. The reload moved
        // the whole total into the gun, e.g. a total of 20 gives 20 in the magazine.
        Assert.InRange(total, 15, 25);
        Assert.Equal(total, Player.GetGunAmmo());
        // The next mission starts with the same part-filled magazine, not a fresh 30.
        Play();
        Assert.Equal(total, Player.GetGunAmmo());
        // A reload now buys only the gap. With a total of 20, the 10 missing rounds cost 30,
        // leaving 880 of the 910.
        Hud("Reload_OnDown");
        Wait(3f);
        Assert.Equal(30, Player.GetGunAmmo());
        Assert.Equal(30, Global.GetTotalBullet(GunType.Player_AutoGun3));
        Assert.Equal(910 - 3 * (30 - total), Global.GetCurrentMoney());
    }

    [Fact]
    public void AmmoIsBoughtOnlyWithEnoughMoneyAndNeverForALauncher()
    {
        Global.AddGun(GunType.Player_Rocket1);
        Global.EquipGun(1, GunType.Player_Rocket1);
        Global.AddMoney(1000);
        Play();
        // The gun reads 0 and the money is still 1000, so nothing was bought for the launcher.
        Assert.Equal(0, Player.GetGunAmmo());
        Assert.Equal(1000, Global.GetCurrentMoney());

        // with 20 money and rounds at 3, six rounds are bought for 18
        Global.EquipGun(1, GunType.Player_AutoGun3);
        // SubMoney brings 1000 down to 20. The 2 left over is below one round's price of 3, so no
        // seventh round is bought.
        Global.SubMoney(980);
        Play();
        Wait(2.5f);
        Assert.Equal(2, Global.GetCurrentMoney());
        Assert.Equal(6, Player.GetGunAmmo());
    }

    [Fact]
    public void ReloadShowsItsTimeAndSwitchingGunsCancelsIt()
    {
        Global.SetSupplyAmount(SupplyType.Assault_Bullet, 100);
        Global.SetSupplyAmount(SupplyType.Sniper_Bullet, 10);
        Play();
        // a switch right after Reload, to a gun not yet in hand, ends the reload on the rifle: the rifle fires once back, the sniper keeps its rounds
        Hud("Fire_OnDown");
        Hud("Fire_OnUp");
        Hud("Reload_OnDown");
        Wait(0.1f);
        Hud("SwitchGun_OnDown");
        Wait(1.5f);
        Hud("SwitchGun_OnDown");
        Wait(1.5f);
        Hud("Fire_OnDown");
        Hud("Fire_OnUp");
        Wait(0.5f);
        // Two shots from 30, one before the reload and one after the switch back, leave 28. A
        // reload that had finished would have refilled the magazine and left 29.
        Assert.Equal(28, Player.GetGunAmmo());

        // rounds fired as the switch starts are the rifle's, and the sniper keeps its own
        Hud("SwitchGun_OnDown");
        Hud("Fire_OnDown");
        Hud("Fire_OnUp");
        Wait(1.5f);
        // The sniper keeps its 5 and its total of 10. The rifle's total stays at 70 plus whatever
        // is left in its magazine, which is now under 30.
        Assert.Equal(5, Player.GetGunAmmo());
        Assert.Equal(10, Global.GetTotalBullet(GunType.Player_Sniper2));
        Assert.Equal(70 + Global.GetInGunBullet(GunType.Player_AutoGun3), Global.GetTotalBullet(GunType.Player_AutoGun3));
        Assert.True(Global.GetInGunBullet(GunType.Player_AutoGun3) < 30);
        Hud("SwitchGun_OnDown");
        Wait(1.5f);

        // About half a second of fire spends roughly five rounds, so Reload has something to
        // refill.
        Hud("Fire_OnDown");
        Wait(0.49f);
        Hud("Fire_OnUp");
        Hud("Reload_OnDown");
        Wait(1.5f);
        // Halfway through the 3 s reload the circular loader shows with a fill near 0.5. By 3 s it
        // is hidden and the magazine holds 30.
        Assert.True(Find("UI_Game_Controller/UI_CirleLoader").activeSelf);
        Assert.InRange(Fill("UI_CirleLoader"), 0.4f, 0.6f);
        Wait(1.5f);
        Assert.False(Find("UI_Game_Controller/UI_CirleLoader").activeSelf);
        Assert.Equal(30, Player.GetGunAmmo());

        Hud("Fire_OnDown");
        Wait(0.49f);
        Hud("Fire_OnUp");
        int left = Player.GetGunAmmo();
        Hud("Reload_OnDown");
        Wait(1f);
        // SwitchGun one second into the reload cancels it: the loader is gone, primary and
        // secondary swap to sniper and rifle, and the rifle keeps the rounds it had before Reload.
        Hud("SwitchGun_OnDown");
        Wait(1.5f);
        Assert.False(Find("UI_Game_Controller/UI_CirleLoader").activeSelf);
        Assert.Equal(GunType.Player_Sniper2, Global.GetPrimaryGun());
        Assert.Equal(GunType.Player_AutoGun3, Global.GetSecondaryGun());
        Assert.Equal("Heavy Sniper", Text("UI_Panel_Gun/UI_Text_GunName"));
        Assert.Equal(left, Global.GetInGunBullet(GunType.Player_AutoGun3));
    }

    [Fact]
    public void ThrownExplosivesLandInViewAndExplodeAfterThreeSeconds()
    {
        Global.SetSupplyAmount(SupplyType.Grenade, 2);
        Global.SetSupplyAmount(SupplyType.SmokeBomb, 1);
        Play();
        Hud("Grenade_OnDown");
        Wait(0.9f);
        // The grenade count drops only when the throw completes, after 0.9 s and by 2 s from the
        // press.
        Assert.Equal(2, Global.GetSupplyAmount(SupplyType.Grenade));
        Wait(1.1f);
        Assert.Equal(1, Global.GetSupplyAmount(SupplyType.Grenade));
        Assert.Equal("1", Text("UI_View_Explosive/UI_Button_Grenade/UI_Text_Amount"));
        // it lands on the ground where the view's centre meets it, then explodes 3 s after the throw
        Transform thrown = Find("Weapon_Grenade(Clone)").transform;
        Assert.Equal(0f, thrown.position.y, 2);
        // The expected z is 1.6 / tan(4°) ≈ 22.9, the distance at which a line dropping 1.6 on a
        // 4° downward slope reaches y = 0. It is checked to one decimal.
        Assert.Equal(1.6f / Mathf.Tan(4f * Mathf.Deg2Rad), thrown.position.z, 1);
        Wait(1.9f);
        // Unity's overloaded == makes a destroyed object compare equal to null, so these two
        // checks place the explosion between 3.9 s and 4.2 s after the press.
        Assert.True(thrown != null);
        Wait(0.3f);
        Assert.True(thrown == null);

        Wait(1f);
        // The one smoke bomb is spent, after which its button is no longer interactable.
        Hud("SmokeBomb_OnDown");
        Wait(4.5f);
        Assert.Equal(0, Global.GetSupplyAmount(SupplyType.SmokeBomb));
        Assert.False(Find("UI_Game_Controller/UI_View_Explosive/UI_Button_SmokeBomb").GetComponent<Button>().interactable);
    }

    [Fact]
    public void SuppliesRunTheirTimersAndHeal()
    {
        Global.SetSupplyAmount(SupplyType.Shield, 1);
        Global.SetSupplyAmount(SupplyType.RecoverHP, 1);
        Global.SetSupplyAmount(SupplyType.SuperRecoverHP, 1);
        Play();
        Hud("Sheld_OnDown");
        Assert.Equal("0", Text("UI_Button_Sheld/UI_Text_Amount"));
        // The shield lasts about 15 s. At 14 s its timer image still shows and damage is halved
        // from 100 to 50; by 15.2 s both are gone.
        Wait(14f);
        Assert.True(Find("UI_Game_Controller/UI_Button_Sheld/UI_Image_Timer").activeSelf);
        Assert.Equal(50, Player.GetDamage(100));
        Wait(1.2f);
        Assert.False(Find("UI_Game_Controller/UI_Button_Sheld/UI_Image_Timer").activeSelf);
        Assert.Equal(100, Player.GetDamage(100));
        // With no shield left, a second press leaves damage at 100.
        Hud("Sheld_OnDown");
        Assert.Equal(100, Player.GetDamage(100));

        // HP is set to 100 so the heals can be measured. RecoverHP adds 300 and the bar reads 400
        // / 1000 = 0.4; SuperRecoverHP then brings HP to 1000.
        Player.hp = 100;
        Hud("RecoverHP_OnDown");
        Assert.Equal(400, Player.hp);
        Assert.Equal(0.4f, Fill("UI_Panel_HP/UI_Image_HP"), 3);
        Hud("SuperRecoverHP_OnDown");
        Assert.Equal(1000, Player.hp);
        // The only RecoverHP is already spent, so this press changes nothing and the count stays
        // at 0.
        Hud("RecoverHP_OnDown");
        Assert.Equal(0, Global.GetSupplyAmount(SupplyType.RecoverHP));
    }

    [Fact]
    public void ShieldsAndArmorCutDamageInTurn()
    {
        Global.SetSupplyAmount(SupplyType.Shield, 1);
        Global.SetSupplyAmount(SupplyType.SuperShield, 1);
        Global.AddArmor(ArmorType.ChestLv3);
        Global.EquipArmor(ArmorType.ChestLv3, 2);
        Play();
        // The level-3 chest armor alone turns 100 into 88.
        Assert.Equal(88, Player.GetDamage(100));
        // SuperSheld cuts damage to a tenth before the armor applies: 100 -> 10, then 10 * 0.88 =
        // 8.8, rounded to 9.
        Hud("SuperSheld_OnDown");
        Assert.Equal(9, Player.GetDamage(100));
        Hud("Sheld_OnDown");
        // 100 -> 10 -> 5 -> 4
        Assert.Equal(4, Player.GetDamage(100));
    }

    /// <summary>An enemy's gun, as a soldier holds it, fired at the player's collider.</summary>
    static void EnemyShoots(GunType gunType, float distance)
    {
        Settings settings = Global.GetSettings();
        GunController gun = null;
        // The loop keeps the last setting whose gunType matches and spawns that gun 1 above the
        // ground, distance away along z.
        foreach (GunSetting setting in settings.guns)
            if (setting.gunType == gunType)
                gun = ((Transform)Object.Instantiate(setting.gun, new Vector3(0f, 1f, distance), Quaternion.identity)).GetComponent<GunController>();
        Transform target = GameController.GetPlayerCollider();
        // The gun is aimed at the player's collider and given level LVL10, which the damage
        // figures in the next test rely on.
        gun.transform.LookAt(target.position);
        gun.gunnerLevel = Levels.LVL10;
        gun.Configuration_Enemy(DamageTarget.Player);
        gun.SetTotalAmmo(100);
        gun.SetAmmoInGun(10);
        // The 0.1 s wait lets the new gun run some frames before ShootTarget. The 1 s wait after
        // gives the round time to land.
        Wait(0.1f);
        gun.ShootTarget(target.position);
        Wait(1f);
    }

    [Fact]
    public void BulletsBombsAndRocketsHurtThePlayer()
    {
        Play();
        EnemyShoots(GunType.HandGun, 8f);
        // level index 9: 6 + 10 * 24 / 25 = 15.6, rounded to 16
        Assert.Equal(984, Player.hp);
        // The bar shows hp over the 1000 maximum: 984 / 1000 = 0.984.
        Assert.Equal(0.984f, Fill("UI_Panel_HP/UI_Image_HP"), 3);

        EnemyShoots(GunType.RPG, 8f);
        // (200 + 10 * 400 / 25) / 5 = 72
        Assert.Equal(912, Player.hp);

        Settings settings = Global.GetSettings();
        // The grenade is thrown at the player from 5 away with its damage forced to 300. Once it
        // explodes after about 3 s, hp falls by exactly that, 912 to 612.
        ExplosiveWeaponController grenade = ((Transform)Object.Instantiate(settings.explosives[0].explosive, new Vector3(0f, 1f, 5f), Quaternion.identity)).GetComponent<ExplosiveWeaponController>();
        grenade.damage = 300;
        grenade.Configuration_Enemy(DamageTarget.Player);
        grenade.ThrowTarget(GameController.GetPlayerCollider().position);
        // An explosive configured for an enemy reports UNLIMITED_AMOUNT.
        Assert.Equal(Constants.UNLIMITED_AMOUNT, grenade.Amount);
        Wait(3.1f);
        Assert.Equal(612, Player.hp);
    }

    [Fact]
    public void EnemyFireSparesItsOwnSide()
    {
        Play();
        Settings settings = Global.GetSettings();
        GunController gun = ((Transform)Object.Instantiate(settings.guns[8].gun, new Vector3(0f, 1f, 8f), Quaternion.identity)).GetComponent<GunController>();
        // the player's own round passes into the player's collider unharmed
        gun.gunnerLevel = Levels.LVL10;
        // Set to hurt only DamageTarget.Enemy, the shot reaches the player's collider, yet hp
        // stays at 1000.
        gun.Configuration_Enemy(DamageTarget.Enemy);
        gun.SetTotalAmmo(100);
        gun.SetAmmoInGun(10);
        Wait(0.1f);
        gun.ShootTarget(GameController.GetPlayerCollider().position);
        Wait(1f);
        Assert.Equal(1000, Player.hp);
    }

    [Fact]
    public void AtZeroHpThePlayerDiesAndTheLossIsRecorded()
    {
        Play();
        // At 10 hp, the 16-damage handgun round is enough to kill the player.
        Player.hp = 10;
        EnemyShoots(GunType.HandGun, 8f);
        Assert.Equal(PlayerStatus.Death, Player.status);
        Assert.Equal(0f, Fill("UI_Panel_HP/UI_Image_HP"));
        // After 5 s the loss is recorded: the lose count is 1, energy reads 4 and the lose panel
        // is shown without any offer.
        Wait(5f);
        Assert.Equal(1, Global.GetLoseNumber());
        Assert.Equal(4, Global.GetCurrentEnergy());
        Assert.True(Find("UI_Game_Controller/UI_Panel_Lose").activeSelf);
        Assert.False(Find("UI_Game_Controller/UI_Panel_OfferedAd").activeSelf || Find("UI_Game_Controller/UI_Panel_OfferedUpgrade").activeSelf);

        // every second loss offers the ad or the upgrade
        Play();
        Player.hp = 10;
        EnemyShoots(GunType.HandGun, 8f);
        Wait(5f);
        Assert.Equal(2, Global.GetLoseNumber());
        Assert.True(Find("UI_Game_Controller/UI_Panel_OfferedAd").activeSelf || Find("UI_Game_Controller/UI_Panel_OfferedUpgrade").activeSelf);

        // Menu_OnDown is called directly rather than through Hud, and it leaves the mission for
        // the Menu scene.
        Run("call UI_Game_Controller Event_Action_Menu_OnDown");
        Assert.Equal("Menu", Engine.CurrentScene);
    }

    [Fact]
    public void CrouchMovesTheReloadAndWeaponPosesToTheThirdPersonAnimator()
    {
        Global.SetSupplyAmount(SupplyType.Assault_Bullet, 100);
        Global.SetSupplyAmount(SupplyType.Sniper_Bullet, 10);
        Play();
        // While crouched, the gun switch and the reload show on the third-person animator. The
        // first-person one keeps the Assault pose and no Reload_b.
        Hud("Crouch_OnDown");
        Hud("SwitchGun_OnDown");
        Wait(1.5f);
        Assert.Equal((int)GunAnimationType.Sniper, TpsAnimator.GetInteger("WeaponType_int"));
        Assert.Equal((int)GunAnimationType.Assault, FpsAnimator.GetInteger("WeaponType_int"));
        // One sniper shot, then a 4 s wait, so the reload below has a round to replace.
        Hud("Fire_OnDown");
        Hud("Fire_OnUp");
        Wait(4f);
        Hud("Reload_OnDown");
        Wait(1f);
        Assert.True(TpsAnimator.GetBool("Reload_b"));
        Assert.False(FpsAnimator.GetBool("Reload_b"));
    }

    [Fact]
    public void AWinShowsTheResultThenRecordsMoneyExpAndStars()
    {
        Play();
        // The outcome is staged by hand: bonus, kill count and Win status are written to Global
        // before Event_GameCompleted is sent.
        Global.CURRENT_BONUS_MONEY = 120;
        Global.CURRENT_KILL_ENEMIES = 2;
        Global.GAME_STATUS = GameStatus.Win;
        Find("GameController").SendMessage("Event_GameCompleted");
        Wait(0.5f);

        Assert.True(Find("UI_Game_Controller/UI_Panel_Result").activeSelf);
        Assert.Equal("First Victory", Text("UI_Panel_Result/UI_Panel_Victory/UI_Text_Name"));
        // 500 for the victory plus the 120 bonus makes 620 money, with 50 experience.
        Assert.Equal("500", Text("UI_Panel_Result/UI_Panel_Victory/UI_Panel_Amount/UI_Text_VictoryAmount"));
        Assert.Equal("120", Text("UI_Panel_Result/UI_Panel_Bonus/UI_Panel_Amount/UI_Text_Bonus_Amount"));
        Assert.Equal("620", Text("UI_Panel_Result/UI_Panel_Total/UI_Panel_Money_Amount/UI_Text_TotalMoney"));
        Assert.Equal("50", Text("UI_Panel_Result/UI_Panel_Total/UI_Panel_Exp_Amount/UI_Text_TotalExp"));
        Assert.Equal("Kill 2 enemies", Text("UI_Panel_Result/UI_Panel_Target2/UI_Text_Target"));
        // Target 2 asks for 2 kills and is passed; target 3 is not. So stars 1 and 2 of mission 0,
        // 0 are saved and star 3 is not.
        Assert.True(Find("UI_Game_Controller/UI_Panel_Result/UI_Panel_Target2/UI_Panel_Passed").activeSelf);
        Assert.False(Find("UI_Game_Controller/UI_Panel_Result/UI_Panel_Target3/UI_Panel_Passed").activeSelf);

        Assert.Equal(620, Global.GetCurrentMoney());
        Assert.Equal("$620", Text("UI_Text_Money"));
        Assert.Equal(50, Global.GetPlayerExp());
        Assert.Equal(new[] { true, true, false }, new[] { Global.IsCollectedObjectiveStar(0, 0, 1), Global.IsCollectedObjectiveStar(0, 0, 2), Global.IsCollectedObjectiveStar(0, 0, 3) });
        Assert.Equal(4, Global.GetCurrentEnergy());
        Run("call UI_Game_Controller Event_Action_Menu_OnDown");
        Assert.Equal("Menu", Engine.CurrentScene);
    }
}
