using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh as the host does: an empty save and the Menu scene. Whatever the
/// game logs as an error or exception during the test fails it.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter stderr = Console.Error;
    readonly StringWriter errors = new StringWriter();

    protected GameTest()
    {
        Console.SetError(errors);
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Global.GAME_STATUS = Constants.GameStatus.None;
        AppStore.pays = false;
        Program.Start();
    }

    public void Dispose()
    {
        Console.SetError(stderr);
        Assert.Equal(string.Empty, errors.ToString());
    }
}
