// Stand-in for the Unity engine's navigation: the NavMesh is the ground plane at y = 0, agents walk straight.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        bool hasDestination;
        Vector3 target;

        public float stoppingDistance { get; set; }
        public float speed { get; set; } = 3.5f;
        public float radius { get; set; } = 0.5f;
        public int avoidancePriority { get; set; } = 50;

        public bool isOnNavMesh => enabled;

        public float remainingDistance => hasDestination ? Flat(target - transform.position).magnitude : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!enabled)
            {
                return false;
            }
            this.target = target;
            hasDestination = true;
            return true;
        }

        void Update()
        {
            if (!enabled || !hasDestination)
            {
                return;
            }
            Vector3 toTarget = Flat(target - transform.position);
            if (toTarget.magnitude <= stoppingDistance)
            {
                return;
            }
            // Whole steps, so the agent comes to rest just inside its stopping distance, as Unity's does.
            Vector3 direction = toTarget.normalized;
            transform.position += direction * Mathf.Min(speed * Time.deltaTime, toTarget.magnitude);
            transform.rotation = Quaternion.LookRotation(direction);
        }

        // As in Unity, a disabled agent drops its path.
        void OnDisable()
        {
            hasDestination = false;
        }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);
    }
}
