/*
 * Drives an enemy helicopter that is snapped onto the nearest navmesh point, chases the current
 * player, aims its turret just above the player and fires pooled bullets on a timer once it is
 * within stopping distance. Awake places it on the navmesh and adds the agent, while Start defers
 * finding the player by one second. LateUpdate aims, fires and moves only while gameplay can
 * resume, a player is known and the agent is enabled. Damage comes in through CheckVehicleHealth,
 * and BlastVehicle then hands the body to physics, reports a drone death and disables this script.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace DinosaurSim2019
{
public class HoverHelicopter : MonoBehaviour
{
    NavMeshAgent navMeshAgent;
    
    Rigidbody _rigidbody;

    Animator animator;

    public Transform Player;
    public Transform Turret;
    public Transform GunTransform;
    public GameObject MuzzelFlash;
    public GameObject BlastParticles;
    PlayerController _playerController;

    float lastShot;

    [SerializeField]
    AudioSource audioSource;
    [SerializeField]
    AudioClip[] BlastSounds;

    [Range(0, 100)]
    public float health = 100;
    public float fireRate = 1;

    [Header("NavMeshAgent Properties")]
    public float NavmeshAgentStoppingDistance = 150;
    public float NavmeshAgentRadius = 25f;
    public float NavmeshAgentSpeed = 15f;

    void Awake()
    {
        // The search reaches 500 units. If no navmesh point is found, no agent is added,
        // navMeshAgent stays null and LateUpdate returns early every frame, so the helicopter
        // neither moves nor shoots.
        if(NavMesh.SamplePosition(this.transform.position, out closeHitPosition, 500, NavMesh.AllAreas))
        {
            this.transform.position = closeHitPosition.position;
            this.gameObject.AddComponent<NavMeshAgent>();
            SetNavmeshProperties();
        }

        _rigidbody = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        _playerController = PlayerController.Instance;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Until this runs, Player is whatever the inspector assigned, possibly null, and
        // LateUpdate does nothing without it.
        Invoke("GetCurrentPlayerTransform",1f);
    }

    void SetNavmeshProperties()
    {
        // navMeshAgent is assigned only here, so the guard applies the properties once.
        if (!navMeshAgent)
        {
            navMeshAgent = GetComponent<NavMeshAgent>();
            navMeshAgent.stoppingDistance = NavmeshAgentStoppingDistance;
            navMeshAgent.speed = NavmeshAgentSpeed;

            if (GlobalVaribales.Instance.ReturnGamePlayScene == SceneNames.EgyptLevels)
            {
                navMeshAgent.radius = 5;
            }
            else
            {
                navMeshAgent.radius = NavmeshAgentRadius;
            }
        }
    }

    void GetCurrentPlayerTransform()
    {
        if (GameManagerHandler.Instance)
        {
            Player = GameManagerHandler.Instance.CurrentPlayer.transform;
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
            // Turning the flash off and on again restarts it even if it is still active from the
            // previous shot.
            MuzzelFlash.SetActive(false);
            MuzzelFlash.SetActive(true);
            if (bullet == null)
                return;
            bullet.transform.position = GunTransform.position;
            bullet.transform.parent = null;
            // At this point hit still holds the previous shot's raycast result; the raycast below
            // overwrites it.
            bullet.transform.LookAt(hit.point);
            Bullet bulletScript = bullet.GetComponent<Bullet>();
            if (bulletScript != null)
            {
                // Hit point, damage and direction are set only when the turret's forward ray hits
                // something.
                if (Physics.Raycast(Turret.position, Turret.TransformDirection(Vector3.forward), out hit, Mathf.Infinity))
                {
                    bulletScript.hitPoint = hit;
                    bulletScript.PlayerHealthDamagevalue = 10;
                    bulletScript.transform.LookAt(hit.point);
                    bulletScript.Direction = hit.point;
                }
            }
            bullet = null;
        }
    }

     NavMeshHit closeHitPosition;
     Vector3 PlayerLookAtPosition;
     GameObject bullet;
     RaycastHit hit;

    void LateUpdate()
    {
        if (!GameManagerHandler.Instance.CanGamePlayResume)
            return;

        if (!Player)
            return;

        if (!navMeshAgent || !navMeshAgent.enabled)
            return;
        PlayerLookAtPosition = Player.position;
        PlayerLookAtPosition.y += 5;
        Turret.transform.LookAt(PlayerLookAtPosition);
        if ( navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance )
        {
            // fireRate is in seconds between shots: with fireRate 1 and the last shot at 3.0, the
            // next shot fires once Time.time passes 4.0.
            if(Time.time > fireRate + lastShot)
            {
                ShootPlayer();
                lastShot=Time.time;
            }
            // Spins the gun 1000 degrees per second about its local z axis while in range.
            GunTransform.Rotate(0,0,1000 * Time.deltaTime);
        }
        NavmeshMovement();
    }

    void NavmeshMovement()
    {
        navMeshAgent.SetDestination(Player.position);
    }

    public void CheckVehicleHealth(float damage)
    {
        // Damage is ignored until the player is allowed to shoot drones.
        if (!_playerController.CanShootDrone)
        {
            _playerController.gameManager.ShowDinoUpgradeText();
            return;
        }
        // Destruction takes one hit after health reaches zero. For example, health 10 and damage
        // 10 leave 0 with no blast, and the next hit blasts.
        if (health > 0)
        {
            health -= damage;
        }
        else if(health <= 0)
        {
            BlastVehicle();
        }
    }

    void BlastVehicle()
    {
        navMeshAgent.enabled = false;

        if (_rigidbody)
        {
            _rigidbody.useGravity = true;
            _rigidbody.isKinematic = false;
            // A world-backward impulse of 10 is applied at its own position, so it adds no spin.
            _rigidbody.AddForceAtPosition(Vector3.back * 10, this.transform.position ,ForceMode.Impulse);
        }

        animator.enabled = false;
        if (BlastParticles)
        {
            BlastParticles.SetActive(true);
        }
        if (TargetManager.Instance)
        {
            TargetManager.Instance.DeathObject(LevelManagerHandler.TargetTypes.Drone);
        }
        PlayBlastSounds();
        gameObject.tag = "Untagged";
        this.enabled = false;
    }

    void PlayBlastSounds()
    {
        audioSource.Stop();
        audioSource.loop = false;
        // Picks a random clip, since the int Range excludes its maximum; the array needs at least
        // one clip.
        audioSource.clip = BlastSounds[Random.Range(0,BlastSounds.Length)];
        audioSource.Play();
    }
}
}
