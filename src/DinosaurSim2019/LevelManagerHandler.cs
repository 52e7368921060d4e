/*
 * Sets up a level from inspector data. ActivateLevel shows that level's objects, moves the current
 * player to its start point and calls GetMissions. GetMissions gives the spawn points to
 * TargetManager, passes the level time to LevelTimeManager, and registers one target entry for
 * each enemy kind with a nonzero count. A survival level registers a single survival entry
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DinosaurSim2019
{
    public class LevelManagerHandler : MonoBehaviour
    {
        public static LevelManagerHandler instance;
        public LevelDetails[] LevelDetail;
        MissionPanal missionPanal;
        void Awake()
        {
            instance = this;
        }
        public void ActivateLevel(int _LevelNumber)
        {
            // The level number is used directly as the index into LevelDetail.
            LevelDetail[_LevelNumber].LevelObjects.SetActive(true);
            GameManagerHandler.Instance.CurrentPlayer.transform.position = LevelDetail[_LevelNumber].PlayerPosition.position;
            GetMissions(_LevelNumber);
        }
        void GetMissions(int levelNumber)
        {
            TargetManager.Instance.SpawnPoints = new Transform[LevelDetail[levelNumber].EnemySpawnPoints.Length];
            // After this line, TargetManager's spawn points refer to the level's own
            // EnemySpawnPoints array.
            TargetManager.Instance.SpawnPoints = LevelDetail[levelNumber].EnemySpawnPoints;

            if (LevelTimeManager.Instance)
            {
                LevelTimeManager.Instance.SetLevelTime(LevelDetail[levelNumber].LevelTime);
            }
            // Survival levels register only the survival target and return, so their counts are
            // ignored and the mission page is not opened from here.
            if (LevelDetail[levelNumber].Survival)
            {
                // The third argument is 5 here, 2 for armies and 1 for every other kind; the
                // fourth carries the level's count.
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 5, 0, TargetTypes.SurvivalTask));
                return;
            }

            // Targets are added in this fixed order, humans through helicopters, with zero counts
            // skipped.
            if (LevelDetail[levelNumber].HumansCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 1, LevelDetail[levelNumber].HumansCount, TargetTypes.Humans));
            }
            if (LevelDetail[levelNumber].VehiclesCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 1, LevelDetail[levelNumber].VehiclesCount, TargetTypes.Vehicles));
            }
            if (LevelDetail[levelNumber].ArmysCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 2, LevelDetail[levelNumber].ArmysCount, TargetTypes.Armys));
            }
            if (LevelDetail[levelNumber].TanksCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 1, LevelDetail[levelNumber].TanksCount, TargetTypes.Tanks));
            }
            if (LevelDetail[levelNumber].JeepsCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 1, LevelDetail[levelNumber].JeepsCount, TargetTypes.Jeeps));
            }
            if (LevelDetail[levelNumber].DronesCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 1, LevelDetail[levelNumber].DronesCount, TargetTypes.Drone));
            }
            if (LevelDetail[levelNumber].HelicopterCount > 0)
            {
                TargetManager.Instance.AddTargetDetails(new TargetDetails(0, 0, 1, LevelDetail[levelNumber].HelicopterCount, TargetTypes.Helicopter));
            }

            UIHandler.Instance.MissionPage(true);

        }

        [System.Serializable]
        public class LevelDetails
        {
            public string LevelNo;
            public GameObject LevelObjects;
            public Transform PlayerPosition;
            public int LevelTime;
            public Transform[] EnemySpawnPoints;
            [Space(5)]
            [Header("Level Targets")]
            public int HumansCount;
            public int VehiclesCount;
            public int ArmysCount;
            public int TanksCount;
            public int JeepsCount;
            public int DronesCount;
            public int HelicopterCount;
            public bool Survival;
        }

        /// <summary>
        /// The explicit values run from 0 to 7. Jeeps (4) is what JeepVehicle reports when it is
        /// destroyed.
        /// </summary>
        public enum TargetTypes
        {
            Humans = 0,
            Vehicles = 1,
            Armys = 2,
            Tanks = 3,
            Jeeps = 4,
            Drone = 5,
            Helicopter = 6,
            SurvivalTask = 7
        }
    }

}
