/*
 * Spawns this road's cars from the pool and queues them with GameAIHandler, which moves them
 * later. Each car gets a random prefab and a random next waypoint. RotateTowardsTarget must run
 * before the rotation is copied, since it is what fills rotateDirection.
 */
using System.Collections.Generic;
using UnityEngine;
using Pooling;

namespace DinosaurSim2019.AI
{
    /// <summary>
    /// A road of car waypoints; InitAI puts its cars on them, facing their next waypoint.
    /// </summary>
    public class AICarsHandler : MonoBehaviour
    {
        public List<CarAIWayPoint> WayPoints = new List<CarAIWayPoint>();
        public int CarsCount = 2;

        public void InitAI()
        {
            if (WayPoints.Count == 0)
                return;

            for (int i = 0; i < CarsCount; i++)
            {
                // Spawn points cycle through the list: with 3 waypoints and 5 cars the indices are
                // 0, 1, 2, 0, 1, so two cars can start on the same point.
                CarAIWayPoint spawnPoint = WayPoints[i % WayPoints.Count];
                // A dead-end spawn point skips its car, so fewer than CarsCount cars may appear.
                if (spawnPoint.NextWayPoints.Length == 0)
                    continue;

                GameObject car = PoolManager.Instance.InstantiateCarAI(Random.Range(0, PoolManager.Instance.PrefabsAICar.Length));
                car.transform.position = spawnPoint.transform.position;
                car.SetActive(true);

                AICarController carController = car.GetComponent<AICarController>();
                carController.target = spawnPoint.NextWayPoints[Random.Range(0, spawnPoint.NextWayPoints.Length)].transform;
                carController.RotateTowardsTarget();
                car.transform.rotation = carController.rotateDirection;

                // GameAIHandler starts every listed car once all areas are set up.
                if (!GameAIHandler.Instance.allAICars.Contains(carController))
                    GameAIHandler.Instance.allAICars.Add(carController);
            }
        }
    }
}
