/*
 * Runs a multiplayer rescue game mode. The master client starts the timer and spawns rescue
 * targets in list order, keeping simultaneousActiveRescueTargets active. It also tells each player
 * by RPC which spawn position to use. When a tethered player enters the airlock waypoint, the
 * master disables the rescue targets attached to that player, requests a score and spawns the next
 * target. It then broadcasts the active target indices, total and progress as a byte array, which
 * other clients apply in SetActiveRescueTargets. UpdateMasterClient ends the game when the timer
 * or the score progress finishes. In the editor, the gizmo pass rebuilds both position lists from
 * the children of two named child objects.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class MultiplayerRescue : MonoBehaviour, IGameCartridge
{
    /// <summary>
    /// Names of the child containers whose children the gizmo code copies into playerPositions and
    /// rescueTargetPositions.
    /// </summary>
    private const string PLAYER_POSITION_GO_NAME = "PlayerPositions";
    private const string TARGET_POSITION_GO_NAME = "RescueTargets";

    [SerializeField]
    private double gameTime = 120.0;
    [SerializeField]
    GameObject playerObjectPrefab;
    [SerializeField]
    GameObject rescueTargetPrefab;
    [SerializeField]
    List<Transform> playerPositions = new List<Transform>();
    [SerializeField]
    List<Transform> rescueTargetPositions = new List<Transform>();
    [SerializeField]
    GameObject waypointPrefab;

    [SerializeField]
    int simultaneousActiveRescueTargets = 2;

    PhotonView photonView;

    private bool isGameOver;

    PhotonPlayer[] activePlayers;
    GameObject activePlayerObject;

    /// <summary>
    /// Indices into rescueTargetPositions, not object ids.
    /// </summary>
    List<int> activeRescueTargets = new List<int>();

    int rescueTargetsTotal = 0;
    /// <summary>
    /// Index of the next position to spawn, not a count of rescues. With 5 positions and 2
    /// simultaneous targets it is 2 after PrepareRescueTargets, with indices 0 and 1 active.
    /// </summary>
    int rescueTargetsProgress = 0;

    Transform localSpawnTransform;

    UnitySerializer serializer = new UnitySerializer();

    MultiplayerGameTimer _timer;
    MultiplayerScoreProgress _scoreProgress;

    /// <summary>
    /// Looked up among children on first use and cached.
    /// </summary>
    MultiplayerGameTimer timer
    {
        get
        {
            return _timer ?? (_timer = GetComponentInChildren<MultiplayerGameTimer>());
        }
    }

    MultiplayerScoreProgress scoreProgress
    {
        get
        {
            return _scoreProgress ?? (_scoreProgress = GetComponentInChildren<MultiplayerScoreProgress>());
        }
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    // Spawn a player for all active clients
    void SpawnPlayers()
    {
        for (int i = 0; i < activePlayers.Length; ++i)
        {
            // Wraps players onto positions when there are more players than positions; 3 players
            // and 2 positions give indices 0, 1, 0.
            int index = i % playerPositions.Count;

            // Sent only to that player with an int argument, so the SpawnPlayer(int) overload runs
            // there and that client instantiates its own networked player.
            photonView.RPC("SpawnPlayer", activePlayers[i], index);
        }
    }

    // Spawn the player (after looking up the position transform)
    [RPC]
    public void SpawnPlayer(Vector3 position, Quaternion rotation)
    {
        activePlayerObject = PhotonNetwork.Instantiate(playerObjectPrefab.name, position, rotation, 0);
    }

    // Spawn the player on this client
    [RPC]
    public void SpawnPlayer(int spawnIndex)
    {
        // Kept so GetLocalSpawnTransform can report where this client spawned.
        localSpawnTransform = playerPositions[spawnIndex];
        activePlayerObject = PhotonNetwork.Instantiate(
            playerObjectPrefab.name,
            localSpawnTransform.position,
            localSpawnTransform.rotation,
            0);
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
            // Cleared so a second call does nothing.
            activePlayerObject = null;
        }
    }

    void PrepareRescueTargets()
    {
        rescueTargetsTotal = rescueTargetPositions.Count;
        // Shows progress against every position, though only a few are active at once.
        scoreProgress.SetScore("Saved", rescueTargetsTotal, 0);

        for (int i = 0; i < simultaneousActiveRescueTargets; ++i)
        {
            SpawnNextTarget();
        }
    }

    void ActivateAstronautTrigger(Transform trans, int id)
    {
        PhotonNetwork.InstantiateSceneObject(rescueTargetPrefab.name, trans.position, trans.rotation, 0, null);
        // The master records the spawned index, and SyncRescueTargets sends this list to other
        // clients.
        activeRescueTargets.Add(id);
    }

    void DeactivateAstronautTrigger(Transform trans)
    {
        MultiplayerFixISSTarget target = trans.GetComponent<MultiplayerFixISSTarget>();

        if (target == null)
        {
            // A plain position transform may lack the component, so one is added before
            // DisableTrigger can be called.
            target = trans.gameObject.AddComponent<MultiplayerFixISSTarget>();
        }

        target.DisableTrigger();

        int index = GetAstronautIndex(trans);

        // A transform not in the list gives -1, which removes nothing.
        activeRescueTargets.Remove(index);
    }

    void DestroyRescueTargets()
    {
        
        // Targets are networked scene objects, so only the master destroys them.
        if (PhotonNetwork.isMasterClient)
        {
            MultiplayerRescueTarget[] targets = (MultiplayerRescueTarget[]) GameObject.FindObjectsOfType(typeof(MultiplayerRescueTarget));
            foreach (var rt in targets)
            {
                PhotonNetwork.Destroy(rt.gameObject);
            }
        }
    }

    int GetAstronautIndex(Transform trans)
    {
        return rescueTargetPositions.IndexOf(trans);
    }

    void SyncRescueTargets()
    {
        // The layout is count, each index, total, then progress; SetActiveRescueTargets must read
        // in exactly this order.
        serializer.Clear();

        // Serialize the list
        serializer.Serialize(activeRescueTargets.Count);
        for (int i = 0; i < activeRescueTargets.Count; ++i)
        {
            serializer.Serialize(activeRescueTargets[i]);
        }

        serializer.Serialize(rescueTargetsTotal);
        serializer.Serialize(rescueTargetsProgress);

        // Sent to others only; the master already holds this state.
        photonView.RPC("SetActiveRescueTargets", PhotonTargets.Others, serializer.ByteArray);
    }

    [RPC]
    void SetActiveRescueTargets(byte[] data)
    {
        // Reads the fields back in the order SyncRescueTargets wrote them.
        serializer.ByteArray = data;

        // Read the list
        int astronautCount = serializer.DeserializeInt();
        List<int> newTargets = new List<int>();
        for (int i = 0; i < astronautCount; ++i)
        {
            newTargets.Add(serializer.DeserializeInt());
        }

        rescueTargetsTotal = serializer.DeserializeInt();
        rescueTargetsProgress = serializer.DeserializeInt();

        MatchActiveTargets(newTargets);
    }

    void MatchActiveTargets(List<int> newTargets)
    {
        // Deactivate the ones that shouldn't be
        for (int i = 0; i < rescueTargetPositions.Count; ++i)
        {
            // Only triggers missing from the new list are turned off; listed ones are not
            // re-enabled here.
            if (!newTargets.Contains(i))
            {
                DeactivateAstronautTrigger(rescueTargetPositions[i]);
            }
        }

        activeRescueTargets = newTargets;
    }

    void PrepareDeliveryAtAirlock()
    {
        // Play the delivery animation on the airlock top when the player enters it
        OxygenRefillStation airlock = GetComponentInChildren<OxygenRefillStation>();
        Waypoint p = airlock.gameObject.GetComponent<Waypoint>();
        // Every client subscribes, but PlayerReachedAirlock returns early except on the master.
        p.OnWaypointReached += PlayerReachedAirlock;
    }

    void PlayerReachedAirlock(Collider other)
    {
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }

        MultiplayerAstronautTether tether = other.GetComponent<MultiplayerAstronautTether>();

        if (tether != null)
        {
            // A rescue target belongs to this player when its AttachedOwnerId equals the owner id
            // of the tether's PhotonView.
            int ownerId = PhotonView.Get(tether.gameObject).ownerId;

            var targets = (MultiplayerRescueTarget[])GameObject.FindObjectsOfType(typeof(MultiplayerRescueTarget));
            // The loop does not stop at the first match, so each matching target is scored and
            // triggers its own spawn and sync.
            for (int i = 0; i < targets.Length; ++i)
            {
                // Is this the saved one for this player?
                if (targets[i].AttachedOwnerId == ownerId)
                {
                    // We found the instance for this player
                    targets[i].Disable();

                    // Grant the score
                    StaticEventDispatcher.Invoke<MultiplayerRequestScoreChange>(new MultiplayerRequestScoreChange(ownerId, 1, timer.TimeRun, true));

                    scoreProgress.AddScore(1);
                    SpawnNextTarget();
                    SyncRescueTargets();
                }
            }
        }
    }

    void SpawnNextTarget()
    {
        // Once every position has been used, deliveries no longer spawn anything. With 5
        // positions, the fifth spawn raises progress to 5 and later calls skip.
        if (rescueTargetsProgress < rescueTargetsTotal)
        {
            ActivateAstronautTrigger(rescueTargetPositions[rescueTargetsProgress], rescueTargetsProgress);
            rescueTargetsProgress++;
        }
    }

    void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        if (PhotonNetwork.isMasterClient)
        {
            // A player who joins mid-game gets the current target list and progress from the
            // master.
            SyncRescueTargets();
        }
    }

    #region IGameCartridge implementation

    public void Load()
    {
        // StartGame relies on this, since RPC calls go through photonView.
        photonView = PhotonView.Get(this);

        isGameOver = false;
    }

    public void StartGame()
    {
        // Snapshot at start; players who join later are not spawned by SpawnPlayers.
        activePlayers = PhotonNetwork.playerList;

        PrepareDeliveryAtAirlock();

        if (PhotonNetwork.isMasterClient)
        {
            timer.StartTimer(gameTime);
            // Targets are prepared before the sync so the first broadcast already includes them.
            PrepareRescueTargets();
            SyncRescueTargets();

            // Spawn each player
            SpawnPlayers();

            if (PhotonNetwork.playerList.Length == 1)
            {
                // With a single player the overlay is given float.MaxValue as its duration, so it
                // effectively stays.
                StaticEventDispatcher.Invoke(new MultiplayerRequestHudTextOverlay(Localization.Translate("waiting_for_players"), float.MaxValue));
            }
        }
    }

    public void UpdateClient()
    {
    }

    public void UpdateMasterClient()
    {
        bool finishedAllRescues = scoreProgress.IsFinished;

        // Either the time running out or all rescues being scored ends the game.
        if (timer.isFinished || finishedAllRescues)
        {
            isGameOver = true;
        }
    }

    public void StopGame()
    {
        DestroyPlayer();
        DestroyRescueTargets();
    }

    public void Eject()
    {
    }

    #endregion

    #region Accessors
    public string Name
    {
        get { return "mult_rescue_name"; }
    }

    public string Objective
    {
        get { return "mult_rescue_obj"; }
    }

    public string Description
    {
        get { return "mult_rescue_desc"; }
    }

    public string ScoreDescription
    {
        get { return "mp_rescuemission_header"; }
    }

    public bool GameOver
    {
        get { return isGameOver; }
    }
    #endregion

    #region Editor Gizmos
    void OnDrawGizmos()
    {
        DrawPlayerPositions();
        DrawRescueTargetPositions();
    }

    void DrawPlayerPositions()
    {
        // Creates the container if it is missing, so the lookup below always finds it.
        if (transform.FindChild(PLAYER_POSITION_GO_NAME) == null)
        {
            var go = new GameObject(PLAYER_POSITION_GO_NAME);
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
        }
        var playerPositionGo = transform.FindChild(PLAYER_POSITION_GO_NAME);

        // Update list if need be
        if (playerPositions.Count != playerPositionGo.childCount)
        {
            playerPositions = new List<Transform>(playerPositionGo.childCount);
            for (int i = 0; i < playerPositionGo.childCount; ++i)
            {
                playerPositions.Add(null);
            }
        }

        for (int i = 0; i < playerPositionGo.childCount; ++i)
        {
            playerPositions[i] = playerPositionGo.GetChild(i);
        }

        // Ensure proper naming
        for (int i = 0; i < playerPositions.Count; ++i)
        {
            if (playerPositions[i] == null)
            {
                continue;
            }

            // Names become PlayerPosition00, PlayerPosition01 and so on, matching each child's
            // list index, which SpawnPlayer(int) uses.
            string goodName = "PlayerPosition" + i.ToString("00");
            if (!playerPositions[i].name.Equals(goodName))
            {
                playerPositions[i].name = goodName;
            }
        }
    }

    void DrawRescueTargetPositions()
    {
        if (transform.FindChild(TARGET_POSITION_GO_NAME) == null)
        {
            var go = new GameObject(TARGET_POSITION_GO_NAME);
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
        }
        var rescueTargetsGo = transform.FindChild(TARGET_POSITION_GO_NAME);

        // Update list if need be
        if (rescueTargetPositions.Count != rescueTargetsGo.childCount)
        {
            rescueTargetPositions = new List<Transform>(rescueTargetsGo.childCount);
            for (int i = 0; i < rescueTargetsGo.childCount; ++i)
            {
                rescueTargetPositions.Add(null);
            }
        }

        for (int i = 0; i < rescueTargetsGo.childCount; ++i)
        {
            rescueTargetPositions[i] = rescueTargetsGo.GetChild(i);
        }

        // Ensure proper naming
        for (int i = 0; i < rescueTargetPositions.Count; ++i)
        {
            if (rescueTargetPositions[i] == null)
            {
                continue;
            }

            // Child order is spawn order, since SpawnNextTarget walks rescueTargetPositions from
            // index 0 up.
            string goodName = "RescueTarget" + i.ToString("00");
            if (!rescueTargetPositions[i].name.Equals(goodName))
            {
                rescueTargetPositions[i].name = goodName;
            }
        }
    }
    #endregion
}
