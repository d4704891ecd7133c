using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Values saved between runs.
    /// </summary>
    [System.Serializable]
    public class ConfigParameters
    {
        public int actualTotalCash;

        //One entry a store weapon, 1 = bought.
        public int[] listOfUnlockedWeapons = new int[0];
    }

    /// <summary>
    /// Class responsible for loading and saving the player's progress.
    /// </summary>
    public class ConfigSaver : MonoBehaviour
    {
        #region Public Fields
        public static ConfigSaver CONFIG_SAVER;

        public ConfigParameters parameters = new ConfigParameters();
        #endregion

        #region MonoBehaviour Methods
        private void Awake()
        {
            CONFIG_SAVER = this;

            // Values never saved keep the ones set in the scene.
            parameters.actualTotalCash = PlayerPrefs.GetInt("actualTotalCash", parameters.actualTotalCash);
            for (int i = 0; i < parameters.listOfUnlockedWeapons.Length; i++)
            {
                parameters.listOfUnlockedWeapons[i] = PlayerPrefs.GetInt("unlockedWeapon" + i, parameters.listOfUnlockedWeapons[i]);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Saves cash and bought weapons.
        /// </summary>
        public void SaveConfig()
        {
            PlayerPrefs.SetInt("actualTotalCash", parameters.actualTotalCash);
            for (int i = 0; i < parameters.listOfUnlockedWeapons.Length; i++)
            {
                PlayerPrefs.SetInt("unlockedWeapon" + i, parameters.listOfUnlockedWeapons[i]);
            }
            PlayerPrefs.Save();
        }
        #endregion
    }
}
