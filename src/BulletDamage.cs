/*
 * Applies a projectile's hit to the opposing side and then removes the projectile. Start schedules
 * a fallback destroy and precomputes raised and reduced damage from DamageRef. OnTriggerEnter2D
 * accepts only colliders whose tag matches the side named in OposingTeam and sends them
 * ReduceHealth. It may also spawn a Blast that carries a copy of DamageRef, and for enemies it may
 * attach one status component chosen by _specialDamage.
 */
using UnityEngine;
using System;
using Sirenix.OdinInspector;
public class BulletDamage : MonoBehaviour
{
    /// <summary>
    /// Seconds before a projectile that hits nothing is destroyed; Start passes it to Destroy.
    /// </summary>
    public float AutoDestroyTime= 5;
    [Serializable]
    public struct Damage
    {
        public float DamageAmount;
        public PlayerEnemy.Type OposingTeam;
        public PlayerEnemy.Type ShootTeam;
        public PlayerEnemy.TeamColor BonusDamage;
        public PlayerEnemy.TeamColor NegativeDamage;
        public float BonusDamagePercentage;
        public float NegativeDamagePercentage;
    }
    [Serializable]
    public struct SpecialDamage
    {
        public bool useSpecial;
        public Movement.Special AttackType;
        public float BaseDamage;
        public float StunDuration;
    }
    public Damage DamageRef;
    public SpecialDamage _specialDamage;

    public float DestroyTime;
    public bool IsExplosive;
    [ShowIf("IsExplosive", true)]
    public GameObject Blast;
    PlayerEnemy.TeamColor OpponentTeamColor;
    /// <summary>
    /// Filled once by CalculateDamages in Start, so later changes to DamageRef do not update these
    /// two values.
    /// </summary>
    float BonusDamage;
    float NegativeDamage;
    // Use this for initialization
    void Start()
    {
        Destroy(gameObject, AutoDestroyTime);
        CalculateDamages(DamageRef.DamageAmount);
    }
    void OnTriggerEnter2D(Collider2D Col)
    {
        switch (DamageRef.OposingTeam)
        {
            case PlayerEnemy.Type.Player:
                if (Col.CompareTag("Player"))
                {
                    // Player targets take the flat DamageAmount; the color modifiers apply only to
                    // enemies.
                    Col.SendMessage("ReduceHealth", DamageRef.DamageAmount);
                    if (IsExplosive)
                    {
                        GameObject A=Instantiate(Blast, Col.transform.position, Quaternion.identity);
                        // Instantiate defers the copy's Start, so this struct copy of DamageRef is
                        // in place before the Blast computes its own damages from it.
                        A.GetComponent<BulletDamage>().DamageRef = DamageRef;
                       
                    }
                    Destroy(gameObject, DestroyTime);
                }
                break;
            case PlayerEnemy.Type.Enemy:
                if (Col.CompareTag("Enemy"))
                {
                  
                    OpponentTeamColor = Col.GetComponent<PlayerEnemy>().MyColor;
                    if (!IsExplosive)
                    {
                        // With DamageAmount 60 and both percentages at 20, an enemy of the
                        // BonusDamage color takes 72, one of the NegativeDamage color takes 48 and
                        // any other takes 60; if both colors are equal, the bonus branch wins.
                        if (OpponentTeamColor == DamageRef.BonusDamage)
                        {
                            Col.SendMessage("ReduceHealth", BonusDamage);
                        }
                        else if (OpponentTeamColor == DamageRef.NegativeDamage)
                        {
                            Col.SendMessage("ReduceHealth", NegativeDamage);
                        }
                        else
                        {
                            Col.SendMessage("ReduceHealth", DamageRef.DamageAmount);
                        }
                    }
                    else if (IsExplosive) {
                        
                        // An explosive projectile deals no direct damage to the enemy; the Blast
                        // spawned at the projectile's position does.
                        GameObject A=Instantiate(Blast, transform.position, Quaternion.identity);
                        A.GetComponent<BulletDamage>().DamageRef = DamageRef;
                    }
                    // An effect is added only when the target lacks that component, so repeat hits
                    // neither stack nor refresh an effect already running.
                    if (_specialDamage.useSpecial)
                    {
                        switch (_specialDamage.AttackType)
                        {
                            case Movement.Special.Bleed:
                                if (!Col.gameObject.GetComponent<Bleeding>())
                                {
                                    Col.gameObject.AddComponent<Bleeding>();
                                    // AddComponent runs Awake before this assignment, so Bleeding
                                    // reads Damage in Start.
                                    Col.gameObject.GetComponent<Bleeding>().Damage = _specialDamage.BaseDamage;
                                }
                                break;
                            case Movement.Special.Stun:
                                if (!Col.gameObject.GetComponent<Stun>())
                                {
                                    Col.gameObject.AddComponent<Stun>();
                                    Col.gameObject.GetComponent<Stun>().stunTime = _specialDamage.StunDuration;
                                }
                                break;
                            case Movement.Special.Slow:
                                if (!Col.gameObject.GetComponent<SlowDown>())
                                {
                                    // SlowDown gets no value from this projectile.
                                    Col.gameObject.AddComponent<SlowDown>();
                                }
                                break;
                            case Movement.Special.Critical:
                                if (!Col.gameObject.GetComponent<Critical>())
                                {
                                    Col.gameObject.AddComponent<Critical>();
                                    Col.gameObject.GetComponent<Critical>().Damage = _specialDamage.BaseDamage;
                                }
                                break;
                        }
                    }
                    Destroy(gameObject, DestroyTime);
                }
                break;
        }
    }
    /// <summary>
    /// Percentages are whole numbers: with _amount 80 and 25 on both sides, BonusDamage is 100 and
    /// NegativeDamage is 60.
    /// </summary>
    void CalculateDamages(float _amount)
    {
        BonusDamage = _amount + (DamageRef.BonusDamagePercentage/ 100 * _amount);
        NegativeDamage = _amount - ((DamageRef.NegativeDamagePercentage / 100) * _amount);
    }
}
