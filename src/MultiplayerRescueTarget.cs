/*
 * Keeps one rescue target consistent across a Photon room. Only the master client decides who
 * holds it and sends the holder id with SyncOwner. Every client applies that id through the
 * AttachedOwnerId setter, which switches local visuals in AssignOwnerId. The holder's own tether
 * events move the object, and the master relays those positions to all clients; non-holders buffer
 * them and interpolate in Update. Non-holders also draw a rope from the holder's player object to
 * the detached copy. Player objects are collected at Awake and updated from spawn and remove
 * events.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiplayerRescueTarget : Photon.MonoBehaviour {

    /// <summary>
    /// Sentinel owner values; AssignOwnerId tests NO_OWNER, then the local player id, then REMOVED,
    /// and treats anything else as another player.
    /// </summary>
    public const int NO_OWNER = -1;
    public const int REMOVED = -2;

    /// <summary>
    /// Holds the prefab until Create, which overwrites it with the spawned instance.
    /// </summary>
    [SerializeField]
    private GameObject detachedRescueTarget;
    private MultiplayerAstronautTether ownerTether;
    private Waypoint waypoint;
    private RopeGraphics ropeGraphics;
    /// <summary>
    /// True only while another player holds the target, so Update applies buffered positions.
    /// </summary>
    private bool shouldInterpolate;
    private Transform from;
    private Transform to;
    /// <summary>
    /// Created per rope at scene root, so setting its localPosition in Update sets its world
    /// position.
    /// </summary>
    private Transform middle;
    private int id;
    /// <summary>
    /// Starts at 0, which is neither sentinel, so the first assignment of NO_OWNER still runs
    /// AssignOwnerId.
    /// </summary>
    private int _attachedOwnerId;
    private IInterpolation interpolation = new InterpolationLerp();

    private List<GameObject> playerObjects = new List<GameObject>();

    public float scaleX = 0.6f;
    public float scaleY = 0.5f;
    public float speedX = 1.2f;
    public float speedY = 1.3f;

    private event System.Action<int, int> OnPickedUp = delegate { };

    public int AttachedOwnerId {
        get {
            return _attachedOwnerId;
        }
        set {
            // Repeated assignments of the same owner neither redo the visuals nor re-broadcast.
            if (_attachedOwnerId == value) {
                return;
            }

            // Runs before the field changes, so inside AssignOwnerId AttachedOwnerId is still the
            // previous owner; that is how it knows this client was the holder and must drop its
            // tether.
            AssignOwnerId(value);

            _attachedOwnerId = value;

            // Clients that set this from SyncOwner do not echo it back.
            if (PhotonNetwork.isMasterClient) {
                photonView.RPC("SyncOwner", PhotonTargets.Others, _attachedOwnerId);
            }
        }
    }

    void Awake() {
        StaticEventDispatcher.Subscribe<MultiplayerObjectSpawned>(ObjectAdded);
        StaticEventDispatcher.Subscribe<MultiplayerObjectRemoved>(ObjectRemoved);
        Create();

        // Tethers already in the scene; the one whose PhotonView is local belongs to this client,
        // and its PositionSync events drive UpdateTransformToTether.
        var tethers = FindObjectsOfType(typeof(MultiplayerAstronautTether)) as MultiplayerAstronautTether[];
        for (var i = 0; i < tethers.Length; i++) {
            playerObjects.Add(tethers[i].gameObject);

            if (PhotonView.Get(tethers[i]).isMine) {
                ownerTether = tethers[i];
                ownerTether.PositionSync += UpdateTransformToTether;
            }
        }
    }

    void OnDestroy() {
        StaticEventDispatcher.Unsubscribe<MultiplayerObjectSpawned>(ObjectAdded);
        StaticEventDispatcher.Unsubscribe<MultiplayerObjectRemoved>(ObjectRemoved);

        if (ownerTether != null) {
            ownerTether.PositionSync -= UpdateTransformToTether;
        }

        // Resets ownership, which also runs the NO_OWNER branch locally and broadcasts the change.
        if (PhotonNetwork.isMasterClient) {
            AttachedOwnerId = NO_OWNER;
        }
    }

    public void Create() {
        // Parented to this transform so it follows the interpolated position.
        detachedRescueTarget = (GameObject) Instantiate(detachedRescueTarget, transform.position, transform.rotation);
        detachedRescueTarget.transform.parent = transform;

        waypoint = GetComponentInChildren<Waypoint>();
        // Requires a Waypoint in the children, which Create and AssignOwnerId use without a null
        // check.
        waypoint.OnWaypointReached += OnTargetReached;

        if (PhotonNetwork.isMasterClient) {
            AttachedOwnerId = NO_OWNER;
        }
    }

    public void Disable() {
        if (PhotonNetwork.isMasterClient) {
            // Unlike NO_OWNER, the REMOVED branch unhooks the waypoint and hides everything
            // instead of offering the target again.
            AttachedOwnerId = REMOVED;
        }
    }

    private void ObjectAdded(MultiplayerObjectSpawned message) {
        playerObjects.Add(message.PlayerObject);

        // A newly spawned player object owned by this client supplies the local tether.
        if (message.OwnerId == PhotonNetwork.player.ID) {
            var tether = message.PlayerObject.GetComponentInChildren<MultiplayerAstronautTether>();
            if (tether != null) {
                ownerTether = tether;
                ownerTether.PositionSync += UpdateTransformToTether;
            }
        }
    }

    private void ObjectRemoved(MultiplayerObjectRemoved message) {
        playerObjects.Remove(message.PlayerObject);

        if (message.OwnerId == PhotonNetwork.player.ID) {
            ownerTether = null;
        }

        // The master frees the target when its holder's player object goes away.
        if (message.OwnerId == AttachedOwnerId && PhotonNetwork.isMasterClient) {
            AttachedOwnerId = NO_OWNER;
        }
    }

    private void UpdateTransformToTether(Vector3 position) {
        // Only the current holder moves the object and reports its position.
        if (AttachedOwnerId != PhotonNetwork.player.ID) {
            return;
        }

        transform.position = position;
        SyncToMaster(position);
    }

    private void AssignOwnerId(int ownerId) {
        // Freed: show the copy and the waypoint, and drop this client's tether if it was the
        // holder.
        if (ownerId == NO_OWNER) {
            detachedRescueTarget.SetActive(true);
            if (AttachedOwnerId == PhotonNetwork.player.ID && ownerTether != null) {
                ownerTether.DeactivateTether();
            }

            RemoveLocalRope();
            shouldInterpolate = false;
            waypoint.Show();
        } else if (ownerId == PhotonNetwork.player.ID) {
            detachedRescueTarget.SetActive(false);
            ActivateTether();
            RemoveLocalRope();
            shouldInterpolate = false;
            waypoint.Hide();
        } else if (ownerId == REMOVED) {
            if (waypoint) {
                waypoint.OnWaypointReached -= OnTargetReached;
                waypoint.Deactivate();
            }

            if (ownerTether != null) {
                ownerTether.PositionSync -= UpdateTransformToTether;
            }

            detachedRescueTarget.SetActive(false);
            RemoveLocalRope();

            if (AttachedOwnerId == PhotonNetwork.player.ID && ownerTether != null) {
                ownerTether.DeactivateTether();
            }

            shouldInterpolate = false;
        } else {
            detachedRescueTarget.SetActive(true);
            if (AttachedOwnerId == PhotonNetwork.player.ID && ownerTether != null) {
                ownerTether.DeactivateTether();
            }

            RemoveLocalRope();
            ActivateLocalRope(ownerId);
            shouldInterpolate = true;
            waypoint.Show();
        }
    }

    private void ActivateLocalRope(int ownerId) {
        Debug.Log("______ ACTIVATE ROPE _______");
        from = GetAttachedPlayerObject(ownerId).transform;
        to = detachedRescueTarget.transform;

        middle = (new GameObject()).transform;
        ropeGraphics = new RopeGraphics(new List<Transform> { from, middle, to });
        ropeGraphics.Width = 0.05f;
        ropeGraphics.NumberSamples = 4;
        ropeGraphics.SetMaterial(Resources.Load("rope_material") as Material);
        ropeGraphics.startColor = Color.white;
        ropeGraphics.endColor = Color.white;
    }

    private void RemoveLocalRope() {
        Debug.Log("______ DEACTIVATE ROPE _______");
        if (ropeGraphics != null) {
            // Nulling ropeGraphics stops Update from driving the rope.
            Destroy(ropeGraphics.line.gameObject);
            Destroy(middle.gameObject);
            ropeGraphics = null;
        }
    }

    void Update() {
        if (ropeGraphics != null) {
            // Destroyed Unity objects compare equal to null, so the rope goes away once the
            // holder's object is destroyed.
            if (from == null || to == null) {
                RemoveLocalRope();
            } else {
                // Example: from (0,0,0) and to (4,2,0) give midpoint (2,1,0); when the horizontal
                // sine is 1, x becomes 2.6. The unequal speeds keep the two offsets out of step.
                var midpoint = (from.position + to.position) / 2f;

                var horizontalSine = Mathf.Sin(Time.time * speedX) * scaleX;
                var verticalSine = Mathf.Sin(Time.time * speedY) * scaleY;

                midpoint.x += horizontalSine;
                midpoint.y += verticalSine;

                middle.localPosition = midpoint;

                ropeGraphics.Update();
            }
        }

        if (shouldInterpolate) {
            // Uses the same network clock as the timestamps stored by SyncAtClient.
            interpolation.Apply(transform, PhotonNetwork.time);
        }
    }

    private void ActivateTether() {
        if (ownerTether != null) {
            ownerTether.ActivateTether(transform.position);
        }
    }

    public void SyncToMaster(Vector3 pos) {
        photonView.RPC("SyncPosition", PhotonTargets.MasterClient, pos);
    }

    [RPC]
    public void SyncPosition(Vector3 pos, PhotonMessageInfo info) {
        // Only the master acts, and only for the current holder, so positions sent by a previous
        // holder after an ownership change are dropped.
        if (!PhotonNetwork.isMasterClient || info.sender == null || info.sender.ID != AttachedOwnerId) {
            return;
        }

        // Sent to all, including the holder, which ignores it in SyncAtClient.
        photonView.RPC("SyncAtClient", PhotonTargets.All, pos);
    }

    [RPC]
    private void SyncAtClient(Vector3 pos, PhotonMessageInfo info) {
        if (AttachedOwnerId != PhotonNetwork.player.ID) {
            interpolation.Write(pos, Quaternion.identity, info.timestamp);
        }
    }

    [RPC]
    private void SyncOwner(int newOwner, PhotonMessageInfo info) {
        // Only the master's assignments are accepted.
        if (info.sender == null || !info.sender.isMasterClient) {
            return;
        }

        AttachedOwnerId = newOwner;
    }

    /// <summary>
    /// Deactivating the object also stops Update; the waypoint callback is unhooked so a reach no
    /// longer assigns an owner.
    /// </summary>
    public void DisableTrigger() {
        gameObject.SetActive(false);
        if (waypoint) {
            waypoint.OnWaypointReached -= OnTargetReached;
        }
    }

    private void OnTargetReached(Collider other) {
        var view = PhotonView.Get(other.gameObject);
        // Only the master picks holders; a collider without a PhotonView is ignored.
        if (!PhotonNetwork.isMasterClient || view == null) {
            return;
        }

        var ownerId = view.ownerId;
        if (IsPlayerAvailable(ownerId)) {
            AttachedOwnerId = ownerId;
        }
    }

    private bool IsPlayerAvailable(int ownerId) {
        // Scans every rescue target, this one included, so a player who already holds any target
        // cannot take a second.
        var rescueTargets = FindObjectsOfType(typeof(MultiplayerRescueTarget)) as MultiplayerRescueTarget[];
        for (int i = 0; i < rescueTargets.Length; i++) {
            if (rescueTargets[i].AttachedOwnerId == ownerId) {
                return false;
            }
        }
        return true;
    }

    private GameObject GetAttachedPlayerObject(int ownerId) {
        for (int i = 0; i < playerObjects.Count; i++) {
            if (PhotonView.Get(playerObjects[i]).ownerId == ownerId) {
                return playerObjects[i];
            }
        }

        Debug.LogWarning("Did not find owner player object: " + ownerId, gameObject);
        return null;
    }

    /// <summary>
    /// The setter's equality check makes this a no-op when ObjectRemoved has already freed the
    /// target.
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer player) {
        if (PhotonNetwork.isMasterClient && AttachedOwnerId == player.ID) {
            AttachedOwnerId = NO_OWNER;
        }
    }
}
