/*
 * Central driver for the city AI. It exposes a static Instance, starts up spawning, and moves
 * every registered human and car each frame. Start asks each nearby-area handler to initialize its
 * AI, then lets the listed cars start moving. Update moves humans along moveDirection, slower with
 * a walk animation once they are far from the player. It moves unbraked cars and eases their
 * rotation toward rotateDirection. FindParabolaPath supplies sampled points on a quadratic Bezier
 * curve.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DinosaurSim2019.AI
{
    public class GameAIHandler : MonoBehaviour
    {

        [SerializeField]
        Vector3[] _directions;

        public List<AIHandler> playerNearestAreaAI = new List<AIHandler>();
        public List<AICarsHandler> playerNearestAreaAICars = new List<AICarsHandler>();
        [SerializeField]
        protected internal List<AIController> allAIHumans = new List<AIController>();
        [SerializeField]
        protected internal List<AICarController> allAICars = new List<AICarController>();

        /// <summary>
        /// Distance in units; it is squared before use so it can be compared with sqrMagnitude
        /// without a square root.
        /// </summary>
        short maxDistanceWhileShooting = 35;



        /// <summary>
        /// Set in Awake; ChangePath reads Directions through it when looking for a free direction.
        /// </summary>
        public static GameAIHandler Instance { get; private set; }
        public Vector3[] Directions { get { return _directions; } }
        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            GenerateAI();

            // Runs after GenerateAI, so only cars already in allAICars at this moment are started
            // here.
            foreach (AICarController aicar in allAICars)
                aicar.startMoving = true;
        }

        public void GenerateAI()
        {
            if (playerNearestAreaAI.Count != 0)
            {
                foreach (AIHandler _aihandler in playerNearestAreaAI)
                {
                    _aihandler.InitAI();
                }
            }


            if (playerNearestAreaAICars.Count != 0)
            {
                foreach (AICarsHandler _aicarsHandler in playerNearestAreaAICars)
                {
                    _aicarsHandler.InitAI();
                }
            }
        }



        void Update()
        {
            HumansMovement();
            CarsMovement();
        }

        void HumansMovement()
        {
            for (int i = 0; i < allAIHumans.Count; i++)
            {
                // Null, dead, not yet started, and eating humans are skipped and neither move nor
                // change animation.
                if (allAIHumans[i] == null)
                    continue;

                if (allAIHumans[i].isDead)
                    continue;

                if (!allAIHumans[i].startMoving)
                    continue;

                if (allAIHumans[i].DinoEating)
                    continue;

                // The check runs only for humans that are not yet walking. Nothing here ever sets
                // isWalking back to false, so the switch to walking sticks.
                if (!allAIHumans[i].isWalking && GameManagerHandler.Instance.CurrentPlayer)
                {
                    allAIHumans[i].distanceVectorToPlayer = allAIHumans[i].transform.position - GameManagerHandler.Instance.CurrentPlayer.transform.position;

                    allAIHumans[i].distanceToPlayer = allAIHumans[i].distanceVectorToPlayer.sqrMagnitude;

                    // Example: a human 40 units from the player has sqrMagnitude 1600, which
                    // exceeds 35 × 35 = 1225, so it starts walking.
                    if (allAIHumans[i].distanceToPlayer > maxDistanceWhileShooting * maxDistanceWhileShooting)
                        allAIHumans[i].isWalking = true;
                }

                if (allAIHumans[i].isWalking)
                {
                    // Walking uses half of moveSpeed; with moveSpeed 4 a walker covers 2 units per
                    // second, while a non-walker covers 4 and plays MoveSpeed 2.
                    allAIHumans[i].transform.position += allAIHumans[i].moveDirection * (allAIHumans[i].moveSpeed / 2f) * Time.deltaTime;
                    allAIHumans[i].Animator.SetFloat("MoveSpeed", 1f);
                }
                else
                {
                    allAIHumans[i].transform.position += allAIHumans[i].moveDirection * allAIHumans[i].moveSpeed * Time.deltaTime;
                    allAIHumans[i].Animator.SetFloat("MoveSpeed", 2f);
                }
            }
        }

        void CarsMovement()
        {
            for (int i = 0; i < allAICars.Count; i++)
            {
                if (allAICars[i] == null)
                    continue;

                if (!allAICars[i].startMoving)
                    continue;

                // A braked car neither moves nor turns; CarObstacleHandler sets and clears that
                // flag.
                if (!allAICars[i].brake)
                {
                    allAICars[i].transform.position += allAICars[i].moveDirection * allAICars[i].speed * Time.deltaTime;
                    allAICars[i].transform.rotation = Quaternion.Slerp(allAICars[i].transform.rotation, allAICars[i].rotateDirection, Time.deltaTime * 2f);
                }
            }

        }


        /// <summary>
        /// Samples the quadratic Bezier curve at t = 0.2, 0.4, 0.6, 0.8 and 1.0. The start point is
        /// excluded and the last point equals dummyEnd. Example: start (0,0,0), middle (0,10,0) and
        /// end (10,0,0) at t = 0.6 give 0.48·(0,10,0) + 0.36·(10,0,0) = (3.6,4.8,0).
        /// </summary>
        public Vector3[] FindParabolaPath(Vector3 dummyStart, Vector3 dummyMiddle, Vector3 dummyEnd)
        {
            List<Vector3> parabolaPath = new List<Vector3>();

            for (int i = 1; i <= 5; i++)
            {
                float t = i * 0.2f;
                Vector3 point = (1 - t) * (1 - t) * dummyStart + 2 * (1 - t) * t * dummyMiddle + t * t * dummyEnd;

                parabolaPath.Add(point);
            }
            return parabolaPath.ToArray();
        }

    }
}
