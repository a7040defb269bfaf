using UnityEngine;

/// <summary>
/// The menu scene: the settings and the front canvas with the menu's screens.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        Scenes.NewSettings();
        new GameObject("UI_Canvas_Front", typeof(RectTransform)).AddComponent<UIController>();
    }
}
