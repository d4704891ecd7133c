/*
 * Drives a police officer that leaves a car, chases and shoots the main pedestrian, and then dies
 * under physics. Update first plays out the car-exit animation. After that it steers the
 * NavMeshAgent toward the pedestrian each frame and fires when within stopping distance. A shot
 * hits the player's last vehicle if one is recorded, otherwise the pedestrian. Die, AddWindPower
 * and the weapon trigger all lead into one death coroutine, guarded by the dying flag, which ends
 * by reporting the officer to crimeRate.
 */
using ZENVOVIK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// Only Flying is assigned in this class; it switches off both the car-exit and chase branches
    /// in Update.
    /// </summary>
    public enum CurrentState
    {
        Idle,
        Walking,
        Running,
        Shooting,
        Flying
    }
    public CrimeRate crimeRate;
    private Transform target;
    public NavMeshAgent agent;

    [SerializeField]
    private Animator m_Animator;
    private AnimatorStateInfo animInfo;

    [SerializeField]
    private CurrentState m_CurrentState;

    [SerializeField]
    private Transform shootingPosition;
    private float nextFire;
    [SerializeField]
    private Transform carOutPosition;
    [SerializeField]
    private AudioSource gunFireAudioSource;

    public int lookRadius = 10;
    public int minDistance = 5;

    public bool alive = true;
    public bool drivingMode = true;

    [SerializeField]
    private float fireRate = 1f;
    private bool canShoot;
    private Vector3 dir;
    private bool dying;

    /// <summary>
    /// Runs as a coroutine, so the pedestrian target, agent and flags are set only after a
    /// two-second wait.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(2f);

        target = Pedestrian.MAIN_PEDESTRIAN.transform;
        agent = this.GetComponent<NavMeshAgent>();
        animInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
        alive = true;
        drivingMode = true;
        canShoot = true;
    }

    /// <summary>
    /// Setting Flying and disabling the agent stops Update from moving or shooting this officer.
    /// </summary>
    public void FlyPolice()
    {
        m_Animator.Play("Teeter");

        m_CurrentState = CurrentState.Flying;
        agent.enabled = false;
        Debug.Log("Flying");
    }

    public void SetReadyPolice()
    {
        // Update later moves DrivingMode from 1 to 2 once the OutLeft_Car state passes 80 percent.
        m_Animator.SetInteger("DrivingMode", 1);
    }

    void Update()
    {

        animInfo = m_Animator.GetCurrentAnimatorStateInfo(0);

        // While OutLeft_Car plays, the body eases toward carOutPosition. Past 80 percent the
        // officer leaves driving mode, enables the agent and colliders, and detaches from its
        // parent, which lets the chase block below run.
        if (animInfo.IsName("OutLeft_Car") & drivingMode & m_CurrentState != CurrentState.Flying)
        {
            transform.position = Vector3.Lerp(transform.position, carOutPosition.position, Time.deltaTime);
            if (animInfo.normalizedTime > 0.8f)
            {
                m_Animator.SetInteger("DrivingMode", 2);
                drivingMode = false;
                agent.enabled = true;
                foreach (var col in this.transform.GetComponents<Collider>())
                {
                    col.enabled = true;
                }
                this.transform.parent = null;
            }
        }

        if (alive && !drivingMode && m_CurrentState != CurrentState.Flying && agent.enabled)
        {

            float distance = Vector3.Distance(target.position, transform.position);
            agent.SetDestination(target.position);
            m_Animator.SetFloat("speed", agent.velocity.magnitude);
            // Fires only within the agent's stopping distance of a living pedestrian. Integer
            // Random.Range(1, 3) yields 1 or 2, so with fireRate 1 the shots come 1 or 2 seconds
            // apart.
            if (distance <= agent.stoppingDistance && Pedestrian.MAIN_PEDESTRIAN.alive)
            {
                if (Time.time > nextFire)
                {
                    nextFire = Time.time + Random.Range(1, 3) * fireRate;
                    m_Animator.SetFloat("Firing", 1);
                    // shootingIdeal sets Firing back to 0 one second later.
                    StartCoroutine(shootingIdeal());
                    Shoot();
                }
                m_Animator.SetBool("IsShooting", true);
                FaceTarget();
            }
            else
            {
                m_Animator.SetBool("IsShooting", false);
            }
        }

    }

    /// <summary>
    /// The gunshot sound plays on every call, but damage applies only while canShoot is true;
    /// DelayShoot clears it for two seconds.
    /// </summary>
    private void Shoot()
    {
        gunFireAudioSource.Play();
        if (canShoot)
        {
            // With a recorded vehicle, the car-health UI is reparented to it and shown before the
            // vehicle takes the hit.
            if (MainManager.MAIN_MANAGER.lastRealVehicle != null)
            {
                UIManager.Instance.carhealth.SetParent(MainManager.MAIN_MANAGER.lastRealVehicle.transform);
                UIManager.Instance.carhealth.SetPlayerHealth(MainManager.MAIN_MANAGER.lastRealVehicle.bulletHitCount);
                MainManager.MAIN_MANAGER.lastRealVehicle.GotShoot();
                
            }
            else
            {
                target.GetComponent<Pedestrian>().Hit(target.position, 2, 50, false, true, false, false, "Hit from bullet");
            }
        }
    }

    public void DelayShoot()
    {
        // Returning while a delay is active keeps the two-second blocks from stacking.
        if (!canShoot)
            return;
        StartCoroutine(ShootDelay());
    }

    IEnumerator ShootDelay()
    {
        canShoot = false;
        yield return new WaitForSeconds(2);
        canShoot = true;
    }
    IEnumerator shootingIdeal()
    {
        yield return new WaitForSeconds(1);
        m_Animator.SetFloat("Firing", 0);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, lookRadius);
    }

    void FaceTarget()
    {
        Vector3 direction = (target.position - transform.position).normalized;
        // Dropping the y component keeps the turn around the vertical axis; Slerp by deltaTime
        // times 5 closes the turn gradually each frame.
        Quaternion lookRotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 5f);
    }

    private void OnTriggerEnter(Collider col)
    {

        // Only objects with these exact names trigger death; passing 2.0 skips the hips push.
        if (col.gameObject.name == "ManualWeaponSecondary" || col.gameObject.name == "BatLowPoly")
        {
            dir = col.transform.position - transform.position;
            dir.Normalize();
            StartCoroutine(WaitAndDeactiveGameObject(2.0f));
        }
    }

    /// <summary>
    /// Runs once per officer because of dying. waitTime is never waited on; any value other than 2
    /// only adds a push on the hips along dir. From the first wait to PoliceDie takes 1.5 seconds.
    /// </summary>
    IEnumerator WaitAndDeactiveGameObject(float waitTime = 1f)
    {
        if (dying)
            yield break;
        dying = true;
        alive = false;
        yield return new WaitForSeconds(.5f);
        m_Animator.enabled = false;
        if (waitTime != 2.0f)
        {
            m_Animator.GetBoneTransform(HumanBodyBones.Hips).GetComponent<Rigidbody>().velocity = dir * Random.Range(20.0f, 10.0f);
        }
        GetComponent<AudioSource>().PlayOneShot(PedestrianManager.PEDESTRIAN_MANAGER.GetRandomScreamAudio("male"));
        GetComponent<Rigidbody>().isKinematic = false;
        agent.enabled = false;
        yield return new WaitForSeconds(.5f);
        transform.tag = "Untagged";
        BasicFunctions.ActivateChildsRigidBody(transform);
        yield return new WaitForSeconds(.5f);
        crimeRate.PoliceDie(this.gameObject);
    }
    public void Die(Transform col)
    {
        if (dying)
            return;
        // dir points from this officer toward the transform that hit it.
        dir = col.position - transform.position;
        dir.Normalize();
        GetComponent<AudioSource>().PlayOneShot(PedestrianManager.PEDESTRIAN_MANAGER.GetRandomScreamAudio("male"));
        StartCoroutine(WaitAndDeactiveGameObject(2.0f));
    }
    /// <summary>
    /// Pays 500 cash before the death sequence starts, once per officer.
    /// </summary>
    public void AddWindPower(float waitTime = 2f)
    {
        if (dying)
            return;
        UIManager.Instance.RecieveCash(500);
        GetComponent<AudioSource>().PlayOneShot(PedestrianManager.PEDESTRIAN_MANAGER.GetRandomScreamAudio("male"));
        Debug.Log("Hit Found");
        // The default of 2 skips the hips push; any other value applies it using the last dir that
        // was set.
        StartCoroutine(WaitAndDeactiveGameObject(waitTime));
    }

}
