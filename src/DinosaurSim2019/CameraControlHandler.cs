/*
 * Drives a third-person follow camera and turns drag input into aiming. Update assigns a finger
 * over UI to the joystick and the first other finger to dragging, and that finger's per-frame
 * movement becomes touchValue. With a gun and auto-shoot, Update also fires through the screen
 * centre at tagged vehicles. FixedUpdate eases the camera toward a point behind the target and
 * decays touchValue. It uses the vertical part for the look-point height and the horizontal part
 * for the player's yaw, then aims at the look point. ChangeCameraMode swaps distance, pitch limits
 * and field of view between two presets.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DinosaurSim2019
{
    public class CameraControlHandler : MonoBehaviour
    {

        public static CameraControlHandler Instance;
        
        [HideInInspector]
        public Camera Cam;
        public Transform target;
         public Transform GunAimPoint;
        [HideInInspector]
        public PlayerController _playerController;
        private enum CameraType
        {
            NormalMode,
            ShootMode,
           
        }



        [SerializeField] private float distance = 3.0f;
        [SerializeField] private float height = 1.0f;
        [SerializeField] private float damping = 5.0f;
        [SerializeField] private bool smoothRotation = true;
        [SerializeField] private float rotationDamping = 10.0f;
        [SerializeField] public Vector3 targetLookAtOffset;
        private CameraType cameraType;
        private RaycastHit hit;
        private Vector3 RayVector = Vector3.one * 0.5f;
        private Vector3 back;
       
        private Vector3 lookPosition;
        
       

        private Quaternion wantedRotation;
        public Vector3 wantedPosition;
        public Vector3 PositionOffset = Vector3.zero;

        Quaternion wantedTargetRotation;
        public float MinRot;
        public float MaxRot;
        private Vector3 MousePosition;
        private bool isTouch;
        [HideInInspector]
        public Vector2 touchValue;
        /// <summary>
        /// -1 means no finger holds that role; the fields keep Unity fingerId values across frames.
        /// </summary>
        private int joyStickTouchFingureId = -1;
        private int dragFingureId = -1;
        public RaycastHit _hit;
        private Ray ray;
        public float FireRate = 5f;
        private float timer;


        private void Awake()
        {
            Instance = this;
            Cam = GetComponent<Camera>();
           
            
            
        }


       
        public void ChangeCameraMode()
        {
            // cameraType starts as NormalMode, its first member, so the first call switches to the
            // shoot preset with a closer distance, narrower field of view and tighter pitch range.
            if (cameraType == CameraType.NormalMode)
            {
                cameraType = CameraType.ShootMode;
                distance = 2f;
                MinRot = 10;
                MaxRot = 14;
                Cam.fieldOfView = 28;
            }
            else if (cameraType == CameraType.ShootMode)
            {
                cameraType = CameraType.NormalMode;
                distance = 20;
                MinRot = 7;
                MaxRot = 18;
                Cam.fieldOfView = 40;
            }
           
        }


        public void Update()
        {
            if (_playerController.isDead) return;
            if (_playerController && _playerController.WithGun)
            {
                if (_playerController.gameManager.shootType == GameManagerHandler.ShootType.AutoShoot)
                {
                    // Only the x and y of RayVector count for a viewport ray, so this casts
                    // through the centre of the screen.
                    ray = Cam.ViewportPointToRay(RayVector);

                    if (Physics.Raycast(ray, out _hit, Mathf.Infinity))
                    {
                        // The timer only advances while the centre ray rests on one of these tags,
                        // and it is not cleared when the aim leaves, so partial time carries over
                        // to the next target.
                        if (_hit.transform.CompareTag("CityAI") || _hit.transform.CompareTag("Tank") || _hit.transform.CompareTag("Jeep") || _hit.transform.CompareTag("Choper") || _hit.transform.CompareTag("Hover"))
                        {
                            timer += Time.deltaTime;
                            // With FireRate 5, a shot fires once more than five seconds of
                            // on-target time have built up, and then the count starts again.
                            if (timer > FireRate)
                            {
                                timer = 0f;
                                GunController.Instance.Fire(_hit);
                            }

                        }

                    }
                }
            }

            if (_playerController && Input.touchCount > 0)
            {
                Touch[] myTouches = Input.touches;
                for (int i = 0; i < Input.touchCount; i++)
                {
                    // Clears the drag finger if that finger was just claimed by the joystick, so
                    // one finger never holds both roles.
                    if (dragFingureId == joyStickTouchFingureId)
                    {
                        dragFingureId = -1;
                    }
                    // A finger over a UI element is taken as the joystick finger and is never used
                    // for camera drag.
                    if (EventSystem.current.IsPointerOverGameObject(myTouches[i].fingerId))
                    {
                        joyStickTouchFingureId = myTouches[i].fingerId;
                    }
                    else if (joyStickTouchFingureId != myTouches[i].fingerId && dragFingureId == -1)
                    {
                        dragFingureId = myTouches[i].fingerId;
                        MousePosition = myTouches[i].position;
                    }

                    if (myTouches[i].fingerId == joyStickTouchFingureId)
                    {
                        switch (myTouches[i].phase)
                        {
                            case TouchPhase.Began:
                                break;

                            case TouchPhase.Moved:
                                break;

                            case TouchPhase.Ended:
                                joyStickTouchFingureId = -1;
                                break;

                            case TouchPhase.Canceled:
                                joyStickTouchFingureId = -1;
                                break;
                        }

                    }
                    else
                    {

                        if (myTouches[i].fingerId == dragFingureId)
                        {
                            switch (myTouches[i].phase)
                            {
                                case TouchPhase.Began:
                                    MousePosition = myTouches[i].position;
                                    break;

                                case TouchPhase.Moved:
                                    // touchValue holds the movement since the last frame, previous
                                    // minus current, so dragging right gives a negative x.
                                    touchValue.y = MousePosition.y - myTouches[i].position.y;
                                    touchValue.x = MousePosition.x - myTouches[i].position.x;
                                    MousePosition = myTouches[i].position;
                                    break;

                                case TouchPhase.Stationary:
                                    touchValue.y = MousePosition.y - myTouches[i].position.y;
                                    touchValue.x = MousePosition.x - myTouches[i].position.x;
                                    MousePosition = myTouches[i].position;
                                    break;

                                case TouchPhase.Ended:
                                    // Releasing the drag finger zeroes the value and frees the
                                    // slot for the next finger that is not over UI.
                                    touchValue.y = 0;
                                    touchValue.x = 0;
                                    dragFingureId = -1;
                                    break;

                                case TouchPhase.Canceled:
                                    touchValue.y = 0;
                                    touchValue.x = 0;
                                    dragFingureId = -1;
                                    break;
                            }
                        }

                    }
                }

            }

        }

        public void ManualShootButton()
        {

            ray = Cam.ViewportPointToRay(RayVector);
            // Unlike auto-shoot, this fires at whatever the centre ray hits within 150 units,
            // whatever its tag.
            if (Physics.Raycast(ray, out _hit, 150.0f))
            {
                GunController.Instance.Fire(_hit);
            }
            
        }
        private void FixedUpdate()
        {
            if (Input.GetKeyDown(KeyCode.Keypad0))
                ChangeCameraMode();

            // Compute position
            wantedPosition =
            target.TransformPoint(
            PositionOffset.x,
            height - targetLookAtOffset.y/2f,
            -distance);

            // wantedPosition lies in the target's local space, distance units behind it and raised
            // by height minus half the look offset's y; with height 1 and a look y of 14 it sits 6
            // units below the target's origin. The Lerp moves a fraction, damping times the step
            // time, toward it, so the camera trails the target instead of snapping.
            transform.position =
            Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);

            // Scaling by 0.1 every fixed step both damps the raw drag and makes any value left by
            // an idle finger fade out.
            touchValue.y *= 0.1f;
            touchValue.x *= 0.1f;

            if (_playerController.WithGun)
            {
                // The two subtractions together lower the look height by 1.25 times the drag; a
                // scaled drag of 2 lowers it by 2.5 before clamping to MinRot..MaxRot.
                targetLookAtOffset.y -= (touchValue.y/4f);
                targetLookAtOffset.y -= (touchValue.y);
                targetLookAtOffset.y = Mathf.Clamp(targetLookAtOffset.y, MinRot, MaxRot);
            }
           
            // Horizontal drag turns the player except on level 1 while help is available.
            if (!GlobalVaribales.Instance.IsHelpAvailable||GlobalVaribales.Instance.SelectedLevel != 1)
               {
                _playerController._rotation.y -= touchValue.x;
               }
            


            // Compute rotation
            lookPosition = target.TransformPoint(targetLookAtOffset.x, targetLookAtOffset.y, targetLookAtOffset.z);

            if (smoothRotation)
            
            {
                
                // Uses the target's up vector, so the camera rolls with the target.
                wantedRotation = Quaternion.LookRotation(lookPosition - transform.position, target.up);
                transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
                
            }
            else transform.rotation = Quaternion.LookRotation(lookPosition - transform.position, target.up);
        }
    }
}
