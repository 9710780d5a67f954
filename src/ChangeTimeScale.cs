/*
 * Sets the global Time.timeScale, so it pauses or speeds up everything that uses scaled time.
 */
using UnityEngine;

public class ChangeTimeScale : MonoBehaviour
{
    public void ChangeTimeSale(float value)
    {
        Time.timeScale = value;
    }
}
