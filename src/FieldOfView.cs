/*
 * Drives a unit's Movement toward shooting or moving on, rechecked every UpdateDelay seconds by a
 * coroutine started in Start. Ordinary units test one collider in a circle for angle and line of
 * sight. Tank units instead pick the nearest entry of SpawnPlayer's spawned list and compare its
 * distance with viewRadius. Both modes call Stop then Shoot to engage, and StopShooting,
 * MovetoPrimary or PlayIdle to disengage, while FindTarget lets StopCamDragging pause the ordinary
 * check during a drag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
public class FieldOfView : MonoBehaviour {
    [HideIf("isTank",true)]
    public float viewRadius;
    [HideIf("isTank", true)]
    public float viewAngle;
    [HideIf("isTank", true)]
    public float UpdateDelay=0.5f;

    [HideIf("isTank", true)]
    public LayerMask targetMask;
    [HideIf("isTank", true)]
    public LayerMask obstacleMask;
    [HideIf("isTank", true)]
    public Transform visibleTargets;
    public bool isTank;
    Transform Target;
    Transform CacheTarget;
    Collider2D targetsInViewRadius;
    /// <summary>
    /// Shortest distance recorded in tank mode; a nearer unit replaces Target, and the value is
    /// reset to 99999 only after Target has been destroyed.
    /// </summary>
    float dis = 99999;
    public bool Debug;
    bool alreadyShooting;
    public bool FindTarget = true;
    // Use this for initialization
    [ShowIf("isTank",true)]
	void Start () {
		if(!isTank)StartCoroutine (FindTargetsWithDelay (UpdateDelay));
        else StartCoroutine(FindTargetsWithDistance(UpdateDelay));
	}
	IEnumerator FindTargetsWithDelay(float delay){
		// Runs for the object's lifetime; Unity stops it when the object is destroyed or its
		// GameObject is deactivated.
		while (true) {
			yield return new WaitForSeconds (delay);
			FindVisibleTargets ();
		}
	}
    IEnumerator FindTargetsWithDistance(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            DoFindTarget();
        }
    }
    void DoFindTarget() {
        for (int i = 0; i < SpawnPlayer.Instance._spawned.Count; i++)
        {
            // Destroyed units stay in _spawned and compare equal to null, so they are skipped.
            if (SpawnPlayer.Instance._spawned[i]!=null && Vector3.Distance(transform.position, SpawnPlayer.Instance._spawned[i].transform.position) < dis)
            {
                dis = Vector3.Distance(transform.position, SpawnPlayer.Instance._spawned[i].transform.position);
                Target = SpawnPlayer.Instance._spawned[i].transform;
            }
        }
        if (dis <= viewRadius)
        {
            // Engages only when Movement is not already shooting, so a running Shoot is not
            // restarted on every check.
            if (!GetComponent<Movement>().isShooting)
            {
                GetComponent<Movement>().Stop();
                GetComponent<Movement>().Shoot(Target);
                alreadyShooting = true;
            }
        }
        else
        {

            GetComponent<Movement>().StopShooting();
            GetComponent<Movement>().MovetoPrimary();
        
           
            alreadyShooting = false;
        }
        // Runs after the range test, so the reset only affects the next check.
        if (Target == null)
        {
            dis = 99999;
            alreadyShooting = false;
        }
    }

    void FindVisibleTargets(){
        if (FindTarget)
        {
            // OverlapCircle returns a single collider on targetMask, so only that one is tested
            // even when several are in range.
            targetsInViewRadius = Physics2D.OverlapCircle(transform.position, viewRadius, targetMask);
            if (targetsInViewRadius)
            {
                Transform target = targetsInViewRadius.transform;
                Vector3 dirToTarget = (target.position - transform.position).normalized;
                // The cone is centred on transform.right: a viewAngle of 90 accepts targets within
                // 45 degrees of it.
                if (Vector3.Angle(transform.right, dirToTarget) < viewAngle / 2)
                {
                    if (Debug) print("Angle Matched");
                    float dstToTarget = Vector3.Distance(transform.position, target.position);
                    // A hit on obstacleMask between unit and target blocks the shot, and this
                    // check then leaves the current state as it is.
                    if (!Physics2D.Raycast(transform.position, dirToTarget, dstToTarget, obstacleMask))
                    {
                        if (Debug) print("Not Obstacle");
                        visibleTargets = target;
                        // Re-engages on a new target, or on the same one once Movement has stopped
                        // shooting.
                        if (CacheTarget != target ||!GetComponent<Movement>().isShooting)
                        {
                            if (Debug) print("Shooting");
                            GetComponent<Movement>().Stop();
                            GetComponent<Movement>().Shoot(target);
                            alreadyShooting = true;
                            CacheTarget = target;
                        }
                    }
                }
                else
                {
                    if (Debug) print("Angle Not Matched");
                    alreadyShooting = false;
                    GetComponent<Movement>().StopShooting();
                }
            }
            else
            {
                if (Debug) print("No Target Found");
                alreadyShooting = false;
                // With nothing in range, player units go idle while enemy units head back to their
                // primary destination.
                if (GetComponent<Movement>().ObjectType.ObjectType == PlayerEnemy.Type.Player)
                {
                    GetComponent<Movement>().PlayIdle();
                }
                else if (GetComponent<Movement>().ObjectType.ObjectType == PlayerEnemy.Type.Enemy)
                {
                    GetComponent<Movement>().MovetoPrimary();
                }
            }
        }
    }
    
}
