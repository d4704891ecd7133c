using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Class holding the game's main references.
    /// </summary>
    public class MainManager : MonoBehaviour
    {
        #region Public Fields
        public static MainManager MAIN_MANAGER;

        public SoundManager soundManager;

        //Object the player moves: the player, or the car driven (tagged VehicleArea).
        public GameObject mainCharacter;

        //Car driven, null on foot.
        public Vehicle lastRealVehicle;

        public CrimeRate crimeRate;

        public WeaponManager weaponM;
        #endregion

        #region MonoBehaviour Methods
        private void Awake()
        {
            MAIN_MANAGER = this;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds cash to the saved cash and saves it.
        /// </summary>
        /// <param name="amount">Cash to add.</param>
        public void AddNewCash(int amount)
        {
            ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += amount;
            ConfigSaver.CONFIG_SAVER.SaveConfig();
        }
        #endregion
    }
}
