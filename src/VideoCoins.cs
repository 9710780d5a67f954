/*
 * Behaviour offering a public, parameterless AddCoins call to other objects.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using Sirenix.OdinInspector;

public class VideoCoins : MonoBehaviour
{
    public void AddCoins()
    {
    }
}
