using UnityEngine;
using ZENVOVIK;
/// <summary>
/// Class responsible for Interactions of Pedestrians in Gun Store Scene.
/// </summary>
public class GunShop : MonoBehaviour
{
    #region Private Fields

    [SerializeField] private Pedestrian m_GunOwner;

    //To Play gun owner audio.
    private AudioSource m_AudioSource;

    //Array of Gun Owner voice.
    [SerializeField] private AudioClip[] m_GunOwnerAudio;

    //To keep track of time.
    private float m_CurrentAudioTimer;

    //To wait until audio is played.
    private float m_RandomAudioTimer;

    #endregion

    #region MonoBehaviour Methods
    private void Awake()
    {
        // The owner's own AudioSource is used, so isPlaying below also reflects any other sound on
        // it.
        m_AudioSource = m_GunOwner.GetComponent<AudioSource>();
    }
    private void OnDisable()
    {
        // Leaving the shop respawns the owner, so a killed owner is back on the next visit.
        m_GunOwner.Respawn();
    }

    private void Update()
    {
        //Audio interaction.
        if ((m_GunOwner.GetAlive()) && (!m_AudioSource.isPlaying) && (m_GunOwner.AIState == GeneralConstants.AI_STATE_IDLE))
        {
            // The first pass fires at once because both timers start at 0; after that the gap is
            // 10 to 20 seconds.
            if (m_CurrentAudioTimer >= m_RandomAudioTimer)
            {
                m_RandomAudioTimer = Random.Range(10f, 20f);
                m_CurrentAudioTimer = 0f;

                m_AudioSource.PlayOneShot(m_GunOwnerAudio[Random.Range(0, m_GunOwnerAudio.Length)]);
            }
            else
            {
                m_CurrentAudioTimer += Time.deltaTime;
            }
        }
    }
    #endregion
}
