/*
 * Checks the upgrade panel and the table behind it: the panel pauses play, shows a unit's stats
 * with the next level's gain, spends souls per level, and groups levels into tiers of four. The
 * table tests read each kind's rows directly, and the last test follows a dead enemy's soul to the
 * counter.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : LevelTest
{
    [Fact]
    public void ThePanelPausesUpgradesWithSoulsAndCloseResumes()
    {
        Play();
        L.Do("buy 0");
        SaveData.Instance.Soul = 70;
        L.Do("upgrade");
        Assert.Equal(0, Time.timeScale);
        // At level 0 damage shows no gain, since rows 0 and 1 both hold 69, while health shows +
        // 45, from 300 to 345.
        Assert.Equal("69", Text("Damage"));
        Assert.Equal("300<color=green> + 45</color>", Text("Health"));
        Assert.Equal("20 %", Text("Bonus"));
        Assert.Equal("- 20 %", Text("Negative"));
        Assert.Equal("20", Text("Cost"));
        Assert.Equal("70", Text("UpgradeSouls"));
        Assert.Equal(Color.red, L.Upgrade.BonusDamageIcon.color);
        Assert.Equal(Color.blue, L.Upgrade.NegativeDamageIcon.color);
        Assert.Equal("Icon03", L.Upgrade.Attacks[3].GetComponent<Image>().sprite.name);

        // Level 1 costs 20 souls (70 - 20 = 50); the next gain is 69 to 79.35, shown as 10, and
        // level 2 costs 40.
        L.Do("up");
        Assert.Equal(50, SaveData.Instance.Soul);
        Assert.Equal("50", Text("Souls"));
        Assert.Equal(1, L.Manager.UnitA);
        Assert.Equal("69<color=green> + 10</color>", Text("Damage"));
        Assert.Equal("40", Text("Cost"));
        L.Do("up");
        Assert.Equal(10, SaveData.Instance.Soul);
        // Level 3 costs 60 but only 10 souls are left, so nothing is spent, the unit stays at
        // level 2 and the store opens.
        L.Do("up");
        Assert.Equal(10, SaveData.Instance.Soul);
        Assert.Equal(2, L.Manager.UnitA);
        Assert.True(L.Store.activeSelf);

        // Selecting soldier 3 switches the bonus icon colour and the attack sprites to that
        // kind's.
        L.Do("soldier 3");
        Assert.Equal(Color.yellow, L.Upgrade.BonusDamageIcon.color);
        Assert.Equal("Icon33", L.Upgrade.Attacks[3].GetComponent<Image>().sprite.name);
        L.Do("close");
        Assert.Equal(1, Time.timeScale);
        Assert.False(L.UpgradePanel.activeSelf);
        // The unit already placed now has level 2's damage.
        Assert.Equal(79.35f, L.Spawn._spawned.Single().GetComponent<Movement>()._damageAmount, 3);
    }

    [Fact]
    public void ClosingAfterAUnitDiedResumesPlay()
    {
        Play();
        L.Do("buy 0");
        L.Do("buy 2");
        Kill(L.Spawn._spawned[0].transform);
        Engine.Run(2);
        L.Do("upgrade");
        L.Do("close");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TiersFillFourLevelsEach()
    {
        PlayerPrefs.SetInt("UnitA", 4);
        Play();
        L.Do("upgrade");
        // Level 4 fills tier A; only tier B's attack button is enabled, and the highlighter sits
        // on it.
        Assert.Equal(new[] { "4/4", "0/4", "0/4", "0/4", "0/4" }, new[] { "TierA", "TierB", "TierC", "TierD", "TierE" }.Select(Text));
        Assert.Equal(new[] { false, true, false, false, false }, L.Upgrade.Attacks.Select(b => b.interactable));
        Assert.Equal(L.Upgrade.Attacks[1].transform, L.Upgrade.HighlighterAttacks.parent);
        L.Manager.UnitA = 5;
        L.Do("soldier 0");
        Assert.Equal("1/4", Text("TierB"));
        // 19 is the last of the 20 rows, so damage reads Full and neither the upgrade button nor
        // any attack button is enabled.
        L.Manager.UnitA = 19;
        L.Do("soldier 0");
        Assert.Equal("Full", Text("Damage"));
        Assert.Equal("4/4", Text("TierE"));
        Assert.False(L.Upgrade.UpgradeButton.interactable);
        Assert.All(L.Upgrade.Attacks, b => Assert.False(b.interactable));
    }

    [Fact]
    public void TheTableCompoundsItsBoostsInTurn()
    {
        Play();
        var a = UnityEngine.Object.FindObjectsOfType<PlayerEconmy>().Single(e => e.UnitType == PlayerEconmy.Unit.UnitA).Updates;
        var d = UnityEngine.Object.FindObjectsOfType<PlayerEconmy>().Single(e => e.UnitType == PlayerEconmy.Unit.UnitD).Updates;
        Assert.Equal(20, a.Count);
        // Boosts take turns: row 1 raises health 15 % (300 × 1.15 = 345), row 2 damage (69 × 1.15
        // = 79.35); unit D's negative damage drops 15 % (20 × 0.85 = 17).
        Assert.Equal(new[] { 69f, 69f, 79.35f }, a.Take(3).Select(u => u.Damage).ToArray());
        Assert.Equal(new[] { 300f, 345f, 345f }, a.Take(3).Select(u => u.Health).ToArray());
        Assert.Equal(new[] { 20f, 40f, 60f }, a.Take(3).Select(u => u.RequiredSoul).ToArray());
        Assert.Equal(new[] { 20f, 17f }, d.Take(2).Select(u => u.NegativeDamage).ToArray());
        Assert.Equal((1f, 32f, 10f, 16f), (a[0].stunDuration, a[0].slow, a[0].Critical, a[0].Bleed));
    }

    [Fact]
    public void ADeadEnemysSoulFliesToTheCounter()
    {
        Play();
        Engine.Run(0.1f);
        var enemy = Enemies().Single();
        Kill(enemy);
        Engine.Run(Engine.Step);
        var soul = UnityEngine.Object.FindObjectOfType<SoulCollection>();
        Vector3 counter = GameObject.FindGameObjectWithTag("SoulCurrency").transform.position;
        float start = Vector3.Distance(soul.transform.position, counter);
        Engine.Run(0.25f);
        // A quarter second in, the soul is closer to the counter but not there; by 0.55 s it is
        // gone and counted.
        Assert.InRange(Vector3.Distance(soul.transform.position, counter), 0.01f, start - 0.01f);
        Engine.Run(0.3f);
        Assert.False(soul);
        Assert.Equal("2", Text("Souls"));

        var plain = Enemies().Single(e => !e._dead);
        // Without ShowSoul or a prefab no soul flies, yet the kill still adds its 2 souls.
        plain.ShowSoul = false;
        plain.SoulPrefab = null;
        Kill(plain);
        Engine.Run(plain.DestroyTime);
        Assert.False(plain);
        Assert.Null(UnityEngine.Object.FindObjectOfType<SoulCollection>());
        Assert.Equal("4", Text("Souls"));
    }
}
