// Stand-in for the Unity engine (UnityEngine.AI): NavMeshAgent as plain state; nothing moves (no navigation).
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        [SerializeField] private bool m_UpdateRotation = true;

        public bool updateRotation { get => m_UpdateRotation; set => m_UpdateRotation = value; }

        public bool isStopped { get; set; }

        public Vector3 velocity { get; set; }

        internal Vector3 destination { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}
