/*
 * Drives an enemy tank that moves onto the nearest NavMesh point, chases the current player with a
 * NavMeshAgent, and, once within stopping distance, turns its turret toward the player and fires
 * pooled bullets on a timer. Damage comes in through CheckVehicleHealth. When health runs out,
 * BlastVehicle disables movement, throws the body upward, swaps the mesh for blast particles and
 * reports the kill to TargetManager. Three seconds later ResetVehicle restores health, tag and
 * physics and deactivates the object. The Blasted flag, shared by these methods, stops LateUpdate
 * from moving or shooting in between.
 */
using UnityEngine;
using UnityEngine.AI;

namespace DinosaurSim2019
{
    public class TankVehicle : MonoBehaviour
    {
       [Range(0, 100)]
        public float health = 100f;
        public Transform TurretBase;
        public Transform Turret;
        public Transform Player;
        public GameObject BlastParticles;
        public GameObject TankMesh;
        [Header("NavMeshAgent Properties")]
        public float NavmeshAgentStoppingDistance=40;
        public float NavmeshAgentRadius=8f;
        public float NavmeshAgentSpeed=15;
        public NavMeshAgent navMeshAgent;
        private Rigidbody _rigidbody;
        public float fireRate = 1f;
        public Transform ShootPivot;
        private AudioSource AudioShootSource;
        private PlayerController _playerController;

        [SerializeField]
        private AudioSource TankAudioSource;
        [SerializeField]
        private AudioClip[] BlastSounds;


        private bool Blasted;
        private float lastShot;
        NavMeshHit closeHitPosition;

        private Vector3 PlayerLookAtPosition;
        private Quaternion turretRotation;
        private Quaternion turretRotationPrevious;
        private GameObject bullet;
        private RaycastHit hit;
        private void Awake()
        {
            // Searches up to 500 units for the nearest NavMesh point in area mask 1. Only when one
            // is found is the tank moved there and given an agent, so a tank placed far off the
            // mesh gets none.
            if (NavMesh.SamplePosition(transform.position, out closeHitPosition, 500f, 1))
            {
                transform.position = closeHitPosition.position;
                gameObject.AddComponent<NavMeshAgent>();
                SetNavmeshProperties();
            }
            
            _rigidbody = GetComponent<Rigidbody>();
            AudioShootSource = ShootPivot.GetComponent<AudioSource>();
            if (BlastParticles)
            {
                BlastParticles.SetActive(false);
            }
            _playerController = PlayerController.Instance;
        }

        private void SetNavmeshProperties()
        {
            // Properties are applied only to an agent found here; an agent already assigned in the
            // Inspector keeps its own settings.
            if (!navMeshAgent)
            {
                navMeshAgent = GetComponent<NavMeshAgent>();
                navMeshAgent.stoppingDistance = NavmeshAgentStoppingDistance;
                navMeshAgent.speed = NavmeshAgentSpeed;
                navMeshAgent.radius = NavmeshAgentRadius;
            }
        }

        private void Start()
        {
            // Reads the player one second after Start. Until then Player stays as set in the
            // Inspector, and LateUpdate returns while it is null.
            Invoke("GetCurrentPlayerTransform", 1);
        }
        void GetCurrentPlayerTransform()
        {
            if (GameManagerHandler.Instance)
            {
                Player = GameManagerHandler.Instance.CurrentPlayer.transform;
            }
        }

        public void LateUpdate()
        {
            // Each guard ends the frame early: paused gameplay, no player, a disabled or off-mesh
            // agent, or a blasted tank.
            if (!GameManagerHandler.Instance.CanGamePlayResume)
                return;
            if (!Player)
                return;
            if (!navMeshAgent.enabled)
                return;
            if (!navMeshAgent.isOnNavMesh)
                return;
            if (Blasted)
                return;
            PlayerLookAtPosition = Player.position;
            // Aims the gun 5 units above the player's pivot rather than at its base.
            PlayerLookAtPosition.y += 5;
            // With the default stopping distance of 40, the tank aims and fires only once its
            // remaining path to the player is 40 units or shorter.
            if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
            {
                Turret.transform.LookAt(PlayerLookAtPosition);


                turretRotationPrevious = TurretBase.rotation;

                TurretBase.transform.LookAt(Player.position);
                turretRotation = TurretBase.rotation;

                // Keeping the old x and z angles limits the turret base to turning around its
                // vertical axis.
                turretRotation = Quaternion.Euler(turretRotationPrevious.eulerAngles.x, turretRotation.eulerAngles.y, turretRotationPrevious.eulerAngles.z);
                // A Slerp factor of 5 * deltaTime moves the base through part of the remaining
                // angle each frame; at 60 frames per second that is about 8%.
                TurretBase.rotation = Quaternion.Slerp(turretRotationPrevious, turretRotation, 5 * Time.deltaTime);

                // With fireRate 1 and a shot at 10.0 s, the next shot comes on the first frame
                // after 11.0 s.
                if (Time.time > fireRate + lastShot)
                {
                    ShootPlayer();
                    lastShot = Time.time;
                }
            }

            // The destination is refreshed every frame, in range or not, so the agent keeps
            // following a moving player.
            NavmeshMovement();
        }
        private void NavmeshMovement()
        {
            if (navMeshAgent.isOnNavMesh)
            {
                navMeshAgent.SetDestination(Player.position);
            }
        }

        public void ShootPlayer()
        {
            if (ObjectPooler.Instance)
            {
                bullet = ObjectPooler.Instance.GetPooledObject("Bullet");
                if (bullet != null)
                {
                    bullet.SetActive(true);
                }
                else
                {
                    return;
                }
                bullet.transform.position = ShootPivot.position;
                bullet.transform.parent = null;

                // At this point hit still holds the previous raycast, so the bullet first faces
                // that point and is re-aimed below when a new raycast hits.
                bullet.transform.LookAt(hit.point);
                Bullet BulletScript = bullet.GetComponent<Bullet>();
                if (BulletScript != null)
                {

                    // Casts straight along the turret's forward axis with no range limit. On a
                    // miss, the bullet keeps its earlier aim and no damage value is set here.
                    if (Physics.Raycast(Turret.position, Turret.TransformDirection(Vector3.forward), out hit, Mathf.Infinity))
                    {
                        BulletScript.hitPoint = hit;

                        BulletScript.PlayerHealthDamagevalue = 8f;
                        BulletScript.transform.LookAt(hit.point);
                        BulletScript.Direction = hit.point;

                    }
                }
                bullet = null;
                // Plays only when a bullet was taken from the pool.
                AudioShootSource.Play();
            }
        }

        public void CheckVehicleHealth(float damage)
        {
            // While the player may not shoot tanks, damage is ignored and an upgrade prompt is
            // shown instead.
            if (!_playerController.CanShootTank)
            {
                _playerController.gameManager.ShowDinoUpgradeText();
                return;
            }
            // Damage is subtracted while health is above zero, and the blast happens on a later
            // hit: at health 5, damage 8 leaves -3, and the next call blasts the tank.
            if (health > 0)
            {
                health -= damage;

            }
            else if (health <= 0 && !Blasted)
            {
                BlastVehicle();
            }
        }

        private void BlastVehicle()
        {
            // Set first so that LateUpdate stops moving and shooting, and so repeat hits cannot
            // blast the tank again.
            Blasted = true;
            navMeshAgent.enabled = false;
            if (_rigidbody)
            {
                _rigidbody.useGravity = true;
                _rigidbody.isKinematic = false;
                _rigidbody.AddForceAtPosition(Vector3.up * 10, transform.position, ForceMode.Impulse);
            }

            if (BlastParticles)
            {
                BlastParticles.SetActive(true);
            }

            if (TankMesh)
            {
                TankMesh.SetActive(false);
            }

            if (TargetManager.Instance)
            {
                TargetManager.Instance.DeathObject(LevelManagerHandler.TargetTypes.Tanks);
            }

            PlayBlastSound();
            // Untagging hides the wreck from anything that looks up objects by the Tank tag, until
            // ResetVehicle restores the tag.
            gameObject.tag = "Untagged";
            Invoke("ResetVehicle", 3f);
        }

        private void PlayBlastSound()
        {
            // Random.Range with ints excludes the upper bound, so any clip index from 0 to Length
            // - 1 can be chosen.
            TankAudioSource.clip=BlastSounds[Random.Range(0,BlastSounds.Length)];
            TankAudioSource.Play();
        }
        private void ResetVehicle()
        {
            Blasted = false;
            gameObject.tag = "Tank";
            if (BlastParticles)
            {
                BlastParticles.SetActive(false);
            }

            if (TankMesh)
            {
                TankMesh.SetActive(true);
            }


            // Restores full health and kinematic, gravity-free physics, then hides the tank,
            // leaving it ready to be activated again.
            health = 100;
            _rigidbody.useGravity = false;
            _rigidbody.isKinematic = true;
            navMeshAgent.enabled = true;

            this.gameObject.SetActive(false);
        }
    }
}
