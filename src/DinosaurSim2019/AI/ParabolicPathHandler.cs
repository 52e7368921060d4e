/*
 * Starts the parent AI car's parabola path when this trigger reaches a CarAIWayPoint that is the
 * car's current target. Waypoints that are not the target are ignored.
 */
using UnityEngine;

namespace DinosaurSim2019.AI
{
    public class ParabolicPathHandler : MonoBehaviour
    {

        AICarController aICarController;

        void Awake()
        {
            aICarController = GetComponentInParent<AICarController>();
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<CarAIWayPoint>() && aICarController.target == other.transform)
            {
                aICarController.ActiveParabolaPath(other.GetComponent<CarAIWayPoint>());
            }
        }

    }
}
