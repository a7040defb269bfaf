/*
 * Checks the Menu scene through the commands Program.Run accepts (pref, scene, show and call) and
 * through the Text, Button, Graphic and Image components on the scene's objects. The helpers
 * prepend UI_Canvas_Front to paths. Start writes prefs and then reloads the scene so the screens
 * read them. Each check either changes Global and reloads, or calls handlers on panels and reads
 * back texts, active flags, colors and fill amounts. Money and gold shown in the top bar are
 * traced across steps, as in a purchase that leaves $500.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Constants;

/// <summary>
/// The menu's jobs, through the Menu scene as the host builds it: typed commands and what the screens show.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Path prefixes below UI_Canvas_Front; Call and Find add that root, so these prefixes never
    /// include it.
    /// </summary>
    const string Groups = "UI_Panel_Missions/UI_Panel_Groups/";
    const string Squad = "UI_Panel_Squad/UI_Panel_Squadmates/";
    const string SquadInfo = "UI_Panel_Squad/UI_Panel_SquadmateInfo/";
    const string Details = "UI_Panel_SquadmateDetails/";
    const string Dialog = "UI_Panel_SquadmateDialog/UI_Panel_Popup/";
    const string Skins = "UI_Panel_Skins/";
    const string Supplies = "UI_Panel_Supplies/";

    /// <summary>Runs commands, one a line, and returns what they show.</summary>
    static string Run(string commands)
    {
        // Each line's output is appended in order, and lines are trimmed so indented multi-line
        // strings still parse.
        string shown = string.Empty;
        foreach (string line in commands.Split('\n')) shown += Program.Run(line.Trim());
        return shown;
    }

    /// <summary>
    /// Quotes the path so names with spaces, such as Blockade City, stay one argument. The plain
    /// Run lines elsewhere only use paths without spaces.
    /// </summary>
    static void Call(string path, string method) { Program.Run("call \"UI_Canvas_Front/" + path + "\" " + method); }
    static GameObject Find(string path) { return Program.Find("UI_Canvas_Front/" + path); }
    static string Text(string path) { return Find(path).GetComponent<Text>().text; }
    /// <summary>
    /// activeInHierarchy makes a child of a hidden panel read as hidden even when it is itself
    /// active.
    /// </summary>
    static bool Shown(string path) { return Find(path).activeInHierarchy; }
    static bool Interactable(string path) { return Find(path).GetComponent<Button>().interactable; }
    static string Color(string path) { return Find(path).GetComponent<Graphic>().color.ToString(); }
    static string Message() { return Text("UI_Panel_Dialog/UI_Text_Message"); }

    /// <summary>
    /// Prefs are written before the scene loads so the newly built screens read them. Each line is
    /// a key followed by a value.
    /// </summary>
    static void Start(string prefs)
    {
        foreach (string line in prefs.Split('\n')) Program.Run("pref " + line.Trim());
        Program.Run("scene Menu");
    }

    [Fact]
    public void MissionGroupsBrowseWithTheirMissionsLockStateAndStarsAndLowMoneyOffersTheAd()
    {
        // Passing mission 0 makes the second mission card playable but not the third (the card
        // names count from 1). Money 0 is at or below the recommended amount, so the ad offer
        // shows.
        Global.CollectObjectiveStar(0, 0, 1);
        Program.Run("scene Menu");
        Assert.True(Shown("UI_Panel_OfferedAd"));
        Assert.False(Interactable("UI_Panel_Missions/UI_Button_Previous"));
        Assert.True(Interactable("UI_Panel_Missions/UI_Button_Next"));
        string city = Groups + "Blockade City/";
        Assert.Equal("Blockade City", Text(city + "UI_Text_Name"));
        Assert.False(Shown(city + "UI_Button_Unlock"));
        Assert.True(Interactable(city + "UI_Panel_Missions/UI_Panel_Mission2/UI_Button_Play"));
        Assert.False(Interactable(city + "UI_Panel_Missions/UI_Panel_Mission3/UI_Button_Play"));
        // Objective 1 of mission 1 was collected, so its star is yellow, while objective 2's star
        // is gray.
        Assert.Equal("Kill 2 enemies", Text(city + "UI_Panel_Missions/UI_Panel_Mission1/UI_Panel_Objective2/UI_Text_Objective"));
        Assert.Equal("#FFF700FF", Color(city + "UI_Panel_Missions/UI_Panel_Mission1/UI_Panel_Objective1/UI_Image_Star"));
        Assert.Equal("#585858FF", Color(city + "UI_Panel_Missions/UI_Panel_Mission1/UI_Panel_Objective2/UI_Image_Star"));

        // Next hides the first group and shows Apocalypse, still locked, with Previous enabled and
        // Next disabled, so the list ends there. Previous then returns to the first group.
        Run("call UI_Canvas_Front/UI_Panel_Missions Next");
        Assert.False(Shown(Groups + "Blockade City"));
        Assert.True(Shown(Groups + "Apocalypse/UI_Button_Unlock"));
        Assert.False(Interactable(Groups + "Apocalypse/UI_Panel_Missions/UI_Panel_Mission1/UI_Button_Play"));
        Assert.True(Interactable("UI_Panel_Missions/UI_Button_Previous"));
        Assert.False(Interactable("UI_Panel_Missions/UI_Button_Next"));
        Run("call UI_Canvas_Front/UI_Panel_Missions Previous");
        Assert.True(Shown(city));

        // the ad is offered at the recommended money and below, not above
        Start("DATAKEY_MONEY_TOTAL " + GAME_RECOMMEND_MONEY);
        Assert.True(Shown("UI_Panel_OfferedAd"));
        Start("DATAKEY_MONEY_TOTAL " + (GAME_RECOMMEND_MONEY + 1));
        Assert.False(Shown("UI_Panel_OfferedAd"));
    }

    [Fact]
    public void AMissionGroupIsUnlockedWithGoldAndTooLittleGoldOpensThePurchasePanel()
    {
        // With 0 gold the 100-gold unlock can't be paid, so the purchase panel opens over the
        // dialog, which stays open. Cancel then closes the dialog and leaves group 1 locked.
        Run("call UI_Canvas_Front/UI_Panel_Missions Next");
        Call(Groups + "Apocalypse", "ShowUnlockDialog");
        Assert.Equal("To unlock this mission group, you have to pay 100 golds. Are you sure ?", Text("UI_Panel_UnlockMissionGroup/UI_Panel_Popup/UI_Panel_Message/UI_Text_Message"));
        Call("UI_Panel_UnlockMissionGroup", "Unlock");
        Assert.True(Shown("UI_Panel_Purchase"));
        Assert.True(Shown("UI_Panel_UnlockMissionGroup"));
        Call("UI_Panel_UnlockMissionGroup", "Cancel");
        Assert.False(Shown("UI_Panel_UnlockMissionGroup"));
        Assert.False(Global.IsPlayableMissionGroup(1));

        // With 150 gold the unlock closes the dialog and leaves 50 gold. It also removes the
        // unlock button and enables the first mission.
        Run("pref DATAKEY_GOLD_TOTAL 150");
        Call(Groups + "Apocalypse", "ShowUnlockDialog");
        Call("UI_Panel_UnlockMissionGroup", "Unlock");
        Assert.False(Shown("UI_Panel_UnlockMissionGroup"));
        Assert.Equal("50", Text("UI_Panel_Top/UI_Text_Gold"));
        Assert.False(Shown(Groups + "Apocalypse/UI_Button_Unlock"));
        Assert.True(Interactable(Groups + "Apocalypse/UI_Panel_Missions/UI_Panel_Mission1/UI_Button_Play"));
    }

    [Fact]
    public void APlayableMissionStartsTheGameAndALockedOneDoesNot()
    {
        // Group 1 is unlocked and its mission 0 passed before Start reloads, so mission 1 is
        // playable and mission 2 is not.
        Global.UnlockMissionGroup(1);
        Global.CollectObjectiveStar(1, 0, 1);
        Start("DATAKEY_MONEY_TOTAL 0");
        Run("call UI_Canvas_Front/UI_Panel_Missions Next");
        // Setting both ids to -1 makes a refused PlayMission visible, because the scene and the
        // ids then stay unchanged.
        Global.CURRENT_MISSION_GROUP_ID = Global.CURRENT_MISSION_ID = -1;
        Call(Groups + "Apocalypse", "PlayMission 2");
        Assert.Equal("Menu", Engine.CurrentScene);
        Assert.Equal(-1, Global.CURRENT_MISSION_ID);

        // PlayMission takes the 0-based mission id and switches to the Game scene with the group
        // and mission ids stored.
        Call(Groups + "Apocalypse", "PlayMission 1");
        Assert.Equal("Game", Engine.CurrentScene);
        Assert.Equal(new[] { 1, 1 }, new[] { Global.CURRENT_MISSION_GROUP_ID, Global.CURRENT_MISSION_ID });
    }

    [Fact]
    public void TheTutorialStepsOneByOneThenIsRecordedAndStaysHidden()
    {
        // Three NextTutorialStep calls get past the last step. The tutorial then hides, is
        // recorded as passed and stays hidden on reload.
        string steps = "UI_Tutorial/UI_Panel_Popup/UI_Panel_Tutorial/";
        Assert.True(Shown(steps + "UI_Panel_Step1"));
        Assert.False(Shown(steps + "UI_Panel_Step2"));
        Run("call UI_Canvas_Front/UI_Tutorial NextTutorialStep");
        Assert.False(Shown(steps + "UI_Panel_Step1"));
        Assert.True(Shown(steps + "UI_Panel_Step2"));
        Run("call UI_Canvas_Front/UI_Tutorial NextTutorialStep\ncall UI_Canvas_Front/UI_Tutorial NextTutorialStep");
        Assert.False(Shown("UI_Tutorial"));
        Assert.True(Global.IsPassedTutorial());
        Program.Run("scene Menu");
        Assert.False(Shown("UI_Tutorial"));
    }

    [Fact]
    public void SquadCardsShowLevelPowerHPUnlockLevelAndEquipAndSelectingOneFillsTheInfoPanel()
    {
        // Rifleman is raised to LVL2 and equipped as id 0 before the scene builds, and the info
        // panel opens on the rifleman.
        Global.UpgradeSquadmate(GunType.AutoGun);
        Global.SetEquippedSquadmateID(new ArrayList { 0 });
        Program.Run("scene Menu");
        Assert.Equal("RIFLEMAN", Text(SquadInfo + "UI_Panel_Properties/UI_Text_Name"));
        Assert.Equal("LVL2", Text(Squad + "Rifleman/UI_Panel_Bar/UI_Panel_Level/UI_Text_Level"));
        // The card's power is the value Global computes for a level 2 rifle, and its HP at LVL2 is
        // 240.
        Assert.Equal(Global.GetHumanGunPower(Levels.LVL2, GunType.AutoGun).ToString(), Text(Squad + "Rifleman/UI_Panel_SquadmateInfo/UI_Text_Power"));
        Assert.Equal("240", Text(Squad + "Rifleman/UI_Panel_SquadmateInfo/UI_Text_HP"));
        Assert.True(Shown(Squad + "Rifleman/UI_Image_Equip"));
        Assert.False(Shown(Squad + "Rifleman/UI_Image_Squadmate/UI_Panel_Unlock_Level"));
        // Marksman is locked until LVL10, so its unlock-level badge shows and its equip mark does
        // not.
        Assert.Equal("LVL10", Text(Squad + "Marksman/UI_Image_Squadmate/UI_Panel_Unlock_Level/UI_Text_Unlock_Level"));
        Assert.True(Shown(Squad + "Marksman/UI_Image_Squadmate/UI_Panel_Unlock_Level"));
        Assert.False(Shown(Squad + "Marksman/UI_Image_Equip"));

        // Selecting a card highlights it and loads the info panel, showing value 1200 and prices
        // of 3000 money or 30 gold. Selecting Breacher then moves the highlight.
        Call(Squad + "Marksman", "SelectSquadmate");
        Assert.True(Shown(Squad + "Marksman/UI_Panel_Active"));
        Assert.Equal("MARKSMAN", Text(SquadInfo + "UI_Panel_Properties/UI_Text_Name"));
        Assert.Equal("1200", Text(SquadInfo + "UI_Panel_Properties/UI_Panel_Property/UI_Panel_Value/Value"));
        Assert.Equal("3000", Text(SquadInfo + "UI_Button_Money_Buy/UI_Text_Money"));
        Assert.Equal("30", Text(SquadInfo + "UI_Button_Gold_Buy/UI_Text_Money"));
        Call(Squad + "Breacher", "SelectSquadmate");
        Assert.False(Shown(Squad + "Marksman/UI_Panel_Active"));
        Assert.Equal("BREACHER", Text(SquadInfo + "UI_Panel_Properties/UI_Text_Name"));
    }

    [Fact]
    public void SquadmatesAreBoughtWithMoneyOrGoldThenEquippedUpToThree()
    {
        // 2000 money is short of Marksman's 3000, so BuyWithMoney opens the purchase panel without
        // buying. 30 gold exactly pays the gold price, leaving 0.
        Start("DATAKEY_MONEY_TOTAL 2000\nDATAKEY_GOLD_TOTAL 30");
        Call(Squad + "Marksman", "SelectSquadmate");
        Call("UI_Panel_Squad/UI_Panel_SquadmateInfo", "BuyWithMoney");
        Assert.True(Shown("UI_Panel_Purchase"));
        Assert.False(Global.IsMySquadmate(GunType.SniperGun));
        Call("UI_Panel_Squad/UI_Panel_SquadmateInfo", "BuyWithGold");
        Assert.Equal("0", Text("UI_Panel_Top/UI_Text_Gold"));

        // Breacher bought with money: 2000 - 1500 leaves $500, and the buy button gives way to
        // Equip. Equipping and then unequipping toggles the card's mark.
        Call(Squad + "Breacher", "SelectSquadmate");
        Call("UI_Panel_Squad/UI_Panel_SquadmateInfo", "BuyWithMoney");
        Assert.Equal("$500", Text("UI_Panel_Top/UI_Text_Money"));
        Assert.Equal("Breacher joined your squad!", Message());
        Assert.False(Shown(SquadInfo + "UI_Button_Money_Buy"));
        Assert.True(Shown(SquadInfo + "UI_Button_Equip"));
        Call("UI_Panel_Squad/UI_Panel_SquadmateInfo", "Equip");
        Assert.True(Shown(Squad + "Breacher/UI_Image_Equip"));
        Assert.True(Shown(SquadInfo + "UI_Button_Unequip"));
        Call("UI_Panel_Squad/UI_Panel_SquadmateInfo", "Unequip");
        Assert.False(Shown(Squad + "Breacher/UI_Image_Equip"));

        // With three ids already equipped, equipping a fourth only shows the OOPS dialog, and the
        // list keeps 3 entries.
        Global.AddSquadmate(GunType.MiniGun);
        Global.SetEquippedSquadmateID(new ArrayList { 0, 1, 2 });
        Call(Squad + "Gunner", "SelectSquadmate");
        Call("UI_Panel_Squad/UI_Panel_SquadmateInfo", "Equip");
        Assert.Equal("You can't lead more than 3 squadmates.", Message());
        Assert.Equal("GOT IT", Text("UI_Panel_Dialog/UI_Button_Close/Text"));
        Assert.Equal("OOPS", Text("UI_Panel_Dialog/UI_Text_Title"));
        Assert.Equal(3, Global.GetEquippedSquadmateID().Count);
    }

    [Fact]
    public void TrainingRaisesLevelAndPricesUntilTheTopAndALockedSquadmateOpensItsBuyView()
    {
        // Training Rifleman costs 150 and then 300, so 1000 - 150 leaves $850. Gold training takes
        // 4 of the 10 gold, and the next gold price is 6.
        Start("DATAKEY_MONEY_TOTAL 1000\nDATAKEY_GOLD_TOTAL 10");
        Call(Squad + "Rifleman", "ShowTrainDialog");
        Assert.Equal("150", Text(Details + "UI_Panel_Upgrade/UI_Panel_Action/UI_Button_Upgrade/UI_Text_Price"));
        Call("UI_Panel_SquadmateDetails", "Train");
        Assert.Equal("LVL2", Text(Details + "UI_Panel_Squadmate/UI_Panel_Level/UI_Text_Level"));
        Assert.Equal("300", Text(Details + "UI_Panel_Upgrade/UI_Panel_Action/UI_Button_Upgrade/UI_Text_Price"));
        Assert.Equal("Your squadmate reached LVL2!", Message());
        Assert.Equal("$850", Text("UI_Panel_Top/UI_Text_Money"));
        Call("UI_Panel_SquadmateDetails", "TrainWithGold");
        Assert.Equal("6", Text("UI_Panel_Top/UI_Text_Gold"));
        Assert.Equal("6", Text(Details + "UI_Panel_Upgrade/UI_Panel_Action/UI_Button_Upgrade_Gold/UI_Text_Price"));

        // an open panel loads again for another squadmate; a locked one's Train opens its buy view instead
        Call(Squad + "Gunner", "ShowTrainDialog");
        // The open details panel reloads with Gunner, who is locked, so the upgrade actions are
        // hidden. Train then closes the panel and selects Gunner on the squad screen instead.
        Assert.Equal("Gunner", Text(Details + "UI_Text_Name"));
        Assert.False(Shown(Details + "UI_Panel_Upgrade/UI_Panel_Action"));
        Call("UI_Panel_SquadmateDetails", "Train");
        Assert.False(Shown("UI_Panel_SquadmateDetails"));
        Assert.True(Shown(Squad + "Gunner/UI_Panel_Active"));
        // Once money is added, the squad info panel still holds Gunner, so buying there swaps in
        // its Equip button.
        Global.AddMoney(6000);
        Call("UI_Panel_Squad/UI_Panel_SquadmateInfo", "BuyWithMoney");
        Assert.Equal("GUNNER", Text(SquadInfo + "UI_Panel_Properties/UI_Text_Name"));
        Assert.True(Shown(SquadInfo + "UI_Button_Equip"));

        // Upgrading to the top level hides the upgrade actions and shows the description instead.
        while (Global.UpgradeSquadmate(GunType.AutoGun)) { }
        Call(Squad + "Rifleman", "ShowTrainDialog");
        Assert.False(Shown(Details + "UI_Panel_Upgrade/UI_Panel_Action"));
        Assert.True(Shown(Details + "UI_Panel_Upgrade/UI_Text_Description"));
    }

    [Fact]
    public void TheSquadmateDialogLaysOutSelectsTogglesEquipAndUnlocksThroughTheBuyView()
    {
        // With the stub's 100-unit rect height, Gunner's expected anchored position is (58, -170).
        Run("show UI_Canvas_Front/UI_Panel_SquadmateDialog");
        RectTransform gunner = Find(Dialog + "UI_Panel_Squadmates/Gunner").GetComponent<RectTransform>();
        Assert.Equal(new Vector2(58f, -(55f + 15f + gunner.rect.height)), gunner.anchoredPosition);
        // The dialog opens on Rifleman, tinted green. Showing Marksman, not yet owned, tints that
        // card red, resets Rifleman to white and hides Select.
        Assert.Equal("Name: Rifleman", Text(Dialog + "UI_Panel_SquadmateInfo/UI_Text_Name"));
        Assert.Equal("#94FF99FF", Color(Dialog + "UI_Panel_Squadmates/Rifleman"));

        Call(Dialog + "UI_Panel_Squadmates/Marksman", "Show");
        Assert.Equal("Name: Marksman", Text(Dialog + "UI_Panel_SquadmateInfo/UI_Text_Name"));
        Assert.Equal("#FF8587FF", Color(Dialog + "UI_Panel_Squadmates/Marksman"));
        Assert.Equal("#FFFFFFFF", Color(Dialog + "UI_Panel_Squadmates/Rifleman"));
        Assert.False(Shown(Dialog + "UI_Panel_SquadmateInfo/UI_Button_Select"));
        // Unlock closes the dialog and selects Marksman on the squad screen, where 4000 money
        // covers its 3000 price.
        Call("UI_Panel_SquadmateDialog", "Unlock");
        Assert.False(Shown("UI_Panel_SquadmateDialog"));
        Assert.True(Shown(Squad + "Marksman/UI_Panel_Active"));
        Run("pref DATAKEY_MONEY_TOTAL 4000");
        Call("UI_Panel_Squad/UI_Panel_SquadmateInfo", "BuyWithMoney");
        Assert.Equal("MARKSMAN", Text(SquadInfo + "UI_Panel_Properties/UI_Text_Name"));
        Assert.True(Shown(SquadInfo + "UI_Button_Equip"));
        Assert.False(Shown(SquadInfo + "UI_Button_Money_Buy"));

        // Select/Unselect toggles equip, and the squad cards follow
        Run("show UI_Canvas_Front/UI_Panel_SquadmateDialog");
        // Reopened, the dialog is back on Rifleman. Each Equip toggles it, and both the squad
        // card's mark and the button text follow.
        Call("UI_Panel_SquadmateDialog", "Equip");
        Assert.Equal("UNSELECT", Text(Dialog + "UI_Panel_SquadmateInfo/UI_Button_Select/Text"));
        Assert.True(Shown(Dialog + "UI_Panel_Squadmates/Rifleman/UI_Image_Equipped"));
        Assert.True(Shown(Squad + "Rifleman/UI_Image_Equip"));
        Call("UI_Panel_SquadmateDialog", "Equip");
        Assert.Equal("SELECT", Text(Dialog + "UI_Panel_SquadmateInfo/UI_Button_Select/Text"));
        Assert.False(Shown(Squad + "Rifleman/UI_Image_Equip"));

        // a fourth is refused, as on the squad screen
        Global.SetEquippedSquadmateID(new ArrayList { 1, 2, 3 });
        // With ids 1 to 3 equipped, equipping Rifleman (id 0) is refused and the list stays as it
        // was.
        Call("UI_Panel_SquadmateDialog", "Equip");
        Assert.Equal("You can't lead more than 3 squadmates.", Message());
        Assert.Equal(new ArrayList { 1, 2, 3 }, Global.GetEquippedSquadmateID());
    }

    [Fact]
    public void SkinsAreSelectedBoughtWithMoneyOrGoldAndEquippedAndThePreviewFollows()
    {
        // Desert Ranger is owned and equipped, so its price is hidden; Arctic Scout lists 8000
        // money and 80 gold.
        Start("DATAKEY_MONEY_TOTAL 6000\nDATAKEY_GOLD_TOTAL 79");
        Assert.Equal("DESERT RANGER", Text(Skins + "UI_Panel_SkinInfo/UI_Panel_Properties/UI_Text_SkinName"));
        Assert.True(Shown(Skins + "UI_Panel_SkinList/DesertRanger/UI_Image_Equip"));
        Assert.False(Shown(Skins + "UI_Panel_SkinList/DesertRanger/UI_Panel_SkinInfo/UI_Panel_Price"));
        Assert.Equal("8000", Text(Skins + "UI_Panel_SkinList/ArcticScout/UI_Panel_SkinInfo/UI_Panel_Price/UI_Text_Price"));
        Assert.Equal("80", Text(Skins + "UI_Panel_SkinList/ArcticScout/UI_Panel_SkinInfo/UI_Panel_Gold/UI_Text_Price"));

        // Selecting a skin swaps the active model under the 3D preview. 79 gold is one short of
        // 80, so the gold purchase opens the purchase panel and skin 2 stays unowned.
        Call(Skins + "UI_Panel_SkinList/ArcticScout", "SelectSkin");
        Assert.True(Program.Find("UI_Skin_3D/SA_Character/SA_Char_Arctic").activeSelf);
        Assert.False(Program.Find("UI_Skin_3D/SA_Character/SA_Char_Desert").activeSelf);
        Call(Skins + "UI_Panel_SkinInfo", "PurchaseWithGold");
        Assert.True(Shown("UI_Panel_Purchase"));
        Assert.False(Global.IsMySkin(2));

        // Urban Commando is bought with money: 6000 - 5000 leaves $1,000 and its price hides.
        // Equip then moves the equip mark from Desert Ranger and hides the Equip button.
        Call(Skins + "UI_Panel_SkinList/UrbanCommando", "SelectSkin");
        Assert.False(Shown(Skins + "UI_Panel_SkinList/ArcticScout/UI_Panel_Active"));
        Assert.True(Program.Find("UI_Skin_3D/SA_Character/SA_Char_Urban").activeSelf);
        Assert.Equal("URBAN COMMANDO", Text(Skins + "UI_Panel_SkinInfo/UI_Panel_Properties/UI_Text_SkinName"));
        Call(Skins + "UI_Panel_SkinInfo", "PurchaseWithMoney");
        Assert.Equal("$1,000", Text("UI_Panel_Top/UI_Text_Money"));
        Assert.EndsWith("Urban Commando.", Message());
        Assert.False(Shown(Skins + "UI_Panel_SkinList/UrbanCommando/UI_Panel_SkinInfo/UI_Panel_Price"));
        Assert.True(Shown(Skins + "UI_Panel_SkinInfo/UI_Button_Equip"));
        Call(Skins + "UI_Panel_SkinInfo", "Equip");
        Assert.True(Shown(Skins + "UI_Panel_SkinList/UrbanCommando/UI_Image_Equip"));
        Assert.False(Shown(Skins + "UI_Panel_SkinList/DesertRanger/UI_Image_Equip"));
        Assert.False(Shown(Skins + "UI_Panel_SkinInfo/UI_Button_Equip"));
    }

    [Fact]
    public void SuppliesShowTheirPricesAndTheBuyDialogBuysOneUnitWithMoneyOrGold()
    {
        // Grenades cost 300 money or 3 gold, sniper ammo shows no gold price, and the info panel's
        // first supply is named BOMB.
        Start("DATAKEY_MONEY_TOTAL 400\nDATAKEY_GOLD_TOTAL 5");
        string grenade = Supplies + "UI_Panel_SupplyList/Grenade/";
        Assert.Equal("300", Text(grenade + "UI_Panel_SupplyInfo/UI_Panel_Price/UI_Text_Price"));
        Assert.Equal("3", Text(grenade + "UI_Panel_SupplyInfo/UI_Panel_Gold/UI_Text_Price"));
        Assert.False(Shown(Supplies + "UI_Panel_SupplyList/Sniper_Bullet/UI_Panel_SupplyInfo/UI_Panel_Gold"));
        Assert.Equal("BOMB", Text(Supplies + "UI_Panel_SupplyInfo/UI_Panel_Properties/UI_Text_SupplyName"));

        // One money buy (400 - 300 = 100) and one gold buy (5 - 3 = 2) give 2 grenades, shown on
        // the card, in the dialog and in the info panel.
        Call(Supplies + "UI_Panel_SupplyInfo", "ShowBuyDialog");
        Assert.Equal("GRENADE", Text("UI_Panel_BuySupply/UI_Text_Name"));
        Run("call UI_Canvas_Front BuySupplyWithMoney\ncall UI_Canvas_Front BuySupplyWithGold");
        Assert.Equal("2", Text(grenade + "UI_Image_Supply/UI_Panel_Count/UI_Text_Count"));
        Assert.Equal("2", Text("UI_Panel_BuySupply/UI_Text_Amount"));
        Assert.Equal("2", Text(Supplies + "UI_Panel_SupplyInfo/UI_Panel_Properties/UI_Panel_Property/Value"));
        Assert.Equal("$100", Text("UI_Panel_Top/UI_Text_Money"));
        Assert.Equal("2", Text("UI_Panel_Top/UI_Text_Gold"));
        // $100 is short of 300, so the next money buy opens the purchase panel and the count stays
        // 2.
        Run("call UI_Canvas_Front BuySupplyWithMoney");
        Assert.True(Shown("UI_Panel_Purchase"));
        Assert.Equal(2, Global.GetSupplyAmount(SupplyType.Grenade));

        // ammo has no gold price: the dialog hides that button and buying with gold takes nothing
        Call(Supplies + "UI_Panel_SupplyList/Sniper_Bullet", "ShowBuyDialog");
        // The buy dialog for sniper ammo hides its gold button, and a gold buy adds nothing.
        Assert.False(Shown("UI_Panel_BuySupply/UI_Button_Gold_Buy"));
        Run("call UI_Canvas_Front BuySupplyWithGold");
        Assert.Equal(0, Global.GetSupplyAmount(SupplyType.Sniper_Bullet));
    }

    [Fact]
    public void MoneyPacksReachTheStoreWhichAnswersUnpaidUnlessATestMakesItPay()
    {
        // GameTest sets AppStore.pays to false, so the first pack reports an incomplete purchase
        // and money stays 0. Once pays is true, the 75000 pack is credited.
        Run("show UI_Canvas_Front/UI_Panel_Purchase");
        Assert.Equal("30000", Text("UI_Panel_Purchase/money_30000/UI_Panel_Amount/UI_Text_Amount"));
        Assert.Equal("$4.99", Text("UI_Panel_Purchase/money_30000/UI_Text_Price"));
        Call("UI_Panel_Purchase/money_30000", "Buy");
        Assert.Equal("The purchase was not completed.", Message());
        Assert.Equal(0, Global.GetCurrentMoney());

        AppStore.pays = true;
        Call("UI_Panel_Purchase/money_75000", "Buy");
        Assert.Equal("$75,000", Text("UI_Panel_Top/UI_Text_Money"));
    }

    [Fact]
    public void RestoreShowsTheSyncDialogAndTheTopBarShowsTheSavedLevelAndEnergy()
    {
        Start("DATAKEY_PLAYER_EXP 80\nDATAKEY_GAME_ENERGY 3");
        // The restore button is shown before it is called, and restoring shows the RESTORE dialog.
        Run("show UI_Canvas_Front/UI_Panel_Purchase\nshow UI_Canvas_Front/UI_Panel_Purchase/UI_Button_Restore\ncall UI_Canvas_Front/UI_Panel_Purchase/UI_Button_Restore RestorePurchases");
        Assert.Equal("Your purchases have been restored.", Message());
        Assert.Equal("RESTORE", Text("UI_Panel_Dialog/UI_Text_Title"));

        // 80 exp is LVL3, which spans 75 to 250, so progress is 5/175. 3 of 5 energy fills 0.6,
        // and with no money pref the top bar shows $0.
        Assert.Equal("LVL3", Text("UI_Panel_Top/UI_Panel_Level/UI_Text_Level"));
        Assert.Equal((80 - 75) / 175f, Find("UI_Panel_Top/UI_Panel_Level/UI_Image_LevelProgress").GetComponent<Image>().fillAmount, 4);
        Assert.Equal(0.6f, Find("UI_Panel_Top/UI_Panel_Energy/UI_Image_EnergyProgress").GetComponent<Image>().fillAmount, 4);
        Assert.Equal("Quality: 0", Text("UI_Panel_Top/UI_Text_Debug"));
        Assert.Equal("$0", Text("UI_Panel_Top/UI_Text_Money"));
    }
}
