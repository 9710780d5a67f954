// Stand-in for PolyNav: the navigation mesh and agent as plain components.
public class PolyNav2D : UnityEngine.MonoBehaviour
{
}

public class PolyNavAgent : UnityEngine.MonoBehaviour
{
}
