using UnityEngine;

namespace DinosaurSim2019.AI
{
    /// <summary>
    /// A point of a car road, with a trigger collider on layer "AICarWayPoint". A car reaching it
    /// drives on to one of NextWayPoints, picked at random at a junction.
    /// </summary>
    public class CarAIWayPoint : MonoBehaviour
    {
        public CarAIWayPoint[] NextWayPoints;
    }
}
