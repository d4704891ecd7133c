using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Class Responsible for animating and peforming related tasks.
    /// </summary>
    public class PedestrianAnimator : MonoBehaviour
    {
        #region Private Fields

        private Pedestrian m_MainPedestrian;

        //Animator reference.
        private Animator m_Animator;

        //To get the reference of Chest transform for animations.
        private Transform m_Chest;

        [SerializeField] private Vector3 m_ChestOffset;

        [SerializeField] private TimerBomb m_TimerBomb;
        #endregion

        #region MonoBehaviour Methods
        private void Awake()
        {
            // Expects to sit on a child of the Pedestrian object, since it reads the parent's
            // component.
            m_MainPedestrian = transform.parent.GetComponent<Pedestrian>();
            m_Animator = GetComponent<Animator>();
            m_Chest = m_Animator.GetBoneTransform(HumanBodyBones.Chest);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Updates Interaction based on InteractionType.
        /// </summary>
        /// <param name="interactionType"></param>
        public void UpdateInteraction(InteractionType interactionType)
        {
            switch (interactionType)
            {
                case InteractionType.PlantTimerBomb:
                    // Adds the offset on top of the current chest rotation, so it must be applied
                    // after the animator poses the bone each frame or it keeps accumulating.
                    m_Chest.rotation = m_Chest.rotation * Quaternion.Euler(m_ChestOffset);
                    break;
            }
        }

        /// <summary>
        /// Performs an action based on ActionType.
        /// To be used as animation events.
        /// </summary>
        /// <param name="actionId">Action id as ActionType.</param>
        public void PerformAction(int actionId)
        {
            switch (actionId)
            {
                case (int)ActionType.ThrowGrenade:
                    // With no grenades left the weapon is released from use so the player is not
                    // stuck mid-throw.
                    if (MainManager.MAIN_MANAGER.weaponM.GrenadeStock())
                    {
                        m_MainPedestrian.CurrentWeapon.ShootNow();
                    }
                    else
                    {
                        Debug.Log("Grenade is out of stock <--> plz buy as soon as posible");
                        m_MainPedestrian.CurrentWeapon.inUse = false;
                    }
                    break;

                case (int)ActionType.PlantTimerBomb:
                    // Planting is only flagged here; the bomb object itself is shown earlier by
                    // EnableObject.
                    m_TimerBomb.placeBomb = true;
                    break;
            }
        }

        /// <summary>
        /// Enables a gameobject based on ActionType.
        /// To be used as animation events.
        /// </summary>
        /// <param name="actionId">Action id as ActionType.</param>
        public void EnableObject(int actionId)
        {
            switch (actionId)
            {
                case (int)ActionType.PlantTimerBomb:
                    m_TimerBomb.gameObject.SetActive(true);
                    break;
            }
        }
        #endregion
    }
}
