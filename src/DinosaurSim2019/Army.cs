/*
 * Drives an enemy soldier that chases the current player on the NavMesh, shoots once close, and
 * deactivates itself after dying. Awake snaps the object onto the nearest NavMesh point, adds and
 * configures a NavMeshAgent, and a second later caches the player's transform. Update sets the
 * destination each frame and switches Moving and Shooting triggers by the agent's remaining
 * distance. It fires pooled HumanBullet objects at fireRate. DecreaseHealth shrinks the health
 * bar. At zero health the soldier reports the kill, loses its tag and is deactivated five seconds
 * later. OnEnable and OnDisable restore tag, position, scale and health for the next use.
 */
using UnityEngine;
using UnityEngine.AI;
using DinosaurSim2019.AI;

namespace DinosaurSim2019
{
    /// <summary>
    /// This script contains all the Army logic functionality
    /// Army are humans only and they will shoot player from a far distance
    /// As player kills these humans at that time player completes some targets
    /// </summary>
    public class Army : MonoBehaviour
    {
        /// <summary>
        /// Assigned by SetNavmeshProperties after Awake adds the agent.
        /// </summary>
        [HideInInspector]
        public NavMeshAgent navMeshAgent;
        [HideInInspector]
        public Animator animator;
        [SerializeField] AudioSource audioSource;
        [SerializeField] AudioSource ArmyaudioSource;
        [SerializeField] AudioClip[] ArmySounds;
        public Transform Player;
        public Transform GunTransform;
        [SerializeField]
        protected internal bool isDead;
        public GameObject healthbar;

        /// <summary>
        /// Starts at 0, so the first shot is possible once Time.time exceeds fireRate.
        /// </summary>
        float lastShot; // time of the last shot

        NavMeshHit closeHitPosition;
        GameObject bullet;
        RaycastHit hit;
        Vector3 localScale;
       


        /// <summary>
        /// Full health is 100; the health bar's x scale is health divided by 100.
        /// </summary>
        [Range(0, 100)]
        public float health = 100;
        public float fireRate = 1;

        [Header("NavMeshAgent Properties")]
        public float NavmeshAgentStoppingDistance = 20;
        public float NavmeshAgentRadius = 0.5f;
        public float NavmeshAgentSpeed = 10;


        // Procedural Aminmation
        public float weightIK;
        public float bodyWeight;
        public float headWeight;
        public float eyesWeight;
        public float clampWeight;
        public float leftHandWeight, rightHandWeight;
        public Transform LeftHandTarget;
        public Transform RightHandTarget;
        public Vector3 offset;
        public bool shootPlayer;


   


   
        void Awake()
        {
            animator = GetComponent<Animator>();

            // Searches up to 500 units around the object, using area mask 1 (only the first
            // NavMesh area). The agent is added only after the object has been moved onto the
            // mesh.
            if (NavMesh.SamplePosition(transform.position, out closeHitPosition, 500f, 1))
            {
                transform.position = closeHitPosition.position;
                gameObject.AddComponent<NavMeshAgent>();
                SetNavmeshProperties();
            }

            // Player stays null for the first second, and Update returns early until it is set.
            Invoke("GetCurrentPlayerTransform", 1f);
        }

        void SetNavmeshProperties()
        {
            // The null check makes the configuration run only once, the first time the agent is
            // found.
            if (!navMeshAgent)
            {
                navMeshAgent = GetComponent<NavMeshAgent>();
                navMeshAgent.stoppingDistance = NavmeshAgentStoppingDistance;
                navMeshAgent.speed = NavmeshAgentSpeed;
                navMeshAgent.radius = NavmeshAgentRadius;
                // For Unity agents, lower avoidance priority values are more important, so others
                // tend to give way to this soldier.
                navMeshAgent.avoidancePriority = 10;
            }
        }


        void GetCurrentPlayerTransform()
        {
            if (GameManagerHandler.Instance)
            {
                Player = GameManagerHandler.Instance.CurrentPlayer.transform;
            }
        }

        void Update()
        {
            if (!GameManagerHandler.Instance.CanGamePlayResume)
                return;

            if (!Player)
                return;

            if (navMeshAgent && !navMeshAgent.enabled)
            {
                return;
            }

            // Disabling and re-enabling the agent makes Unity try to place it on the NavMesh
            // again; the rest of this frame is skipped.
            if (!navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.enabled = false;
                navMeshAgent.enabled = true;
                return;
            }

            // remainingDistance comes from the destination set in the previous frame's
            // NavmeshMovement. Example: with stoppingDistance 20, a remaining 15 switches to
            // shooting, and 25 switches back to moving.
            if (navMeshAgent.remainingDistance < navMeshAgent.stoppingDistance)
            {
                animator.SetTrigger("Shooting");
                shootPlayer = true;
            }
            else
            {
                animator.SetTrigger("Moving");
                shootPlayer = false;
            }

            if (shootPlayer && !isDead)
            {
                // keeping silly rate of fire
                if (Time.time > fireRate + lastShot) // check if enough time passed before last shot
                {
                    // This aims at the same point, player position plus offset, that OnAnimatorIK
                    // makes the soldier look at.
                    Shoot(Player.position + offset);
                    lastShot = Time.time;
                }
            }





            // The destination is set even while shooting, so the agent keeps closing in until its
            // own stopping distance halts it.
            NavmeshMovement();
        }

        void NavmeshMovement()
        {
            if (navMeshAgent && navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.SetDestination(Player.position);
            }
            // LookAt turns the whole body toward the player, pitch included.
            transform.LookAt(Player.position);
        }




        public void Shoot(Vector3 targetPos)
        {

            // get a new bullet from ObjectPooler script
            if (ObjectPooler.Instance)
            {
                // With no free pooled bullet, nothing fires and no sound plays.
                bullet = ObjectPooler.Instance.GetPooledObject("HumanBullet");

                if (bullet == null)
                {
                    return;
                }
                bullet.SetActive(true);

                bullet.transform.position = GunTransform.transform.position; //set bullet transform - on the spawner position
                bullet.transform.parent = null;
                bullet.transform.LookAt(hit.point);

                Bullet bulletScript = bullet.GetComponent<Bullet>();
                if (bulletScript != null)
                {
                    // The ray follows the gun's forward axis. Only when it hits something does the
                    // bullet receive the hit, damage 4 and a destination. Bullet applies that
                    // damage when it arrives.
                    if (Physics.Raycast(GunTransform.position, GunTransform.TransformDirection(Vector3.forward), out hit, Mathf.Infinity))
                    {
                        Debug.DrawRay(GunTransform.position, GunTransform.TransformDirection(Vector3.forward) * hit.distance, Color.yellow);
                        bulletScript.hitPoint = hit;
                        bulletScript.PlayerHealthDamagevalue = 4;
                        bulletScript.transform.LookAt(hit.point);
                        bulletScript.Direction = hit.point;
                    }
                }
                // Clears the field so this soldier keeps no reference to a bullet it has handed
                // off.
                bullet = null;

                audioSource.Play();
            }
        }


        /// <summary>
        /// Example: health 100 and damage 5 give 95, and the bar's x scale becomes 0.95. Health
        /// below zero is clamped to 0 before the death check.
        /// </summary>
        public void DecreaseHealth(float damage)
        {
            if (isDead) return;

            health -= damage;
            if (healthbar)
            {
                localScale = healthbar.transform.localScale;
                localScale.x = float.Parse(health.ToString()) / 100;
                healthbar.transform.localScale = localScale;
            }



            if (health < 0)
            {
                health = 0;
            }

            // The isDead guard, along with the early return above, means the death steps run only
            // once per life.
            if (health == 0 && !isDead)
            {
                isDead = true;
                // The agent stops, so Update leaves the body lying until the pool takes it back.
                navMeshAgent.enabled = false;
                if (healthbar) healthbar.SetActive(false);
                animator.SetTrigger("Dead");
                DestroyThis();
                // Deactivating the soldier after 5 seconds runs OnDisable, which restores health,
                // bar and agent for reuse.
                Invoke("ResetArmy", 5f);
            }


        }

        /// <summary>
        /// Reports the kill as an Armys target. Removing the AIArmy tag stops Bullet from routing
        /// hits on the body to DecreaseHealth.
        /// </summary>
        public void DestroyThis()
        {
            if (TargetManager.Instance)
            {
                TargetManager.Instance.DeathObject(LevelManagerHandler.TargetTypes.Armys);
            }

            gameObject.tag = "Untagged";
        }

        /// <summary>
        /// Runs on every activation, after Awake on the first. It restores the AIArmy tag that
        /// Bullet looks for and puts the soldier back on the NavMesh at unit scale.
        /// </summary>
        void OnEnable()
        {
            gameObject.tag = "AIArmy";
            navMeshAgent.enabled = true;

            if (NavMesh.SamplePosition(transform.position, out closeHitPosition, 500f, 1))
            {
                transform.position = closeHitPosition.position;
            }

            transform.localScale = Vector3.one;
        }

        /// <summary>
        ///  Used this function in Unity animation inspector - Event is set on Idle animtion
        /// </summary>
        public void PlayScreamingSound()
        {
            // A clip that is still playing is not interrupted; the call does nothing until it
            // ends.
            if (!ArmyaudioSource.isPlaying)
            {
                // The int overload excludes its upper bound, so any index of ArmySounds can be
                // picked.
                ArmyaudioSource.clip = ArmySounds[Random.Range(0, ArmySounds.Length)];
                ArmyaudioSource.Play();
            }
        }

        void OnDisable()
        {
            isDead = false;
            health = 100;
            if (healthbar) healthbar.SetActive(true);
            // DecreaseHealth(0) only redraws the bar: 100 / 100 gives the full x scale of 1.
            DecreaseHealth(0);
            navMeshAgent.enabled = true;
        }

        void ResetArmy()
        {
            gameObject.SetActive(false);
        }



        // procedural aniamtion
        void OnAnimatorIK(int layerIndex)
        {
            // IK is applied only while shooting, using the inspector weights, to aim the head at
            // the player and place the hands on their targets.
            if (shootPlayer)
            {
                animator.SetLookAtWeight(weightIK, bodyWeight, headWeight, eyesWeight, clampWeight);
                animator.SetLookAtPosition(Player.position + offset);
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandWeight);
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandWeight);
                animator.SetIKPosition(AvatarIKGoal.LeftHand, LeftHandTarget.position);
                animator.SetIKPosition(AvatarIKGoal.RightHand, RightHandTarget.position);
            }

        }
    }
}
