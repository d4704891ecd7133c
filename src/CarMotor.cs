/*
 * Chases the main pedestrian with a NavMeshAgent as a police car. When the car is close and the
 * player's vehicle is slow enough, it stops, swings its door open and releases the officer held as
 * its third child. It reports to the CrimeRate assigned by the spawner when it first comes within
 * 20 units, when the officer is being let out, and when it moves too little, which gets it
 * respawned. Ramming the player's vehicle deals damage through the UI car-health display, at most
 * once a second. AddWindPower and BlastOff replace the car with a wreck after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

[System.Serializable]
public class PoliceCarData {
    /// <summary>
    /// Gate for the chase in Update. It is cleared on release, by MagnetoEffect, and by
    /// CrimeRate.PauseAi.
    /// </summary>
    public bool canMove;
    public float distanceToPlayer;
    /// <summary>
    /// Speed threshold compared with the player's vehicle speed. The officer is released only while
    /// the player is slower than this.
    /// </summary>
    public float carMinimumSpeed;
    public float carSpeed;
    public float policeDistanceFromPlayer;
}

[System.Serializable]
public class LensFlareAnim {
    public LensFlare lensFlare;
    public float lensFlareBrightness;
    public Light light;
    public float lightIntensity;
    public float startDelay = 0.5f;
    float m_value = 0;
    bool m_switchFade;
    public float fadeSpeed;

    /// <summary>
    /// Does nothing until startDelay seconds of frames have passed. After that, m_value ramps
    /// between 0 and 1 by value times fadeSpeed per call and reverses at each end. For example,
    /// value 0.1 and fadeSpeed 2 give a step of 0.2, so going from 0 to 1 takes 5 calls.
    /// </summary>
    public void SetLenseFlayerBrightness(float value) {

        if (startDelay >= 0)
        {
            startDelay -= Time.deltaTime;
        }
        else {
            if (m_switchFade)
            {
                if (m_value >= 0)
                {
                    m_value -= value * fadeSpeed;
                }

                if (m_value < 0)
                {
                    m_switchFade = !m_switchFade;
                }
            }
            else
            {
                if (m_value <= 1)
                {
                    m_value += value * fadeSpeed;
                }

                if (m_value >= 1)
                {
                    m_switchFade = !m_switchFade;
                }
            }

            // The flare is scaled by the ramp. It keeps its previous brightness during the start
            // delay because this line is skipped then.
            lensFlare.brightness = m_value * lensFlareBrightness;
        }

    }
}

public class CarMotor : MonoBehaviour
{
    public CrimeRate crimeRate;
    public PoliceCarData policeCarData = new PoliceCarData();
    Transform mainPlayer;

    [SerializeField]    GameObject policePrefab;
    GameObject police;

    //NavMesh
    public NavMeshAgent agent;
    
    // Right Door
    float doorAngle = 0;
    [SerializeField]    Transform carDoor;

    [SerializeField]    bool openGate;
    
    public bool gotNear;
    [SerializeField]    float minMovingSpeed = 0;
    [SerializeField]    float currentSpeed;
    [SerializeField]    float minTime = 0;
    [SerializeField]    float currentTimeInNonMotion;

    float nextDelay;
    float checkDelay = 5;
    [SerializeField]    float distanceCover;
    Vector3 prevPosition;
    float nextCheck;

    bool canDamage;


    //Lights
    [SerializeField]    LensFlareAnim leftLight = new LensFlareAnim();
    /// <summary>
    /// Both flares are stepped once per frame by FadeImage, so how fast they pulse depends on the
    /// frame rate.
    /// </summary>
    [SerializeField]    LensFlareAnim rightLight = new LensFlareAnim();
    [SerializeField]    float fadeSpeed = 2f;

    bool alive = true;
    //Blast Off
    [SerializeField]    Transform m_DamagedVehicle;
    [SerializeField]    Transform m_Explosion;

    Rigidbody m_rigidbody;
    bool flyingMode = false;
    float delayRate = 1;

    /// <summary>
    /// Waits one second before setting up. Until mainPlayer is assigned, Update returns at once, so
    /// the car does nothing in that time.
    /// </summary>
    IEnumerator Start()
    {
        alive = true;
        yield return new WaitForSeconds(1);
        agent = GetComponent<NavMeshAgent>();
        mainPlayer = ZENVOVIK.Pedestrian.MAIN_PEDESTRIAN.transform;
        policeCarData.canMove = true;
        // The same distance is where the agent stops and where Update releases the officer, so the
        // car parks at the spot where the release check passes.
        agent.stoppingDistance = policeCarData.policeDistanceFromPlayer;
        prevPosition = transform.position;
        // The first check for a stuck car comes 5 seconds after setup.
        nextCheck = Time.time + checkDelay;
        canDamage = true;
        StartCoroutine(FadeImage(true));

        m_rigidbody = GetComponent<Rigidbody>();
        alive = true;

    }

    void Update()
    {
        if (mainPlayer == null) {
            return;
        }

        policeCarData.distanceToPlayer = Vector3.Distance(mainPlayer.position, transform.position);

        // The player's speed counts only while the main character is tagged as a vehicle. On foot
        // it reads 0, so a player on foot always passes the slow-enough test when carMinimumSpeed
        // is above 0.
        if (ZENVOVIK.MainManager.MAIN_MANAGER.mainCharacter.tag == "VehicleArea")
        {
            policeCarData.carSpeed = ZENVOVIK.MainManager.MAIN_MANAGER.mainCharacter.GetComponent<Rigidbody>().velocity.magnitude;
        }
        else {
            policeCarData.carSpeed = 0;
        }

        if (policeCarData.canMove && agent.isActiveAndEnabled && flyingMode == false) {

            // Example: with stoppingDistance 8 and carMinimumSpeed 5, a player 6 units away moving
            // at 3 triggers the release. Clearing canMove stops this block from running again, so
            // LoadPolice starts only once.
            if (policeCarData.distanceToPlayer <= agent.stoppingDistance && policeCarData.carMinimumSpeed > policeCarData.carSpeed) {
                policeCarData.canMove = false;
                openGate = true;
                StartCoroutine(LoadPolice());
            } else {
                agent.SetDestination(mainPlayer.position);
            }

            // gotNear makes this report happen once per car.
            if (policeCarData.distanceToPlayer < 20 && !gotNear) {
                gotNear = true;
                crimeRate.checkRange(gameObject);
            }

            // Distance driven since the last check. If it is under 30 units at a check every 5
            // seconds, CrimeRate respawns the car as stuck.
            distanceCover += Vector3.Distance(transform.position, prevPosition);
            prevPosition = transform.position;

            if (nextCheck < Time.time)
            {
                nextCheck = Time.time + checkDelay;
                if (distanceCover < 30)
                {
                    crimeRate.ReSpawnCar(gameObject);
                }
                // The counter is reset after each check, so every 5-second window is measured on
                // its own.
                distanceCover = 0;
            }
        }

        //RightTurningAnim
        if (openGate)
        {
            // doorAngle tracks the door's yaw at 50 degrees per second. Opening stops once the
            // angle passes 90.
            if (carDoor.localEulerAngles.y < 90)
            {
                // doorAngle starts at 0 and only grows, so the door opens from closed just once
                // per car.
                doorAngle += 50 * Time.deltaTime;
                carDoor.localEulerAngles = new Vector3(carDoor.localEulerAngles.x, doorAngle, carDoor.localEulerAngles.z);
            }

            if (carDoor.localEulerAngles.y > 90)
            {
                openGate = false;
            }
        }
    }

    IEnumerator LoadPolice() {
        // Checked before and after the one-second wait, because MagnetoEffect may switch on flying
        // mode in between.
        if (flyingMode) {
            yield break;
        }
        // Marks the officer as inside the car in CrimeRate, which cuts its lost-player distance to
        // a third.
        crimeRate.CheckPoliceInCar(gameObject);
        yield return new WaitForSeconds(1f);
        if (flyingMode)
        {
            yield break;
        }
        // Ramming damage stops for good here. ShootDelay also restores it only while police is
        // still unset.
        canDamage = false;
        // Child index 2 holds the officer, the same index CrimeRate uses when it spawns the car.
        police = transform.GetChild(2).gameObject;
        police.GetComponent<EnemyController>().SetReadyPolice();
        agent.enabled = false;
        m_rigidbody.isKinematic = true;
        // The parked car becomes a kinematic obstacle on child 0, so other NavMesh agents path
        // around it and do not push it.
        transform.GetChild(0).GetComponent<NavMeshObstacle>().enabled = true;
    }

    public void Die() {
        if (police.GetComponent<EnemyController>().agent.isActiveAndEnabled) {

        }
    }

    void OnCollisionEnter(Collision col) {
        if (col.gameObject.tag == "VehicleArea") {

            // Allows at most one hit per delayRate (1 s). For example, contacts at 3.0 s and 3.5 s
            // count once.
            if (Time.time > nextDelay) {
                nextDelay = Time.time + delayRate;

                if (ZENVOVIK.MainManager.MAIN_MANAGER.lastRealVehicle != null && canDamage) {
                    // SetParent moves the shared health display onto the player's last vehicle and
                    // shows it. SetPlayerHealth then fills it from the hit count and may detach it
                    // again.
                    UIManager.Instance.carhealth.SetParent(ZENVOVIK.MainManager.MAIN_MANAGER.lastRealVehicle.transform);
                    UIManager.Instance.carhealth.SetPlayerHealth(ZENVOVIK.MainManager.MAIN_MANAGER.lastRealVehicle.bulletHitCount);
                    ZENVOVIK.MainManager.MAIN_MANAGER.lastRealVehicle.GotShoot();
                }

            }
        }
    }

    /// <summary>
    /// Pauses ramming damage for 2 seconds. The call is ignored while damage is already off, so
    /// timers never overlap, and damage stays off once LoadPolice has let the officer out.
    /// </summary>
    public void DelayShoot() {
        if (canDamage == false) {
            return;
        }
        StartCoroutine(ShootDelay());
    }

    IEnumerator ShootDelay() {
        canDamage = false;
        yield return new WaitForSeconds(2f);
        canDamage = police == null;
    }

    /// <summary>
    /// Starts the countdown that replaces the car with its wreck.
    /// </summary>
    public void BlastOff(float delay = 1f) {
        StartCoroutine(DeadDelay(delay));
    }

    /// <summary>
    /// alive makes this run once per car. Only the default delay of 2 pushes the car along the
    /// player's forward.
    /// </summary>
    public void AddWindPower(float delay = 2f) {
        Debug.Log(alive);
        if (alive) {
            alive = false;

            if (m_rigidbody != null)
            {
                m_rigidbody.isKinematic = false;
                // With mass 200, the 4000 impulse below changes the car's speed by 20 units per
                // second along the player's forward.
                m_rigidbody.mass = 200;
                if (delay == 2)
                {
                    m_rigidbody.AddForce(mainPlayer.forward * 4000, ForceMode.Impulse);
                }
            }
            BlastOff(delay);
        }
    }

    /// <summary>
    /// Stops the chase and switches on flying mode, which Update and LoadPolice both check before
    /// they act.
    /// </summary>
    public void MagnetoEffect() {
        agent.enabled = false;
        policeCarData.canMove = false;
        flyingMode = true;
    }


    IEnumerator DeadDelay(float delay = 1f) {

        yield return new WaitForSeconds(delay);

        // The wreck is placed at the car's pose. The explosion is parented to the car so it moves
        // with it.
        Instantiate(m_DamagedVehicle, transform.position, transform.rotation);
        Instantiate(m_Explosion, transform.position, transform.rotation, transform);
        transform.GetChild(0).gameObject.SetActive(false);
        
        // Each blast pays 200 to the player.
        UIManager.Instance.RecieveCash(200);
        Debug.Log("BlastOff : ");

        yield return new WaitForSeconds(2f);

        // Reports the officer's death only while the car is still chasing. That is no longer so
        // after the officer is released or after MagnetoEffect.
        if (policeCarData.canMove && agent.isActiveAndEnabled) {
            crimeRate.PoliceDie(transform.GetChild(2).gameObject);
        }

    }

    /// <summary>
    /// Both branches step the flares in the same way and then start the other branch. The flag only
    /// chooses which way the one-second loop counts, so the pulsing never stops while the coroutine
    /// runs.
    /// </summary>
    IEnumerator FadeImage(bool fadeAway) {
        // fade from opaque to transparent
        if (fadeAway)
        {
            // loop over 1 second backwards
            float i = 1;
            while (i >= 0)
            {
                leftLight.SetLenseFlayerBrightness(0.1f);
                rightLight.SetLenseFlayerBrightness(0.1f);
                yield return null;
                i -= Time.deltaTime;
            }
            StartCoroutine(FadeImage(false));
        }
        // fade from transparent to opaque
        else
        {
            // loop over 1 second
            float i = 0;
            while (i <= 1)
            {
                leftLight.SetLenseFlayerBrightness(0.1f);
                rightLight.SetLenseFlayerBrightness(0.1f);
                yield return null;
                i += Time.deltaTime;
            }
            StartCoroutine(FadeImage(true));
        }
    }
}
