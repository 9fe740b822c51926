// Stand-in for the Unity engine (UnityEngine.AI): NavMeshAgent as plain state; nothing moves (no navigation).
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool updateRotation { get; set; }

        public bool isStopped { get; set; }

        public Vector3 velocity => Vector3.zero;

        public void SetDestination(Vector3 target)
        {
        }
    }
}
