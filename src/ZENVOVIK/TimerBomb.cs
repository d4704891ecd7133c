using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Class responsible for a planted bomb that explodes after its timer.
    /// </summary>
    public class TimerBomb : MonoBehaviour
    {
        #region Public Fields

        //Set once planted; starts the countdown.
        public bool placeBomb;
        #endregion

        #region Private Fields

        //Seconds before the explosion.
        [SerializeField] private float m_Timer;

        //Reach of the explosion.
        [SerializeField] private float m_Radius;

        private float m_ElapsedTime;
        #endregion

        #region MonoBehaviour Methods
        private void Update()
        {
            if (placeBomb)
            {
                m_ElapsedTime += Time.deltaTime;
                if (m_ElapsedTime >= m_Timer)
                {
                    Explode();
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Damages everything within reach, then hides the bomb.
        /// </summary>
        private void Explode()
        {
            Debug.Log("Timer bomb exploded");
            foreach (GenericControllable controllable in FindObjectsOfType<GenericControllable>())
            {
                if (Vector3.Distance(transform.position, controllable.transform.position) <= m_Radius)
                {
                    controllable.DisableOnDamage();
                }
            }

            placeBomb = false;
            m_ElapsedTime = 0f;
            gameObject.SetActive(false);
        }
        #endregion
    }
}
