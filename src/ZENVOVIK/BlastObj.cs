/*
 * On the first DisableOnDamage after each enable, spawns the damaged object, if one is set, at
 * this object's position and rotation, then runs the base disabling; later calls do nothing until
 * the object is enabled again.
 */
using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Blastobj class to spawn a damaged gameobject when destroyed during explosion.
    /// </summary>
    public class BlastObj : GenericControllable
    {
        [SerializeField] private Transform m_DamagedObj;

        private bool m_IsDamageObjSpawned;

        private void OnEnable()
        {
            m_IsDamageObjSpawned = false;
        }
        public override void DisableOnDamage()
        {
            if (!m_IsDamageObjSpawned)
            {
                m_IsDamageObjSpawned = true;
                
                if (m_DamagedObj)
                {
                    m_DamagedObj.Spawn(transform.position, transform.rotation);
                }

                base.DisableOnDamage();
            }
        }
    }
}
