/*
 * Spawns HumansCount pooled humans across this area's waypoint list and steers them along it.
 * InitAI places human i on waypoint i mod the list length, aims it at the next waypoint and
 * registers it with GameAIHandler. After that, each human's trigger calls SetNextWayPoint, which
 * moves it one list index forward and wraps at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using Pooling;

namespace DinosaurSim2019.AI
{
    /// <summary>
    /// An area of human waypoints walked in list order, looping back to the first.
    /// </summary>
    public class AIHandler : MonoBehaviour
    {
        public List<Transform> WayPoints = new List<Transform>();
        public int HumansCount = 3;

        public void InitAI()
        {
            // An empty list spawns nobody, which also keeps the modulo below from dividing by
            // zero.
            if (WayPoints.Count == 0)
                return;

            for (int i = 0; i < HumansCount; i++)
            {
                GameObject human = PoolManager.Instance.InstantiateHumanAI(Random.Range(0, PoolManager.Instance.PrefabsAIHuman.Length));
                // For example, with 3 waypoints and 5 humans, humans 3 and 4 start on waypoints 0
                // and 1, the same spots as humans 0 and 1.
                human.transform.position = WayPoints[i % WayPoints.Count].position;
                human.SetActive(true);

                AIController aiController = human.GetComponent<AIController>();
                aiController.aiHandler = this;
                aiController.targetTransform = WayPoints[(i + 1) % WayPoints.Count];
                aiController.RotateTowardsTarget();
                aiController.startMoving = true;

                // A reused pooled human is added to the list only once.
                if (!GameAIHandler.Instance.allAIHumans.Contains(aiController))
                    GameAIHandler.Instance.allAIHumans.Add(aiController);
            }
        }

        public void SetNextWayPoint(AIController aiController)
        {
            // A target not in the list gives -1, so (−1 + 1) % count sends the human to the first
            // waypoint.
            int index = WayPoints.IndexOf(aiController.targetTransform);
            aiController.targetTransform = WayPoints[(index + 1) % WayPoints.Count];
            aiController.RotateTowardsTarget();
        }
    }
}
