/*
 * Checks buying units: the price taken, where the unit appears and the stats it gets from its
 * kind's upgrade table, the store when coins run short, and a unit and an enemy fighting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UnitTests : LevelTest
{
    /// <summary>
    /// Single requires exactly one table component per unit kind.
    /// </summary>
    static PlayerEconmy Econmy(PlayerEconmy.Unit unit)
    {
        return UnityEngine.Object.FindObjectsOfType<PlayerEconmy>().Single(e => e.UnitType == unit);
    }

    [Fact]
    public void BuyingAUnitTakesThePriceAndPlacesItWithItsLevelStats()
    {
        Play();
        L.Do("buy 0");
        // The first unit costs 100 of the 1000 coins, and the next is priced at 105.
        Assert.Equal(900, L.Coins.TotalAmount);
        Assert.Equal("900", Text("Coins"));
        Assert.Equal("105", Text("UnitPrice"));
        var unit = L.Spawn._spawned.Single();
        Assert.Equal(new Vector3(-5, 0, 0), unit.transform.position);
        // Level 0 stats: 69 damage and 300 health, the first row of unit A's table.
        Assert.Equal(69f, unit.GetComponent<Movement>()._damageAmount, 3);
        Assert.Equal(300f, unit.GetComponent<HealthTracker>().Health);
        Assert.Equal(16f, unit.GetComponent<Movement>().AttackChance);
    }

    [Fact]
    public void ShortOfCoinsTheStoreOpensAndNothingIsTaken()
    {
        Saved(coins: 100);
        Play();
        L.Do("buy 0");
        // With 100 coins the first buy takes all of them; the second can't be paid, so the store
        // opens and no unit is added.
        Assert.Equal(0, L.Coins.TotalAmount);
        Assert.False(L.Store.activeSelf);
        L.Do("buy 0");
        Assert.True(L.Store.activeSelf);
        Assert.Equal(0, L.Coins.TotalAmount);
        Assert.Single(L.Spawn._spawned);
    }

    [Fact]
    public void EachKindGetsTheRowOfItsOwnTable()
    {
        // Set before Play, so the unit B bought takes row 3 of its own table.
        PlayerPrefs.SetInt("UnitB", 3);
        Play();
        L.Do("buy 1");
        var unit = L.Spawn._spawned.Single();
        var row = Econmy(PlayerEconmy.Unit.UnitB).Updates[3];
        Assert.Equal(row.Damage, unit.GetComponent<Movement>()._damageAmount);
        Assert.Equal(row.Health, unit.GetComponent<HealthTracker>().Health);
        Assert.Equal(row.stunDuration, unit.GetComponent<Movement>().StunDuration);
    }

    [Fact]
    public void UnitsAndEnemiesShootEachOther()
    {
        Play();
        Engine.Run(12.5f);
        var first = Enemies().OrderBy(e => e.transform.position.x).First();
        Assert.True(first.transform.position.x < -2);
        // After 12.5 s the first enemy is past x -2; while Blocked sits at (-4.6, 0, 0) the enemy
        // fires and the unit does not shoot, and once Blocked moves to (-3, 3, 0) the enemy dies
        // within 3 s.
        L.Blocked.position = new Vector3(-4.6f, 0, 0);
        L.Do("buy 0");
        var unit = L.Spawn._spawned.Single();
        var bar = UnityEngine.Object.FindObjectsOfType<FollowPosition>().Single(f => f.TargetPosition.parent == unit.transform);
        Engine.Run(0.5f);
        Assert.Equal("Fire", first.GetComponent<Animator>().state);
        Assert.False(unit.GetComponent<Movement>().isShooting);
        L.Blocked.position = new Vector3(-3, 3, 0);
        Engine.Run(3);
        Assert.False(first);
        Assert.True(SaveData.Instance.Soul >= 2);
        float health = unit.GetComponent<HealthTracker>().Health;
        Assert.True(health < 300);
        Assert.Equal(health / 300, bar.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        Assert.Equal(unit.transform.position + new Vector3(0, 1, 0), bar.transform.position);
    }
}
