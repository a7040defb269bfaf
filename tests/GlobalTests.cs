/*
 * Drives the static Global save API directly against the fresh save that GameTest prepares. It
 * checks starting values, floors, caps and unlock rules for money, supplies, guns, squadmates,
 * skins, armor, missions, objectives, energy, levels and bonuses. Many checks read back what
 * earlier calls wrote, so they rely on the empty save at start: the 6500 expected after the
 * bonuses, for instance, assumes a starting balance of zero. The objective test instead sets the
 * run counters on Global and switches one MissionObjectiveSetting between target types through the
 * Passed helper.
 */
using System.Collections;
using Xunit;
using static Constants;

public class GlobalTests : GameTest
{
    [Fact]
    public void MoneyAndGoldNeverGoBelowZero()
    {
        // From the empty save the balance is 0, so adding 100 and taking 150 would give -50; the
        // asserts expect 0 instead, and the same floor for gold (5 - 9).
        Global.AddMoney(100);
        Global.SubMoney(150);
        Global.AddGold(5);
        Global.SubGold(9);
        Assert.Equal(0, Global.GetCurrentMoney());
        Assert.Equal(0, Global.GetCurrentGold());
    }

    [Fact]
    public void SuppliesRouteMoneyToTheBalanceAndRefuseWhenEmpty()
    {
        // A money supply is credited to the balance: 300 shows up as money while the Money supply
        // count stays 0.
        Global.AddSupply(SupplyType.Money, 300);
        Assert.Equal(300, Global.GetCurrentMoney());
        Assert.Equal(0, Global.GetSupplyAmount(SupplyType.Money));

        // With no grenades UseSupply reports false; after adding 2, one use succeeds and leaves 1.
        Assert.False(Global.UseSupply(SupplyType.Grenade));
        Global.AddSupply(SupplyType.Grenade, 2);
        Assert.True(Global.UseSupply(SupplyType.Grenade));
        Assert.Equal(1, Global.GetSupplyAmount(SupplyType.Grenade));
        // A negative add larger than the stock (1 - 5) is expected to floor at 0, not to go to -4.
        Global.AddSupply(SupplyType.Grenade, -5);
        Assert.Equal(0, Global.GetSupplyAmount(SupplyType.Grenade));
    }

    [Fact]
    public void DefaultGunsAreOwnedEquippedAndSwitch()
    {
        // A new save owns AutoGun3 and Sniper2 but not Sniper1, with AutoGun3 as the primary gun.
        Assert.True(Global.IsMyGun(GunType.Player_AutoGun3));
        Assert.True(Global.IsMyGun(GunType.Player_Sniper2));
        Assert.False(Global.IsMyGun(GunType.Player_Sniper1));
        Assert.Equal(GunType.Player_AutoGun3, Global.GetPrimaryGun());

        // Switching swaps the two slots, so Sniper2 becomes primary and AutoGun3 secondary.
        Global.SwitchCurrentGun();
        Assert.Equal(GunType.Player_Sniper2, Global.GetPrimaryGun());
        Assert.Equal(GunType.Player_AutoGun3, Global.GetSecondaryGun());

        // The shotgun is owned before it is put into slot index 2; both ownership and equip are
        // checked.
        Global.AddGun(GunType.Player_Shotgun1);
        Global.EquipGun(2, GunType.Player_Shotgun1);
        Assert.True(Global.IsMyGun(GunType.Player_Shotgun1));
        Assert.True(Global.IsEquipGun(GunType.Player_Shotgun1));
    }

    [Fact]
    public void GunUpgradesStopAtTheLastEntryAndPricesPastTheListCostNothing()
    {
        GunType gun = GunType.Player_AutoGun3;
        // Damage takes exactly three upgrades and the fourth is refused. The property then reports
        // max, with damage at 37 and the next value also 37 because there is no further step.
        for (int i = 0; i < 3; i++) Assert.True(Global.UpgradeProperty(gun, GunProperty.Damage));
        Assert.False(Global.UpgradeProperty(gun, GunProperty.Damage));
        Assert.True(Global.IsPropertyMaxUpgrade(gun, GunProperty.Damage));
        Assert.Equal(37, (int)Global.GetGunPropertyValue(gun, GunProperty.Damage));
        Assert.Equal(37, (int)Global.GetNextGunPropertyValue(gun, GunProperty.Damage));
        // Reload's maximum is read without upgrading it, and is expected to be 1.4.
        Assert.Equal(1.4f, (float)Global.GetMaxGunPropertyValue(gun, GunProperty.Reload));

        // Upgrade step 0 costs 200, while index 3, one past the three steps, prices at 0.
        Assert.Equal(200, Global.GetPropertyPrice(gun, GunProperty.Damage, 0));
        Assert.Equal(0, Global.GetPropertyPrice(gun, GunProperty.Damage, 3));
    }

    [Fact]
    public void GunPowerCombinesTheStats()
    {
        // 30*5 + 25*5 + (500 - 240) + 600 + 55*5 + 5*10
        Assert.Equal(1460, Global.GetPlayerGunPower(GunType.Player_AutoGun3));
        // One damage upgrade adds 20 to the 1460 total above, and the preview of the next upgrade
        // adds another 20, giving 1500.
        Global.UpgradeProperty(GunType.Player_AutoGun3, GunProperty.Damage);
        Assert.Equal(1480, Global.GetPlayerGunPower(GunType.Player_AutoGun3));
        Assert.Equal(1500, Global.GetPlayerNextGunPowerByProperty(GunType.Player_AutoGun3, GunProperty.Damage));
        // an enemy rifle at the top squad level: 25*5 + 500 + 30*5; a shotgun counts its pellets
        Assert.Equal(775, Global.GetHumanGunPower(Levels.LVL25, GunType.AutoGun));
        // With the same 500 and 30*5 terms, the 6*12*5 = 360 pellet term gives 1010 for the
        // shotgun, against 775 for the rifle.
        Assert.Equal(6 * 12 * 5 + 500 + 30 * 5, Global.GetHumanGunPower(Levels.LVL25, GunType.ShotGun));
    }

    [Fact]
    public void EachGunClassDrawsItsOwnAmmo()
    {
        // Each player gun maps to its own ammo supply. AutoGun1 draws handgun ammo and AutoGun2
        // SMG ammo, so the ammo does not follow the gun's name.
        Assert.Equal(SupplyType.Assault_Bullet, Global.GetBulletType(GunType.Player_AutoGun3));
        Assert.Equal(SupplyType.HandGun_Bullet, Global.GetBulletType(GunType.Player_AutoGun1));
        Assert.Equal(SupplyType.SMG_Bullet, Global.GetBulletType(GunType.Player_AutoGun2));
        Assert.Equal(SupplyType.Machine_Bullet, Global.GetBulletType(GunType.Player_Machine1));
        Assert.Equal(SupplyType.Shotgun_Bullet, Global.GetBulletType(GunType.Player_Shotgun1));
        Assert.Equal(SupplyType.Sniper_Bullet, Global.GetBulletType(GunType.Player_Sniper2));
        Assert.Equal(SupplyType.Launcher_Bullet_Rocket, Global.GetBulletType(GunType.Player_Rocket1));

        // The 20 rounds set on Sniper2 are read back through Sniper1, so both sniper guns are
        // expected to share one stock. Sniper2's bullet price is expected to be 10.
        Global.SetTotalBullet(GunType.Player_Sniper2, 20);
        Assert.Equal(20, Global.GetTotalBullet(GunType.Player_Sniper1));
        Assert.Equal(10, Global.GetBulletPrice(GunType.Player_Sniper2));
    }

    [Fact]
    public void SquadmatesAreOwnedByLevelOrPurchaseAndCapAtLevel25()
    {
        // The rifleman is owned from the start. 500 exp reaches the shotgun squadmate's unlock
        // level but not the sniper's, which AddSquadmate can still grant directly.
        Assert.True(Global.IsMySquadmate(GunType.AutoGun));
        Assert.False(Global.IsMySquadmate(GunType.ShotGun));
        Global.AddPlayerExp(500);
        Assert.True(Global.IsMySquadmate(GunType.ShotGun));
        Assert.False(Global.IsMySquadmate(GunType.SniperGun));
        Global.AddSquadmate(GunType.SniperGun);
        Assert.True(Global.IsMySquadmate(GunType.SniperGun));

        // From level 1, 24 upgrades reach 25 and the 25th is refused; HP at that level must equal
        // the squadmate maximum.
        for (int i = 0; i < 24; i++) Assert.True(Global.UpgradeSquadmate(GunType.AutoGun));
        Assert.False(Global.UpgradeSquadmate(GunType.AutoGun));
        Assert.Equal(25, Global.GetSquadmateLevelValue(GunType.AutoGun));
        Assert.Equal(Global.GetSquadmateMaxHP(), Global.GetSquadmateHPByLevel(Global.GetSquadmateLevel(GunType.AutoGun)));
    }

    [Fact]
    public void EquippedSquadmateIdsRoundTrip()
    {
        // IDs come back in the order they were stored, membership checks read the same list, and
        // an empty list is stored and read as empty.
        Global.SetEquippedSquadmateID(new ArrayList { 0, 2 });
        Assert.Equal(new ArrayList { 0, 2 }, Global.GetEquippedSquadmateID());
        Assert.True(Global.IsEquippedSquadmate(2));
        Assert.False(Global.IsEquippedSquadmate(1));
        Global.SetEquippedSquadmateID(new ArrayList());
        Assert.Empty(Global.GetEquippedSquadmateID());
    }

    [Fact]
    public void SkinZeroAndBoughtArmorAreOwned()
    {
        // Skin 0 is owned without buying; skin 1 must be added before it is equipped.
        Assert.True(Global.IsMySkin(0));
        Assert.False(Global.IsMySkin(1));
        Global.AddSkin(1);
        Global.EquipSkin(1);
        Assert.True(Global.IsMySkin(1));
        Assert.True(Global.IsEquipSkin(1));

        // Equipping armor takes a slot argument (1 here); once HelmetLv2 is in that slot,
        // HelmetLv1 is not reported there.
        Assert.False(Global.IsEquipArmor(ArmorType.HelmetLv2, 1));
        Global.AddArmor(ArmorType.HelmetLv2);
        Global.EquipArmor(ArmorType.HelmetLv2, 1);
        Assert.True(Global.IsMyArmor(ArmorType.HelmetLv2));
        Assert.True(Global.IsEquipArmor(ArmorType.HelmetLv2, 1));
        Assert.False(Global.IsEquipArmor(ArmorType.HelmetLv1, 1));
    }

    [Fact]
    public void MissionsOpenInOrderAndGroupsByStarsAfterThePreviousGroup()
    {
        // On a new save only group 0 and its first mission are open.
        Assert.True(Global.IsPlayableMissionGroup(0));
        Assert.False(Global.IsPlayableMissionGroup(1));
        Assert.True(Global.IsPlayableMission(0, 0));
        Assert.False(Global.IsPlayableMission(0, 1));

        // One star from mission 0 passes it, which opens mission 1 but not mission 2.
        Global.CollectObjectiveStar(0, 0, 1);
        Assert.True(Global.IsPassedMission(0, 0));
        Assert.True(Global.IsPlayableMission(0, 1));
        Assert.False(Global.IsPlayableMission(0, 2));

        // six stars are not enough while the last mission of group 0 is open
        for (int m = 0; m < 2; m++) for (int o = 1; o <= 3; o++) Global.CollectObjectiveStar(0, m, o);
        // All three stars of missions 0 and 1 make 6.
        Assert.Equal(6, Global.GetPlayerStarCount());
        Assert.False(Global.IsPlayableMissionGroup(1));
        // Passing mission 2, the group's last, with a seventh star opens group 1, which then
        // becomes the last playable group.
        Global.CollectObjectiveStar(0, 2, 1);
        Assert.True(Global.IsPlayableMissionGroup(1));
        Assert.Equal(1, Global.GetLastPlayableMissionGroup());

        Assert.False(Global.IsPlayableMissionGroup(2));
        // UnlockMissionGroup opens group 2 without any stars from group 1.
        Global.UnlockMissionGroup(2);
        Assert.True(Global.IsPlayableMissionGroup(2));
    }

    [Fact]
    public void RewardsShrinkOnceAMissionIsPassed()
    {
        // Before mission 1 of group 0 is passed, its rewards are 600 money and 60 exp. Once it is
        // passed they drop to 200 and 15, while the first-time money figure keeps 600.
        Assert.Equal(600, Global.GetMoneyReward(0, 1));
        Assert.Equal(60, Global.GetEXPReward(0, 1));
        Global.CollectObjectiveStar(0, 1, 1);
        Assert.Equal(200, Global.GetMoneyReward(0, 1));
        Assert.Equal(15, Global.GetEXPReward(0, 1));
        Assert.Equal(600, Global.GetMoneyRewardFirstTime(0, 1));
    }

    [Fact]
    public void ObjectivesOneToThreeCarryTheirIds()
    {
        // Objective 1 of group 0, mission 1 is the victory goal with a 600 bonus. Objectives 2 and
        // 3 build their names from their targets, here 180 seconds and 1 grenade kill.
        MissionObjectiveSetting first = Global.GetObjective(0, 1, 1);
        Assert.Equal(MissionObjective.Victory, first.targetType);
        Assert.Equal(600, first.bonusValue);
        Assert.Equal("Win the mission", first.GetName());

        MissionObjectiveSetting second = Global.GetObjective(0, 1, 2);
        Assert.Equal(MissionObjective.TargetTime, second.targetType);
        Assert.Equal("Finish within 180 seconds", second.GetName());
        MissionObjectiveSetting third = Global.GetObjective(0, 1, 3);
        Assert.Equal("Kill 1 enemies with grenades", third.GetName());
        // The setting carries the group, mission and objective ids it was fetched with.
        Assert.Equal(new[] { 0, 1, 3 }, new[] { third.groupId, third.missionId, third.objectiveId });

        // IsCollectedStar reads the saved star, so the same instance turns true after
        // CollectObjectiveStar.
        Assert.False(third.IsCollectedStar());
        Global.CollectObjectiveStar(0, 1, 3);
        Assert.True(third.IsCollectedStar());
    }

    [Fact]
    public void ObjectivesArePassedByThisRunsCounters()
    {
        // One setting with target 2 is reused for every type. Victory passes only when the game
        // status is Win.
        MissionObjectiveSetting o = new MissionObjectiveSetting { targetValue = 2 };
        o.targetType = MissionObjective.Victory;
        Global.GAME_STATUS = GameStatus.Lose;
        Assert.False(o.IsPassed());
        Global.GAME_STATUS = GameStatus.Win;
        Assert.True(o.IsPassed());

        // TargetTime passes when the run's time is at most the target: 3 fails and 2 passes.
        o.targetType = MissionObjective.TargetTime;
        Global.CURRENT_TIME = 3;
        Assert.False(o.IsPassed());
        Global.CURRENT_TIME = 2;
        Assert.True(o.IsPassed());

        // Counter goals pass at the target or above. 2 kills, 2 vehicles and 2 rocket kills pass,
        // while 1 headshot and 1 grenade kill fail.
        Global.CURRENT_KILL_ENEMIES = 2; Global.CURRENT_HEADSHOTS = 1; Global.CURRENT_KILL_VEHICLES = 2;
        Global.CURRENT_GRENADE_KILL = 1; Global.CURRENT_RPG_KILL = 2;
        Assert.True(Passed(o, MissionObjective.KillEnemy));
        Assert.False(Passed(o, MissionObjective.HeadShot));
        Assert.True(Passed(o, MissionObjective.DestroyEnemyVehicle));
        Assert.False(Passed(o, MissionObjective.GetGrenadeKill));
        Assert.True(Passed(o, MissionObjective.GetRocketKill));

        // A use-only goal needs the run's gun list to hold just that class. An empty list fails,
        // sniper alone passes, and adding an assault gun fails the sniper goal.
        Global.CURRENT_GUN_USING.Clear();
        Assert.False(Passed(o, MissionObjective.UseOnlySniperGun));
        Global.CURRENT_GUN_USING.Add((int)GunClass.Sniper);
        Assert.True(Passed(o, MissionObjective.UseOnlySniperGun));
        Assert.False(Passed(o, MissionObjective.UseOnlyAutoGun));
        Global.CURRENT_GUN_USING.Add((int)GunClass.Assault);
        Assert.False(Passed(o, MissionObjective.UseOnlySniperGun));
        Global.CURRENT_GUN_USING.Clear();
        // Overwriting the single entry checks each remaining class against its own use-only goal.
        Global.CURRENT_GUN_USING.Add((int)GunClass.Handgun);
        Assert.True(Passed(o, MissionObjective.UseOnlyHandGun));
        Global.CURRENT_GUN_USING[0] = (int)GunClass.Shotgun;
        Assert.True(Passed(o, MissionObjective.UseOnlyShotGun));
        Global.CURRENT_GUN_USING[0] = (int)GunClass.SMG;
        Assert.True(Passed(o, MissionObjective.UseOnlySubmachineGun));
        Global.CURRENT_GUN_USING[0] = (int)GunClass.Machine;
        Assert.True(Passed(o, MissionObjective.UseOnlyMachineGun));
    }

    /// <summary>
    /// Changes the shared setting's type before asking, so each call leaves o on the last type
    /// checked.
    /// </summary>
    static bool Passed(MissionObjectiveSetting o, MissionObjective type)
    {
        o.targetType = type;
        return o.IsPassed();
    }

    [Fact]
    public void EnergyStaysBetweenZeroAndFull()
    {
        // Energy starts full at 5. Six uses stop at 0 rather than going below it, and restoring
        // returns it to 5.
        Assert.Equal(5, Global.GetCurrentEnergy());
        for (int i = 0; i < 6; i++) Global.SubEnergy();
        Assert.Equal(0, Global.GetCurrentEnergy());
        Global.RestoreEnergy();
        Assert.Equal(5, Global.GetCurrentEnergy());
    }

    [Fact]
    public void LevelsFollowExpUpToTheTopLevel()
    {
        // At level 1 the next level needs 25 exp. 80 exp gives level 3, whose next threshold of
        // 250 is a running total; the menu's progress bar spans level 3 from 75 to 250.
        Assert.Equal(Levels.LVL1, Global.GetPlayerLevel());
        Assert.Equal(25, Global.GetPlayerExpForNextLevel());
        Global.AddPlayerExp(80);
        Assert.Equal(3, Global.GetPlayerLevelValue());
        Assert.Equal(250, Global.GetPlayerExpForNextLevel());

        // 90000 exp caps at LVL45, where the next level is LVL45 itself and the threshold stays at
        // 83000.
        Global.AddPlayerExp(90000);
        Assert.Equal(Levels.LVL45, Global.GetPlayerLevel());
        Assert.Equal(Levels.LVL45, Global.GetPlayerNextLevel());
        Assert.Equal(83000, Global.GetPlayerExpForNextLevel());
    }

    [Fact]
    public void DailyAndOneTimeBonusesAreRecorded()
    {
        // Daily bonuses are recorded per date string, so another date stays unclaimed, and each
        // claim counts one login.
        Assert.False(Global.IsAlreadyReceivedBonus("14-12-2026"));
        Global.ReceiveDailyBonus("14-12-2026");
        Assert.True(Global.IsAlreadyReceivedBonus("14-12-2026"));
        Assert.False(Global.IsAlreadyReceivedBonus("15-12-2026"));
        Assert.Equal(1, Global.GetBonusLoginCount());

        // From a zero balance, the daily bonus and the three one-time bonuses together leave 6500
        // money.
        Global.ReceiveNewInstallBonus();
        Global.ReceiveShareFBBonus();
        Global.ReceiveRateAppBonus();
        Assert.True(Global.IsAlreadyReceiveNewInstallBonus() && Global.DidReceiveShareFBBonus() && Global.DidReceiveRateAppBonus());
        Assert.Equal(6500, Global.GetCurrentMoney());
    }
}
