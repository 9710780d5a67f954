/*
 * Moves the tutorial on one step when a Totorial exists in the scene, and does nothing otherwise.
 */
using UnityEngine;

public class ChangeTask : MonoBehaviour
{
    public void ShowNextTask()
    {
        if (FindObjectOfType<Totorial>())
        {
            FindObjectOfType<Totorial>().ShowNext();
        }
    }
}
