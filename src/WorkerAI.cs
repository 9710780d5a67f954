/*
 * Walks a worker toward points through its Navigation component at Speed, switching between the
 * RunUp and RunDown animation states. Awake caches both components and starts the first trip to
 * TargetPos, so Move works only after Awake.
 */
using UnityEngine;
using DG.Tweening;

public class WorkerAI : MonoBehaviour
{
    public Vector2 TargetPos;
    public float Speed = 1f;

    Animator Anim;
    Navigation Nav;

    /// <summary>
    /// Animator state names passed to Anim.Play.
    /// </summary>
    public string RunUp = "RunUp";
    public string RunDown = "RunDown";

    void Awake()
    {
        Nav = GetComponent<Navigation>();
        Anim = GetComponent<Animator>();

        Nav.SetDestination(TargetPos, Speed);
        Anim.Play(RunUp);
    }

    public void Move(Transform Target, bool Up)
    {
        if (Up == true)
        {
            Anim.Play(RunUp);
        }
        else
        {
            Anim.Play(RunDown);
        }

        // Only x and y are passed on; the target's z is dropped.
        Vector2 Pos = new Vector2(Target.position.x, Target.position.y);

        Nav.SetDestination(Pos, Speed);
    }
}
