/*
 * When a solid, non-human obstacle enters its trigger, this stops the parent AI human and looks
 * for a clear way around. It casts a 4-unit ray along each of GameAIHandler's direction vectors,
 * turned into this object's frame. A path changer is placed 4 units along the first direction that
 * hits nothing.
 */
using UnityEngine;

namespace DinosaurSim2019.AI
{
    public class ChangePath : MonoBehaviour
    {

        AIController m_AIController;
        int layerMask;

        void Awake()
        {
            m_AIController = GetComponentInParent<AIController>();
        }

        void Start()
        {
            layerMask = 1 << LayerMask.NameToLayer("AIHuman") | 1 << LayerMask.NameToLayer("AIHumanWaypoint");
            // Inverting the mask makes the rays hit every layer except the two AI human layers, so
            // other humans and their waypoints never block a direction.
            layerMask = ~layerMask;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.isTrigger)
                return;

            if (other.gameObject.layer == LayerMask.NameToLayer("AIHumanWaypoint") || other.gameObject.layer == LayerMask.NameToLayer("AIHuman"))
                return;

            m_AIController.StopMoving();

            for (int i = 0; i < GameAIHandler.Instance.Directions.Length; i++)
            {
                RaycastHit hit;

                // The ray starts 0.2 units above the human's position. If every direction is
                // blocked, the human simply stays stopped.
                if (!Physics.Raycast(m_AIController.transform.position + Vector3.up * 0.2f, transform.TransformDirection(GameAIHandler.Instance.Directions[i]), out hit, 4f, layerMask))
                {
                    m_AIController.InstantiatePathChanger(m_AIController.transform.position + transform.TransformDirection(GameAIHandler.Instance.Directions[i]) * 4f);
                    return;
                }
            }
        }
    }
}
