/*
 * Brakes the parent AI car while solid obstacles sit inside this trigger. Non-trigger colliders
 * entering are recorded and set brake, except car waypoints and the car itself. On exit the
 * collider is dropped, and brake stays true only if a recorded collider still exists and is
 * active. The list is emptied on disable, so a re-enabled handler starts with no obstacles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DinosaurSim2019.AI
{
    public class CarObstacleHandler : MonoBehaviour
    {
        AICarController m_aicarcontroller;
        readonly List<Collider> obstacles = new List<Collider>();

        void Awake()
        {
            m_aicarcontroller = GetComponentInParent<AICarController>();
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.isTrigger)
                return;

            if (other.gameObject.layer == LayerMask.NameToLayer("AICarWayPoint"))
                return;

            if (other.gameObject == m_aicarcontroller.gameObject)
                return;

            obstacles.Add(other);
            m_aicarcontroller.brake = true;

        }

        void OnTriggerExit(Collider other)
        {
            if (other.isTrigger)
                return;

            if (other.gameObject.layer == LayerMask.NameToLayer("AICarWayPoint"))
                return;

            if (other.gameObject == m_aicarcontroller.gameObject)
                return;

            // The brake stays on while another obstacle, still active, is inside the trigger.
            obstacles.Remove(other);
            // The `o &&` test skips colliders destroyed while inside the trigger, so they cannot
            // hold the brake on.
            m_aicarcontroller.brake = obstacles.Exists(o => o && o.gameObject.activeInHierarchy);

        }

        void OnDisable()
        {
            obstacles.Clear();
        }

    }
}
