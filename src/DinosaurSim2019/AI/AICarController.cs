using UnityEngine;
using Pooling;

namespace DinosaurSim2019.AI
{
    /// <summary>
    /// A city car. GameAIHandler drives it along moveDirection and eases it to rotateDirection;
    /// ParabolicPathHandler tells it when it reaches its target waypoint.
    /// </summary>
    public class AICarController : MonoBehaviour
    {
        public float speed = 8f;

        [HideInInspector] public Transform target;
        [HideInInspector] public bool brake, startMoving;
        [HideInInspector] public Vector3 moveDirection;
        [HideInInspector] public Quaternion rotateDirection;

        Rigidbody _rigidbody;

        void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        void OnEnable()
        {
            brake = false;
            if (_rigidbody)
                _rigidbody.velocity = Vector3.zero;
        }

        void Update()
        {
            // A wreck stays where it was blasted.
            if (startMoving && CompareTag("ObjectBlasted"))
                startMoving = false;

            // Two corner points passed in one step can leave the car aiming at a used one.
            if (target && !target.gameObject.activeInHierarchy && target.GetComponent<DynamicCarAIWayPoint>())
            {
                target = target.GetComponent<DynamicCarAIWayPoint>().targetTransform;
                RotateTowardsTarget();
            }
        }

        public void RotateTowardsTarget()
        {
            if (!target)
                return;

            moveDirection = target.position - transform.position;
            moveDirection.y = 0;
            moveDirection.Normalize();

            if (moveDirection != Vector3.zero)
                rotateDirection = Quaternion.LookRotation(moveDirection);
        }

        /// <summary>
        /// At a waypoint: straight on just retargets; a corner is driven through five pooled points
        /// on a curve from the car past the corner, the last leading to the next waypoint.
        /// </summary>
        public void ActiveParabolaPath(CarAIWayPoint wayPoint)
        {
            if (wayPoint.NextWayPoints.Length == 0)
            {
                startMoving = false;
                return;
            }

            Transform nextWayPoint = wayPoint.NextWayPoints[Random.Range(0, wayPoint.NextWayPoints.Length)].transform;
            Vector3 middle = wayPoint.transform.position;
            Vector3 turnDirection = nextWayPoint.position - middle;
            turnDirection.y = 0;

            if (Vector3.Dot(moveDirection, turnDirection.normalized) > 0.95f)
            {
                target = nextWayPoint;
                RotateTowardsTarget();
                return;
            }

            Vector3 start = transform.position;
            start.y = middle.y;
            // The curve leaves the corner as far along the new road as the car is before it.
            float cornerDistance = Mathf.Min(Vector3.Distance(start, middle), turnDirection.magnitude);
            Vector3 end = middle + turnDirection.normalized * cornerDistance;

            Vector3[] path = GameAIHandler.Instance.FindParabolaPath(start, middle, end);
            DynamicCarAIWayPoint previous = null;

            for (int i = 0; i < path.Length; i++)
            {
                GameObject point = PoolManager.Instance.InstantiateCarAIWayPoint();
                point.transform.position = path[i];
                point.SetActive(true);

                if (previous)
                    previous.targetTransform = point.transform;
                else
                    target = point.transform;

                previous = point.GetComponent<DynamicCarAIWayPoint>();
            }

            previous.targetTransform = nextWayPoint;
            RotateTowardsTarget();
        }
    }
}
