using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Class responsible for playing all the sounds related to Pedestrian.
    /// </summary> 
    public class PedestrianSound : MonoBehaviour
    {
        #region Private Fields

        //To play footsteps.
        private Rigidbody m_RigidBody;

        [SerializeField] private AudioSource m_FootStepAudioSource;

        //Used for any interaction audios.
        [SerializeField] private AudioSource m_InteractionAudioSource;


        [Header("Player Sounds")]
        [Space]

        //Time interval for walk foot steps.
        [SerializeField] private float m_WalkStepInterval;

        //Time interval for run foot steps.
        [SerializeField] private float m_RunStepInterval;

        //Assigned by player speed (walk/run).
        private float m_StepInterval;

        private float m_StepCycle = 0f;

        private float m_NextStep = 0f;

        //Sound array for foot steps.
        [SerializeField] private AudioClip[] m_FootstepSounds;

        //Sound when player falls from top of building.
        [SerializeField] private AudioClip[] m_FallFromBuilding;

        //Sound when player steals a car.
        [SerializeField] private AudioClip[] m_StealingCar;

        //Sound when player kills a pedestrian.
        [SerializeField] private AudioClip[] m_KilledPedestrian;

        //Sound when player run over a pedestrian.
        [SerializeField] private AudioClip[] m_AbusePedestrian;

        //Sound when player provokes a pedestrian.
        [SerializeField] private AudioClip[] m_ProvokePedestrian;

        //Sound when a trigger is enabled.
        [SerializeField] private AudioClip m_TriggerEnter;

        //Sound when a trigger is disabled.
        [SerializeField] private AudioClip m_TriggerExit;


        [Space]
        [Header("Pedestrian Sounds")]

        //Minimum time for audio to play.
        [SerializeField]
        private float m_MinAudioTime = 0f;
        
        //Maximum time for audio to play.
        [SerializeField]
        private float m_MaxAudioTime = 0f;

        [SerializeField]
        private AudioClip[] m_PlayerNearBy;

        private float m_CurrentAudioTimer;

        private float m_RandomAudioTimer;
        #endregion

        #region MonoBehaviour Methods
        private void Awake()
        {
            m_RigidBody = GetComponent<Rigidbody>();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Play audioclip based on AudioType enum.
        /// </summary>
        /// <param name="audioType">Audio Type.</param>
        public void PlayAudio(AudioType audioType)
        {
            // Any clip still playing on the interaction source blocks new ones, so sounds never
            // overlap there.
            if (!m_InteractionAudioSource.isPlaying)
            {
                int index = 0;
                switch (audioType)
                {
                    case AudioType.FallFromBuilding:
                        index = Random.Range(0, m_FallFromBuilding.Length);
                        m_InteractionAudioSource.PlayOneShot(m_FallFromBuilding[index]);
                        break;

                    case AudioType.PlayerNearBy:
                        index = Random.Range(0, m_PlayerNearBy.Length);
                        m_InteractionAudioSource.PlayOneShot(m_PlayerNearBy[index]);
                        break;

                    case AudioType.StealingCar:
                        index = Random.Range(0, m_StealingCar.Length);
                        m_InteractionAudioSource.PlayOneShot(m_StealingCar[index]);
                        break;

                    case AudioType.KilledPedestrian:
                        index = Random.Range(0, m_KilledPedestrian.Length);
                        m_InteractionAudioSource.PlayOneShot(m_KilledPedestrian[index]);
                        break;

                    case AudioType.Abuse:
                        index = Random.Range(0, m_AbusePedestrian.Length);
                        m_InteractionAudioSource.PlayOneShot(m_AbusePedestrian[index]);
                        break;

                    case AudioType.ProvokePedestrian:
                        index = Random.Range(0, m_ProvokePedestrian.Length);
                        m_InteractionAudioSource.PlayOneShot(m_ProvokePedestrian[index]);
                        break;

                    case AudioType.TriggerEnter:
                        // Trigger sounds are single clips and may be unassigned; they play without
                        // a random pick.
                        m_InteractionAudioSource.PlayOneShot(m_TriggerEnter);
                        break;
                    case AudioType.TriggerExit:
                        m_InteractionAudioSource.PlayOneShot(m_TriggerExit);
                        break;
                }
            }
        }

        /// <summary>
        /// Updates Audio based on given AudioType
        /// </summary>
        /// <param name="audioType">Audio Type</param>
        public void UpdateAudio(AudioType audioType)
        {
            // Meant to be called every frame; counts time only while the source is silent.
            if (!m_InteractionAudioSource.isPlaying)
            {
                // Fires on the first call because both timers start at 0, then waits a random time
                // between the min and max.
                if (m_CurrentAudioTimer >= m_RandomAudioTimer)
                {
                    m_RandomAudioTimer = Random.Range(m_MinAudioTime, m_MaxAudioTime);
                    m_CurrentAudioTimer = 0f;

                    PlayAudio(audioType);
                }
                else
                {
                    m_CurrentAudioTimer += Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// Function responsible for playing foot steps sounds.
        /// </summary>
        public void UpdateFootSounds(float speed, bool grounded)
        {
            // The step cycle advances only while the body moves, at a rate set by speed.
            if (m_RigidBody.velocity.sqrMagnitude > 0)
            {
                m_StepCycle += Mathf.Abs(speed) * Time.deltaTime;

                //Check which FootStepInterval to  use.
                if (speed > 2f)
                {
                    m_StepInterval = m_RunStepInterval;
                }
                else
                {
                    m_StepInterval = m_WalkStepInterval;
                }
            }


            // Steps sound each time the cycle passes the next mark; with interval 0.5 and speed 4,
            // one every 0.125 s.
            if (!(m_StepCycle > m_NextStep))
            {
                return;
            }

            m_NextStep = m_StepCycle + m_StepInterval;

            //Play foot step audio.
            if (grounded && m_FootStepAudioSource)
            {
                // Picks from index 1 up, then swaps the chosen clip into slot 0 so the same clip
                // never plays twice in a row; needs at least two clips.
                int n = Random.Range(1, m_FootstepSounds.Length);
                m_FootStepAudioSource.clip = m_FootstepSounds[n];
                m_FootStepAudioSource.PlayOneShot(m_FootStepAudioSource.clip);

                m_FootstepSounds[n] = m_FootstepSounds[0];
                m_FootstepSounds[0] = m_FootStepAudioSource.clip;
            }
        }
        #endregion
    }
}
