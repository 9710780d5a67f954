/*
 * Pans the camera sideways against the Horizontal input axis once per frame, unless SpawnPlayer
 * reports a unit being dragged, and keeps x between NegClampX and PosClampX.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
public class MoveCamera : MonoBehaviour
{
    public float speed = 0.1f;
    public float PosClampX;
    public float NegClampX;
    // Update is called once per frame
    void LateUpdate()
    {
        if (!SpawnPlayer.Instance.IsDragging)
        {
            transform.Translate(-CrossPlatformInputManager.GetAxis("Horizontal") * speed, 0f, 0f);
            if (transform.position.x > PosClampX)
            {
                // Clamping also resets y to 0 and z to -6.
                transform.position = new Vector3(PosClampX, 0, -6);
            }
            if (transform.position.x < NegClampX)
            {
                transform.position = new Vector3(NegClampX, 0, -6);
            }
        }
    }
}
