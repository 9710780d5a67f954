/*
 * Checks how a bullet's damage reaches an enemy: the colour bonus and penalty, the explosive shot,
 * the four special attacks with their timings, and how often a shooter picks a special. Most tests
 * take the first enemy with its health raised to 1000, put a bullet from a unit's prefab right on
 * it, filled as a real shot would be, then read the enemy's health, position and speed as time
 * runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : LevelTest
{
    Movement enemy;
    HealthTracker health;

    /// <summary>The first enemy, on its own in its lane, with health to spare.</summary>
    void FirstEnemy()
    {
        Play();
        // The short run lets the first enemy appear, and Single then fails unless there is exactly
        // one.
        Engine.Run(0.1f);
        enemy = Enemies().Single();
        health = enemy.GetComponent<HealthTracker>();
        // 1000 keeps every hit below a kill, so the health left shows the damage taken.
        health.Health = 1000;
    }

    /// <summary>A shot of unit K's bullet that reaches the enemy, as Movement.ShootEvent fills it.</summary>
    void Hit(int unit, float damage, Movement.Special special = Movement.Special.Bleed, bool useSpecial = false)
    {
        // The bullet starts at the enemy's own position, so two engine steps are enough for it to
        // hit.
        var bullet = UnityEngine.Object.Instantiate(L.Spawn.Players[unit].GetComponent<Movement>().BulletPrefab,
            enemy.transform.position, Quaternion.identity).GetComponent<BulletDamage>();
        bullet.DamageRef = new BulletDamage.Damage
        {
            DamageAmount = damage, ShootTeam = PlayerEnemy.Type.Player, OposingTeam = PlayerEnemy.Type.Enemy,
            BonusDamage = PlayerEnemy.TeamColor.Red, NegativeDamage = PlayerEnemy.TeamColor.Blue,
            BonusDamagePercentage = 20, NegativeDamagePercentage = 20,
        };
        bullet._specialDamage = new BulletDamage.SpecialDamage { useSpecial = useSpecial, AttackType = special, BaseDamage = 10, StunDuration = 1 };
        Engine.Run(2 * Engine.Step);
    }

    [Fact]
    public void ColourBonusAndPenaltyScaleHitsOnEnemies()
    {
        FirstEnemy();
        // With 60 damage and 20 percent either way, red (the bonus colour) takes 72, blue (the
        // penalty colour) takes 48, and green takes the plain 60.
        foreach (var (colour, taken) in new[] { (PlayerEnemy.TeamColor.Red, 72f), (PlayerEnemy.TeamColor.Blue, 48f), (PlayerEnemy.TeamColor.Green, 60f) })
        {
            enemy.GetComponent<PlayerEnemy>().MyColor = colour;
            health.Health = 1000;
            Hit(0, 60);
            Assert.Equal(1000 - taken, health.Health, 3);
        }
    }

    [Fact]
    public void AnExplosiveShotHitsThroughItsBlast()
    {
        FirstEnemy();
        enemy.GetComponent<PlayerEnemy>().MyColor = PlayerEnemy.TeamColor.Red;
        Hit(1, 60);
        // Unit 1's explosive bullet on a red enemy takes the same 72 as a direct red hit: 1000 -
        // 72 = 928.
        Assert.Equal(928, health.Health, 3);
    }

    [Fact]
    public void BleedDealsEightTicksOfOneAndAHalfTimesDamage()
    {
        FirstEnemy();
        Hit(0, 0, Movement.Special.Bleed, true);
        Engine.Run(2.5f);
        // Eight ticks of 15 (1.5 × BaseDamage 10) take 120, leaving 880, and the Bleeding
        // component is gone once they are done.
        Assert.Equal(880, health.Health, 3);
        Assert.Null(enemy.GetComponent<Bleeding>());
    }

    [Fact]
    public void CriticalDealsThreeTimesBaseDamageAndHaltsASecond()
    {
        FirstEnemy();
        Hit(0, 0, Movement.Special.Critical, true);
        // Three times BaseDamage 10 is 30, taken at once.
        Assert.Equal(970, health.Health, 3);
        // The enemy is still halted at 0.8 s and walking again by 1.3 s.
        float x = enemy.transform.position.x;
        Engine.Run(0.8f);
        Assert.Equal(x, enemy.transform.position.x);
        Engine.Run(0.5f);
        Assert.True(enemy.transform.position.x < x);
    }

    [Fact]
    public void StunHaltsAtOnceAndWalksOnAfterItsTime()
    {
        FirstEnemy();
        Hit(0, 0, Movement.Special.Stun, true);
        // Halted from the hit until past 0.8 s, with the stun particle playing; by 1.3 s it walks
        // and its Speed is back to 1.
        float x = enemy.transform.position.x;
        Engine.Run(0.8f);
        Assert.Equal(x, enemy.transform.position.x);
        Assert.True(enemy.StunParticle.isPlaying);
        Engine.Run(0.5f);
        Assert.True(enemy.transform.position.x < x);
        Assert.Equal(1, enemy.Speed);
    }

    [Fact]
    public void SlowHalvesSpeedForASecond()
    {
        FirstEnemy();
        Hit(0, 0, Movement.Special.Slow, true);
        Assert.Equal(0.5f, enemy.Speed);
        Assert.Equal(0.5f, enemy.Anim.speed);
        Engine.Run(1.1f);
        Assert.Equal(1, enemy.Speed);
    }

    [Fact]
    public void AChanceOfNPassesNOfAHundredAndNeverTwiceInARow()
    {
        FirstEnemy();
        L.Do("buy 0");
        var shooter = L.Spawn._spawned.Single().GetComponent<Movement>();
        shooter._Target = enemy.transform;
        // At chance 0 none of 1000 shots is special; at 100 specials alternate with plain shots,
        // giving 500. The first round's bullets are not special, so they add nothing to the second
        // count.
        foreach (var (chance, specials) in new[] { (0f, 0), (100f, 500) })
        {
            shooter.AttackChance = chance;
            for (int i = 0; i < 1000; i++) shooter.ShootEvent();
            Assert.Equal(specials, UnityEngine.Object.FindObjectsOfType<BulletDamage>().Count(b => b._specialDamage.useSpecial));
            Engine.Run(Engine.Step);
        }
    }
}
