using UnityEngine;

/// <summary>
/// Class responsible for managing Fading of Fullscreen black game objects.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class FadeInOut : MonoBehaviour
{
    #region Private Fields

    /// <summary>
    /// Type of Fading Object. (FadeIn/FadeOut).
    /// </summary>
    [SerializeField] private FadeType type;

    private CanvasGroup m_CanvasGroup;

    /// <summary>
    /// Used to fade object.
    /// </summary>
    [SerializeField] private float m_FadeFactor = 0f;

    /// <summary>
    /// If True Object will disable itself after fading.
    /// False will enable constant fading.
    /// </summary>
    [SerializeField] private bool m_AutomaticDisable;
    #endregion

    #region MonoBehaviour Methods
    void Awake()
    {
        m_CanvasGroup = GetComponent<CanvasGroup>();
    }

    //On Enable, setting alpha as per their type.
    void OnEnable()
    {
        // A fade in starts transparent and a fade out starts opaque each time the object is
        // enabled.
        switch(type)
        {
            case FadeType.FadeIn:
                m_CanvasGroup.alpha = 0;
                break;

            case FadeType.FadeOut:
                m_CanvasGroup.alpha = 1;
                break;
        }
    }

    private void OnDisable()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        switch (type)
        {
            case FadeType.FadeIn:
                // Without automatic disable the object stays on, fully faded, and checks again
                // each frame.
                if (m_CanvasGroup.alpha >= 1)
                {
                    if (m_AutomaticDisable)
                    {
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_CanvasGroup.alpha = m_CanvasGroup.alpha + (m_FadeFactor * Time.deltaTime);
                }
                break;

            case FadeType.FadeOut:
                if (m_CanvasGroup.alpha <= 0)
                {
                    if(m_AutomaticDisable)
                    {
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_CanvasGroup.alpha = m_CanvasGroup.alpha - (m_FadeFactor * Time.deltaTime);
                }
                break;
        }
	}
    #endregion
}
