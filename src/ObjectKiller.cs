/*
 * Applies a moving object's collisions to what it hits. Any contact plays a hit sound. A fast hit
 * on police pays cash and kills officers. Hits on building and road-prop tags are passed to the
 * Shake or DestroyRoadProps controller found on the collider or on its parent.
 */
using ZENVOVIK;
using System.Collections;
using UnityEngine;

public class ObjectKiller : MonoBehaviour
{
    public bool giveForce = false;
    private bool takeCollision = false;
    public float speed = 1f;
    public float damage = 25f;
    public float damageRandomSplitter = 1f;

    private void OnCollisionEnter(Collision col)
    {
        MainManager.MAIN_MANAGER.soundManager.CarHit();

        // Police payouts need this object's rigidbody speed above 2; building and prop hits are
        // handled at any speed.
        if (transform.GetComponent<Rigidbody>().velocity.magnitude > 2)
        {
            if (col.collider.tag == "PoliceAI" || col.collider.tag == "PoliceCar")
            {
                // Both police tags pay 500, but only PoliceAI officers also get Die, with this
                // transform as the point their direction is taken from.
                UIManager.Instance.RecieveCash(500);
                if (col.collider.tag == "PoliceAI")
                {
                    col.collider.GetComponent<EnemyController>().Die(transform);
                }
            }
        }

        if (col.collider.tag == "BuildingDestroy")
        {
            Shake buildingController;
            if (col.collider.GetComponent<Shake>() == null)
            {
                buildingController = col.collider.transform.parent.GetComponent<Shake>();
            }
            else
            {
                buildingController = col.collider.GetComponent<Shake>();
            }

            if (col.collider.tag == "BuildingDestroy")
            {
                takeCollision = false;
                StartCoroutine(waitForNextCollison(2.0f));
                // If neither the collider nor its parent has a living Shake, nothing falls.
                if (buildingController != null && buildingController.alive)
                {
                    buildingController.Fall(1f);
                    buildingController.triggerShake(true, 120);
                }
                
            }
        }

        if (col.collider.tag == "RoadProps")
        {
            DestroyRoadProps controller;
            
            if (col.collider.GetComponent<DestroyRoadProps>() == null)
            {
                controller = col.collider.transform.parent.GetComponent<DestroyRoadProps>();
            }
            else
            {
                controller = col.collider.GetComponent<DestroyRoadProps>();
            }
            // Damage is divided by a random factor from 1 to damageRandomSplitter, so with the
            // default of 1 it stays at 25. DestroyRoadProps replaces it with 100 for HitByCar
            // regardless.
            float _damage = damage / Random.Range(1f, damageRandomSplitter);
            if (controller != null)
            {
                controller.triggerRoadProps(_damage, true, "HitByCar");
            }
        }
    }
  
    private void OnTriggerEnter(Collider col)
    {
     
    }

    IEnumerator waitForNextCollison(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        takeCollision = true;
    }
}
