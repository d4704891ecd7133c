using UnityEngine;
using ZENVOVIK;
using System.Collections;

/// <summary>
/// Class Responsible for managing Blood Screen.
/// </summary>
public class BloodController : MonoBehaviour {
    #region Private Fields

    private CanvasGroup m_CanvasGroup;

    private Pedestrian m_Player;

    [SerializeField] private float m_AlphaSpeed ;

    #endregion

    #region MonoBehaviour Methods

    // Use this for initialization 
    void Awake () {
        m_CanvasGroup = GetComponent<CanvasGroup>();
        // Needs an object tagged Player with a Pedestrian when this wakes.
        m_Player = GameObject.FindGameObjectWithTag("Player").GetComponent<Pedestrian>();
    }

    //When player is deactive, we wanted the alpha to reset back to 0.
    private void OnEnable()
    {
        // Every activation starts fully clear.
        m_CanvasGroup.alpha = 0;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Function to show blood on screen.
    /// </summary>
    public void ShowBlood()
    {
        // A new hit restarts the fade instead of stacking coroutines.
        StopAllCoroutines();
        gameObject.SetActive(true);
        StartCoroutine(WaitAndDecreaseAlpha(0.1f));
    }
    #endregion

    #region Private Coroutines

    /// <summary>
    /// Coroutine to manage the Blood Screen Alpha.
    /// </summary>
    /// <param name="waitTime">Wait time to keep screen on max alpha.</param>
    private IEnumerator WaitAndDecreaseAlpha(float waitTime)
    {
        float alpha = 0f;

        //If remaining life is greater than 50% just increase alpha by 0.5.
        if (m_Player.life > 50)
        {
            alpha = 0.5f;
        }
        else
        {
            // Integer life would divide to 0 here and always give full alpha.
            alpha = 1 - (m_Player.life / 100);
        }
        
        while (m_CanvasGroup.alpha < alpha)
        {
            m_CanvasGroup.alpha += m_AlphaSpeed * Time.deltaTime;
            yield return null;
        }
        // Clamp the overshoot from the last step to the exact target.
        m_CanvasGroup.alpha = alpha;
        
        yield return new WaitForSeconds(waitTime);
       
        while (m_CanvasGroup.alpha > 0)
        {
            m_CanvasGroup.alpha -= m_AlphaSpeed * Time.deltaTime;
            yield return null;
        }
        m_CanvasGroup.alpha = 0;
        // Hides itself when done, so ShowBlood must re-enable it.
        gameObject.SetActive(false);   
    }
    #endregion
}
