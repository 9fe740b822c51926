// Stand-in for the Unity engine (UnityEngine.AI): NavMeshAgent as plain state; nothing moves (no navigation).
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        [SerializeField] private float m_Speed = 3.5f;
        [SerializeField] private float m_StoppingDistance;
        [SerializeField] private bool m_UpdateRotation = true;

        public float speed { get => m_Speed; set => m_Speed = value; }

        public float stoppingDistance { get => m_StoppingDistance; set => m_StoppingDistance = value; }

        public bool updateRotation { get => m_UpdateRotation; set => m_UpdateRotation = value; }

        public bool isStopped { get; set; }

        public Vector3 destination { get; set; }

        public Vector3 velocity { get; set; }

        public bool hasPath { get; private set; }

        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() => hasPath = false;
    }
}
