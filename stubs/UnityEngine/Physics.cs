// Stand-in for the Unity engine: Rigidbody, Collider and Collision. No physics is simulated: a
// body keeps the velocity it is given, and the host delivers collisions with SendMessage.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1;

        /// <summary>
        /// An impulse changes the velocity by force / mass; a kinematic body takes no force.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.deltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; private set; }

        public GameObject gameObject { get { return collider.gameObject; } }
    }
}
