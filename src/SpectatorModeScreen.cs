/*
 * Lets a client that has no player object of its own watch the others. While spectating is allowed
 * and no tracked object belongs to the local player, the view cuts to an overview camera, and a
 * "next" button cycles through the spawned player objects. Objects enter and leave the tracked
 * list through MultiplayerObjectSpawned and MultiplayerObjectRemoved events. Update decides each
 * frame whether spectator mode is on and handles the button click, while OnGUI only draws the
 * button's label.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpectatorModeScreen : MonoBehaviour, IMultiplayerScreen
{
    /// <summary>
    /// Means that the overview camera is showing and no object is followed; the first step forward
    /// turns it into index 0.
    /// </summary>
    private const int INITIAL_FOLLOW_INDEX = -1;
    [SerializeField]
    private CameraScript overviewCamera;
    /// <summary>
    /// Fade duration handed to CameraSwitcher.ActivateCamera when the view moves to a followed
    /// object.
    /// </summary>
    [Range(0.0f, 2f)]
    private float cameraFadeTime = 1f;
    private bool allowSpectating;
    private bool spectatorEnabled;
    private int followIndex;
    private List<PlayerObjectData> playerObjects;
    private Camera spectatorCamera;
    public GUIStyleAsset spectatorNextStyle;
    private CameraControl _camControl;

    /// <summary>
    /// True when any tracked object's owner ID equals the local Photon player's ID; spectating is
    /// wanted only while this is false.
    /// </summary>
    private bool hasPlayer
    {
        get
        {
            for (int index = 0; index < this.playerObjects.Count; ++index)
            {
                if (this.playerObjects[index].OwnerId == PhotonNetwork.player.ID)
                    return true;
            }
            return false;
        }
    }

    private CameraControl camControl
    {
        get
        {
            // The cast to object makes this a plain reference check rather than
            // UnityEngine.Object's overloaded ==. As a result, the tag lookup runs only while the
            // cached field is still null.
            if ((object) this._camControl != null)
                return this._camControl;
            return
                this._camControl =
                    Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
        }
    }

    private void Awake()
    {
        this.playerObjects = new List<PlayerObjectData>();
        StaticEventDispatcher.Subscribe<MultiplayerObjectSpawned>(this.ObjectAdded);
        StaticEventDispatcher.Subscribe<MultiplayerObjectRemoved>(
            this.ObjectRemoved);
    }

    private void OnDestroy()
    {
        this.playerObjects.Clear();
        StaticEventDispatcher.Unsubscribe<MultiplayerObjectSpawned>(
            this.ObjectAdded);
        StaticEventDispatcher.Unsubscribe<MultiplayerObjectRemoved>(
            this.ObjectRemoved);
    }

    private void Update()
    {
        if (this.allowSpectating)
        {
            bool shouldSpectate = !this.hasPlayer;
            // Acts only when the desired state changes, so the cut to the overview happens once on
            // entering spectator mode; leaving spectator mode does not touch the camera here.
            if (this.spectatorEnabled != shouldSpectate)
            {
                this.spectatorEnabled = shouldSpectate;
                if (this.spectatorEnabled)
                {
                    this.followIndex = INITIAL_FOLLOW_INDEX;
                    this.camControl.HardCut(this.overviewCamera);
                }
            }
        }
        if (!this.allowSpectating || !this.spectatorEnabled)
            return;
        // Input.mousePosition counts y from the bottom of the screen while GUI rects count from
        // the top, so y is flipped before the hit test.
        Vector2 mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        // The button's label is drawn as a plain Label in OnGUI, so the click is detected here: a
        // left-button release inside its rect.
        if (!GUIMaster.Get(GUILink_missionmenu.spectator_next).Contains(mousePosition) || !Input.GetMouseButtonUp(0))
            return;
        this.FollowNextObject();
    }

    private void OnGUI()
    {
        if (!this.allowSpectating || !this.spectatorEnabled)
            return;
        TextUtils.Label(GUIMaster.Get(GUILink_missionmenu.spectator_next),
            Localization.Translate("spectator_next").ToUpper(), this.spectatorNextStyle.guiStyle, 1f);
    }

    private void FollowNextObject()
    {
        if (this.playerObjects.Count == 0)
        {
            this.followIndex = INITIAL_FOLLOW_INDEX;
            this.camControl.HardCut(this.overviewCamera);
        }
        else
        {
            int previousIndex = this.followIndex;
            ++this.followIndex;
            // Wraps around the list; for example, with 3 objects the index goes -1→0, 0→1, 1→2,
            // 2→0. With one object already followed, 0+1 wraps back to 0, which equals the
            // previous index, so the camera is not re-activated.
            this.followIndex %= this.playerObjects.Count;
            if (previousIndex == this.followIndex)
                return;
            this.FollowObject(this.playerObjects[this.followIndex]);
        }
    }

    private void ObjectAdded(MultiplayerObjectSpawned message)
    {
        this.playerObjects.Add(new PlayerObjectData(message.PlayerObject, message.OwnerId));
    }

    private void ObjectRemoved(MultiplayerObjectRemoved message)
    {
        for (int index = 0; index < this.playerObjects.Count; ++index)
        {
            // Both the owner and the exact GameObject must match, so other objects that belong to
            // the same owner stay tracked.
            if (this.playerObjects[index].OwnerId == message.OwnerId && this.playerObjects[index].PlayerObject == message.PlayerObject)
            {
                this.playerObjects.RemoveAt(index);
                // When the followed object is removed, the view moves to another object, or back
                // to the overview if none remain.
                if (this.spectatorEnabled && index == this.followIndex)
                    this.FollowNextObject();
                break;
            }
        }
    }

    private void FollowObject(PlayerObjectData playerObject)
    {
        // GetComponentInChildren returns null when no CameraSwitcher exists under the object, and
        // the call then throws.
        playerObject.PlayerObject.GetComponentInChildren<CameraSwitcher>()
            .ActivateCamera(this.cameraFadeTime);
    }

    public void Activate()
    {
        this.allowSpectating = true;
        // Update overrides this index with -1 when spectator mode turns on. Resetting
        // spectatorEnabled here forces the next Update to re-evaluate hasPlayer.
        this.followIndex = 0;
        this.spectatorEnabled = false;
    }

    public void Deactivate()
    {
        this.allowSpectating = false;
    }

    public void UpdateClient()
    {
    }

    public void UpdateMasterClient()
    {
    }

    public bool Finished
    {
        get { return false; }
    }

    /// <summary>
    /// Pairs a spawned GameObject with its owner's Photon ID; as a struct, each list entry is
    /// stored by value.
    /// </summary>
    internal struct PlayerObjectData
    {
        public GameObject PlayerObject;
        public int OwnerId;

        public PlayerObjectData(GameObject playerObject, int ownerId)
        {
            this.PlayerObject = playerObject;
            this.OwnerId = ownerId;
        }
    }
}
