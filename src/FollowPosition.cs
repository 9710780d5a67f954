/*
 * Keeps this object on TargetPosition every frame and destroys it once the target is gone or
 * unset.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour {

	public Transform TargetPosition;
    
	// Update is called once per frame
	void Update () {
        if (TargetPosition)
        {
            transform.position = TargetPosition.position;
            
        }
        else {
            Destroy(gameObject );
        }
    }
}
