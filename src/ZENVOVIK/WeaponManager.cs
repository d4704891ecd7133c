using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Class responsible for the player's weapons.
    /// </summary>
    public class WeaponManager : MonoBehaviour
    {
        #region Private Fields

        //Weapons in store order.
        [SerializeField] private GenericWeapon[] m_Weapons;
        #endregion

        #region MonoBehaviour Methods
        private void Start()
        {
            // Unlocks come from the saved list; the store gets the weapons in the same order.
            for (int i = 0; i < m_Weapons.Length; i++)
            {
                m_Weapons[i].isUnlocked = ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i] == 1;
                UIManager.Instance.GunStore.SetWeapon(m_Weapons[i]);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns whether a grenade is left.
        /// </summary>
        public bool GrenadeStock()
        {
            return PlayerPrefs.GetInt("grenade") > 0;
        }
        #endregion
    }
}
