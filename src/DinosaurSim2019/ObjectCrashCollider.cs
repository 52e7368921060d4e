/*
 * Acts as a trigger volume on the dinosaur and records in Object the car, person, soldier or jeep
 * it currently overlaps, which PlayerController then eats, throws or crashes. Soldiers and jeeps
 * are recorded only when the matching upgrade flag on the parent PlayerController is set.
 * Otherwise the upgrade prompt is requested on every physics step while they overlap. When a
 * tagged collider leaves, the target is dropped unless it is a person being eaten, in which case
 * it is snapped back into the held pose.
 */
using UnityEngine;
using DinosaurSim2019.AI;

namespace DinosaurSim2019
{
    public class ObjectCrashCollider : MonoBehaviour
    {
        public GameObject Object;
        [HideInInspector] public Rigidbody _rigidbody;
        [HideInInspector] public PlayerController playerController;

        void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
            // GetComponentInParent checks this object first and then its parents, so the
            // controller may sit on either.
            playerController = GetComponentInParent<PlayerController>();
        }

        void OnTriggerStay(Collider other)
        {
            //Vehicles
            if (other.CompareTag("CarObject"))
            {
                // OnTriggerStay fires every physics step for each overlapping collider, so with
                // several candidates Object ends up as whichever reported last.
                Object = other.gameObject;
            }

            //Human
            else if (other.CompareTag("CityAI"))
            {
                Object = other.gameObject;
            }

            //Army
            else if (other.CompareTag("AIArmy"))
            {
                if (playerController.CanEatArmy == true)
                {
                    Object = other.gameObject;
                }
                else
                {
                    playerController.gameManager.ShowDinoUpgradeText();
                }
            }

            //Jeep
            else if (other.CompareTag("Jeep"))
            {
                if (playerController.CanThrowOrCrashJeep == true)
                {
                    Object = other.gameObject;
                }
                else
                {
                    playerController.gameManager.ShowDinoUpgradeText();
                }
            }
        }

        void OnTriggerExit(Collider other)
        {
            // if object is not being eaten, then remove the target refrence from dino control 
            if (other.CompareTag("CarObject") || other.CompareTag("CityAI") || other.CompareTag("AIArmy") || other.CompareTag("Jeep"))
            {
                if (Object)
                {
                    if (Object.GetComponent<AIController>() && Object.GetComponent<AIController>().DinoEating == true)
                    {
                        // These are the same local offset and rotation that PlayerController.Eat
                        // gives an eaten target.
                        Object.transform.localPosition = new Vector3(-2.0f, 2.25f, 0.15f);
                        Object.transform.localRotation = Quaternion.Euler(0, 0, -90);
                    }
                    else
                    {
                        Object = null;
                    }
                }
            }
        }
    }
}
