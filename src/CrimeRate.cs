/*
 * Keeps a crime meter, turns it into a wanted level, and keeps the number of spawned police cars
 * at the count that level needs. The lists policeCar, policeAi, gotNear, policeInsideCar and
 * aiDistance hold one entry per spawned car at the same index, so they must be added to and
 * removed from together. checkCrime raises the meter and spawns cars. Once a second, Update
 * removes police too far from the player and tops up the count. CarMotor and EnemyController call
 * back to mark state, report deaths and ask for respawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrimeRate : MonoBehaviour
{
    [Header("Crime Data")]
    [SerializeField]    float currentCrime;
    [SerializeField]    int currentCrimeSlot;
    [SerializeField]    int minCrime;
    [SerializeField]    int maxCrime;
    /// <summary>
    /// Percentage thresholds in ascending order. The index of the first one above the current
    /// percentage becomes the wanted slot.
    /// </summary>
    [SerializeField]    int[] crimeRatio;
    float currentCrimePer;
    /// <summary>
    /// The lowest slot that shows a wanted level and spawns police.
    /// </summary>
    [SerializeField]    float arresetTarget;

    [Header("Police")]
    [SerializeField]    GameObject policeCarPrefab;
    [SerializeField]    int currentPoliceNum;
    [SerializeField]    float playerLostDistance;
    [SerializeField]    int diedPolice;

    /// <summary>
    /// Cars needed per slot, so slot 0 needs 1 and slot 4 needs 4. currentCrimeSlot must stay below
    /// 5.
    /// </summary>
    int[] PoliceNeeded = { 1, 2, 2, 3, 4 };

    [SerializeField]    float minDistToSpawn = 100;
    bool policeIn;
    Transform mainPlayer;
    Transform spawnPoint;

    float checkDelay;

    [SerializeField]    List<GameObject> policeCar = new List<GameObject>();
    [SerializeField]    List<GameObject> policeAi = new List<GameObject>();
    public List<bool> gotNear = new List<bool>();
    public List<bool> policeInsideCar = new List<bool>();
    public List<bool> policedied = new List<bool>();
    public List<float> aiDistance = new List<float>();

    IEnumerator Start()
    {
        // The player reference is set only after 2 seconds. The distance checks in Update then
        // start 1 second later.
        yield return new WaitForSeconds(2);
        mainPlayer = ZENVOVIK.Pedestrian.MAIN_PEDESTRIAN.transform;
        checkDelay = Time.time + 1;
    }

    void Update()
    {
        if (checkDelay < Time.time) {
            checkDelay = Time.time + 1;
            if (ZENVOVIK.Pedestrian.MAIN_PEDESTRIAN.alive == true) {
                CheckPlayerAIDistance();
            }
        }
            

    }

    public void CheckPlayerAIDistance()
    {
        if (policeCar.Count > 0)
        {
            for (int i = 0; i < policeCar.Count; i++)
            {
                // The distance is measured to the officer, not to its car.
                aiDistance[i] = GetDistance(mainPlayer, policeAi[i].transform);

                float distance;
                if (policeInsideCar[i])
                {
                    // An officer already leaving its parked car gives up at a third of the range.
                    // For example, 150 becomes 50.
                    distance = playerLostDistance / 3;
                }
                else {
                    distance = playerLostDistance;
                }

                if (aiDistance[i] > distance)
                {
                    GameObject tAI = policeAi[i];
                    GameObject tPC = policeCar[i];

                    policeCar.RemoveAt(i);
                    policeAi.RemoveAt(i);
                    gotNear.RemoveAt(i);
                    policeInsideCar.RemoveAt(i);
                    aiDistance.RemoveAt(i);

                    Destroy(tAI);
                    Destroy(tPC);
                    currentPoliceNum -= 1;
                }
            }

            // Spawns replacements for any cars just removed, if the crime level still calls for
            // them.
            LoadPolice();
        }
    }

    public void checkCrime(float crimeMeter = 0) {

        currentCrime += crimeMeter;

        // Example: maxCrime 50 and currentCrime 20 give 40%. With thresholds 20, 40, 60, 80 and
        // 100, the first one above 40 is 60 at index 2, so the slot is 2, ShowCrime gets 3, and 2
        // cars are needed.
        currentCrimePer = (currentCrime / maxCrime) * 100;

        // When the percentage reaches every threshold, no index matches and the slot keeps its
        // previous value.
        for (int i = 0; i < crimeRatio.Length; i++)
        {
            if (currentCrimePer < crimeRatio[i])
            {
                currentCrimeSlot = i;
                break;
            }
        }

        if (minCrime <= currentCrimePer && currentCrimeSlot >= arresetTarget )
        {
            UIManager.Instance.ShowCrime(currentCrimeSlot + 1);
        }

        if (currentPoliceNum < PoliceNeeded[currentCrimeSlot]) {
            LoadPolice();
        }

    }

    void LoadPolice() {

        if (minCrime <= currentCrimePer && currentCrimeSlot >= arresetTarget && ZENVOVIK.Pedestrian.MAIN_PEDESTRIAN.alive == true && currentPoliceNum < PoliceNeeded[currentCrimeSlot] )
        {
            // Starting at the current count adds only the missing cars. For example, with 1 car
            // present and 3 needed, i runs 1 and 2.
            for (int i = policeAi.Count; i < PoliceNeeded[currentCrimeSlot]; i++)
            {
                // Spawn points are the children of this object's first child.
                Transform sp = GetClosestSpawnPoint(transform.GetChild(0));
                if (sp == null)
                    break;
                currentPoliceNum += 1;

                // Offsetting by i along the point's right keeps cars that share a spawn point from
                // overlapping.
                GameObject tPolice = Instantiate(policeCarPrefab, sp.position + sp.right * i, Quaternion.identity);
                policeCar.Add(tPolice);
                policeAi.Add(tPolice.transform.GetChild(2).gameObject);
                gotNear.Add(false);
                // These back-references let the car and its officer report to this object.
                tPolice.GetComponent<CarMotor>().crimeRate = this;
                tPolice.transform.GetChild(2).GetComponent<EnemyController>().crimeRate = this;
                policeInsideCar.Add(false);
                aiDistance.Add(0);
            }
                policeIn = true;
        }

    }

    /// <summary>
    /// Returns the spawn point nearest the player that is still farther than minDistToSpawn, or
    /// null if none qualifies.
    /// </summary>
    Transform GetClosestSpawnPoint(Transform spawnPoints)
    {
        Transform closestSpawnPoint = null;
        float closestDistance = Mathf.Infinity;
        // Iterating a Transform visits its direct children, so each child is a candidate.
        foreach (Transform candidate in spawnPoints)
        {
            float distance = GetDistance(mainPlayer, candidate);
            if (distance < closestDistance && minDistToSpawn < distance)
            {
                closestDistance = distance;
                closestSpawnPoint = candidate;
            }

        }
        return closestSpawnPoint;
    }

    float GetDistance(Transform a, Transform b) {
        return Vector3.Distance(a.position, b.position);
    }

    //Checks

    public void PoliceDie(GameObject police) {
        for (int i = 0; i < policeAi.Count; i++)
        {
            if (policeAi[i] == police) {

                GameObject tAI = policeAi[i];
                GameObject tPC = policeCar[i];

                policeAi.RemoveAt(i);
                policeCar.RemoveAt(i);
                gotNear.RemoveAt(i);
                policeInsideCar.RemoveAt(i);
                aiDistance.RemoveAt(i);

                Destroy(tAI);
                Destroy(tPC);
                diedPolice += 1;
            }
        }
        // Once as many have died as are counted, the wanted level clears. For example, 2 spawned
        // and 2 dead clears the meter and the display.
        if (diedPolice == currentPoliceNum)
        {
            currentCrime = 0;
            currentPoliceNum = 0;
            diedPolice = 0;
            policeIn = false;
            UIManager.Instance.ShowCrime(0);
        }
    }

    public void ResetCrime() {

        // The count is stored first because the lists shrink while index 0 is removed each pass.
        int cLength = policeAi.Count;

        if (policeAi.Count > 0) {

            for (int i = 0; i < cLength; i++)
            {

                GameObject tAI = policeAi[0];
                GameObject tPC = policeCar[0];

                policeCar.RemoveAt(0);
                policeAi.RemoveAt(0);
                gotNear.RemoveAt(0);
                policeInsideCar.RemoveAt(0);
                aiDistance.RemoveAt(0);

                Destroy(tAI);
                Destroy(tPC);
                currentPoliceNum -= 1;
            }
        }

        currentPoliceNum = 0;
        currentCrime = 0;
        diedPolice = 0;
        policeIn = false;
        UIManager.Instance.ShowCrime(0);
    }

    public void ReSpawnCar(GameObject police) {

        for (int i = 0; i < policeCar.Count; i++)
        {
            if (policeCar[i] == police) {
                GameObject tAI = policeAi[i];
                GameObject tPC = policeCar[i];

                policeCar.RemoveAt(i);
                policeAi.RemoveAt(i);
                gotNear.RemoveAt(i);
                policeInsideCar.RemoveAt(i);

                Destroy(tAI);
                Destroy(tPC);

                aiDistance.RemoveAt(i);
                currentPoliceNum -= 1;
                // A replacement is spawned only if the crime conditions in LoadPolice still hold.
                LoadPolice();
            }
        }
        if (currentPoliceNum < policeAi.Count) {
            policeIn = false;
        }
    }

    /// <summary>
    /// Removes the car's entry but destroys only the car object. The officer object is left in the
    /// scene.
    /// </summary>
    public void DestroyCar(GameObject police) {
        for (int i = 0; i < policeCar.Count; i++)
        {
            if (policeCar[i] == police)
            {

                GameObject tPC = policeCar[i];

                policeCar.RemoveAt(i);
                policeAi.RemoveAt(i);
                gotNear.RemoveAt(i);
                policeInsideCar.RemoveAt(i);
                aiDistance.RemoveAt(i);
                Destroy(tPC);
                currentPoliceNum -= 1;
            }
        }
    }

    public void checkRange(GameObject police)
    {
        for (int i = 0; i < policeCar.Count; i++)
        {
            if (policeCar[i] == police)
            {
                gotNear[i] = true;
            }
        }
    }

    public void CheckPoliceInCar(GameObject police) {
        for (int i = 0; i < policeCar.Count; i++)
        {
            if (policeCar[i] == police)
            {
                policeInsideCar[i] = true;
            }
        }
    }

    /// <summary>
    /// canMove is changed only for cars whose agent is active, so a car that has released its
    /// officer or is flying is not sent driving again.
    /// </summary>
    public void PauseAi(bool currentStat) {
        for (int i = 0; i < policeCar.Count; i++)
        {
            GameObject tAI = policeAi[i];
            GameObject tPC = policeCar[i];

            if (tPC.GetComponent<CarMotor>().agent.isActiveAndEnabled)
            {
                tPC.GetComponent<CarMotor>().policeCarData.canMove = currentStat;
            }
                tAI.GetComponent<EnemyController>().alive = currentStat;
        }
    }

    /// <summary>
    /// Passes the damage pause on to every officer and car.
    /// </summary>
    public void DelayShoot() {
        for (int i = 0; i < policeAi.Count; i++)
        {
            GameObject tAI = policeAi[i];
            GameObject tPC = policeCar[i];
            tAI.GetComponent<EnemyController>().DelayShoot();
            tPC.GetComponent<CarMotor>().DelayShoot();
        }
    }

}
