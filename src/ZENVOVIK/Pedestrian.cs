using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Class responsible for a pedestrian: the player (tagged Player) or any other walker.
    /// </summary>
    public class Pedestrian : MonoBehaviour
    {
        /// <summary>
        /// Stamina state of the pedestrian.
        /// </summary>
        public enum cPedState
        {
            idle,
            energy
        }

        #region Public Fields

        //The player.
        public static Pedestrian MAIN_PEDESTRIAN;

        //0 to 100.
        public float life = 100;

        public bool alive = true;

        public int AIState = GeneralConstants.AI_STATE_IDLE;

        public cPedState pedState;

        //Animation to play on the model, played when it changes.
        public string actualAnimationName;

        //Set by the controls.
        public bool actionRun, actionForward, actionBackward, actionLeft, actionRight;

        public GenericWeapon CurrentWeapon;
        #endregion

        #region Private Fields
        [SerializeField] private Building m_DanceBar;

        //Animator of the model child.
        private Animator m_Animator;

        //Name of the animation last played.
        private string m_PlayedAnimationName;

        private Vector3 m_StartPosition;

        private Quaternion m_StartRotation;
        #endregion

        #region Public Variables

        /// <summary>
        /// Returns remaining life.
        /// </summary>
        public float Life { get { return life; } }
        #endregion

        #region MonoBehaviour Methods
        private void Awake()
        {
            if (gameObject.tag == "Player")
            {
                MAIN_PEDESTRIAN = this;
            }
            m_Animator = GetComponentInChildren<Animator>();
            m_StartPosition = transform.position;
            m_StartRotation = transform.rotation;
        }

        private void Update()
        {
            if (actualAnimationName != m_PlayedAnimationName)
            {
                m_PlayedAnimationName = actualAnimationName;
                m_Animator.Play(actualAnimationName);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns whether the pedestrian is alive.
        /// </summary>
        public bool GetAlive()
        {
            return alive;
        }

        /// <summary>
        /// Takes a hit; ignored when already dead.
        /// </summary>
        /// <param name="hitPosition">Where the hit landed.</param>
        /// <param name="damage">Life taken away.</param>
        /// <param name="force">Force of the hit.</param>
        /// <param name="hitByExplosion">Hit by an explosion.</param>
        /// <param name="hitByBullet">Hit by a bullet.</param>
        /// <param name="hitByMelee">Hit by a melee weapon.</param>
        /// <param name="hitByVehicle">Hit by a vehicle.</param>
        /// <param name="hitBy">Description of the hit.</param>
        public void Hit(Vector3 hitPosition, float damage, float force, bool hitByExplosion, bool hitByBullet, bool hitByMelee, bool hitByVehicle, string hitBy)
        {
            if (!alive)
            {
                return;
            }

            life = Mathf.Max(life - damage, 0);

            if (this == MAIN_PEDESTRIAN)
            {
                UIManager.Instance.BloodController.ShowBlood();
            }

            if (life <= 0)
            {
                alive = false;
            }
        }

        /// <summary>
        /// Brings the pedestrian back at its start place, alive with full life.
        /// </summary>
        public void Respawn()
        {
            transform.position = m_StartPosition;
            transform.rotation = m_StartRotation;
            life = 100;
            alive = true;
        }

        /// <summary>
        /// Moves the pedestrian into the dance bar.
        /// </summary>
        public void EnterDanceBar()
        {
            transform.position = m_DanceBar.EnterPosition;
            m_DanceBar.ToggleBuilding(true);
        }
        #endregion
    }
}
