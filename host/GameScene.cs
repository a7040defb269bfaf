using UnityEngine;

/// <summary>
/// The game scene: the settings, the player rigs, the camera rig and the AI nodes.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        Scenes.NewSettings();
    }
}
