using UnityEngine;

/// <summary>
/// The units of the game scene: the enemy and squad prefabs the settings and the missions name, and the
/// AI nodes they spawn from, walk and take cover at.
/// </summary>
public static class Units
{
    public static void Build(Settings settings)
    {
    }
}
