/*
 * Spins the object about its local up axis at turnSpeed degrees per second, starting from 0. A
 * self-restarting coroutine picks a new speed from 10 to 19 every 6 to 10 real-time seconds.
 */
using ZENVOVIK;
using System.Collections;
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    [SerializeField]
    private float turnSpeed = 0f;


    void Start()
    {
        StartCoroutine(ChangeRotationSpeed());
    }


    // Update is called once per frame
    void Update()
    {

        transform.Rotate(Vector3.up, turnSpeed * Time.deltaTime);

    }

    IEnumerator ChangeRotationSpeed()
    {
        yield return new WaitForSecondsRealtime(Random.Range(3, 6));
        turnSpeed = Random.Range(10, 20);
        yield return new WaitForSecondsRealtime(Random.Range(3, 6));
        StartCoroutine(ChangeRotationSpeed());
    }




}
