using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Class responsible for a car the player can drive.
    /// </summary>
    public class Vehicle : MonoBehaviour
    {
        #region Public Fields
        public int bulletHitCount;

        public bool alive = true;
        #endregion

        #region Public Methods

        /// <summary>
        /// Counts one hit.
        /// </summary>
        public void GotShoot()
        {
            bulletHitCount++;
        }
        #endregion
    }
}
