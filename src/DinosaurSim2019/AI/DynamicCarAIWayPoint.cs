/*
 * On contact with a solid collider tagged CityAI or CarObject that carries an AICarController,
 * this gives that car targetTransform as its target. It then turns the car toward the target and
 * deactivates itself.
 */
using UnityEngine;

namespace DinosaurSim2019.AI
{
    public class DynamicCarAIWayPoint : MonoBehaviour
    {

        [SerializeField]
        protected internal Transform targetTransform;



        /// <summary>
        /// A CityAI or CarObject collider without an AICarController on the same object is ignored
        /// and leaves the waypoint active.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            if (other.isTrigger)
                return;

            if (other.CompareTag("CityAI") || other.CompareTag("CarObject"))
            {
                if (other.GetComponent<AICarController>())
                {
                    other.GetComponent<AICarController>().target = targetTransform;
                    other.GetComponent<AICarController>().RotateTowardsTarget();
                    gameObject.SetActive(false);
                }
            }
        }

    }
}
