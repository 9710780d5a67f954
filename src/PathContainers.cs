/*
 * In Awake, sets ActualPath to the last entry of Paths whose own GameObject is active.
 */
using UnityEngine;

public class PathContainers : MonoBehaviour {
    public PolyNav2D[] Paths;
    public PolyNav2D ActualPath;
    void Awake() {
        foreach (var item in Paths)
        {
            if (item.gameObject.activeSelf)
            {
                ActualPath = item;
            }
        }
    }
}
