/*
 * Drives one unit, either player or enemy, as read from its PlayerEnemy. Enemies walk through
 * Navigation toward the position of the object tagged "MainTarget" and stop to fire at any target
 * passed to Shoot. They resume walking when StopShooting is called, while players only switch
 * animations. Each shot either comes from a repeating coroutine or from an animation event calling
 * ShootEvent. That shot spawns a bullet, pushes it toward the target, and hands its BulletDamage a
 * record of the damage, the teams and, for players, colour-based bonus and penalty data, plus an
 * occasional special effect. Dead disables the unit and removes its components.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class Movement : MonoBehaviour
{
    /// <summary>
    /// Wraps _Speed, the speed the parameterless MovetoPrimary passes to Navigation.
    /// </summary>
    public float Speed { get { return _Speed;} set { _Speed = value; } }

    [Header("ReadOnly")]
    [ReadOnly]
    public Animator Anim;
    [ReadOnly]
    public Transform MainTarget;
    [ReadOnly]
    public Vector2 MainTargetVector;
    [ReadOnly]
    public Navigation Nav;
    [ReadOnly]
    public PlayerEnemy ObjectType;
    [ReadOnly]
    public Spawner _spawner;

    [Header("Changeable")]
    public float _Speed;
    public ParticleSystem StunParticle;

    [Header("Shooting")]
    public bool AnimationEventToShoot;

    public Transform SpawnPosition;

    public GameObject BulletPrefab;

    public float _damageAmount;
    public bool isHuman;

    public AudioSource Source;

    [Header("Animation Names")]
    public string Idle = "Idle";
    public string Run = "Run";
    public string Fire = "Fire";
    public string Death = "Death";
    public string Stun = "Stun";
    public string Critical = "Critical";

    public float Force = 10f;
    public float ShootDelay = 0.2f;

    [ReadOnly]
    public Transform _Target;

    /// <summary>
    /// Kept so StopShooting can stop the exact coroutine instance Shoot started.
    /// </summary>
    IEnumerator _shootCoroutine;

    /// <summary>
    /// True while ShootCoroutine is between shots, so a repeat Shoot call only changes _Target
    /// instead of starting a second loop.
    /// </summary>
    bool coroutine_running;

    [ReadOnly]
    public bool isShooting;

    [Header("Special")]
    public bool UseSpecial;
    [ShowIf("UseSpecial")]
    public Special AttackType;
    [ReadOnly]
    public float BonusDamagePercent = 20;
    [ReadOnly]
    public float NegativeDamagePercent = 20;
    [ShowIf("UseSpecial")]
    public float AttackChance;
    [ShowIf("AttackType", Special.Stun)]
    public float StunDuration;

    /// <summary>
    /// Whether the previous shot carried a special, and DOSpecial refuses two in a row.
    /// </summary>
    bool isLastSpecial;

    [ReadOnly]
    public bool _dead;

    public float DestroyTime = 1.5f;

    public bool ShowSoul;
    [ShowIf("ShowSoul")]
    public GameObject SoulPrefab;

    public bool ShowFire;
    [ShowIf("ShowFire")]
    public GameObject DeathFire;

    public enum Special
    {
        Bleed,
        Stun,
        Slow,
        Critical
    }

    /// <summary>
    /// Needs a scene object tagged "MainTarget" plus Navigation and PlayerEnemy on this object,
    /// because movement starts right away.
    /// </summary>
    void Awake()
    {
        Anim = GetComponent<Animator>();

        MainTarget = GameObject.FindGameObjectWithTag("MainTarget").transform;

        Nav = GetComponent<Navigation>();

        ObjectType = GetComponent<PlayerEnemy>();

        // The target position is read once here, so later moves of the main target are not
        // followed.
        MainTargetVector = new Vector2(MainTarget.position.x , MainTarget.position.y);

        //Start Moving
        MovetoPrimary();
    }

    public void MovetoPrimary()
    {
        if (ObjectType.ObjectType == PlayerEnemy.Type.Enemy)
        {
            //Move
            Nav.SetDestination(MainTargetVector,_Speed);

            UpdateAnimation(Run);
        }
    }

    /// <summary>
    /// Moves at the given speed without changing the stored _Speed.
    /// </summary>
    public void MovetoPrimary(float _speed)
    {
        if (ObjectType.ObjectType == PlayerEnemy.Type.Enemy)
        {
            //Move
            Nav.SetDestination(MainTargetVector,_speed);

            UpdateAnimation(Run);
        }
    }

    public void Stop()
    {
        if (ObjectType.ObjectType == PlayerEnemy.Type.Enemy)
        {
            Nav.Stop(0f);

            UpdateAnimation(Idle);
        }
     
    }

    public void DoStun()
    {
        if (ObjectType.ObjectType == PlayerEnemy.Type.Enemy)
        {
            // Halts now; with the stored speed at 0 a later MovetoPrimary() keeps it in place.
            Speed = 0;
            Nav.Stop(0f);
            StunParticle.Play();
        }
    }

    /// <summary>
    /// Has to be run with StartCoroutine. It holds an enemy still for one second and sends it
    /// walking again only if it has not died meanwhile.
    /// </summary>
    public IEnumerator DoCritical()
    {
        if (ObjectType.ObjectType == PlayerEnemy.Type.Enemy)
        {
            if (_dead == false)
            {
                Nav.Stop(0f);
            }

            yield return new WaitForSeconds(1f);

            if (_dead == false)
            {
                MovetoPrimary();
            }
        }
    }

    void UpdateAnimation(string State)
    {
        Anim.Play(State);
    }

    public void PlayIdle()
    {
        UpdateAnimation(Idle);
    }

    /// <summary>
    /// When AnimationEventToShoot is set, the Fire clip is expected to call ShootEvent itself, so
    /// no coroutine starts.
    /// </summary>
    public void Shoot(Transform Target)
    {
        isShooting = true;

        UpdateAnimation(Fire);

        _Target = Target;

        if(AnimationEventToShoot == false)
        {
            if(coroutine_running == false)
            {
                _shootCoroutine = ShootCoroutine();

                StartCoroutine(_shootCoroutine);
            }
            
        }
    }

    IEnumerator ShootCoroutine()
    {
        // A destroyed target converts to false, which ends the loop and leaves coroutine_running
        // false.
        while(_Target)
        {
            coroutine_running = true;

            ShootEvent();

            yield return new WaitForSeconds(ShootDelay);

            coroutine_running = false;
        }
    }

    public void ShootEvent()
    {
        isShooting = true;

        Source.Play();
        //spawn a bullet
        GameObject Bullet = Instantiate(BulletPrefab, SpawnPosition.position, SpawnPosition.rotation);

        //Get the direction for bullet
        Vector3 Dir = _Target.position - transform.position;

        //HEre is the new direction i need to go for shooting
        Vector3 newDir = _Target.position - Bullet.transform.position;

        // The push is scaled by frame time; e.g. Force 10 in a 0.02 s frame gives 1000 * 10 * 0.02
        // = 200 along the unit direction.
        Bullet.GetComponent<Rigidbody2D>().AddForce(newDir.normalized * 1000 * Force * Time.smoothDeltaTime);

        // Non-humans turn the whole unit toward the target, using the direction from the unit's
        // centre. Humans keep their own rotation and only turn the bullet along its flight
        // direction.
        if (!isHuman)
        {
            float angle = Mathf.Atan2(Dir.y, Dir.x) * Mathf.Rad2Deg;

            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else
        {
            Bullet.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(newDir.y, newDir.x) * Mathf.Rad2Deg, Vector3.forward);
        }

        //Damage Calculation
        //Here in ref i will gain all the reference i have for calculation
        BulletDamage Dam = Bullet.GetComponent<BulletDamage>();

        BulletDamage.Damage Ref = new BulletDamage.Damage();

        Ref.DamageAmount = _damageAmount;

        if(ObjectType.ObjectType == PlayerEnemy.Type.Enemy) //This is for Enemy calculations
        {
            Ref.ShootTeam = PlayerEnemy.Type.Enemy;

            Ref.OposingTeam = PlayerEnemy.Type.Player;
        }
        else // Use this for players calculations
        {
            // Only players fill in colour bonus and penalty data, and enemy records leave those
            // fields at their defaults.
            Ref.ShootTeam = PlayerEnemy.Type.Player;

            Ref.OposingTeam = PlayerEnemy.Type.Enemy;
            //Pass Bonus and Negation damages

            Ref.BonusDamage = ObjectType.BonusDamage;

            Ref.NegativeDamage = ObjectType.NegativeDamage;

            Ref.BonusDamagePercentage = BonusDamagePercent;

            Ref.NegativeDamagePercentage = NegativeDamagePercent;
        }

        Dam.DamageRef = Ref;

        //Check for chance
        if (UseSpecial)
        {
            // The result is stored so the next call to DOSpecial can see whether this shot used a
            // special.
            isLastSpecial = DOSpecial();

            if(isLastSpecial)
            {
                // Set only on shots that trigger a special, and otherwise left as the bullet
                // prefab has it.
                Dam._specialDamage = SpecialAttackExecution();
            }
        }
    }

    bool DOSpecial()
    {
        // Gives 0 to 99. With AttackChance 20, values 0 to 19 pass, which is 20 of 100.
        int t = Random.Range(0,100);

        // A passing roll still fails right after a special, so isLastSpecial flips back to false
        // and specials come at most on every other shot.
        if(t<AttackChance)
        {
            if(isLastSpecial == false)
                return true;
            else
                return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Called only after a special has triggered, so the useSpecial flag it copies from
    /// isLastSpecial is always true.
    /// </summary>
    BulletDamage.SpecialDamage SpecialAttackExecution()
    {
        //Here is the Special Attacking Script
        
        BulletDamage.SpecialDamage Spec = new BulletDamage.SpecialDamage();

        //Set Trigger
        Spec.useSpecial = isLastSpecial;

        Spec.AttackType = AttackType;

        Spec.BaseDamage = _damageAmount;

        Spec.StunDuration = StunDuration;
        
        return Spec;
    }

    /// <summary>
    /// Dead units skip the follow-up. Enemies walk on at the stored speed, which stays 0 after
    /// DoStun, and players return to idle.
    /// </summary>
    public void StopShooting()
    {
        isShooting = false;

        if(coroutine_running == true)
        {
            StopCoroutine(_shootCoroutine);

            coroutine_running = false;
        }

        if (!_dead)
        {
            if (ObjectType.ObjectType == PlayerEnemy.Type.Enemy)
            {
                MovetoPrimary();
            }

            else if (ObjectType.ObjectType == PlayerEnemy.Type.Player)
            {
                UpdateAnimation(Idle);
            }
        }

    }

    /// <summary>
    /// The _dead guard makes repeat calls do nothing. The collider is turned off first so the unit
    /// stops taking trigger contacts at once.
    /// </summary>
    public void Dead()
    {

        if (_dead == false)
        {
            //Dead Animation

            GetComponent<Collider2D>().enabled = false;

            transform.GetChild(0).gameObject.SetActive(false);

            // Fires the animator trigger "Dead", not the Death state name field.
            Anim.SetTrigger("Dead");

            if (ShowFire)
            {
                DeathFire.SetActive(true);
            }

            // Only enemies decrement the spawner's counter and can leave a soul behind.
            if (ObjectType.ObjectType == PlayerEnemy.Type.Enemy)
            {
                _spawner.Dead--;

                if (ShowSoul)
                {
                    Instantiate(SoulPrefab, transform.position, Quaternion.identity);
                }
            }

            // The object itself goes away after DestroyTime seconds, 1.5 by default.
            Destroy(gameObject,DestroyTime);

            //Remove All Component so it cant do anything
            Destroy(GetComponent<Collider2D>());

            Destroy(GetComponent<PolyNavAgent>());

            Destroy(GetComponent<Navigation>());

            Destroy(GetComponent<Rigidbody2D>());

            Destroy(GetComponent<PlayerEnemy>());

            Destroy(GetComponent<HealthTracker>());

            Destroy(GetComponent<FieldOfView>());

            Destroy(GetComponent<Movement>());

            // Destroy is deferred to the end of the frame, so this still runs after this component
            // was queued for removal.
            _dead = true;
        }

      

        
    }
}
