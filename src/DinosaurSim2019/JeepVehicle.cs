/*
 * Drives an enemy jeep that chases the current player on the nav mesh, aims its turret and fires
 * pooled bullets once in range, and explodes when its health is used up. Awake snaps the jeep onto
 * the nav mesh and adds and configures the agent. Start waits half a second, then fetches the
 * player transform. After that, LateUpdate chases, aims, spins the guns or wheels and fires each
 * frame. Damage reaches the jeep through CheckVehicleHealth, which calls BlastVehicle; three
 * seconds later ResetVehicle restores every value and deactivates the object.
 */
using UnityEngine;
namespace DinosaurSim2019
{
    public class JeepVehicle : MonoBehaviour
    {
        public Transform TurretBase;
        public Transform Turret;
        public Transform Player;
        /// <summary>
        /// Read in pairs by GetMusscleFlash. Indices 0 and 1 must exist, and the array must be at
        /// least as long as GunTransforms.
        /// </summary>
        public GameObject[] MuzzelFlashs;
        public Transform[] GunTransforms;
        Animator Anim;
        Rigidbody _rigidbody;
        [Range(0.0f, 100.0f)]
        public float health = 100f;
        /// <summary>
        /// Minimum number of seconds between shots, compared against Time.time in LateUpdate.
        /// </summary>
        public float fireRate = 1.0f;
        [HideInInspector]
        public UnityEngine.AI.NavMeshAgent navMeshAgent;
        [Header("NavMeshAgent Properties")]
        public float NavmeshAgentStoppingDistance = 40f;
        public float NavmeshAgentRadius = 15f;
        public float NavmeshAgentSpeed = 15f;
        public GameObject BlastParticles;
        /// <summary>
        /// Time.time of the latest shot. Starting at zero lets the first shot fire once Time.time
        /// passes fireRate.
        /// </summary>
        float lastShot;
        /// <summary>
        /// Set by BlastVehicle and cleared by ResetVehicle. While it is set, LateUpdate does
        /// nothing and CheckVehicleHealth cannot blast the jeep again.
        /// </summary>
        bool Blasted;
        UnityEngine.AI.NavMeshHit closeHitPosition;
        PlayerController _playerContoller;
        [SerializeField]
        private AudioSource gunAudioSource;
        [SerializeField]
        AudioSource JeepAudioSource;
        [SerializeField]
        AudioClip[] BlastSounds;
        public Transform[] WheelTransforms;
        void Awake()
        {
            // Searches within 500 units for nav mesh in area mask 1. The agent is added only when
            // a point is found, so the jeep is moved onto that point first.
            if (UnityEngine.AI.NavMesh.SamplePosition(transform.position, out closeHitPosition, 500, 1))
            {
                transform.position = closeHitPosition.position;
                gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
                SetNavmeshProperties();
            }
            if (BlastParticles)
            {
                BlastParticles.SetActive(false);
            }
            Anim = GetComponent<Animator>();
            // The animator stays off until the jeep is within stopping distance; LateUpdate
            // switches it on and off from then on.
            Anim.enabled = false;
            _rigidbody = GetComponent<Rigidbody>();
            _playerContoller = PlayerController.Instance;
        }
        void SetNavmeshProperties()
        {
            // Only the first call fills and configures the agent, so later calls keep any values
            // already set.
            if (!this.navMeshAgent)
            {
                this.navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
                this.navMeshAgent.stoppingDistance = NavmeshAgentStoppingDistance;
                this.navMeshAgent.speed = NavmeshAgentSpeed;
                this.navMeshAgent.radius = NavmeshAgentRadius;
            }
        }
        void Start()
        {
            // Delayed by half a second. Until it runs, Player is null and LateUpdate returns
            // early.
            Invoke("GetCurrentPlayerTransform", 0.5f);
        }
        void GetCurrentPlayerTransform()
        {
            if (GameManagerHandler.Instance)
            {
                Player = GameManagerHandler.Instance.CurrentPlayer.transform;
            }
        }
        Vector3 PlayerLookAtPosition;
        public void LateUpdate()
        {
            // These guards run in order: paused gameplay, no player yet, disabled agent (set while
            // blasted) and the blasted flag each stop all movement and firing for this frame.
            if (!GameManagerHandler.Instance.CanGamePlayResume)
            {
                return;
            }
            if (!Player)
            {
                return;
            }
            if (!navMeshAgent.enabled)
            {
                return;
            }
            if (Blasted)
            {
                return;
            }
            PlayerLookAtPosition = Player.position;
            // Aims five units above the player's position rather than at its base.
            PlayerLookAtPosition.y += 5;
            // Within stopping distance the jeep stands and fights; otherwise it drives and turns
            // its wheels.
            if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
            {
                TurretBase.transform.LookAt(PlayerLookAtPosition);
                Turret.transform.LookAt(PlayerLookAtPosition);

                //Attk the target if time has elapsed
                if (Time.time > fireRate + lastShot)
                {
                    ShootPlayer();
                    lastShot = Time.time;
                }
                for (int i = 0; i < GunTransforms.Length; i++)
                {
                    // Spins each gun barrel at 1000 degrees per second around its local z axis.
                    GunTransforms[i].Rotate(0, 0, 1000 * Time.deltaTime);
                }

                Anim.enabled = true;
            }
            else
            {
                Anim.enabled = false;
                for (int i = 0; i < WheelTransforms.Length; i++)
                {
                    if (WheelTransforms[i])
                    {
                        // Wheel spin tracks the agent speed: at speed 15 each wheel turns 300
                        // degrees per second around x.
                        WheelTransforms[i].transform.Rotate(Time.deltaTime * (navMeshAgent.speed * 20), 0, 0);
                    }
                }
            }
            // Runs in both branches, so the destination follows the player every frame, even while
            // firing.
            NavmeshMovement();

        }

        void NavmeshMovement()
        {

            navMeshAgent.SetDestination(Player.position);
        }
        GameObject bullet;
        RaycastHit hit;
        Vector3 pos;
        int muzzleIndex = 0;
        public void ShootPlayer()
        {
            if (ObjectPooler.Instance)
            {
                // Returns without firing when the pool has no free "Bullet".
                bullet = ObjectPooler.Instance.GetPooledObject("Bullet");
                if (bullet == null)
                {
                    return;
                }
                //Activating Bullet In The Scene
                bullet.SetActive(true);
                // Also toggles which muzzle flash is shown, so consecutive shots alternate between
                // the two flashes.
                bullet.transform.position = GetMusscleFlash();

                bullet.transform.parent = null;
                bullet.transform.LookAt(hit.point);
                Bullet bulletScript = bullet.GetComponent<Bullet>();
                // Casts straight ahead from the turret with unlimited range. Only when this hits
                // something does the bullet get its hit point, a damage value of 6 and its
                // direction.
                if (bulletScript != null && Physics.Raycast(Turret.position, Turret.TransformDirection(Vector3.forward), out hit, Mathf.Infinity))
                {
                    bulletScript.hitPoint = hit;
                    bulletScript.PlayerHealthDamagevalue = 6;
                    bulletScript.transform.LookAt(hit.point);
                    bulletScript.Direction = hit.point;
                }
                bullet = null;
                gunAudioSource.Play();
            }
        }
        public void CheckVehicleHealth(float damage)
        {
            // While the player is not yet allowed to damage jeeps, every hit just shows the
            // upgrade message and leaves health unchanged.
            if (!_playerContoller.CanShootJeep)
            {
                _playerContoller.gameManager.ShowDinoUpgradeText();
                return;
            }
            // Health is lowered only while above zero, and the blast happens on a later hit.
            // Example: 100 minus three hits of 40 gives 60, 20, then -20; the fourth hit blasts
            // the jeep.
            if (health > 0)
            {
                health -= damage;
            }
            else if (health <= 0 && !Blasted)
            {
                BlastVehicle(true);
            }
        }

        public void BlastVehicle(bool forceRequired = false)
        {
            // Set first: this stops LateUpdate, and CheckVehicleHealth cannot blast the jeep
            // again.
            Blasted = true;
            navMeshAgent.enabled = false;
            if (_rigidbody)
            {
                _rigidbody.useGravity = true;
                // Hands the body over to physics so gravity, and the optional upward impulse of
                // 10, can throw it.
                _rigidbody.isKinematic = false;
                if (forceRequired)
                {
                    _rigidbody.AddForceAtPosition(Vector3.up * 10, transform.position, ForceMode.Impulse);
                }
            }
            if (BlastParticles)
            {
                BlastParticles.SetActive(true);
            }
            if (TargetManager.Instance)
            {
                TargetManager.Instance.DeathObject(LevelManagerHandler.TargetTypes.Jeeps);
            }
            PlayBlastSounds();
            // The tag stays "Untagged" until ResetVehicle restores "Jeep".
            gameObject.tag = "Untagged";
            Invoke("ResetVehicle", 3);
        }
        void PlayBlastSounds()
        {
            // Random.Range with integers excludes the upper bound, so any clip in BlastSounds can
            // be picked.
            JeepAudioSource.clip = BlastSounds[Random.Range(0, BlastSounds.Length)];
            JeepAudioSource.Play();
        }
        void ResetVehicle()
        {
            Blasted = false;
            gameObject.tag = "Jeep";
            if (BlastParticles)
            {
                BlastParticles.SetActive(false);
            }
            health = 100f;
            // Undoes the physics settings from BlastVehicle and re-enables the agent before the
            // object is deactivated.
            _rigidbody.useGravity = false;
            _rigidbody.isKinematic = true;
            navMeshAgent.enabled = true;
            gameObject.SetActive(false);
        }
        Vector3 GetMusscleFlash()
        {
            for (int i = 0; i < GunTransforms.Length; i++)
            {
                MuzzelFlashs[i].gameObject.SetActive(false);
            }
            // Toggles between 0 and 1. The first call picks flash 1, then 0, then 1, and so on.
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
