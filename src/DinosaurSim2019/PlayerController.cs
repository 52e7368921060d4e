/*
 * Drives the player dinosaur by reading joystick and keyboard input each physics step to move a
 * CharacterController, and acts on the target that the ObjectCrashCollider in _ObjectCrash has
 * recorded. People and soldiers are eaten automatically, while other targets enable the throw and
 * crash buttons. Crush, ThrowObject and Eat each take control of the target, play an animation and
 * sound, and schedule an Invoke that later releases or destroys it. DinoEating, DinoCrashing and
 * DinoThrowing mark which of these sequences is in progress. Damage can kill the dino and open the
 * resume or fail page, and a tutorial counter in GlobalVaribales steers which buttons appear.
 */
using UnityEngine;
using DinosaurSim2019.AI;

namespace DinosaurSim2019
{
    //attach this with player obj
    //it handle all player staff

    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// Awake sets this with no check, so with several PlayerController objects Instance points
        /// to the last one that woke.
        /// </summary>
        public static PlayerController Instance;
        public ObjectCrashCollider _ObjectCrash;
        /// <summary>
        /// Nothing in this class assigns this field. FixedUpdate returns at once while it is null,
        /// and the camera and UI calls below dereference it.
        /// </summary>
        [HideInInspector] public GameManagerHandler gameManager;
        CharacterController controller;
        Animator _animator;
        public bool WithGun;

        [RangeAttribute(10f, 500f)] public float Health = 100f;
        /// <summary>
        /// Awake overwrites this with the inspector Health, so it serves as the full-health value
        /// that the health bar divides by.
        /// </summary>
        [HideInInspector] public float defaultHealth = 100f;
        [HideInInspector] public bool DinoEating, DinoCrashing, DinoThrowing;
        [HideInInspector] public bool isDead;

        [HideInInspector] public Vector3 _rotation;
        [HideInInspector] public bool IsRunning = false;

        AudioSource audioSource;
        [SerializeField] AudioSource DinoAudioSource;
        [SerializeField] AudioClip FootStep;
        [SerializeField] AudioClip[] IntialDinosRoars;
        [SerializeField] AudioClip DinoIdleSound;
        [SerializeField] AudioClip VehicleThrowing1;
        [SerializeField] AudioClip VehicleThrowing2;
        [SerializeField] AudioClip[] DinoCarCrashingSounds;
        [SerializeField] AudioClip DinoEatingSound;

        /// <summary>
        /// ObjectCrashCollider reads these flags to decide whether soldiers and jeeps can become
        /// targets.
        /// </summary>
        public bool CanEatArmy;
        public bool CanThrowOrCrashJeep, CanShootJeep, CanShootTank, CanShootDrone, CanShootHelicopter;

        float inputY;
        JeepVehicle jeepVehicle;
        AIController AIscriptRef;
        Army _Army;

        public float speed = 6.0f;
        public float rotateSpeed = 50.0f;
        public float jumpSpeed = 8.0f;
        public float gravity = 20.0f;

        private Vector3 moveDirection = Vector3.zero;
        Rigidbody body;

        int roarIndex;

        void Awake()
        {
            Instance = this;
            controller = GetComponent<CharacterController>();
            _animator = GetComponent<Animator>();

            if (GetComponent<GunController>())
            {
                WithGun = true;
            }

            audioSource = GetComponent<AudioSource>();
            defaultHealth = Health;

            PlayDinoIntialSound();
        }

        /// <summary>
        /// This runs from an animation event as well as the C key. The target stays recorded, but
        /// its rigidbody is made kinematic so physics does not move it during the crash, and
        /// ResetCarCrashObject hands it back 0.65 s later.
        /// </summary>
        public void Crush() // using animation event 
        {
            if (_ObjectCrash && _ObjectCrash.Object && isDead == false)
            {
                DinoCrashing = true;
                _animator.SetTrigger("CarCrash");
                // The collider's _rigidbody reference is switched to the target's body here, and
                // ResetCarCrashObject relies on it to turn physics back on.
                _ObjectCrash._rigidbody = _ObjectCrash.Object.GetComponent<Rigidbody>();
                _ObjectCrash._rigidbody.isKinematic = true;
                if (_ObjectCrash.Object.GetComponent<JeepVehicle>())
                {
                    jeepVehicle = _ObjectCrash.Object.GetComponent<JeepVehicle>();
                    // Stops the jeep's navmesh agent from steering it while it is held kinematic.
                    jeepVehicle.navMeshAgent.enabled = false;
                }
                if (DinoAudioSource)
                {
                    // Random.Range with int arguments excludes the upper bound, so the index runs
                    // from 0 to Length-1.
                    int DinoCrashSoundIndex = UnityEngine.Random.Range(0, DinoCarCrashingSounds.Length);
                    DinoAudioSource.Stop();
                    DinoAudioSource.clip = DinoCarCrashingSounds[DinoCrashSoundIndex];
                    DinoAudioSource.loop = false;
                    DinoAudioSource.Play();
                    // Switches back to the looping idle sound once the crash clip ends.
                    Invoke("PlayDinoIdleLoop", DinoCarCrashingSounds[DinoCrashSoundIndex].length);
                }

                Invoke("ResetCarCrashObject", 0.65f);

                if (GlobalVaribales.Instance.IsHelpAvailable == true)
                {
                    HelpManager.Instance.DeactivateHelpProperties();
                }
            }
        }

        /// <summary>
        /// Acts only while a target and a living dino remain. It restores physics, triggers the
        /// VehicleBlast or jeep blast, unparents and forgets the target, and clears DinoCrashing.
        /// </summary>
        void ResetCarCrashObject()
        {
            if (_ObjectCrash && _ObjectCrash.Object && isDead == false)
            {
                _ObjectCrash._rigidbody.isKinematic = false;

                if (_ObjectCrash.Object.GetComponent<VehicleBlast>())
                {
                    _ObjectCrash.Object.GetComponent<VehicleBlast>().BlastVehicle(false);
                }

                _ObjectCrash.Object.transform.parent = null;
                _ObjectCrash.Object = null;

                if (jeepVehicle)
                {
                    jeepVehicle.BlastVehicle(false);
                    jeepVehicle = null;
                }

                // At tutorial step 3, the crash prompt set in FixedUpdate, the joystick is hidden
                // after the crash.
                if (GlobalVaribales.Instance.IsHelpAvailable == true && GlobalVaribales.HelpCount == 3)
                {
                    gameManager.JoyStick.SetActive(false);
                }

                DinoCrashing = false;
            }
        }

        void UpdateTimeScale(float Value)
        {
            Time.timeScale = Value;
        }

        /// <summary>
        /// Swaps the main camera for handyCam and hides the gameplay UI for the throw animation.
        /// Parenting the target to the collider makes it follow the dino's animated grip, and
        /// ThrowObjectWithForce releases it 2.25 s later.
        /// </summary>
        public void ThrowObject() // This method executeable when you use throw button ( ui button )
        {
            if (_ObjectCrash && _ObjectCrash.Object && isDead == false)
            {
                DinoThrowing = true;
                CameraControlHandler.Instance.Cam.enabled = false;
                gameManager.handyCam.cam.enabled = true;
                gameManager.handyCam.ResetRandomAngels();
                gameManager._UIHandler.GamePlayCanvas(false);
                _animator.SetTrigger("ObjectThrow");
                _ObjectCrash.Object.transform.parent = _ObjectCrash.transform;
                _ObjectCrash._rigidbody = _ObjectCrash.Object.GetComponent<Rigidbody>();
                _ObjectCrash._rigidbody.isKinematic = true;

                if (_ObjectCrash.Object.GetComponent<AICarController>())
                {
                    // Stops the AI car from driving on its own while it is held.
                    _ObjectCrash.Object.GetComponent<AICarController>().startMoving = false;
                }

                if (_ObjectCrash.Object.GetComponent<JeepVehicle>())
                {
                    jeepVehicle = _ObjectCrash.Object.GetComponent<JeepVehicle>();
                    jeepVehicle.navMeshAgent.enabled = false;
                }

                if (DinoAudioSource)
                {
                    DinoAudioSource.Stop();
                    DinoAudioSource.clip = VehicleThrowing1;
                    DinoAudioSource.loop = false;
                    DinoAudioSource.Play();
                }

                Invoke("ThrowObjectWithForce", 2.25f);
            }
        }

        /// <summary>
        /// The camera and UI are restored first and outside the target check, so the view returns
        /// even if the target was lost during the 2.25 s wait.
        /// </summary>
        void ThrowObjectWithForce() // apply force to car toss
        {
            gameManager.handyCam.cam.enabled = false;
            CameraControlHandler.Instance.Cam.enabled = true;
            gameManager._UIHandler.GamePlayCanvas(true);

            if (_ObjectCrash && _ObjectCrash.Object)
            {
                _ObjectCrash._rigidbody.isKinematic = false;

                if (_ObjectCrash.Object.GetComponent<VehicleBlast>())
                {
                    _ObjectCrash.Object.GetComponent<VehicleBlast>().BlastVehicle(false);
                }

                if (_ObjectCrash.Object.GetComponent<AICarController>())
                {
                    AICarController _carController = _ObjectCrash.Object.GetComponent<AICarController>();
                }

                // The release pose is set in the collider's local space while the target is still
                // parented, before the unparenting below.
                _ObjectCrash.Object.transform.localPosition = new Vector3(0.37f, 1.19f, -1.39f);
                _ObjectCrash.Object.transform.localRotation = Quaternion.Euler(0, 75.32f, -86.4f);

                // The impulse is scaled by the body's mass, so every vehicle gets the same speed
                // change: a 1200 kg car receives 60000 N·s, which is a 50 m/s push toward the
                // dino's left (-right).
                _ObjectCrash._rigidbody.AddForce(-transform.right * _ObjectCrash._rigidbody.mass * 50, ForceMode.Impulse);

                if (jeepVehicle)
                {
                    jeepVehicle.BlastVehicle(false);
                    jeepVehicle = null;
                }

                _ObjectCrash.Object.transform.parent = null;
                _ObjectCrash.Object = null;

                if (DinoAudioSource)
                {
                    DinoAudioSource.Stop();
                    DinoAudioSource.clip = VehicleThrowing2;
                    DinoAudioSource.loop = false;
                    DinoAudioSource.Play();
                    Invoke("PlayDinoIdleLoop", VehicleThrowing2.length);
                }

                // Tutorial step 1 is the throw prompt, and after a throw SetHelp moves it to step
                // 2 a tenth of a second later.
                if (GlobalVaribales.Instance.IsHelpAvailable == true && GlobalVaribales.HelpCount == 1)
                {
                    Invoke("SetHelp", 0.1f);
                }

                DinoThrowing = false;
            }
        }

        /// <summary>
        /// Moves the tutorial to step 2, brings the joystick back and shows help arrow 0, after
        /// which FixedUpdate advances to step 3 on the next non-edible target.
        /// </summary>
        void SetHelp()
        {
            GlobalVaribales.HelpCount = 2; // reset help
            gameManager.JoyStick.SetActive(true);
            HelpManager.Instance.SetHelpArrowAndText(0);
        }

        /// <summary>
        /// FixedUpdate calls this every step while a person or soldier is the target, and the
        /// DinoEating check keeps the sequence from restarting. The target is frozen, parented to
        /// the collider and posed in the jaws, and ResetEat runs after 3.5 s for an AIController
        /// target or 4.15 s for an Army target.
        /// </summary>
        public void Eat() // this method executeable when you use eat button ( ui button ) // needs to set parent
        {
            if (_ObjectCrash && _ObjectCrash.Object && isDead == false && DinoEating == false)
            {
                DinoEating = true;
                CameraControlHandler.Instance.Cam.enabled = false;
                gameManager.handyCam.cam.enabled = true;
                gameManager.handyCam.SetRandomAngels();
                gameManager._UIHandler.GamePlayCanvas(false);
                _animator.SetTrigger("HumanEat");
                _ObjectCrash._rigidbody = _ObjectCrash.Object.GetComponent<Rigidbody>();
                _ObjectCrash._rigidbody.isKinematic = true;
                _ObjectCrash._rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                _ObjectCrash.Object.transform.parent = _ObjectCrash.transform;

                if (DinoAudioSource)
                {
                    DinoAudioSource.Stop();
                    DinoAudioSource.clip = DinoEatingSound;
                    DinoAudioSource.loop = false;
                    DinoAudioSource.Play();
                    Invoke("PlayDinoIdleLoop", DinoEatingSound.length);
                }

                // AIController is checked first, so an object that carries both components is
                // handled as a person.
                if (_ObjectCrash.Object.GetComponent<AIController>())
                {
                    AIscriptRef = _ObjectCrash.Object.GetComponent<AIController>();
                }
                else if (_ObjectCrash.Object.GetComponent<Army>())
                {
                    _Army = _ObjectCrash.Object.GetComponent<Army>();
                }

                if (AIscriptRef)
                {
                    // With the AI's DinoEating set, ObjectCrashCollider.OnTriggerExit keeps the
                    // reference and reapplies this pose instead of dropping it.
                    AIscriptRef.DinoEating = true;
                    AIscriptRef.startMoving = false;

                    if (AIscriptRef.ChangePathObject)
                    {
                        AIscriptRef.ChangePathObject.SetActive(false);
                    }

                    AIscriptRef.Animator.SetTrigger("BeforeDeath");

                    _ObjectCrash.Object.transform.localPosition = new Vector3(-2.0f, 2.25f, 0.15f);
                    _ObjectCrash.Object.transform.localRotation = Quaternion.Euler(0, 0, -90);
                    AIscriptRef.PlayScreamingSound();
                    Invoke("ResetEat", 3.5f);
                }
                else if (_Army)
                {
                    _Army.navMeshAgent.enabled = false;
                    _Army.PlayScreamingSound();
                    _Army.animator.SetTrigger("BeforeDeath");

                    _ObjectCrash.Object.transform.localPosition = new Vector3(-2.0f, 2.25f, 0.15f);
                    _ObjectCrash.Object.transform.localRotation = Quaternion.Euler(0, 0, -90);
                    Invoke("ResetEat", 4.15f);
                }
            }
        }

        /// <summary>
        /// Gives back the main camera and gameplay UI, then destroys the eaten person or
        /// deactivates the soldier, and clears the references and DinoEating.
        /// </summary>
        public void ResetEat() // using animation event after eat complete
        {
            CameraControlHandler.Instance.Cam.enabled = true;
            gameManager.handyCam.cam.enabled = false;
            gameManager._UIHandler.GamePlayCanvas(true);

            if (_ObjectCrash.Object && _ObjectCrash.Object.GetComponent<AIController>())
            {
                _ObjectCrash.Object.transform.parent = null;
                _ObjectCrash.Object.GetComponent<AIController>().DestroyThis();
                _ObjectCrash.Object = null;
                // The constraints are changed through _rigidbody before the next line clears that
                // reference.
                _ObjectCrash._rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
                _ObjectCrash._rigidbody = null;
                AIscriptRef = null;
                DinoEating = false;
            }
            if (_Army)
            {
                // Object is read here and in the lines below before it is cleared, so these lines
                // must keep this order.
                _ObjectCrash.Object.transform.parent = null;
                _ObjectCrash._rigidbody = null;
                _Army.DestroyThis();
                _ObjectCrash.Object.SetActive(false);
                _ObjectCrash.Object = null;
                _Army = null;
                DinoEating = false;
            }
            if (GlobalVaribales.Instance.IsHelpAvailable == true)
            {
                HelpManager.Instance.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Unlike the other actions this has no death or target check, so the animation always
        /// plays, and a building animates only if the current target has a Buliding component.
        /// </summary>
        public void CrashBuilding() // this method executeable when you use crash button ( ui button )
        {
            _animator.SetTrigger("BuildingCrash");
            Buliding building = _ObjectCrash.Object ? _ObjectCrash.Object.GetComponent<Buliding>() : null;
            if (building) building.PlayAnim();
        }

        /// <summary>
        /// Damage is ignored once the dino is dead. Health is clamped at 0 and shown against
        /// defaultHealth: with a default of 100, 30 damage leaves the bar at 0.7, and 120 damage
        /// clamps to 0 and starts the death.
        /// </summary>
        public void DecreasePlayerHealth(float damage)
        {
            if (isDead == true)
            {
                return;
            }

            Health -= damage;

            if (Health < 0)
            {
                Health = 0;
            }

            gameManager.HealthBar.fillAmount = Health / defaultHealth;

            if (Health == 0)
            {
                _animator.SetTrigger("Death");
                isDead = true;
                PlayDinoDyingSound();
                UIHandler.Instance.GamePlayCanvas(false);

                // With internet available, the resume page is offered only while ResumeShowdOnce
                // is false. Every other death goes to level fail, and both pages appear 2 s later
                // through Invoke by method name on gameManager.
                if (PluginManager.Instance.isInternetAvailable == true && GlobalVaribales.Instance.ResumeShowdOnce == false)
                {
                    gameManager.Invoke("ShowResumePage", 2);
                    GlobalVaribales.Instance.ResumeShowdOnce = true;
                }
                else
                {
                    gameManager.Invoke("ShowLevelFail", 2);
                }
            }
        }

        void FixedUpdate()
        {
            if (!gameManager)
            {
                return;
            }

            // The current target sets the button layout on every step, and with no target all
            // action buttons are hidden and the joystick is shown.
            if (_ObjectCrash.Object)
            {
                if (_ObjectCrash.Object.CompareTag("CityAI") || _ObjectCrash.Object.CompareTag("AIArmy"))
                {
                    // In help mode on level 2, eating waits until tutorial step 4. In every other
                    // case people and soldiers are eaten as soon as they become the target.
                    if (GlobalVaribales.Instance.IsHelpAvailable == true && GlobalVaribales.Instance.SelectedLevel == 2)
                    {
                        if (GlobalVaribales.HelpCount == 4)
                        {
                            if (GlobalVaribales.Instance.IsHelpAvailable == true)
                            {
                                HelpManager.Instance.gameObject.SetActive(false);
                            }
                            Eat();
                        }
                    }
                    else
                    {
                        Eat();
                    }
                }

                else if (_ObjectCrash.Object)
                {
                    if (GlobalVaribales.Instance.IsHelpAvailable == false)
                    {
                        gameManager.ThrowButton.SetActive(true);
                        gameManager.CrashButton.SetActive(true);
                    }
                    else
                    {
                        // Step 0 goes to 1 and shows the throw button with arrow 1, and step 2
                        // goes to 3 and swaps it for the crash button with arrow 2. Both steps
                        // hide the joystick.
                        if (GlobalVaribales.HelpCount == 0)
                        {
                            GlobalVaribales.HelpCount = 1; // second help invoke
                            HelpManager.Instance.SetHelpArrowAndText(1);
                            gameManager.ThrowButton.SetActive(true);
                            gameManager.JoyStick.SetActive(false);
                        }
                        else if (GlobalVaribales.HelpCount == 2 && _ObjectCrash.Object != null)
                        {
                            GlobalVaribales.HelpCount = 3; // third help invoke
                            HelpManager.Instance.SetHelpArrowAndText(2);
                            gameManager.ThrowButton.SetActive(false);
                            gameManager.CrashButton.SetActive(true);
                            gameManager.JoyStick.SetActive(false);
                        }
                    }
                }

            }
            else
            {
                gameManager.EatButton.SetActive(false);
                gameManager.ThrowButton.SetActive(false);
                gameManager.CrashButton.SetActive(false);
                gameManager.JoyStick.SetActive(true);
            }

            if (Input.GetKey(KeyCode.LeftShift))
            {
                IsRunning = true;
            }
            else
            {
                IsRunning = false;
            }

            if (Input.GetKeyDown(KeyCode.C))
            {
                Crush();
            }

            if (Input.GetKeyDown(KeyCode.T))
            {
                ThrowObject();
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                Eat();
            }

            if (Input.GetKeyDown(KeyCode.B))
            {
                CrashBuilding();
            }

            if (Input.GetKeyDown(KeyCode.F10))
            {
                Debug.Break();
            }

            // Only forward and backward input moves the dino, and turning comes from _rotation,
            // which this class never writes.
            inputY = CnControls.CnInputManager.GetAxis("Vertical");

            if (controller.isGrounded)
            {
                // moveDirection is rebuilt only when grounded. In the air the last horizontal
                // velocity carries on while gravity keeps lowering y on each step.
                moveDirection.x = 0; moveDirection.y = 0; moveDirection.z = inputY;

                if (!IsRunning)
                {
                    // At speed 6 with full stick, walking sends 0.6 to the animator and moves 6
                    // units/s, while running sends 2 and moves 12 units/s.
                    _animator.SetFloat("Vertical", inputY * speed / 10.0f);
                    moveDirection = transform.TransformDirection(moveDirection);
                    moveDirection *= speed;
                }
                else
                {
                    _animator.SetFloat("Vertical", inputY + inputY);
                    moveDirection = transform.TransformDirection(moveDirection);
                    moveDirection *= speed * 2;
                }

                if (CnControls.CnInputManager.GetButton("Jump"))
                {
                    moveDirection.y = jumpSpeed;
                }


            }
            moveDirection.y -= gravity * Time.deltaTime;
            controller.Move(moveDirection * Time.deltaTime);

            // Lerp clamps its factor to 1, so with a 0.02 s physics step and rotateSpeed 50 the
            // factor is 1 and the dino turns fully to _rotation in one step.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(_rotation), Time.deltaTime * rotateSpeed);
        }

        /// <summary>
        /// Pushes dynamic rigidbodies the controller runs into: cars get half the controller's
        /// velocity and anything else the full velocity. Kinematic bodies, such as held targets,
        /// are skipped.
        /// </summary>
        void OnControllerColliderHit(ControllerColliderHit hit)
        {
            if (hit.collider.CompareTag("CarObject"))
            {
                body = hit.collider.attachedRigidbody;

                if (body != null && !body.isKinematic)
                {
                    body.velocity += hit.controller.velocity / 2;
                }
            }
            else
            {
                body = hit.collider.attachedRigidbody;

                if (body != null && !body.isKinematic)
                {
                    body.velocity += hit.controller.velocity;
                }
            }

        }

        /// <summary>
        /// Revives the dino after death and raises health to half: with defaultHealth 200 and
        /// health 0, health becomes 100 and the bar reads 0.5. Health above half is left as it is.
        /// </summary>
        public void ResumePlayerDino()
        {
            if (isDead == true)
            {
                isDead = false;
                _animator.SetTrigger("Movement");
            }

            if (Health <= (defaultHealth / 2))
            {
                Health = (defaultHealth / 2);
                gameManager.HealthBar.fillAmount = Health / defaultHealth;
                isDead = false;
            }
        }

        /// <summary>
        /// Animation event for footsteps. The index is not used, and the pitch is randomised
        /// between 1.0 and 1.25 on each step.
        /// </summary>
        public void DinoStep(int index)
        {
            audioSource.clip = FootStep;
            audioSource.pitch = UnityEngine.Random.Range(1.0f, 1.25f);
            audioSource.Play();
        }

        /// <summary>
        /// Awake calls this to play a random roar, and the idle loop follows when the roar
        /// finishes.
        /// </summary>
        public void PlayDinoIntialSound()
        {
            if (DinoAudioSource)
            {
                roarIndex = UnityEngine.Random.Range(0, IntialDinosRoars.Length);
                DinoAudioSource.clip = IntialDinosRoars[roarIndex];
                DinoAudioSource.Play();
                Invoke("PlayDinoIdleLoop", IntialDinosRoars[roarIndex].length);
            }
        }

        /// <summary>
        /// Replaces the current clip with the looping idle sound, and is scheduled by name after
        /// the action and roar clips.
        /// </summary>
        public void PlayDinoIdleLoop()
        {
            DinoAudioSource.clip = DinoIdleSound;
            DinoAudioSource.loop = true;
            DinoAudioSource.Play();
        }

        public void PlayDinoDyingSound()
        {
            if (DinoAudioSource)
            {
                // A pending idle loop from an eat, throw or crash clip would replace this sound.
                CancelInvoke("PlayDinoIdleLoop");
                roarIndex = UnityEngine.Random.Range(0, IntialDinosRoars.Length);
                DinoAudioSource.clip = IntialDinosRoars[roarIndex];
                DinoAudioSource.loop = false;
                DinoAudioSource.Play();
            }
        }
    }
}
