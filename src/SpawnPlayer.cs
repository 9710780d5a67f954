/*
 * Creates player units on request, pays for them through CoinsManager and applies per-level stats
 * from the matching PlayerEconmy table. Awake registers the singleton and collects the scene's
 * PlayerEconmy objects. SpawnThisPlayer then instantiates, configures and records each unit in
 * _spawned, which FieldOfView's tank mode scans for targets, and the public UpdatePlayerStats
 * reapplies stats to units already placed. IsDragging is shared state: StopCamDragging sets it and
 * MoveCamera reads it.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;
public class SpawnPlayer : MonoBehaviour {
    public GameObject[] Players;
    public Transform InitialSpawn;
    [ReadOnly]
    public List<GameObject> _spawned = new List<GameObject>();
    [InfoBox("Ye variable camera ko rokne k liye kh jb playe drag ho to camera still rahe",InfoMessageType.Info)]
    public bool IsDragging;
    public static SpawnPlayer Instance;
    public GameObject Store;
    PlayerEconmy[] Econmy;
    void Awake() {
        if (Instance == null)
        {
            Instance = this;
        }
        // FindObjectsOfType returns only active objects, so each PlayerEconmy must be active when
        // this runs.
        Econmy = FindObjectsOfType<PlayerEconmy>();
    }
    int LayerIndex = 1;
    public void SpawnThisPlayer(int Index) {
        // CanPlaceUnit deducts the price when it succeeds; on failure no unit appears and the
        // Store panel opens.
        if (CoinsManager.Instance.CanPlaceUnit())
        {
            GameObject Spawned = Instantiate(Players[Index], InitialSpawn.position, InitialSpawn.rotation);
            UpdatePlayerStats(Spawned, true,Index);
          
            // Each new unit gets a higher sortingOrder, so later units draw over earlier ones.
            Spawned.GetComponent<SpriteRenderer>().sortingOrder = LayerIndex;
            LayerIndex++;
            _spawned.Add(Spawned);
        }
        else {
            Store.SetActive(true);
        }
    }
    void UpdatePlayerStats(GameObject Spawned,bool Spawning, int Index) {
        int Level=0;
        if (Spawning)
        {
            Level = FindUnitLevel(Index);
        }
        else {
            Level = FindUnitLevel((int)Spawned.GetComponent<PlayerEnemy>()._unitType);
        }
        // Each unit kind reads its own PlayerEconmy, matched by UnitType. Level comes from
        // GameManager and must be below NoOfUpdate.
        PlayerEconmy PEconmy = System.Array.Find(Econmy, e => (int)e.UnitType == (Spawning ? Index : (int)Spawned.GetComponent<PlayerEnemy>()._unitType));
        Spawned.GetComponent<Movement>()._damageAmount = PEconmy.Updates[Level].Damage;
        // Health is set only for new units, so a refresh keeps each unit's current health.
        if (Spawning) {
            Spawned.GetComponent<HealthTracker>().Health= PEconmy.Updates[Level].Health;
        }
        Spawned.GetComponent<Movement>().BonusDamagePercent = PEconmy.Updates[Level].BonusDamage;
        Spawned.GetComponent<Movement>().NegativeDamagePercent = PEconmy.Updates[Level].NegativeDamage;
        // Bleed, Critical and Slow units take a chance value from the row, while Stun units take a
        // duration.
        switch (Spawned.GetComponent<Movement>().AttackType)
        {
            case Movement.Special.Bleed:
                Spawned.GetComponent<Movement>().AttackChance = PEconmy.Updates[Level].Bleed;
                break;
            case Movement.Special.Critical:
                Spawned.GetComponent<Movement>().AttackChance = PEconmy.Updates[Level].Critical;
                break;
            case Movement.Special.Slow:
                Spawned.GetComponent<Movement>().AttackChance = PEconmy.Updates[Level].slow;
                break;
            case Movement.Special.Stun:
                Spawned.GetComponent<Movement>().StunDuration = PEconmy.Updates[Level].stunDuration;
                break;
        }
    }
    /// <summary>
    /// Maps a unit kind to its level in GameManager. Unknown indices return level 0.
    /// </summary>
    int FindUnitLevel(int Index) {
       if (Index ==(int)PlayerEconmy.Unit.UnitA)
       {
            return GameManager.Instance.UnitA;
       }
       else  if (Index == (int)PlayerEconmy.Unit.UnitB)
       {
            return GameManager.Instance.UnitB;
       }
       else  if (Index == (int)PlayerEconmy.Unit.UnitC)
        {
            return GameManager.Instance.UnitC;
        }
        else if (Index == (int)PlayerEconmy.Unit.UnitD)
        {
            return GameManager.Instance.UnitD;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Refreshes every spawned unit that is still alive, for example after an upgrade.
    /// </summary>
    public void UpdatePlayerStats() {
        foreach (GameObject item in _spawned)
        {
            // The 0 is ignored because Spawning is false; each unit's kind comes from its
            // PlayerEnemy._unitType.
            if (item != null) UpdatePlayerStats(item, false, 0);
        }
    }
}
