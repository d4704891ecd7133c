/*
 * Holds a store weapon's stats and unlock flag, and fires it. A shot from a bazooka or grenade
 * weapon takes one unit from that type's ammo count kept in PlayerPrefs, then asks the interface
 * to refresh the count for the weapon type.
 */
using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Class responsible for a weapon.
    /// </summary>
    public class GenericWeapon : MonoBehaviour
    {
        #region Public Fields
        public string gunName;

        public int price;

        public float damage;

        public float accuracy;

        public bool isUnlocked;

        public bool inUse;
        #endregion

        #region Private Fields

        //0 = bullets, 1 = bazooka, 2 = grenade.
        [SerializeField] private int m_WeaponType;
        #endregion

        #region Public Methods

        /// <summary>
        /// Fires once, then frees the weapon.
        /// </summary>
        public void ShootNow()
        {
            inUse = true;

            // Type 0 (bullets) matches no case, so no saved count changes for it; for a grenade
            // weapon, a saved count of 3 becomes 2.
            switch (m_WeaponType)
            {
                case 1:
                    PlayerPrefs.SetInt("bazooka", PlayerPrefs.GetInt("bazooka") - 1);
                    break;
                case 2:
                    PlayerPrefs.SetInt("grenade", PlayerPrefs.GetInt("grenade") - 1);
                    break;
            }
            UIManager.Instance.updateWeaponCount(m_WeaponType);

            // inUse is set and cleared within this one synchronous call, so it reads true only
            // while the call runs, including inside the UI update above.
            inUse = false;
        }
        #endregion
    }
}
