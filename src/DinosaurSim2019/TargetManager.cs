/*
 * Tracks each level's kill targets by type, spawns pooled enemies, awards score, and drives the
 * mission-panel text and level completion. AddTargetDetails registers one TargetDetails per type
 * and starts delayed spawn coroutines; these take inactive objects from InstantiateAIPrefabs and
 * raise activeCount. DeathObject moves one unit from active to collected and asks
 * TargetCalculations for a replacement. Once IsTargetFinished holds, it schedules the end screen
 * and sets isLevelFinished, after which spawns and kills are ignored. Prefabs, pools and panel
 * arrays are all indexed by casting TargetTypes to int, so their order must match that enum.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;

namespace DinosaurSim2019
{
    public class TargetManager : MonoBehaviour 
	{
		#region SINGLETON Mono Behaviour Instance

		public static TargetManager Instance{ get; private set;}
		#endregion

		#region Variables
		/// <summary>
		/// Prefab i belongs to TargetTypes value i, and AllAIPrefabs[i] is its pool.
		/// </summary>
		public GameObject[] AIVehicles;
		public Transform[] SpawnPoints;
		MissionPanal missionPanal;
		/// <summary>
		/// Holds at most one entry per target type, because AddTargetDetails ignores a second
		/// registration of the same type.
		/// </summary>
		List<TargetDetails> allTargets = new List<TargetDetails>();
		GameObject tempEnemyObject;
		bool isLevelFinished = false;
		/// <summary>
		/// Set once a SurvivalTask is registered; after that, kills neither refresh the panel nor
		/// end the level.
		/// </summary>
		public bool IsSurviveTask;

		[SerializeField]
		private Text ScoreTextIngame;
		[SerializeField]
		private GameObject ScoreTextObject;

		int spwanIndex;

		bool waitForit;
		#endregion

		/// <summary>
		/// Enum values, cast to TargetTypes, from which survival levels 12, 16 and 20 respectively
		/// draw each spawn's type at random.
		/// </summary>
		int[] Easy = {2,4};
		int[] Medium = {2,3,4};
		int[] Hard = {2,3,4,5};

		#region Private Fucntions
		/// <summary>
		/// Builds one pool list per AIVehicles entry, so it must run before any spawn indexes
		/// AllAIPrefabs.
		/// </summary>
		private void Awake()
		{
			Instance = this;
			for(short i = 0; i < AIVehicles.Length; i++)
			{
				AllAIPrefabs.Add(new List<GameObject>());
			}
		}

		private void OnDestroy()
		{
			Instance = null;
		}

		#endregion

		/// <summary>
		/// Humans and Vehicles targets only appear on the mission panel and get no spawns here.
		/// Other types start one spawn per slot, up to the smaller of maxActiveCount and
		/// targetCount: with maxActiveCount 3 and targetCount 2, two coroutines start. A
		/// SurvivalTask spawns maxActiveCount random-type enemies only on levels 12, 16 or 20, then
		/// switches the panel to survive text.
		/// </summary>
		public void AddTargetDetails(TargetDetails targetDetails)
		{
			int _index = allTargets.FindIndex(x => x.targetType == targetDetails.targetType);
			if(_index < 0)
			{
				allTargets.Add (targetDetails);
				if(targetDetails.targetType != LevelManagerHandler.TargetTypes.Humans && targetDetails.targetType != LevelManagerHandler.TargetTypes.Vehicles)
				{
					if (targetDetails.targetType != LevelManagerHandler.TargetTypes.SurvivalTask)
					{
						for (int i = 0; i < targetDetails.maxActiveCount; i++) {
							if (i < targetDetails.targetCount) {
								StartCoroutine (InstantiateAIVehicle (targetDetails.targetType, 3f));
							}
						}
						UpdateTargetOnMissionPanal (targetDetails);
					}
					else
					{
						if(GlobalVaribales.Instance.SelectedLevel == 12)
						{
							for (int i = 0; i < targetDetails.maxActiveCount; i++) 
							{
								targetDetails.targetType = (LevelManagerHandler.TargetTypes)Easy[Random.Range(0,Easy.Length)];
								StartCoroutine (InstantiateAIVehicle (targetDetails.targetType, 3f));
							}
						}
						else if(GlobalVaribales.Instance.SelectedLevel == 16)
						{
							for (int i = 0; i < targetDetails.maxActiveCount; i++) 
							{
								targetDetails.targetType = (LevelManagerHandler.TargetTypes)Medium[Random.Range(0,Medium.Length)];
								StartCoroutine (InstantiateAIVehicle (targetDetails.targetType, 3f));
							}
						}
						else if(GlobalVaribales.Instance.SelectedLevel == 20)
						{
							for (int i = 0; i < targetDetails.maxActiveCount; i++) 
							{
								targetDetails.targetType = (LevelManagerHandler.TargetTypes)Hard[Random.Range(0,Hard.Length)];
								StartCoroutine (InstantiateAIVehicle (targetDetails.targetType, 3f));
							}
						}
						IsSurviveTask = true;
						missionPanal = MissionPanal.Instance;
						missionPanal.MissionTargetText.SetActive(false);
						missionPanal.SurviveText.gameObject.SetActive(true);
						missionPanal.SurviveText.text = "Survive for " + LevelTimeManager.Instance.TargetTime + " Secounds";
						missionPanal.SurviveTextOnPage.gameObject.SetActive(true);
						missionPanal.SurviveTextOnPage.text = "Survive for " + LevelTimeManager.Instance.TargetTime + " Secounds";
						missionPanal.MissionPanalOnPage.SetActive(false);
						UIHandler.Instance.MissionPage(true);

					}
				}
				else
				{
					UpdateTargetOnMissionPanal (targetDetails);
				}
			}
		}

		public void ActiveTargetType(LevelManagerHandler.TargetTypes targetTypes)
		{
			int index = allTargets.FindIndex (x => x.targetType == targetTypes);
			if (index >= 0)
				allTargets [index].activeCount += 1;
		}

		public List<List<GameObject>> AllAIPrefabs = new List<List<GameObject>>();

		/// <summary>
		/// After the delay, this exits if the level has finished. Otherwise it activates a pooled
		/// enemy of that type at a random spawn point and counts it as active. activeCount rises
		/// only here, after the wait. Int Random.Range excludes its upper bound, so every spawn
		/// point can be chosen.
		/// </summary>
		public IEnumerator InstantiateAIVehicle(LevelManagerHandler.TargetTypes vehicleType, float delay = 3f)
		{
			yield return new WaitForSeconds (delay);

			if (waitForit)
				yield break;
			if (isLevelFinished)
				yield break;

			tempEnemyObject = InstantiateAIPrefabs ((int)vehicleType);
			tempEnemyObject.SetActive (true);
			spwanIndex = Random.Range (0, SpawnPoints.Length);
			tempEnemyObject.transform.position = SpawnPoints [spwanIndex].position;

			int index = allTargets.FindIndex (x => x.targetType == vehicleType);
			if (index >= 0)
				allTargets [index].activeCount += 1;
		}

		/// <summary>
		/// With targetCount 5 and collectedCount 2, the texts read 2/5 and Destroy 3 Tanks, while
		/// Humans and Armys use Kill instead. A targetCount of at most 1 drops the name's last
		/// letter, so Tanks becomes Tank. Once collected reaches the target, the page shows
		/// Completed, clears the count and shows the tick.
		/// </summary>
		public void UpdateTargetOnMissionPanal(TargetDetails targetDetails)
		{
			if (missionPanal == null)
				missionPanal = MissionPanal.Instance;
			missionPanal.MissionTargets [(int)targetDetails.targetType].SetActive (true);
			missionPanal.MissionTargetsOnPage [(int)targetDetails.targetType].SetActive (true);
			if (targetDetails.collectedCount <= targetDetails.targetCount) {
				missionPanal.MissionTexts [(int)targetDetails.targetType].text = targetDetails.collectedCount.ToString () + '/' + targetDetails.targetCount.ToString ();
			}

			if (targetDetails.collectedCount < targetDetails.targetCount) 
			{
				missionPanal.MissionCountTextsOnPage [(int)targetDetails.targetType].text = targetDetails.collectedCount.ToString () + '/' + targetDetails.targetCount.ToString ();
				switch (targetDetails.targetType) 
				{
				case LevelManagerHandler.TargetTypes.Humans:
					TargetTypeName = " Humans";
					break;
				case LevelManagerHandler.TargetTypes.Vehicles:
					TargetTypeName = " Vehicles";
					break;
				case LevelManagerHandler.TargetTypes.Armys:
					TargetTypeName = " Soliders";
					break;
				case LevelManagerHandler.TargetTypes.Tanks:
					TargetTypeName = " Tanks";
					break;
				case LevelManagerHandler.TargetTypes.Jeeps:
					TargetTypeName = " Jeeps";
					break;
				case LevelManagerHandler.TargetTypes.Drone:
					TargetTypeName = " Drones";
					break;
				case LevelManagerHandler.TargetTypes.Helicopter:
					TargetTypeName = " Helicopters";
					break;
				case LevelManagerHandler.TargetTypes.SurvivalTask:
					TargetTypeName = "Survive";
					break;
				}
				if (targetDetails.targetCount <= 1)
				{
					TargetTypeName = TargetTypeName.Remove (TargetTypeName.Length - 1);
				}
				if (targetDetails.targetType == LevelManagerHandler.TargetTypes.Humans || targetDetails.targetType == LevelManagerHandler.TargetTypes.Armys) 
				{
					missionPanal.MissionTextOnPage [(int)targetDetails.targetType].text = "Kill " + (targetDetails.targetCount - targetDetails.collectedCount) + TargetTypeName;
				}
				else
				{
					missionPanal.MissionTextOnPage [(int)targetDetails.targetType].text = "Destroy " + (targetDetails.targetCount - targetDetails.collectedCount) + TargetTypeName;
				}
			} 
			else
			{
				missionPanal.MissionTextOnPage[(int)targetDetails.targetType].text = "Completed";
				missionPanal.MissionCountTextsOnPage[(int)targetDetails.targetType].text = string.Empty;
				missionPanal.TickMarks[(int)targetDetails.targetType].SetActive(true);
			}
		}

		/// <summary>
		/// Ignored after the level finishes. Score comes from the per-type table, so a Tank adds
		/// 250, and it is added even for unregistered types. Only registered types update the
		/// counts, the panel and completion.
		/// </summary>
		public void DeathObject(LevelManagerHandler.TargetTypes targetType)
		{
			if(isLevelFinished)
			return;

			addedScore = 0;
			switch(targetType)
			{
			case LevelManagerHandler.TargetTypes.Vehicles:
				addedScore = 50;
				break;
			case LevelManagerHandler.TargetTypes.Humans:
				addedScore = 100;
				break;
			case LevelManagerHandler.TargetTypes.Armys:
				addedScore = 150;
				break;
			case LevelManagerHandler.TargetTypes.Jeeps:
				addedScore = 200;
				break;
			case LevelManagerHandler.TargetTypes.Tanks:
				addedScore = 250;
				break;
			case LevelManagerHandler.TargetTypes.Drone:
				addedScore = 350;
				break;
			case LevelManagerHandler.TargetTypes.Helicopter:
				addedScore = 500;
				break;
			}

			GlobalVaribales.Instance.Score = GlobalVaribales.Instance.Score + addedScore;

			if(ScoreTextIngame && !GlobalVaribales.Instance.IsHelpAvailable)
			{
				ScoreTextIngame.text = "+" + addedScore.ToString();
				ScoreTextObject.SetActive(true);
				Invoke("DisableScoreObject",1.75f);
			}

			int _index = allTargets.FindIndex (x => x.targetType == targetType);
			if (_index >= 0) {
				allTargets [_index].activeCount -= 1;
				allTargets [_index].collectedCount += 1;
				TargetCalculations (allTargets [_index]);
				if (!IsSurviveTask)
					UpdateTargetOnMissionPanal (allTargets [_index]);
				// In help mode, level 1 moves to level 2 and reloads gameplay after 2.5 seconds.
				// Other help levels show the tutorial-complete page after 2 seconds, and normal
				// play shows level complete after 2 seconds. The timer then stops.
				if (IsTargetFinished && !IsSurviveTask) 
				{
					if (GlobalVaribales.Instance.IsHelpAvailable) 
					{
						if(GlobalVaribales.Instance.SelectedLevel == 1)
						{
							GlobalVaribales.Instance.SelectedLevel = 2;
							Invoke ("LoadHelpLevel", 2.5f);
						}
						else
						{
							GameManagerHandler.Instance.Invoke ("ShowTutorialComplete", 2f);
						}
					} 
					else
					{
						GameManagerHandler.Instance.Invoke ("ShowLevelComplete", 2f);
					}

					isLevelFinished = true;
					if (LevelTimeManager.Instance) 
					{
						LevelTimeManager.Instance.StartTimer = false;
					}
				}
			}
		}

		private void DisableScoreObject()
		{
			ScoreTextObject.SetActive(false);
		}

		private void LoadHelpLevel()
		{
			GlobalVaribales.NextSceneToLoad = GlobalVaribales.Instance.ReturnGamePlayScene;
			SceneManager.LoadScene (SceneNames.Loading);
		}

		/// <summary>
		/// Starts one replacement spawn only when all of these hold: collected plus active is below
		/// targetCount, the type is not Humans or Vehicles, fewer than 5 pooled enemies are active,
		/// and activeCount is below maxActiveCount. After a kill with target 10, collected 4,
		/// active 2 and max 3, we get 6 &lt; 10 and 2 &lt; 3, so one spawn starts. Because
		/// activeCount rises only when the coroutine fires 3 seconds later, each kill in that
		/// window can start another spawn.
		/// </summary>
		public void TargetCalculations(TargetDetails targetDetails)
		{
			if (targetDetails.collectedCount + targetDetails.activeCount < targetDetails.targetCount)
			{
				if (targetDetails.targetType != LevelManagerHandler.TargetTypes.Humans
					&& targetDetails.targetType != LevelManagerHandler.TargetTypes.Vehicles
					&& ActiveAICount() < 5
					&& targetDetails.activeCount < targetDetails.maxActiveCount)
				{
					StartCoroutine (InstantiateAIVehicle (targetDetails.targetType, 3f));
				}
			}
		}

		/// <summary>
		/// True when every registered target has collectedCount at least targetCount, and also when
		/// no targets are registered.
		/// </summary>
		public bool IsTargetFinished
		{
			get 
			{
				for (int i = 0; i < allTargets.Count; i++) 
				{
					if (allTargets [i].collectedCount < allTargets [i].targetCount)
						return false;
				}
				return true;
			}
		}

		int ActiveCount;
		int addedScore;

		/// <summary>
		/// Counts active instances across all pools; a blasted AI car still counts until
		/// VehicleBlast disables it 5 seconds later.
		/// </summary>
		int ActiveAICount()
		{
			ActiveCount = 0;
			for (int i = 0; i < AIVehicles.Length; i++) 
			{
				for (int j = 0; j < AllAIPrefabs[i].Count; j++) 
				{
					if (AllAIPrefabs [i][j].activeInHierarchy)
						ActiveCount++;
				}
			}
			return ActiveCount;
		}

		/// <summary>
		/// Returns the first inactive pooled instance of the type. If there is none, it
		/// instantiates a new one parented here, adds it to the pool and returns it inactive. The
		/// caller must activate it, or the next call hands back the same object.
		/// </summary>
		public GameObject InstantiateAIPrefabs(int index)
		{
			for (int i = 0; i < AllAIPrefabs[index].Count; i++) 
			{
				if (!AllAIPrefabs [index][i].activeInHierarchy)
					return AllAIPrefabs [index][i];
			}

			GameObject _vehicle = Instantiate (AIVehicles[index]);
			_vehicle.transform.SetParent (this.transform);
			AllAIPrefabs [index].Add (_vehicle);
			_vehicle.SetActive (false);
			return _vehicle;
		}
		string TargetTypeName;
	}

	[System.Serializable]
	public class TargetDetails
	{
		public int collectedCount;
		public int activeCount;
		public LevelManagerHandler.TargetTypes targetType;
		public int maxActiveCount;
		public int targetCount;
		public TargetDetails(int collectedCount ,int activeCount, int maxActiveCount, int targetCount, LevelManagerHandler.TargetTypes targetType)
		{
			this.collectedCount = collectedCount;
			this.activeCount = activeCount;
			this.maxActiveCount = maxActiveCount;
			this.targetCount = targetCount;
			this.targetType = targetType;
		}
	}
}
