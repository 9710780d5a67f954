using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// Hires workers at InitialSpawn, up to MaxCount of them, and counts only spawns made by this
/// instance.
/// </summary>
public class WorkerSpawn : MonoBehaviour
{
    public GameObject Worker;
    public Transform InitialSpawn;
    public GameObject Store;

    private int Count;
    public int MaxCount = 6;
    public Text SpawnCount;

    private void Start()
    {
        SpawnCount.text = Count + " / " + MaxCount;
    }

    public void SpawnWorker()
    {
        // The limit is checked first: at the limit the toast shows and no coins are taken.
        if (Count >= MaxCount || CoinsManager.Instance.CanPlaceWorker())
        {
            if(Count < MaxCount)
            {
                Instantiate(Worker, InitialSpawn.position, Quaternion.identity);
                // Count never decreases, so the limit covers all hires for the object's life.
                Count += 1;
                SpawnCount.text = Count + " / " + MaxCount;
            }
            else
            {
                NPBinding.UI.ShowToast("Worker Limit Reached", eToastMessageLength.LONG);
            }
        }
        else
        {
            Store.SetActive(true);
        }
    }
}
