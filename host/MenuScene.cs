/*
 * Builds the menu scene in one call to Build. It creates a Settings object, a camera, and a
 * UI_Canvas_Front root whose children are made by path through Scenes.Ui and the local Add helper.
 * The loops over settings.squad, playerSkins, supplies and moneyPack make one tile each, and the
 * first squadmate, skin and supply are marked selected. Prefabs for mission entries, mission
 * groups and squadmate buttons come from Engine.NewPrefab and are handed to the scripts holding
 * them. Every panel is built active, and the dialogs and tutorial are switched off only at the
 * end, after all their children exist.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityIAP;
using static Scenes;

/// <summary>
/// The menu scene: the settings, the skin preview and the front canvas with the menu's screens and dialogs, each
/// holding the named children its script looks up, with one tile per configured squadmate, skin, supply and money
/// pack. The screens start shown and the dialogs hidden; UIController shows the tutorial until it is passed.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        // The settings are loaded first because the tile loops below read its arrays.
        Settings settings = Scenes.NewSettings();
        new GameObject("MainCamera", typeof(Camera), typeof(CameraSwing)).tag = "MainCamera";
        GameObject canvas = new GameObject("UI_Canvas_Front", typeof(RectTransform));
        Transform front = canvas.transform;

        // the top bar
        Add<Text>(front, "UI_Panel_Top/UI_Text_Money", "UI_Panel_Top/UI_Text_Gold", "UI_Panel_Top/UI_Text_Debug", "UI_Panel_Top/UI_Panel_Level/UI_Text_Level");
        Add<Image>(front, "UI_Panel_Top/UI_Panel_Level/UI_Image_LevelProgress", "UI_Panel_Top/UI_Panel_Energy/UI_Image_EnergyProgress");
        // Add reuses an object that already exists at a path. UI_Text_Money gets its Text above
        // and its UIMoneyText here. The Gold text has its type set to Gold, while the Money one
        // keeps UIMoneyText's default type.
        Add<UIMoneyText>(front, "UI_Panel_Top/UI_Text_Money");
        Add<UIMoneyText>(front, "UI_Panel_Top/UI_Text_Gold").type = UIMoneyText.Type.Gold;
        Add<UITextDebug>(front, "UI_Panel_Top/UI_Text_Debug");
        Add<UIPlayerLevel>(front, "UI_Panel_Top/UI_Panel_Level");
        Add<UIPlayerEnergy>(front, "UI_Panel_Top/UI_Panel_Energy");

        // the missions: a group prefab that makes one mission entry per mission, each with three objective rows
        Transform mission = Engine.NewPrefab("UI_Panel_Mission").transform;
        Add<Button>(mission, "UI_Button_Play");
        // Objective rows are numbered 1 to 3, and each UIMissionObjective id is that number cast
        // to ObjectiveId. For example, UI_Panel_Objective2 gets (ObjectiveId)2.
        for (int id = 1; id <= 3; id++)
        {
            Add<Image>(mission, "UI_Panel_Objective" + id + "/UI_Image_Star");
            Add<Text>(mission, "UI_Panel_Objective" + id + "/UI_Text_Objective");
            Add<UIMissionObjective>(mission, "UI_Panel_Objective" + id).id = (UIMissionObjective.ObjectiveId)id;
        }
        Transform group = Engine.NewPrefab("UI_Panel_MissionGroup").transform;
        Add<Text>(group, "UI_Text_Name");
        Add<RectTransform>(group, "UI_Button_Unlock", "UI_Panel_Missions");
        group.gameObject.AddComponent<UIMissionGroup>().missionPrefab = mission;
        group.gameObject.SetActive(false); // saved hidden: UIMissionGroups fills a copy before showing it
        Add<RectTransform>(front, "UI_Panel_Missions/UI_Panel_Groups");
        Add<Button>(front, "UI_Panel_Missions/UI_Button_Previous", "UI_Panel_Missions/UI_Button_Next");
        // The missions panel holds UIMissionGroups and receives the group prefab, next to the
        // empty UI_Panel_Groups container and the previous and next buttons.
        Add<UIMissionGroups>(front, "UI_Panel_Missions").missionGroupPrefab = group;

        // the squad: a card per squadmate, the first one selected, and the info panel that sells and equips
        foreach (SquadSetting squad in settings.squad)
        {
            // Cards are placed by squadmateName. Two entries with the same name would land on one
            // card and give it a second UISquadmate.
            Transform card = Ui(front, "UI_Panel_Squad/UI_Panel_Squadmates/" + squad.squadmateName);
            Add<Text>(card, "UI_Panel_Bar/UI_Panel_Name/UI_Text_Name", "UI_Panel_Bar/UI_Panel_Level/UI_Text_Level",
                "UI_Panel_SquadmateInfo/UI_Text_GunName", "UI_Panel_SquadmateInfo/UI_Text_Power", "UI_Panel_SquadmateInfo/UI_Text_MaxPower",
                "UI_Panel_SquadmateInfo/UI_Text_HP", "UI_Panel_SquadmateInfo/UI_Text_MaxHP", "UI_Image_Squadmate/UI_Panel_Unlock_Level/UI_Text_Unlock_Level");
            Add<Image>(card, "UI_Image_Squadmate");
            Add<RectTransform>(card, "UI_Image_Equip", "UI_Panel_Active");
            UISquadmate script = card.gameObject.AddComponent<UISquadmate>();
            script.gunType = squad.gunType;
            // Only the first configured squadmate starts selected. settings.squad[0] is read
            // inside the loop, so an empty squad list makes no cards and never indexes it.
            script.selected = squad == settings.squad[0];
        }
        // Every card shares this one info panel, which is built once after the cards.
        Transform info = Ui(front, "UI_Panel_Squad/UI_Panel_SquadmateInfo");
        Add<Text>(info, "UI_Panel_Properties/UI_Text_Name", "UI_Panel_Properties/UI_Panel_Property/UI_Panel_Value/Value");
        Add<Text>(info, "UI_Button_Money_Buy/UI_Text_Money", "UI_Button_Gold_Buy/UI_Text_Money");
        Add<RectTransform>(info, "UI_Button_Equip", "UI_Button_Unequip");
        info.gameObject.AddComponent<UISquadmateInfo>();

        // the skins: a tile per skin, the first one selected, the info panel, and the preview with one mesh per skin
        for (int i = 0; i < settings.playerSkins.Length; i++)
        {
            Transform tile = Ui(front, "UI_Panel_Skins/UI_Panel_SkinList/" + settings.playerSkins[i].name);
            Add<Text>(tile, "UI_Panel_SkinInfo/UI_Panel_Price/UI_Text_Price", "UI_Panel_SkinInfo/UI_Panel_Gold/UI_Text_Price");
            Add<Image>(tile, "UI_Image_Skin");
            Add<RectTransform>(tile, "UI_Image_Equip", "UI_Panel_Active");
            UISkin script = tile.gameObject.AddComponent<UISkin>();
            // skinID is the skin's index, so the i-th tile stands for playerSkins[i]. Only index 0
            // starts selected.
            script.skinID = i;
            script.selected = i == 0;
        }
        Transform skinInfo = Ui(front, "UI_Panel_Skins/UI_Panel_SkinInfo");
        Add<Text>(skinInfo, "UI_Panel_Properties/UI_Text_SkinName", "UI_Panel_Properties/UI_Panel_Property_Sex/Value", "UI_Panel_Properties/UI_Panel_Property_Age/Value");
        Add<Text>(skinInfo, "UI_Button_Money_Buy/UI_Text_Money", "UI_Button_Gold_Buy/UI_Text_Money");
        Add<RectTransform>(skinInfo, "UI_Button_Equip");
        skinInfo.gameObject.AddComponent<UISkinInfo>();
        Transform character = Scenes.Child(new GameObject("UI_Skin_3D").transform, "SA_Character").transform;
        // The preview root UI_Skin_3D holds SA_Character, with one mesh child per skin. Only index
        // 0 is active, matching the tile selected above.
        for (int i = 0; i < settings.playerSkins.Length; i++) Scenes.Child(character, settings.playerSkins[i].meshName).SetActive(i == 0);
        // UIController goes on the canvas and is given the UI_Skin_3D root, which is the
        // character's parent, not the character itself.
        canvas.AddComponent<UIController>().UI_Skin_3D = character.parent;

        // the supplies: a tile per supply, the first one selected, and the info panel
        foreach (SupplySetting supply in settings.supplies)
        {
            // Tiles are named by the string form of supplyType, and only the first supply starts
            // selected. An empty supply list makes no tiles.
            Transform tile = Ui(front, "UI_Panel_Supplies/UI_Panel_SupplyList/" + supply.supplyType);
            Add<Text>(tile, "UI_Panel_SupplyInfo/UI_Panel_Price/UI_Text_Price", "UI_Panel_SupplyInfo/UI_Panel_Gold/UI_Text_Price",
                "UI_Panel_SupplyInfo/UI_Text_Description", "UI_Image_Supply/UI_Panel_Count/UI_Text_Count");
            Add<Image>(tile, "UI_Image_Supply");
            Add<RectTransform>(tile, "UI_Panel_Active");
            UISupply script = tile.gameObject.AddComponent<UISupply>();
            script.supplyType = supply.supplyType;
            script.selected = supply == settings.supplies[0];
        }
        Transform supplyInfo = Ui(front, "UI_Panel_Supplies/UI_Panel_SupplyInfo");
        Add<Text>(supplyInfo, "UI_Panel_Properties/UI_Text_SupplyName", "UI_Panel_Properties/UI_Panel_Property/Value", "UI_Panel_Properties/UI_Text_Description");
        supplyInfo.gameObject.AddComponent<UISupplyInfo>();

        // the dialogs, hidden until opened
        Transform details = Ui(front, "UI_Panel_SquadmateDetails");
        Add<Text>(details, "UI_Text_Name", "UI_Panel_Squadmate/UI_Text_GunName", "UI_Panel_Squadmate/UI_Panel_Level/UI_Text_Level",
            "UI_Panel_Upgrade/UI_Panel_Action/UI_Button_Upgrade/UI_Text_Price", "UI_Panel_Upgrade/UI_Panel_Action/UI_Button_Upgrade_Gold/UI_Text_Price", "UI_Panel_Upgrade/UI_Text_Description");
        Add<Image>(details, "UI_Panel_Avatar/UI_Image_Squad");
        // The HP and Power rows share one layout. Each gets a value text, a value-up text and a
        // bar image nested under UI_Image_Bar.
        foreach (string property in new[] { "UI_Panel_HP", "UI_Panel_Power" })
        {
            Add<Text>(details, "UI_Panel_Squadmate/UI_Panel_Properties/" + property + "/UI_Text_Value", "UI_Panel_Squadmate/UI_Panel_Properties/" + property + "/UI_Text_ValueUp");
            Add<Image>(details, "UI_Panel_Squadmate/UI_Panel_Properties/" + property + "/UI_Image_Bar/UI_Image_BarValue");
        }
        details.gameObject.AddComponent<UISquadmateDetails>();

        // This prefab is not made through Ui, so its RectTransform is added explicitly.
        // UI_Image_Lock starts visible, while UI_Image_Equipped starts hidden.
        Transform button = Engine.NewPrefab("UI_Button_Squadmate").AddComponent<RectTransform>();
        button.gameObject.AddComponent<Image>();
        Add<Image>(button, "UI_Image_Avatar");
        Add<RectTransform>(button, "UI_Image_Lock");
        Add<RectTransform>(button, "UI_Image_Equipped").gameObject.SetActive(false); // saved hidden: only owned ones set it
        button.gameObject.AddComponent<UISquadmateButton>();
        Add<RectTransform>(front, "UI_Panel_SquadmateDialog/UI_Panel_Popup/UI_Panel_Squadmates");
        Transform dialogInfo = Ui(front, "UI_Panel_SquadmateDialog/UI_Panel_Popup/UI_Panel_SquadmateInfo");
        Add<Text>(dialogInfo, "UI_Text_Level", "UI_Text_Name", "UI_Text_Gun", "UI_Text_Power", "UI_Text_HP", "UI_Button_Select/Text");
        Add<Button>(dialogInfo, "UI_Button_Select", "UI_Button_Unlock");
        // The dialog script sits on the dialog root and receives the squadmate button prefab.
        Add<UISquadmateDialog>(front, "UI_Panel_SquadmateDialog").uiButtonSquadmatePrefab = button;

        Add<Text>(front, "UI_Panel_UnlockMissionGroup/UI_Panel_Popup/UI_Panel_Message/UI_Text_Message");
        Add<UIUnlockMissionGroupDialog>(front, "UI_Panel_UnlockMissionGroup");

        for (int i = 0; i < settings.moneyPack.Length; i++)
        {
            // Tiles are named by casting the index to Pack, so tile i takes Pack's name for value
            // i. An index with no named Pack value would give a numeric name.
            Transform tile = Ui(front, "UI_Panel_Purchase/" + (Pack)i);
            Add<Text>(tile, "UI_Panel_Amount/UI_Text_Amount", "UI_Text_Price");
            Add<Image>(tile, "UI_Image_Money");
            tile.gameObject.AddComponent<UIMoneyPack>().moneyPack = (Pack)i;
        }
        Add<UIMoneyRestore>(front, "UI_Panel_Purchase/UI_Button_Restore");

        Add<Text>(front, "UI_Panel_BuySupply/UI_Text_Name", "UI_Panel_BuySupply/UI_Text_Amount",
            "UI_Panel_BuySupply/UI_Button_Money_Buy/UI_Text_Price", "UI_Panel_BuySupply/UI_Button_Gold_Buy/UI_Text_Price");
        Add<RectTransform>(front, "UI_Panel_OfferedAd");
        Add<Text>(front, "UI_Panel_Dialog/UI_Text_Title", "UI_Panel_Dialog/UI_Text_Message", "UI_Panel_Dialog/UI_Button_Close/Text");
        Add<Image>(front, "UI_Panel_Dialog/UI_Image");
        // front.Find looks up direct children by name. Every listed panel has been created above,
        // so each lookup finds its object, and the panels are hidden only after their contents are
        // built.
        foreach (string hidden in new[] { "UI_Panel_SquadmateDetails", "UI_Panel_SquadmateDialog", "UI_Panel_UnlockMissionGroup", "UI_Panel_Purchase", "UI_Panel_BuySupply", "UI_Panel_OfferedAd", "UI_Panel_Dialog" })
            front.Find(hidden).gameObject.SetActive(false);

        // the tutorial, shown by UIController: its steps in order, each shown by UITutorial
        for (int step = 1; step <= 3; step++) Ui(front, "UI_Tutorial/UI_Panel_Popup/UI_Panel_Tutorial/UI_Panel_Step" + step).gameObject.SetActive(false);
        Add<UITutorial>(front, "UI_Tutorial");
        front.Find("UI_Tutorial").gameObject.SetActive(false);
    }

    /// <summary>Adds a component to the object at each path below parent; returns the last one added.</summary>
    static T Add<T>(Transform parent, params string[] paths) where T : Component
    {
        T added = null;
        // Each path gets its own component, and the last one is returned. With no paths the result
        // is null, and a repeated path gets a second T.
        foreach (string path in paths) added = Ui(parent, path).gameObject.AddComponent<T>();
        return added;
    }
}
