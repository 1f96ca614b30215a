using System;
using System.Collections.Generic;
using UnityEngine;

public class SpectatorModeScreen : MonoBehaviour, IMultiplayerScreen
{
    private const int INITIAL_FOLLOW_INDEX = -1;
    [SerializeField]
    private CameraScript overviewCamera;
    [Range(0.0f, 2f)]
    private float cameraFadeTime = 1f;
    private bool allowSpectating;
    private bool spectatorEnabled;
    private int followIndex;
    private List<SpectatorModeScreen.PlayerObjectData> playerObjects;
    private Camera spectatorCamera;
    public GUIStyleAsset spectatorNextStyle;
    private CameraControl _camControl;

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
            if ((object) this._camControl != null)
                return this._camControl;
            return
                this._camControl =
                    (CameraControl) Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
        }
    }

    private void Awake()
    {
        this.playerObjects = new List<SpectatorModeScreen.PlayerObjectData>();
        StaticEventDispatcher.Subscribe<MultiplayerObjectSpawned>(new Action<MultiplayerObjectSpawned>(this.ObjectAdded));
        StaticEventDispatcher.Subscribe<MultiplayerObjectRemoved>(
            new Action<MultiplayerObjectRemoved>(this.ObjectRemoved));
    }

    private void OnDestroy()
    {
        this.playerObjects.Clear();
        StaticEventDispatcher.Unsubscribe<MultiplayerObjectSpawned>(
            new Action<MultiplayerObjectSpawned>(this.ObjectAdded));
        StaticEventDispatcher.Unsubscribe<MultiplayerObjectRemoved>(
            new Action<MultiplayerObjectRemoved>(this.ObjectRemoved));
    }

    private void Update()
    {
        if (this.allowSpectating)
        {
            bool flag = !this.hasPlayer;
            if (this.spectatorEnabled != flag)
            {
                this.spectatorEnabled = flag;
                if (this.spectatorEnabled)
                {
                    this.followIndex = -1;
                    this.camControl.HardCut(this.overviewCamera);
                }
            }
        }
        if (!this.allowSpectating || !this.spectatorEnabled)
            return;
        Vector2 vector2 = new Vector2(Input.mousePosition.x, (float) Screen.height - Input.mousePosition.y);
        if (!((Rect) GUIMaster.Get(GUILink_missionmenu.spectator_next)).Contains(vector2) || !Input.GetMouseButtonUp(0))
            return;
        this.FollowNextObject();
    }

    private void OnGUI()
    {
        if (!this.allowSpectating || !this.spectatorEnabled)
            return;
        TextUtils.Label((Rect) GUIMaster.Get(GUILink_missionmenu.spectator_next),
            Localization.Translate("spectator_next").ToUpper(), this.spectatorNextStyle.guiStyle, 1f);
    }

    private void FollowNextObject()
    {
        if (this.playerObjects.Count == 0)
        {
            this.followIndex = -1;
            this.camControl.HardCut(this.overviewCamera);
        }
        else
        {
            int followIndex = this.followIndex;
            ++this.followIndex;
            this.followIndex %= this.playerObjects.Count;
            if (followIndex == this.followIndex)
                return;
            this.FollowObject(this.playerObjects[this.followIndex]);
        }
    }

    private void ObjectAdded(MultiplayerObjectSpawned message)
    {
        this.playerObjects.Add(new SpectatorModeScreen.PlayerObjectData(message.PlayerObject, message.OwnerId));
    }

    private void ObjectRemoved(MultiplayerObjectRemoved message)
    {
        for (int appIndex = 0; appIndex < this.playerObjects.Count; ++appIndex)
        {
            if (this.playerObjects[appIndex].OwnerId == message.OwnerId && (UnityEngine.Object) this.playerObjects[appIndex].PlayerObject == (UnityEngine.Object) message.PlayerObject)
            {
                this.playerObjects.RemoveAt(appIndex);
                if (this.spectatorEnabled && appIndex == this.followIndex)
                    this.FollowNextObject();
                break;
            }
        }
    }

    private void FollowObject(SpectatorModeScreen.PlayerObjectData playerObject)
    {
        ((CameraSwitcher)
            playerObject.PlayerObject.GetComponentInChildren<CameraSwitcher>())
            .ActivateCamera(this.cameraFadeTime);
    }

    public void Activate()
    {
        this.allowSpectating = true;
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
