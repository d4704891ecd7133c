/*
 * Registers itself in a static field on Awake and, when asked, plays its serialized money clip
 * through SoundManager's audio source, so callers need no reference of their own.
 */
using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Class responsible for mission rewards.
    /// </summary>
    public class MissionManager : MonoBehaviour
    {
        #region Public Fields
        public static MissionManager MISSION_MANAGER;
        #endregion

        #region Private Fields
        [SerializeField] private AudioClip m_GetMoneyClip;
        #endregion

        #region MonoBehaviour Methods
        private void Awake()
        {
            // Each Awake overwrites the static field, so the last one to wake wins, and any call
            // made before Awake finds it null.
            MISSION_MANAGER = this;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Plays the money sound.
        /// </summary>
        public void PlayGetMoneySoundSound()
        {
            SoundManager.Instance.PlayOneShot(m_GetMoneyClip);
        }
        #endregion
    }
}
