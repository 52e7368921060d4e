/*
 * A one-shot waypoint that passes its target on to the AI human it was made for. When a solid
 * collider tagged CityAI enters, the AIController is looked up on it or its parents. Only if that
 * controller's dynamicWaypoint is this object does it take targetTransform, turn toward it and
 * clear the link, and the waypoint then switches itself off.
 */
using UnityEngine;

namespace DinosaurSim2019.AI
{
    public class DynamicAIWayPoint : MonoBehaviour
    {

        [SerializeField]
        protected internal Transform targetTransform;
        protected internal bool used;

        AIController characterParent;

        void OnTriggerEnter(Collider other)
        {
            if (other.isTrigger)
                return;

            if (other.CompareTag("CityAI"))
            {
                characterParent = other.GetComponent<AIController>();

                if (!characterParent)
                    characterParent = other.GetComponentInParent<AIController>();

                if (!characterParent)
                    return;

                if (characterParent && characterParent.dynamicWaypoint && characterParent.dynamicWaypoint == gameObject)
                {
                    characterParent.targetTransform = targetTransform;
                    characterParent.RotateTowardsTarget();
                    characterParent.dynamicWaypoint = null;
                    gameObject.SetActive(false);
                }
            }
        }

    }
}
