/*
 * Checks that coins, souls, level and unit upgrades saved in one run are loaded in the next, and
 * that a fresh save keeps its defaults.
 */
using UnityEngine;
using Xunit;

public class SaveTests : LevelTest
{
    [Fact]
    public void ProgressSavedByOneGameManagerIsLoadedByTheNext()
    {
        Play();
        L.Do("buy 0");
        SaveData.Instance.Soul = 30;
        L.Do("upgrade");
        L.Do("up");
        L.Do("close");
        // Expected next run: 1000 - 100 = 900 coins, 30 - 20 = 10 souls, and level 2 from
        // TaskComplete.
        L.Manager.TaskComplete();

        Engine.Reset();
        Play();
        Assert.Equal(900, L.Coins.TotalAmount);
        Assert.Equal(10, SaveData.Instance.Soul);
        Assert.Equal(2, L.Manager.CurrentLevel);
        Assert.Equal(1, L.Manager.UnitA);
        Assert.Equal(0, L.Manager.UnitB);
    }

    [Fact]
    public void ANewGameKeepsTheDefaults()
    {
        Play();
        Assert.Equal(1, L.Manager.CurrentLevel);
        Assert.Equal(1000, L.Coins.TotalAmount);
        Assert.Equal(0, SaveData.Instance.Soul);
    }
}
