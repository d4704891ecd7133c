// Stand-in for the Unity engine's navigation: an agent walks straight to its destination (there
// is no navmesh to path over); an obstacle only keeps its enabled state.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        private Vector3 m_Destination;
        private bool m_HasDestination;
        private Vector3 m_Velocity;

        public Vector3 velocity { get { return m_Velocity; } }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasDestination = true;
            return true;
        }

        /// <summary>
        /// Moves at speed toward the destination and stops within stoppingDistance of it.
        /// </summary>
        internal override void EngineUpdate()
        {
            Vector3 offset = m_Destination - transform.position;
            float distance = offset.magnitude;
            if (!m_HasDestination || distance <= stoppingDistance || Time.deltaTime <= 0)
            {
                m_Velocity = Vector3.zero;
                return;
            }
            float step = Mathf.Min(speed * Time.deltaTime, distance - stoppingDistance);
            transform.position += offset / distance * step;
            m_Velocity = offset / distance * (step / Time.deltaTime);
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
