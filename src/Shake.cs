using System.Collections;
using UnityEngine;

/// <summary>
/// Class responsible for a building that shakes and breaks down.
/// </summary>
public class Shake : MonoBehaviour
{
    #region Public Fields
    public bool alive = true;
    #endregion

    #region Private Fields

    //Speed the building sinks into the ground.
    [SerializeField] private float m_SinkSpeed;

    //How deep the building sinks.
    [SerializeField] private float m_SinkDepth;

    private bool m_Shaking;

    //Largest tilt in degrees while shaking.
    private float m_ShakeAngle;

    private Quaternion m_OriginalRotation;
    #endregion

    #region MonoBehaviour Methods
    private void Awake()
    {
        m_OriginalRotation = transform.rotation;
    }

    private void Update()
    {
        if (m_Shaking)
        {
            transform.rotation = m_OriginalRotation * Quaternion.Euler(Random.Range(-m_ShakeAngle, m_ShakeAngle), 0, Random.Range(-m_ShakeAngle, m_ShakeAngle));
        }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Brings the building down once and counts it as destroyed.
    /// </summary>
    /// <param name="delay">Seconds before it sinks.</param>
    public void Fall(float delay)
    {
        if (alive)
        {
            alive = false;
            UIManager.Instance.BuildingDistructionStatus();
            StartCoroutine(Sink(delay));
        }
    }

    /// <summary>
    /// Starts or stops shaking.
    /// </summary>
    /// <param name="toggle">True = shake; False = back to rest.</param>
    /// <param name="amount">Strength; 100 tilts by one degree.</param>
    public void triggerShake(bool toggle, float amount)
    {
        m_Shaking = toggle;
        m_ShakeAngle = amount / 100;
        if (!toggle)
        {
            transform.rotation = m_OriginalRotation;
        }
    }
    #endregion

    #region Private Coroutines

    /// <summary>
    /// Waits, moves the building down to its depth, then stops the shaking.
    /// </summary>
    private IEnumerator Sink(float delay)
    {
        yield return new WaitForSeconds(delay);

        Vector3 target = transform.position - Vector3.up * m_SinkDepth;
        while (transform.position.y > target.y)
        {
            transform.position -= Vector3.up * m_SinkSpeed * Time.deltaTime;
            yield return null;
        }
        transform.position = target;

        triggerShake(false, 0);
    }
    #endregion
}
