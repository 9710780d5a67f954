/*
 * Checks waves: a killed wave brings the next, each kill gives two souls, killing the boss wins
 * and stores the next level, enemy stats grow with the level, and an enemy reaching the base
 * loses.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests : LevelTest
{
    static void KillAll()
    {
        foreach (var e in Enemies()) Kill(e);
    }

    [Fact]
    public void AKilledWaveBringsTheNextAndTwoSoulsAKill()
    {
        Play();
        Kill(Enemies().Single());
        Engine.Run(1.2f);
        Assert.Single(Enemies());
        Assert.Equal("1/20", Text("Wave"));
        KillAll();
        // Two kills at two souls each make 4.
        Assert.Equal(4, SaveData.Instance.Soul);
        Assert.Equal("4", Text("Souls"));
        Engine.Run(2.5f);
        Assert.Equal(4, Enemies().Length);
        Assert.Equal("2/20", Text("Wave"));
    }

    [Fact]
    public void KillingTheBossWinsAndStoresTheNextLevel()
    {
        Play();
        Movement boss = null;
        string seen = "0/20";
        // Up to 2000 steps of 0.1 s; each wave is killed once when its label changes, until an
        // enemy named Boss appears, which comes after wave 19/20.
        for (int i = 0; i < 2000 && boss == null; i++)
        {
            Engine.Run(0.1f);
            boss = Enemies().FirstOrDefault(m => m.name.StartsWith("Boss"));
            if (boss == null && Text("Wave") != seen)
            {
                seen = Text("Wave");
                KillAll();
            }
        }
        Assert.Equal("19/20", seen);
        Assert.Equal(1500, boss.GetComponent<HealthTracker>().Health);
        // The boss alone doesn't end the level; only its death opens LevelComplete and stops time.
        Engine.Run(1.1f);
        Assert.False(L.Manager.LevelComplete.activeSelf);
        Kill(boss);
        Assert.True(L.Manager.LevelComplete.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Engine.Reset();
        Play();
        Assert.Equal(2, L.Manager.CurrentLevel);
    }

    [Fact]
    public void StatsCompoundByLevel()
    {
        Saved(level: 3);
        Play();
        // Level-3 values, and the first enemy takes the spawner's health and damage.
        Assert.Equal(110, L.Spawner.Health);
        Assert.Equal(11, L.Spawner.Damage);
        Assert.Equal(2, L.Spawner.StartUnitWave);
        Assert.Equal(11, L.Spawner.EndUnitWave);
        Assert.Equal(36465, L.Spawner.BossHealth);
        Assert.Equal(11, L.Spawner.BossDamage);
        var first = Enemies().Single();
        Assert.Equal(110, first.GetComponent<HealthTracker>().Health);
        Assert.Equal(11, first._damageAmount);
    }

    [Fact]
    public void AnEnemyAtTheBaseLosesTheLevel()
    {
        Play();
        // The enemy reaches the base between 16 s and 20 s.
        Engine.Run(16);
        Assert.False(L.Manager.LevelFailed.activeSelf);
        string log = Printed(() => Engine.Run(4));
        Assert.Contains("Game Loose", log);
        Assert.True(L.Manager.LevelFailed.activeSelf);
        Assert.False(L.Manager.LevelComplete.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }
}
