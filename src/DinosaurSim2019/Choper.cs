/*
 * Controls an enemy helicopter that chases the player on the NavMesh and shoots pooled bullets.
 * Awake snaps it to the nearest NavMesh point and adds the agent, and the player transform is
 * fetched one second later. LateUpdate turns the turret toward the player, fires and spins the
 * barrels within stopping distance, and keeps pathing to the player. Damage comes in through
 * CheckVehicleHealth. Once health is used up, BlastVehicle drops the helicopter under physics and
 * reports the kill, and ResetVehicle restores it and deactivates the object five seconds later.
 */
using UnityEngine;
using UnityEngine.AI;

namespace DinosaurSim2019
{
    public class Choper : MonoBehaviour {

        NavMeshAgent navMeshAgent;
        Rigidbody _rigidbody;
        Animator animator;
        public Transform Player;
        public Transform TurretBase;
        public Transform Turret;
        public GameObject BlastParticles;
        public GameObject[] MuzzelFlashs;
        public Transform[] GunTransforms;
        [Header("NavMeshAgent Properties")]
        public float NavmeshAgentStoppingDistance = 300f;
        public float NavmeshAgentRadius = 25f;
        public float NavmeshAgentSpeed = 20f;
        [Range(0, 100)]
        public float health = 100f;
        public float fireRate = 1f;
        [SerializeField]
        private AudioSource GunAudioSource;
        [SerializeField]
        private AudioSource _AuidoSource;
        [SerializeField]
        private AudioClip[] BlastSounds;
        bool Blasted = false;

        NavMeshHit closeHitPosition;
        private PlayerController _playerController;
        private float lastShot;
        Vector3 PlayerLookAtPosition;
        private GameObject bullet;
        private RaycastHit hit;
        private Vector3 pos;

        void Awake()
        {
            // The agent is added only if a NavMesh point lies within 500 units. Without one,
            // navMeshAgent stays null and LateUpdate returns at once.
            if (NavMesh.SamplePosition(transform.position, out closeHitPosition, 500f, 1))
            {
                // The sample uses area mask 1, the first NavMesh area, and the helicopter is moved
                // onto the sampled point so the new agent starts on the mesh.
                transform.position = closeHitPosition.position;
                gameObject.AddComponent<NavMeshAgent>();
                SetNavmeshProperties();
            }


            _rigidbody = GetComponent<Rigidbody>();
            animator = GetComponent<Animator>();
            _playerController = PlayerController.Instance;
            Invoke("GetCurrentPlayerTransform", 1f);
        }

        void SetNavmeshProperties()
        {
            // navMeshAgent is assigned only here, the first time this runs.
            if (!navMeshAgent)
            {
                navMeshAgent = GetComponent<NavMeshAgent>();
                navMeshAgent.stoppingDistance = NavmeshAgentStoppingDistance;
                navMeshAgent.speed = NavmeshAgentSpeed;
                // Egypt levels use a fixed radius of 5 in place of NavmeshAgentRadius.
                if ((GlobalVaribales.Instance.ReturnGamePlayScene) == (SceneNames.EgyptLevels))
                {
                    navMeshAgent.radius = 5f;
                }
                else
                {
                    navMeshAgent.radius = NavmeshAgentRadius;
                }

            }

        }

        private void GetCurrentPlayerTransform()
        {
            if (GameManagerHandler.Instance)
            {
                Player = GameManagerHandler.Instance.CurrentPlayer.transform;
            }

        }

        void LateUpdate()
        {
            // The checks run in this order so navMeshAgent is confirmed before use, and a blasted
            // helicopter neither aims nor moves until reset.
            if (!GameManagerHandler.Instance.CanGamePlayResume) return;
            if (!Player)
                return;

            if (!navMeshAgent || !navMeshAgent.enabled) return;
            if (Blasted) return;

            PlayerLookAtPosition = Player.position;
            // Aims five units above the player's pivot.
            PlayerLookAtPosition.y += 5f;
            Turret.transform.LookAt(PlayerLookAtPosition);

            // remainingDistance is the agent's path distance to its destination; with the default
            // stopping distance of 300 it fires from up to that range.
            if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
            {
                // Fires at most once per fireRate seconds of game time.
                if (Time.time > fireRate + lastShot)
                {
                    ShootPlayer(); lastShot = Time.time;
                }
                // Spins each barrel about its local z axis at 1000 degrees per second while in
                // range.
                for (int i = 0; i < GunTransforms.Length; i++)
                {
                    if (GunTransforms[i])
                        GunTransforms[i].Rotate(0, 0, 1000 * Time.deltaTime);
                }
            }


            NavmeshMovement();
        }


        void NavmeshMovement()
        {
            navMeshAgent.SetDestination(Player.position);
        }

        public void CheckVehicleHealth(float damage)
        {
           // While the player may not shoot helicopters, hits do no damage and the upgrade prompt
           // shows instead.
           if(!_playerController.CanShootHelicopter)
            {
                _playerController.gameManager.ShowDinoUpgradeText();
                
                return;
            }

            // Damage and destruction happen on separate hits: the hit that drops health to 0 or
            // below only subtracts, and the next hit blows it up once.
            if (health > 0)
            {
                health -= damage;
            }
            else if (health <= 0 && !Blasted)
            {
                BlastVehicle();
            }
        }

        public void ShootPlayer()
        {
            if (ObjectPooler.Instance)
            {
                bullet = ObjectPooler.Instance.GetPooledObject("Bullet");
                if (bullet == null)
                {
                    return;
                }
                bullet.SetActive(true);
                // Spawns the bullet at one of the first two muzzle flashes, alternating each shot.
                bullet.transform.position = GetMusscleFlash();
                bullet.transform.parent = null;
                // Aims at the hit left by the previous raycast; if the new raycast below misses,
                // the bullet keeps this direction.
                bullet.transform.LookAt(hit.point);
                var bulletComponent = bullet.GetComponent<Bullet>();
                if (bulletComponent != null)
                {
                    // Casts straight out of the turret, which LateUpdate points at the player, and
                    // hands the hit and a damage of 14 to the bullet.
                    if (Physics.Raycast(Turret.transform.position, Turret.transform.TransformDirection(Vector3.forward), out hit, Mathf.Infinity))
                    {
                        bulletComponent.hitPoint = hit;
                        bulletComponent.PlayerHealthDamagevalue = 14;
                        bulletComponent.transform.LookAt(hit.point);
                        bulletComponent.Direction = hit.point;


                    }

                }
                // Clears the field so the next shot fetches a fresh pooled bullet.
                bullet = null;
                GunAudioSource.Play();
            }

        }

        void BlastVehicle()
        {
            Blasted = true;
            // Disabling the agent makes LateUpdate return early, and the non-kinematic body lets
            // gravity and the impulse take over.
            navMeshAgent.enabled = false;
            if (_rigidbody)
            {
                _rigidbody.useGravity = true;
                _rigidbody.isKinematic = false;
                _rigidbody.AddForceAtPosition(Vector3.back * 10, transform.position, ForceMode.Impulse);

            }
            animator.enabled = false;
            if (BlastParticles)
            {
                BlastParticles.SetActive(true);
            }
            if (TargetManager.Instance)
            {
                TargetManager.Instance.DeathObject(LevelManagerHandler.TargetTypes.Helicopter);
            }

            PlayBlastSound();

            // Untagging stops the camera's auto-shoot, which looks for "Choper", from targeting
            // the wreck; ResetVehicle restores the tag.
            gameObject.tag = "Untagged";
            Invoke("ResetVehicle", 5f);
        }

        void PlayBlastSound()
        {
            _AuidoSource.Stop();
            _AuidoSource.loop = false;
            // Picks one of the blast clips at random; the integer Range excludes its upper bound,
            // so every index is valid.
            _AuidoSource.clip = BlastSounds[UnityEngine.Random.Range(0, BlastSounds.Length)];
            _AuidoSource.Play();
        }


        void ResetVehicle()
        {
            Blasted = false;
            gameObject.tag = "Choper";
            if (BlastParticles)
            {
                BlastParticles.SetActive(false);
            }
            health = 100;
            _rigidbody.useGravity = false;
            _rigidbody.isKinematic = true;
            navMeshAgent.enabled = true;
            // After health, physics and the agent are restored, the helicopter stays hidden until
            // something enables it again.
            gameObject.SetActive(false);
        }

        int muzzleIndex = 0;
        private Vector3 GetMusscleFlash()
        {
            // Loops over GunTransforms.Length to switch off the flash objects before one is shown.
            for (int i = 0; i < GunTransforms.Length; i++)
            {
                MuzzelFlashs[i].gameObject.SetActive(false);
            }

            // muzzleIndex flips between 0 and 1 on each call, so the first shot uses flash 1 and
            // later shots alternate.
            if (muzzleIndex == 0)
            {
                muzzleIndex = 1;
            }
            else
            {
                muzzleIndex = 0;
            }

            MuzzelFlashs[muzzleIndex].gameObject.SetActive(true);
            pos = MuzzelFlashs[muzzleIndex].transform.position;
            return pos;
        }
    }
}
