using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh as the host does: an empty save and the Menu scene.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Global.GAME_STATUS = Constants.GameStatus.None;
        AppStore.pays = false;
        Program.Start();
    }
}
