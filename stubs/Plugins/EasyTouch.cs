// Stand-in for EasyTouch's QuickDrag: a plain component whose presence marks a unit as draggable;
// the host delivers the drag events to the unit's scripts.
namespace HedgehogTeam.EasyTouch
{
    public class QuickDrag : UnityEngine.MonoBehaviour
    {
    }
}
