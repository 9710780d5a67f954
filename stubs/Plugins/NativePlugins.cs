// Stand-in for Voxel Busters' native plugins (VoxelBusters.NativePlugins): a toast is printed.
namespace VoxelBusters.NativePlugins
{
    public enum eToastMessageLength { SHORT, LONG }

    public class UI
    {
        public void ShowToast(string message, eToastMessageLength length) { UnityEngine.Debug.Log("Toast: " + message); }
    }

    public static class NPBinding
    {
        public static readonly UI UI = new UI();
    }
}
