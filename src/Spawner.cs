/*
 * Runs a level's enemy waves. Start scales unit counts, health and damage by the level number and
 * starts WaveSpawn. Each enemy gets a reference to this spawner, and when kills drop the Dead
 * count to zero the next wave starts. After TotalWaves normal waves a boss spawns instead, and
 * killing it completes the task.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.UI;

public class Spawner : MonoBehaviour
{
    [ReadOnly]
    public float BossHealth;
    [ReadOnly]
    public float BossDamage;
    public float Multiplier = 0.05f;
    public int TotalWaves = 19;
    public Transform[] SpawnPositions;
    public GameObject[] EnemyPrefabs;
    public GameObject[] BossesPrefab;
    public int LevelNumber = 1;
    [ReadOnly]
    public float StartUnitWave = 2;
    [ReadOnly]
    public float EndUnitWave = 10;
    [ReadOnly]
    public float Health = 100;
    [ReadOnly]
    public float Damage = 10;
    public Transform BossSpawnPos;
    public Text Souls_Text;
    public Text Wave_Text;

    int WaveNumber;
    int numberofSpawn;
    int spawned = 0;
    bool Boss;

    int lastSpawnPos;
    int waveParity;

    private void Start()
    {
        LevelNumber = GameManager.Instance.CurrentLevel;

        // Each level above 1 adds Multiplier to every value, and the increases compound. At level
        // 3, Health goes 100 → 105 → 110.25 and rounds to 110.
        for (int i = 1; i < LevelNumber; i++)
        {
            StartUnitWave = (StartUnitWave * Multiplier) + StartUnitWave;
            EndUnitWave = (EndUnitWave * Multiplier) + EndUnitWave;
            Health = (Health * Multiplier) + Health;
            Damage = (Damage * Multiplier) + Damage;          
        }

        if (LevelNumber == 1)
        {
            BossHealth = 1500;
        }
        else
        {
            // This uses the unrounded Health and EndUnitWave, because rounding only happens below.
            BossHealth = (Health * EndUnitWave * 30);
        }

        // This works out to Damage × 1.025. For example, Damage 10 gives (10 + 10.5) / 2 = 10.25,
        // which rounds to 10.
        BossDamage = (Damage + ((Damage * Multiplier) + Damage)) / 2f;

        StartUnitWave = Mathf.Round(StartUnitWave);
        EndUnitWave = Mathf.Round(EndUnitWave);
        Health = Mathf.Round(Health);
        Damage = Mathf.Round(Damage);
        BossHealth = Mathf.Round(BossHealth);
        BossDamage = Mathf.Round(BossDamage);

        numberofSpawn = Mathf.RoundToInt(StartUnitWave);
        Souls_Text.text = SaveData.Instance.Soul.ToString();

        StartCoroutine(WaveSpawn());
    }

    public int Dead
    {
        get { return spawned; }
        // Every assignment adds 2 souls, whatever value is written. A boss kill ends the task.
        // Otherwise, reaching zero or below starts the next wave, and progress is saved.
        set 
        {
            spawned = value;
            SaveData.Instance.Soul += 2;
            Souls_Text.text = SaveData.Instance.Soul.ToString();

            if (Boss == true)
            {
                GameManager.Instance.TaskComplete();
            }
            else
            {
                if (spawned <= 0)
                {
                    StartCoroutine(WaveSpawn());
                }
                GSF_SaveLoad.SaveProgress();
            }
        }
    }

    IEnumerator WaveSpawn()
    {
        // The wave size must be updated before the WaveNumber check, so the boss wave also
        // advances the size counter.
        spawned = 0;
        CalculateNextSpawnAmount();

        if (WaveNumber < TotalWaves)
        {
            // The count holds the whole wave from the start, so a kill during the 0.5 s gaps
            // cannot take it to zero and start a second overlapping wave early.
            spawned = numberofSpawn;
            for (int i = 0; i < numberofSpawn; i++)
            {
                GameObject Enemy = Instantiate(EnemyPrefabs[Random.Range(0, EnemyPrefabs.Length)], 
                    SpawnPositions[newUniqueSpawnPosition()].position, 
                    Quaternion.Euler(new Vector3(0, 180, 0)));

                Enemy.GetComponent<HealthTracker>().Health = Health;            
                Enemy.GetComponent<Movement>()._damageAmount = Damage;
                Enemy.GetComponent<Movement>()._spawner = this;
                yield return new WaitForSeconds(0.5f);
            }

            // WaveNumber only rises after the last enemy of a wave is spawned, 0.5 s apart.
            WaveNumber++;
        }
        else
        {
            GameObject Enemy = Instantiate(BossesPrefab[Random.Range(0, BossesPrefab.Length)], 
                BossSpawnPos.position, 
                Quaternion.Euler(new Vector3(0, 180, 0)));

            Enemy.GetComponent<HealthTracker>().Health = BossHealth;
            Enemy.GetComponent<Movement>()._damageAmount = BossDamage;
            Enemy.GetComponent<Movement>()._spawner = this;
            spawned++;
            // The flag is set as the boss spawns, so killing it at any time ends the level.
            Boss = true;
            yield return new WaitForSeconds(1);
        }

        // The displayed total is TotalWaves + 1 because the boss counts as the last wave.
        Wave_Text.text = WaveNumber + "/" + (TotalWaves + 1);

        yield return new WaitForSeconds(0);
        
    }

    /// <summary>
    /// This keeps drawing until the index differs from the previous one. lastSpawnPos starts at 0,
    /// so index 0 is also skipped on the very first pick.
    /// </summary>
    int newUniqueSpawnPosition()
    {
        if (SpawnPositions.Length <= 1)
        {
            return 0;
        }

        int choose = Random.Range(0, SpawnPositions.Length);

        if (choose == lastSpawnPos)
        {
            return newUniqueSpawnPosition();
        }
        else
        {
            lastSpawnPos = choose;
            return choose;
        }
    }

    void CalculateNextSpawnAmount()
    {
        // waveParity alternates 0 and 1, so the size grows by 2 only on every other call and is
        // capped at the rounded EndUnitWave.
        if (numberofSpawn < EndUnitWave)
        {
            // Tracing StartUnitWave 2 and EndUnitWave 10 gives wave sizes of 2, 4, 4, 6, 6, 8, 8,
            // 10, 10 and so on.
            if (waveParity == 0)
            {
                waveParity = 1;
            }
            else if (waveParity == 1)
            {
                numberofSpawn += 2;

                if (numberofSpawn >= Mathf.RoundToInt(EndUnitWave))
                {
                    numberofSpawn = Mathf.RoundToInt(EndUnitWave);
                }

                waveParity = 0;
            }
        }
    }
}
