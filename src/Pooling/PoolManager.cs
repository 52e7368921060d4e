/*
 * Keeps reusable pools of AI humans, police and cars, one list per prefab, plus single pools of
 * human and car waypoints, all parented under this object. Awake publishes the instance, creates
 * the per-prefab lists and puts one inactive copy of every human and police prefab into its pool;
 * car pools start empty. Each Instantiate method returns the first inactive object in its pool.
 * When every object is active, it instead creates a new copy, parents it here, adds it to the pool
 * and deactivates it. Callers must activate what they receive, because an object left inactive is
 * handed out again on the next call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pooling
{
    /// <summary>
    /// 
    /// Pool Manager Script used to Manage All the Object(Ai_Humans,Ai_Cars,Ai_Polices) 
    ///
    /// </summary>
    public class PoolManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last PoolManager to wake replaces any earlier one.
        /// </summary>
        public static PoolManager Instance { get; private set; }

        [SerializeField]
        private GameObject[] _prefabsAIHuman;

        [SerializeField]
        private GameObject _prefabAIHumanWayPoint;

        public GameObject[] PrefabsAIHuman
        {
            get
            {
                return _prefabsAIHuman;
            }
        }
        /// <summary>
        /// Indexed in the same order as PrefabsAIHuman, so pool i holds only copies of prefab i.
        /// </summary>
        private List<List<GameObject>> humanAIPools = new List<List<GameObject>>();
        private List<GameObject> humanAIWayPoints = new List<GameObject>();


        [SerializeField]
        private GameObject[] _prefabsAICar;
        [SerializeField]
        private GameObject _prefabCarAIWayPoint;

        public GameObject[] PrefabsAICar
        {
            get
            {
                return _prefabsAICar;
            }
        }
        private List<List<GameObject>> carAIPools = new List<List<GameObject>>();
        /// <summary>
        /// Unlike the other pools, this one can be reached from other code in the same assembly.
        /// </summary>
        protected internal List<GameObject> carAIWayPoints = new List<GameObject>();


        [SerializeField]
        private GameObject[] _prefabsAIPolice;

        public GameObject[] PrefabsAIPolice
        {
            get
            {
                return _prefabsAIPolice;
            }
        }
        private List<List<GameObject>> policeAIPools = new List<List<GameObject>>();

        private void Awake()
        {
            Instance = this;
            // The per-prefab lists must exist before prewarming, because InstantiateHumanAI
            // indexes humanAIPools[index] directly.
            for (short i = 0; i < PrefabsAIHuman.Length; i++)
            {
                humanAIPools.Add(new List<GameObject>());
            }

            // InstantiateHumanAI is called twice per prefab. The copy made by the first call is
            // still inactive on the second call, which returns it, so each pool starts with one
            // copy.
            for (short i = 0; i < PrefabsAIHuman.Length; i++)
            {
                for (short j = 0; j < 2; j++)
                {
                    InstantiateHumanAI(i);
                }
            }

            for (short i = 0; i < PrefabsAIPolice.Length; i++)
            {
                policeAIPools.Add(new List<GameObject>());
            }

            for (short i = 0; i < PrefabsAIPolice.Length; i++)
            {
                for (short j = 0; j < 2; j++)
                {
                    InstantiatePoliceAI(i);
                }
            }

            // Car pools are only created here and are filled on demand by InstantiateCarAI; an
            // index at or beyond PrefabsAICar.Length has no list.
            for (short i = 0; i < PrefabsAICar.Length; i++)
            {
                carAIPools.Add(new List<GameObject>());
            }
        }

        public GameObject InstantiateHumanAI(int index)
        {
            // The scan is linear. If a pool has two copies and both are active, nothing is found
            // and a third copy is made, so a pool grows to the largest number ever active at once.
            for (int i = 0; i < humanAIPools[index].Count; i++)
            {
                if (!humanAIPools[index][i].activeInHierarchy)
                {
                    return humanAIPools[index][i];
                }
            }
            GameObject g = Instantiate(PrefabsAIHuman[index]);
            g.transform.SetParent(transform);
            humanAIPools[index].Add(g);
            // New copies come back inactive, just like reused ones, so callers handle both the
            // same way.
            g.SetActive(false);
            return g;
        }

        public GameObject InstantiateHumanAIWayPoint()
        {
            for (int i = 0; i < humanAIWayPoints.Count; i++)
            {
                if (!humanAIWayPoints[i].activeInHierarchy)
                {
                    return humanAIWayPoints[i];
                }
            }
            GameObject g = Instantiate(_prefabAIHumanWayPoint);
            g.transform.SetParent(transform);
            humanAIWayPoints.Add(g);
            g.SetActive(false);
            return g;
        }


        public GameObject InstantiatePoliceAI(int index)
        {
            for (int i = 0; i < policeAIPools[index].Count; i++)
            {
                if (!policeAIPools[index][i].activeInHierarchy)
                {
                    return policeAIPools[index][i];
                }
            }
            GameObject g = Instantiate(PrefabsAIPolice[index]);
            g.transform.SetParent(transform);
            policeAIPools[index].Add(g);
            g.SetActive(false);
            return g;
        }

        public GameObject InstantiateCarAI(int index)
        {
            for (int i = 0; i < carAIPools[index].Count; i++)
            {
                if (!carAIPools[index][i].activeInHierarchy)
                {
                    return carAIPools[index][i];
                }
            }
            GameObject g = Instantiate(PrefabsAICar[index]);
            g.transform.SetParent(transform);
            carAIPools[index].Add(g);
            g.SetActive(false);
            return g;
        }
        public GameObject InstantiateCarAIWayPoint()
        {
            for (int i = 0; i < carAIWayPoints.Count; i++)
            {
                if (!carAIWayPoints[i].activeInHierarchy)
                {
                    return carAIWayPoints[i];
                }
            }
            GameObject g = Instantiate(_prefabCarAIWayPoint);
            g.transform.SetParent(transform);
            carAIWayPoints.Add(g);
            g.SetActive(false);
            return g;
        }
    }
}
