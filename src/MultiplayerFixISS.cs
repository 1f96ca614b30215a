/*
 * Runs a cooperative repair round in which players fix a rotating set of targets before a shared
 * timer runs out. The master spawns each player at a placed position, starts the timer, decides
 * how many targets count and activates the first few. It then broadcasts the active set. A
 * target's trigger calls TargetFixed, which reports the target's index to the master. The master
 * drops stale reports, retires the target, activates the next one in list order, rebroadcasts and
 * awards a point. Clients replace their own active set from that broadcast. In the editor, gizmo
 * drawing rebuilds both position lists from child objects and renames them.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class MultiplayerFixISS : MonoBehaviour, IGameCartridge
{
	private const string PLAYER_POSITION_GO_NAME = "PlayerPositions";
	private const string TARGET_POSITION_GO_NAME = "FixTargets";

	[SerializeField]
	private GameObject playerObjectPrefab;
	[SerializeField]
	private List<Transform> playerPositions;
	[SerializeField]
	private List<Transform> fixTargetPositions;
	[SerializeField]
	private GameObject waypointPrefab;

	private PhotonView photonView;
	private bool isGameOver = false;
	private PhotonPlayer[] activePlayers;
	private GameObject activePlayerObject;
	private int fixTargetsTotal = 0;
	private int fixTargetsProgress = 0;
	private Transform localSpawnTransform;

	private MultiplayerGameTimer _timer;
	private MultiplayerGameTimer timer
	{
		get
		{
			return _timer ?? (_timer = GetComponentInChildren<MultiplayerGameTimer>());
		}
	}
	private MultiplayerScoreProgress _scoreProgress;
	private MultiplayerScoreProgress scoreProgress
	{
		get
		{
			return _scoreProgress ?? (_scoreProgress = GetComponentInChildren<MultiplayerScoreProgress>());
		}
	}
	[SerializeField]
	private double gameTime = 120;
	[SerializeField]
	private float fixTargetTriggerRadius = 5;
	/// <summary>
	/// Indices into fixTargetPositions, not transforms. An index missing from this list counts as
	/// fixed or inactive.
	/// </summary>
	private List<int> activeFixTargets = new List<int>();
	[SerializeField]
	private int simultaneousActiveFixTargets = 2;

	private UnitySerializer serializer = new UnitySerializer();

	void OnDestroy()
	{
		StopAllCoroutines();
	}

	private void SpawnPlayers()
	{
		for (int i = 0; i < activePlayers.Length; i++)
		{
			// Positions wrap, so with 4 positions a fifth player shares index 0.
			var index = i % playerPositions.Count;

			photonView.RPC("SpawnPlayer", activePlayers[i], index);
		}
	}

	[RPC]
	public void SpawnPlayer(Vector3 position, Quaternion rotation)
	{
		activePlayerObject = PhotonNetwork.Instantiate(playerObjectPrefab.name, position, rotation, 0);
	}

	[RPC]
	public void SpawnPlayer(int spawnIndex)
	{
		if (spawnIndex < 0 || spawnIndex >= playerPositions.Count)
			return;

		// Kept so that GetLocalSpawnTransform can later return the spawn point for respawning.
		localSpawnTransform = playerPositions[spawnIndex];
		activePlayerObject = PhotonNetwork.Instantiate(playerObjectPrefab.name, localSpawnTransform.position, localSpawnTransform.rotation, 0);
	}

	public Transform GetLocalSpawnTransform()
	{
		return localSpawnTransform;
	}

	public void DestroyPlayer()
	{
		if (activePlayerObject != null)
		{
			MultiplayerUtils.DestroyPhotonObject(activePlayerObject);
			activePlayerObject = null;
		}
	}

	private void PrepareFixTargets()
	{
		//Number of Fix Targets is dependent on number of astronauts
		fixTargetsTotal = Mathf.Clamp(fixTargetPositions.Count - ( 8 - activePlayers.Length), 0,  fixTargetPositions.Count);
		scoreProgress.SetScore("Repairs", fixTargetsTotal, 0);
		for (int i=0; i < fixTargetPositions.Count; i++)
		{
			if (fixTargetPositions[i] == null)
				continue;

			// The first simultaneousActiveFixTargets entries start active regardless of the total.
			// Null entries are skipped and are not counted.
			if (i < simultaneousActiveFixTargets)
			{
				ActivateTrigger(fixTargetPositions[i]);
				// fixTargetsProgress ends up as the index of the next target to activate.
				fixTargetsProgress++;
			}
			else
			{
				DeactivateTrigger(fixTargetPositions[i]);
			}
		}
	}

	private void ActivateTrigger(Transform trans)
	{
		var fixTarget = trans.GetComponent<MultiplayerFixISSTarget>();
		if (fixTarget == null)
		{
			// The component is added on demand, so a placed transform does not need one in
			// advance.
			fixTarget = trans.gameObject.AddComponent<MultiplayerFixISSTarget>();
		}
		fixTarget.CreateTrigger(fixTargetTriggerRadius, TargetFixed, waypointPrefab);

		bool isValidFixTarget = IsValidFixTarget(trans);

		int fixTargetIndex = fixTargetPositions.IndexOf(trans);
		// Each index appears at most once. Transforms outside fixTargetPositions never enter the
		// list.
		bool notInList = !activeFixTargets.Contains(fixTargetIndex);

		if (isValidFixTarget && notInList)
		{
			activeFixTargets.Add(fixTargetIndex);
		}
	}

	private void DeactivateTrigger(Transform trans)
	{
		var fixTarget = trans.GetComponent<MultiplayerFixISSTarget>();
		if (fixTarget == null)
		{
			fixTarget = trans.gameObject.AddComponent<MultiplayerFixISSTarget>();
		}
		fixTarget.DisableTrigger();

		int fixTargetIndex = GetFixTargetIndex(trans);
		// Removing -1 or an absent index does nothing.
		activeFixTargets.Remove(fixTargetIndex);
	}

	private void TargetFixed(GameObject fixTarget)
	{
		if (!IsValidFixTarget(fixTarget.transform))
			return;

		int fixTargetIndex = GetFixTargetIndex(fixTarget.transform);
		if (fixTargetIndex != -1)
		{
			// The master decides whether the fix counts, so clients never change the active set
			// themselves.
			photonView.RPC("PlayerFixedTarget", PhotonTargets.MasterClient, fixTargetIndex);
		}

	}

	[RPC]
	private void PlayerFixedTarget(int fixTargetIndex, PhotonMessageInfo info)
	{
		if (PhotonNetwork.isMasterClient)
		{
			if (fixTargetIndex < 0 || fixTargetIndex >= fixTargetPositions.Count)
				return;

			var fixTarget = fixTargetPositions[fixTargetIndex];

			// A target already removed from the active set is ignored, so when two players report
			// the same target, only the first report scores.
			if (HasBeenFixed(fixTargetIndex))
				return;

			DeactivateTrigger(fixTarget);

			// Example: with a total of 5 and progress 2, index 2 becomes active and progress moves
			// to 3. Once progress reaches the total, no further targets are activated.
			if (fixTargetsProgress < fixTargetsTotal)
			{
				var newActiveTarget = fixTargetPositions[fixTargetsProgress];
				ActivateTrigger(newActiveTarget);

				fixTargetsProgress++;
			}

			SyncFixedTargets();

			int playerID = info.sender.ID;
			// The point goes to the RPC sender, not to the master.
			StaticEventDispatcher.Invoke(new MultiplayerRequestScoreChange(playerID, 1, timer.TimeRun, true));
			scoreProgress.AddScore(1);
		}
	}


	/// <summary>
	/// Is this transform the same as a previously designated FixTarget?
	/// </summary>
	private bool IsValidFixTarget(Transform trans)
	{
		int index = fixTargetPositions.IndexOf(trans);
		return (index != -1);
	}

	private bool HasBeenFixed(Transform trans)
	{
		return HasBeenFixed(GetFixTargetIndex(trans));
	}

	private bool HasBeenFixed(int index)
	{
		return !activeFixTargets.Contains(index);
	}

	private int GetFixTargetIndex(Transform trans)
	{
		return fixTargetPositions.IndexOf(trans);
	}

	private void SyncFixedTargets()
	{
		serializer.Clear();
		// Layout is count, each index, total, progress, and SetActiveFixTargets reads them in that
		// order. For example, active {2,3} with total 5 and progress 4 writes 2, 2, 3, 5, 4.
		serializer.Serialize(activeFixTargets.Count);
		for (var i = 0; i < activeFixTargets.Count; i++)
		{
			serializer.Serialize(activeFixTargets[i]);
		}
		serializer.Serialize(fixTargetsTotal);
		serializer.Serialize(fixTargetsProgress);


		photonView.RPC("SetActiveFixTargets", PhotonTargets.Others, serializer.ByteArray);
	}

	[RPC]
	private void SetActiveFixTargets(byte[] data)
	{
		serializer.ByteArray = data;
		var newTargets = new List<int>();
		var count = serializer.DeserializeInt();
		for (var i = 0; i < count; i++)
		{
			newTargets.Add(serializer.DeserializeInt());
		}
		fixTargetsTotal = serializer.DeserializeInt();
		fixTargetsProgress = serializer.DeserializeInt();

		MatchActiveTargets(newTargets);
	}

	private void MatchActiveTargets(List<int> newTargets)
	{
		// Targets that are newly active get triggers, while ones that are already active are left
		// as they are.
		for (var i = 0; i < newTargets.Count; i++)
		{
			var index = newTargets[i];
			if (index < 0 || index >= fixTargetPositions.Count)
				continue;
			if (activeFixTargets.Contains(index))
			{
				//It's already active, leave it be
				continue;
			}
			//It's not, and it's in our new target list so it must be activated
			ActivateTrigger(fixTargetPositions[index]);
		}

		// Every position missing from the new set is disabled, including ones that are already
		// inactive.
		for (var i = 0; i < fixTargetPositions.Count; i++)
		{
			if (!newTargets.Contains(i))
			{
				//this Transform is no longer a fix target
				DeactivateTrigger(fixTargetPositions[i]);
			}
		}

		// Replaces whatever ActivateTrigger added above, so the broadcast set becomes
		// authoritative.
		activeFixTargets = newTargets;
	}

	void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		if (PhotonNetwork.isMasterClient)
		{
			// Sends the full state to all other clients, not just the newcomer.
			SyncFixedTargets();
		}
	}

	public void Load()
	{
		photonView = PhotonView.Get(this);
		isGameOver = false;
	}

	public void StartGame()
	{
		activePlayers = PhotonNetwork.playerList;

		if (PhotonNetwork.isMasterClient)
		{
			SpawnPlayers();

			timer.StartTimer(gameTime);

			PrepareFixTargets();
			SyncFixedTargets();

			if (PhotonNetwork.playerList.Length == 1)
			{
				// The overlay duration is float.MaxValue, so it stays until something else
				// replaces it.
				StaticEventDispatcher.Invoke(new MultiplayerRequestHudTextOverlay(Localization.Translate("waiting_for_players"), float.MaxValue));
			}
		}
	}
	 
	public void UpdateClient()
	{
	}

	public void UpdateMasterClient()
	{

		var allRepaired = scoreProgress.IsFinished;
		var outOfTime = timer.isFinished;

		// The round ends when time runs out or when the repair progress reports that it is
		// finished.
		if (outOfTime || allRepaired)
		{
			isGameOver = true;
		}
	}

	public void StopGame()
	{
		DestroyPlayer();
	}

	public void Eject()
	{
	}

	public string Name { get { return "mult_fixiss_name"; } }

	public string Objective { get { return "mult_fixiss_obj"; } }

	public string Description { get { return "mult_fixiss_desc"; } }

	public string ScoreDescription { get { return "mp_repairmission_header"; } }

	public bool GameOver { get { return isGameOver; } }

	#region Position Code

	void OnDrawGizmos()
	{
		DrawPlayerPositions();
		DrawFixTargetPositions();
	}

	private void DrawPlayerPositions()
	{
		// Creates the container on first use so that designers can add child objects under it.
		if (transform.FindChild(PLAYER_POSITION_GO_NAME) == null)
		{
			var positionsGo = new GameObject(PLAYER_POSITION_GO_NAME);
			positionsGo.transform.parent = transform;
			positionsGo.transform.localPosition = Vector3.zero;
		}
		var positions = transform.FindChild(PLAYER_POSITION_GO_NAME);
		if (playerPositions.Count != positions.childCount)
		{
			// On a count mismatch the list is rebuilt with null slots, and the loop below then
			// fills it.
			playerPositions = new List<Transform>(new Transform[positions.childCount]);
		}
		for (var i = 0; i < positions.childCount; i++)
		{
			playerPositions[i] = positions.GetChild(i);
		}

		for (var i = 0; i < playerPositions.Count; i++)
		{
			if (playerPositions[i] == null)
				continue;

			// Names are padded to two digits, as in PlayerPosition00, PlayerPosition01.
			var name = "PlayerPosition" + i.ToString("00");
			if (!playerPositions[i].name.Equals(name))
			{
				playerPositions[i].name = name;
			}
		}

	}

	private void DrawFixTargetPositions()
	{
		if (transform.FindChild(TARGET_POSITION_GO_NAME) == null)
		{
			var positionsGo = new GameObject(TARGET_POSITION_GO_NAME);
			positionsGo.transform.parent = transform;
			positionsGo.transform.localPosition = Vector3.zero;
		}
		var positions = transform.FindChild(TARGET_POSITION_GO_NAME);
		if (fixTargetPositions.Count != positions.childCount)
		{
			fixTargetPositions = new List<Transform>(new Transform[positions.childCount]);
		}
		for (var i = 0; i < positions.childCount; i++)
		{
			fixTargetPositions[i] = positions.GetChild(i);
		}

		for (var i = 0; i < fixTargetPositions.Count; i++)
		{
			if (fixTargetPositions[i] == null)
				continue;

				// Children are renamed to match their list order, as in FixTarget00, FixTarget01.
				var name = "FixTarget" + i.ToString("00");
			if (!fixTargetPositions[i].name.Equals(name))
			{
				fixTargetPositions[i].name = name;
			}
		}
	}
	#endregion
}
