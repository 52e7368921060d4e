/*
 * Aims the player's gun at the camera's aim point every physics step and fires pooled bullets
 * toward a raycast hit. Each shot comes from one of two muzzle flashes in turn and is marked as a
 * player bullet with the configured damage. GameManagerHandler supplies _cameraController after
 * spawning the player, and until then the gun does not turn.
 */
using UnityEngine;

namespace DinosaurSim2019
{
    public class GunController : MonoBehaviour
    {
        public static GunController Instance;

        private PlayerController _playerController;

        [HideInInspector]
        public CameraControlHandler _cameraController;

        public Transform Gun;

        public ParticleSystem[] MuzzelFlashs;

        private AudioSource audioSource;

        private Vector3 gunRotation;

        private GameObject bullet;
        private int muzzleIndex;

        private Vector3 pos;

        [SerializeField]
        private float EnemyDamage = 5f;

        // Use this for initialization
        private void Awake()
        {
            // Runs during Instantiate, so Instance points at the most recently spawned gun; it
            // needs a PlayerController on the same object and an AudioSource on Gun.
            Instance = this;

            _playerController = GetComponent<PlayerController>();

            audioSource = Gun.GetComponent<AudioSource>();
        }
        
        private void FixedUpdate()
        {
            if (_playerController.WithGun)
            {
                if (_cameraController)
                {
                    Gun.transform.LookAt(_cameraController.GunAimPoint);
                }
            }
        }

        // Player Gun Bullet Direction and Hit Location....
        public void Fire(RaycastHit hit)
        {
            // A miss with no collider fires nothing, and an empty pool returns before any sound
            // plays.
            if (hit.collider != null)
            {
                if (ObjectPooler.Instance)
                {
                    bullet = ObjectPooler.Instance.GetPooledObject("Bullet");
                    if (bullet == null)
                    {
                        return;
                    }
                    bullet.SetActive(true);
                    bullet.transform.position = GetMusscleFlash();
                    // Unparented so later gun movement no longer moves the bullet.
                    bullet.transform.parent = null;
                    bullet.transform.LookAt(hit.point);

                    Bullet _Bullet = bullet.GetComponent<Bullet>();
                    if (_Bullet != null)
                    {
                        _Bullet.PlayerBullet = true;
                        _Bullet.EnemyHealthDamagevalue = EnemyDamage;
                        _Bullet.Direction = hit.point;
                        _Bullet.hitPoint = hit;
                    }
                    audioSource.Play();
                    bullet = null;
                }
            }
        }

        private Vector3 GetMusscleFlash()
        {
            //Changing Muzzel Flash Effect....
            for (int i = 0; i < MuzzelFlashs.Length; i++)
            {
                MuzzelFlashs[i].gameObject.SetActive(false);
            }

            // Toggles between the first two flashes: starting from 0, shots use 1, 0, 1 and so on,
            // so MuzzelFlashs needs at least two entries.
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
