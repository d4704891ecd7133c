/*
 * Shows a vehicle's health on a slider on a 0 to 10 scale and attaches that display to a vehicle.
 * SetParent moves this object under the given transform at its origin and shows the canvas.
 * SetPlayerHealth turns a hit count into remaining health and, at zero or below, detaches the
 * object and hides the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarHealth : MonoBehaviour
{
    [SerializeField]    Slider healthSlider;
    [SerializeField]    GameObject healthCanvas;

    int currentHealth;
    Transform parentTrans;
    void Start()
    {
       
    }

    void Update()
    {
        
    }

    public void SetPlayerHealth(int healthStatus)
    {
        // Health is 10 minus the hits taken. For example, 3 hits give 7, and 10 or more hits give
        // 0 or less, which detaches the display.
        currentHealth = 10 - healthStatus;
        healthSlider.value = currentHealth;

        if (currentHealth <= 0) {
            RemoveParent();
        }
    }

    public void ResetHealthSlider()
    {
        currentHealth = 10;
        healthSlider.value = 10;
    }
    public void DisableCanvas()
    {
        healthCanvas.SetActive(false);
    }

    public void EnableCanvas()
    {
        healthCanvas.SetActive(true);
    }

    public void SetParent(Transform parentT) {

        // Both branches leave parentTrans equal to parentT, so the object always ends up under the
        // transform passed in.
        if (transform.parent != null) {
            if (parentTrans != parentT) {
                parentTrans = parentT;
            }
        } else {
            parentTrans = parentT;
        }
        transform.parent = parentTrans;
        // Snaps to the new parent's origin and orientation so the display sits on the vehicle the
        // same way every time.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        EnableCanvas();
    }

    public void RemoveParent() {
        // Zeroes the stored health without touching the slider, which keeps whatever value it last
        // showed.
        currentHealth = 0;
        transform.parent = null;
        DisableCanvas();
    }
}
