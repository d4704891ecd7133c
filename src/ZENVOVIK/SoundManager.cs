using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Class responsible for the game's interface and hit sounds.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        #region Public Fields
        public static SoundManager Instance;
        #endregion

        #region Private Fields
        [SerializeField] private AudioSource m_AudioSource;

        [SerializeField] private AudioClip m_PopUpClip;

        [SerializeField] private AudioClip m_CarHitClip;

        [SerializeField] private AudioClip m_ClickClip;

        [SerializeField] private AudioClip m_FoodFeedClip;
        #endregion

        #region MonoBehaviour Methods
        private void Awake()
        {
            Instance = this;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Plays the pop up sound.
        /// </summary>
        public void PlayPopUpAudio()
        {
            m_AudioSource.PlayOneShot(m_PopUpClip);
        }

        /// <summary>
        /// Plays the given clip.
        /// </summary>
        /// <param name="clip">Clip to play.</param>
        public void PlayOneShot(AudioClip clip)
        {
            m_AudioSource.PlayOneShot(clip);
        }

        /// <summary>
        /// Plays the car hit sound.
        /// </summary>
        public void CarHit()
        {
            m_AudioSource.PlayOneShot(m_CarHitClip);
        }

        /// <summary>
        /// Plays the click sound.
        /// </summary>
        public void clickSound()
        {
            m_AudioSource.PlayOneShot(m_ClickClip);
        }

        /// <summary>
        /// Plays the eating sound.
        /// </summary>
        public void FoodFeed()
        {
            m_AudioSource.PlayOneShot(m_FoodFeedClip);
        }
        #endregion
    }
}
