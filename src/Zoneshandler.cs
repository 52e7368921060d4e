/*
 * Exposes inspector-assigned references to four zone objects and four public player-in-zone flags,
 * all of which start false.
 */
using UnityEngine;

public class Zoneshandler : MonoBehaviour {
    public GameObject ForestZone;
    public GameObject SeasetZone;
    public GameObject IndustryZone;
    public GameObject CityZone;
    public bool PlayerInForest = false;
    public bool PlayerInCity = false;
    public bool PlayerInIndustry = false;
    public bool PlayerInSeaSet = false;

	void LateUpdate () {
	}
}
