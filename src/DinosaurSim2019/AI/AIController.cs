using UnityEngine;
using Pooling;

namespace DinosaurSim2019.AI
{
    /// <summary>
    /// A city human. GameAIHandler walks it along moveDirection; its area (AIHandler) hands it the
    /// next waypoint each time it stands in its target's trigger.
    /// </summary>
    public class AIController : MonoBehaviour
    {
        public Animator Animator;
        public GameObject ChangePathObject;
        public float moveSpeed = 4f;

        [SerializeField]
        private AudioSource audioSource;
        [SerializeField]
        private AudioClip[] ScreamingSounds;

        [HideInInspector] public Transform targetTransform;
        [HideInInspector] public GameObject dynamicWaypoint;
        [HideInInspector] public bool isDead, startMoving, DinoEating, isWalking;
        [HideInInspector] public Vector3 distanceVectorToPlayer, moveDirection;
        [HideInInspector] public float distanceToPlayer;

        protected internal AIHandler aiHandler;
        Rigidbody _rigidbody;

        void Awake()
        {
            if (!Animator)
                Animator = GetComponent<Animator>();
            _rigidbody = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Reuse from the pool: alive, upright body, waiting for its area to start it.
        /// </summary>
        void OnEnable()
        {
            isDead = false;
            DinoEating = false;
            startMoving = false;
            isWalking = false;
            dynamicWaypoint = null;
            gameObject.tag = "CityAI";

            if (_rigidbody)
            {
                _rigidbody.isKinematic = false;
                _rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
                _rigidbody.velocity = Vector3.zero;
            }

            if (ChangePathObject)
                ChangePathObject.SetActive(true);
        }

        // Stay rather than Enter, so a human already standing in its new target's trigger moves on too.
        void OnTriggerStay(Collider other)
        {
            if (isDead || DinoEating || !aiHandler)
                return;

            if (targetTransform && other.transform == targetTransform)
                aiHandler.SetNextWayPoint(this);
        }

        public void RotateTowardsTarget()
        {
            if (!targetTransform)
                return;

            moveDirection = targetTransform.position - transform.position;
            moveDirection.y = 0;
            moveDirection.Normalize();

            if (moveDirection != Vector3.zero)
                transform.rotation = Quaternion.LookRotation(moveDirection);
        }

        public void StopMoving()
        {
            startMoving = false;
            Animator.SetFloat("MoveSpeed", 0f);
        }

        /// <summary>
        /// Detours through a pooled waypoint at position, which then leads back to the real target.
        /// </summary>
        public void InstantiatePathChanger(Vector3 position)
        {
            // A detour during a detour keeps the real target, not the unused waypoint.
            if (dynamicWaypoint)
            {
                targetTransform = dynamicWaypoint.GetComponent<DynamicAIWayPoint>().targetTransform;
                dynamicWaypoint.SetActive(false);
            }

            GameObject wayPoint = PoolManager.Instance.InstantiateHumanAIWayPoint();
            wayPoint.transform.position = position;
            wayPoint.GetComponent<DynamicAIWayPoint>().targetTransform = targetTransform;
            wayPoint.SetActive(true);

            dynamicWaypoint = wayPoint;
            targetTransform = wayPoint.transform;
            RotateTowardsTarget();
            startMoving = true;
        }

        public void PlayScreamingSound()
        {
            if (audioSource && ScreamingSounds.Length > 0 && !audioSource.isPlaying)
            {
                audioSource.clip = ScreamingSounds[Random.Range(0, ScreamingSounds.Length)];
                audioSource.Play();
            }
        }

        /// <summary>
        /// A bullet hit kills at once; the body goes back to the pool 2 s later.
        /// </summary>
        public void DecreaseHealth(string tag)
        {
            if (isDead || DinoEating || tag != "CityAI")
                return;

            isDead = true;
            startMoving = false;
            // Untagged so the dino and bullets leave the body alone.
            gameObject.tag = "Untagged";
            if (ChangePathObject)
                ChangePathObject.SetActive(false);
            Animator.SetTrigger("Dead");
            PlayScreamingSound();

            if (TargetManager.Instance)
                TargetManager.Instance.DeathObject(LevelManagerHandler.TargetTypes.Humans);

            Invoke("SendToPool", 2f);
        }

        public void DestroyThis()
        {
            if (TargetManager.Instance)
                TargetManager.Instance.DeathObject(LevelManagerHandler.TargetTypes.Humans);

            SendToPool();
        }

        void SendToPool()
        {
            isDead = true;
            if (dynamicWaypoint)
                dynamicWaypoint.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
