using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Class holding what pedestrians share.
    /// </summary>
    public class PedestrianManager : MonoBehaviour
    {
        #region Public Fields
        public static PedestrianManager PEDESTRIAN_MANAGER;
        #endregion

        #region Private Fields
        [SerializeField] private AudioClip[] m_MaleScreams;

        [SerializeField] private AudioClip[] m_FemaleScreams;
        #endregion

        #region MonoBehaviour Methods
        private void Awake()
        {
            PEDESTRIAN_MANAGER = this;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a random scream of the given voice.
        /// </summary>
        /// <param name="voice">"male", else female.</param>
        public AudioClip GetRandomScreamAudio(string voice)
        {
            AudioClip[] screams = voice == "male" ? m_MaleScreams : m_FemaleScreams;
            return screams[Random.Range(0, screams.Length)];
        }
        #endregion
    }
}
