using UnityEngine;

namespace ZENVOVIK
{
    /// <summary>
    /// Helper functions.
    /// </summary>
    public static class BasicFunctions
    {
        /// <summary>
        /// Lets every rigidbody below the parent move by physics.
        /// </summary>
        /// <param name="parent">Root of the rigidbodies.</param>
        public static void ActivateChildsRigidBody(Transform parent)
        {
            foreach (Rigidbody body in parent.GetComponentsInChildren<Rigidbody>())
            {
                body.isKinematic = false;
            }
        }
    }
}
