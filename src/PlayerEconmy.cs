/*
 * Precomputes a table of per-level stats for one unit kind in Awake, and SpawnPlayer indexes that
 * table by the unit's level. Each row boosts one stat, chosen by cycling through UpdateType, on
 * top of the previous row, so boosts compound. The special-effect values come from the base values
 * alone, and the soul cost grows by BaseSoulRequired per row.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Sirenix.OdinInspector;
public class PlayerEconmy : MonoBehaviour
{
    [InfoBox("Just an Identifer to detect the econmy of Units", InfoMessageType.Info)]
    public Unit UnitType;
    public bool Edit;
    [Serializable]
    public struct Update
    {
        public float Health;
        public float Damage;
        public float BonusDamage;
        public float NegativeDamage;
        public float stunDuration;
        public float slow;
        public float Critical;
        public float Bleed;
        public float RequiredSoul;
    }
    public enum Stats
    {
        Damage,
        Health,
        BonusDamage,
        NegativeDamage
    }

    /// <summary>
    /// These values 0 to 3 also serve as indices into SpawnPlayer.Players, so the two orders must
    /// match.
    /// </summary>
    public enum Unit
    {
        UnitA,
        UnitB,
        UnitC,
        UnitD,
    }
    [EnableIf("Edit")]
    public float Damage = 60;
    [EnableIf("Edit")]
    public float Health = 300;
    [EnableIf("Edit")]
    public float Boost = 0.15f;
    [EnableIf("Edit")]
    public float BonusDamage = 20;
    [EnableIf("Edit")]
    public float NegativeDamage = 20;
    [EnableIf("Edit")]
    public float stunDuration = 0.75f;
    [EnableIf("Edit")]
    public float Slow = 30;
    [EnableIf("Edit")]
    public float critical = 10;
    [EnableIf("Edit")]
    public float bleed = 15;
    [EnableIf("Edit")]
    public float BaseSoulRequired = 300;
    public Stats[] UpdateType;
    public int NoOfUpdate = 20;
    public List<Update> Updates = new List<Update>();
    void Awake()
    {
        int UpdateIndex = 0;
        float TempDamage = Damage;
        float TempHealth = Health;
        float TempBonusDamage = BonusDamage;
        float TempNegDamage = NegativeDamage;
        float TempStun = stunDuration;
        float TempSlow = Slow;
        float TempCritical = critical;
        float TempBleed = bleed;
        float TempSoulRequired = 0;
        // UpdateType needs at least one entry, since index 0 is read and the cycle takes a modulo
        // by its length; rows are appended, so row i is level i only if Updates starts empty.
        for (int i = 0; i < NoOfUpdate; i++)
        {
            Update U = new Update();
            switch (UpdateType[UpdateIndex])
            {
                case Stats.Damage:
                    // With Boost 0.15, Damage 60, Health 300 and UpdateType [Damage, Health], row
                    // 0 has damage 69, row 1 keeps 69 and raises health to 345, and row 2 has
                    // damage 79.35.
                    TempDamage = TempDamage * Boost + TempDamage;
                    break;
                case Stats.Health:
                    TempHealth = TempHealth * Boost + TempHealth;
                    break;
                case Stats.BonusDamage:
                    TempBonusDamage = TempBonusDamage * Boost + TempBonusDamage;
                    break;
                case Stats.NegativeDamage:
                    // This stat shrinks instead: 20 becomes 17 after one step.
                    TempNegDamage = TempNegDamage - TempNegDamage * Boost;
                    break;
            }
            // Row i needs (i + 1) times BaseSoulRequired, for example 300, 600 and 900.
            TempSoulRequired+= BaseSoulRequired;
            U.Damage = TempDamage;
            U.Health = TempHealth;
            U.BonusDamage = TempBonusDamage;
            U.NegativeDamage = TempNegDamage;

            // The four Temp values read here never change, so every row gets the same rounded
            // value; for example, bleed 15 gives 15 + 15 * 0.05 = 15.75, which rounds to 16.
            U.stunDuration =Mathf.Round( TempStun + TempStun * Boost/3);
            U.slow = Mathf.Round(TempSlow + TempSlow * Boost/3);
            U.Critical = Mathf.Round(TempCritical + TempCritical * Boost/3);
            U.Bleed = Mathf.Round(TempBleed + TempBleed * Boost/3);
            U.RequiredSoul=TempSoulRequired;
            
            UpdateIndex++;
            UpdateIndex %= UpdateType.Length;
            Updates.Add(U);
        }
    }
}
