/*
 * Runs a timed race round in which every joined player gets a networked player object and reaching
 * a trigger zone scores a point. Load must run before StartGame, because it builds the eight spawn
 * slots, fetches the PhotonView and adds the finish trigger. On the master client, StartGame sends
 * each player a SpawnPlayer RPC, starts the clock and pushes the start and finish times to the
 * other clients. Late joiners receive those times directly. When a networked object enters the
 * zone, the master dispatches a score change. UpdateMasterClient marks the game over once network
 * time passes the finish time.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class CubeRace : MonoBehaviour, IGameCartridge
{
	[SerializeField]
	private GameObject playerObjectPrefab;
	private PhotonView photonView;
	private double gameStartedTime = 0;
	private double gameFinishedTime = 0;
	private bool isGameOver = false;
	[SerializeField]
	private double gameTime = 120;

	private PhotonPlayer[] activePlayers;
	private Vector3[] playerPositions;
	private Vector3[] playerRotations;
	private GameObject activePlayerObject;

	/// <summary>
	/// Rounded up, so a finish time of 220.0 at network time 100.3 shows 120. Before any timer is
	/// set, both times are 0, so the value is zero or negative.
	/// </summary>
	private int timeRemaining { get { return Mathf.CeilToInt((float)(gameFinishedTime - PhotonNetwork.time)); } }


	[RPC]
	public void SpawnPlayer(Vector3 position, Quaternion rotation)
	{
		activePlayerObject = PhotonNetwork.Instantiate(playerObjectPrefab.name, position, rotation, 0);
	}

	[RPC]
	public void SpawnPlayer(int spawnIndex)
	{
		// An index outside either slot array is ignored, and no object is spawned.
		if (spawnIndex < 0 || spawnIndex >= playerPositions.Length || spawnIndex >= playerRotations.Length)
			return;

		SpawnPlayer(playerPositions[spawnIndex], Quaternion.Euler(playerRotations[spawnIndex]));
	}

	public Transform GetLocalSpawnTransform()
	{
		return null;
	}

	public void DestroyPlayer()
	{
		if (activePlayerObject != null)
		{
			PhotonNetwork.Destroy(activePlayerObject);
			activePlayerObject = null;
		}
	}

	private void StartTimer()
	{
		gameStartedTime = PhotonNetwork.time;
		gameFinishedTime = gameStartedTime + gameTime;
	}

	[RPC]
	private void SetTimer(double startTime, double finishedTime)
	{
		gameStartedTime = startTime;
		gameFinishedTime = finishedTime;
	}

	private void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		if (PhotonNetwork.isMasterClient)
		{
			SyncTimer(player);
		}
	}

	private void SyncTimer()
	{
		SyncTimer(null);
	}

	private void SyncTimer(PhotonPlayer player)
	{
		if (player != null)
		{
			// Sends the times only to the given player, as used for a player who joins mid-game.
			photonView.RPC("SetTimer", player, gameStartedTime, gameFinishedTime);

		}
		else
		{
			photonView.RPC("SetTimer", PhotonTargets.Others, gameStartedTime, gameFinishedTime);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Only the master reports, so a crossing is counted once rather than once per client.
		if (PhotonNetwork.isMasterClient)
		{
			PhotonView otherView = other.GetComponent<PhotonView>();
			if (otherView != null)
				StaticEventDispatcher.Invoke(new MultiplayerRequestScoreChange(otherView.ownerId, 1, PhotonNetwork.time - gameStartedTime, true));
		}
	}

	public void Load()
	{
		// Slot i sits at x = 2i, which gives 0, 2 … 14. StartGame reads one slot per listed
		// player.
		int maximumPlayers = 8;

		playerPositions = new Vector3[maximumPlayers];
		for (int i = 0; i < maximumPlayers; i++)
		{
			playerPositions[i] = Vector3.right * i * 2;
		}

		playerRotations = new Vector3[maximumPlayers];
		for (int i = 0; i < maximumPlayers; i++)
		{
			playerRotations[i] = Vector3.zero;
		}

		photonView = PhotonView.Get(this);
		isGameOver = false;

		// The finish zone has a radius of 5 and is centred 30 units forward in the object's local
		// space.
		SphereCollider cp = gameObject.AddComponent<SphereCollider>();
		cp.radius = 5F;
		cp.center = new Vector3(0, 0, 30);
		cp.isTrigger = true;
	}

	public void StartGame()
	{
		activePlayers = PhotonNetwork.playerList;

		if (PhotonNetwork.isMasterClient)
		{
			Debug.Log("SpawnPlayer" );

			for (int i = 0; i < activePlayers.Length; i++)
			{
				photonView.RPC("SpawnPlayer", activePlayers[i], playerPositions[i], Quaternion.Euler(playerRotations[i]));
			}

			StartTimer();

			SyncTimer();
		}
	}

	public void UpdateClient()
	{
	}

	public void UpdateMasterClient()
	{
		if (PhotonNetwork.time > gameFinishedTime)
		{
			Debug.Log("GameOver");

			isGameOver = true;
		}
	}

	void OnGUI()
	{
		GUILayout.Label("GameRunning : " + timeRemaining);
	}

	public void StopGame()
	{
		DestroyPlayer();
	}

	public void Eject()
	{
	}

	public string Name { get { return "CubeGame"; } }

	public string Objective { get { return "CubeGame Localized Objective"; } }

	public string Description { get { return "CubeGame Localized Description"; } }

	public string ScoreDescription { get { return "CubeGame Localized Score Type Description"; } }

	public bool GameOver { get { return isGameOver; } }
}
