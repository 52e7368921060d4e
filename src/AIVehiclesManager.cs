/*
 * Holds a public list of AI vehicle game objects, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;
using DinosaurSim2019;

public class AIVehiclesManager : MonoBehaviour
{
    public List<GameObject> AllAIVehicles = new List<GameObject>();
    GameObject EnemyObject;

}
