/*
 * Moves this object in a straight line toward a point at Speed units per second; MoveTowards stops
 * exactly on the point, and Move stays true after arrival.
 */
using UnityEngine;

public class Navigation : MonoBehaviour {

    Vector2 TargetEnd;
    float Speed;
    bool Move;
    public void SetDestination(Vector2 Point,float _speed) {
        TargetEnd = Point;
        Speed = _speed;
        Move = true;
    }
    public void Stop(float _speed) {
        Move = false;
        Speed = _speed;
    }
    // Update is called once per frame
    void Update () {
		if (Move) {
            transform.position = Vector2.MoveTowards(transform.position, TargetEnd,Speed*Time.deltaTime) ;
        }
	}
}
