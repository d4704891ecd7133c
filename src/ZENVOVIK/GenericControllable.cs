using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Base class of objects that explosions can damage.
    /// </summary>
    public class GenericControllable : MonoBehaviour
    {
        #region Public Methods

        /// <summary>
        /// Hides the object when damaged.
        /// </summary>
        public virtual void DisableOnDamage()
        {
            gameObject.SetActive(false);
        }
        #endregion
    }
}
