/*
 * Tracks health for a breakable road prop. triggerRoadProps subtracts damage and pays cash, and
 * once health reaches zero it schedules removal of the physics components and then of the object.
 * A one-second cooldown flag ignores hits that arrive in between.
 */
using ZENVOVIK;
using System.Collections;
using UnityEngine;

public class DestroyRoadProps : MonoBehaviour
{
    [SerializeField]
    private bool alive = false;
    private int buildingCurrentHealth = 100;

    private bool takeCollision = true;

    void Start()
    {
        alive = true;
    }

    public void triggerRoadProps(float damage, bool freeCashGivers, string hitBy)
    {
        // Dead props, and hits inside the cooldown window, return before any sound, damage or
        // cash.
        if (!alive || !takeCollision)  return;
        MainManager.MAIN_MANAGER.soundManager.CarHit();

        takeCollision = false;
        StartCoroutine(waitForNextCollison(1.0f));
       

       
        // A car hit always deals 100, so against the starting health of 100 one car hit destroys
        // the prop and pays 200.
        if (hitBy == "HitByCar")
        {
            damage = 100f;
        }

        foreach (var col in gameObject.GetComponents<Collider>())
        {
            col.enabled = true;
        }

        buildingCurrentHealth -= (int)damage;
        if (buildingCurrentHealth <= 0)
        {
            alive = false;
            StartCoroutine(destroyObject(3.0f));
            UIManager.Instance.RecieveCash(200);
        }
        else
        {
            if (freeCashGivers)
                UIManager.Instance.RecieveCash(20);
        }
        this.gameObject.tag = "Untagged";
    }

    IEnumerator WaitAndDeactiveGameObject(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        gameObject.SetActive(false);
    }

    IEnumerator waitForNextCollison(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        takeCollision = true;
    }
    /// <summary>
    /// Waits 3 seconds, removes the Rigidbody and one Collider, then waits 3 more seconds before
    /// destroying the object, 6 seconds in all.
    /// </summary>
    IEnumerator destroyObject(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(this.transform.GetComponent<Rigidbody>());
        Destroy(this.transform.GetComponent<Collider>());
        yield return new WaitForSeconds(waitTime);
        Destroy(this.transform.gameObject);

    }
}
