using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public abstract class MultiplayerStateNode : InterfaceScreen
{
    /// <summary>
    /// The state sync object.
    /// </summary>
    protected StateSyncObject stateSyncObject;

    /// <summary>
    /// The internal photon view.
    /// </summary>
    internal PhotonView internalPhotonView;

    /// <summary>
    /// Gets the photon view.
    /// </summary>
    /// <value>The photon view.</value>
    protected PhotonView photonView
    {
        get
        {
            if (internalPhotonView == null)
            {
                internalPhotonView = PhotonView.Get(this);
            }
            return internalPhotonView;
        }
    }

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        stateSyncObject = (StateSyncObject)FindObjectOfType(typeof(StateSyncObject));
        if (stateSyncObject == null)
        {
            throw new System.NullReferenceException("StateSyncObject not present in the scene");
        }
    }

    /// <summary>
    /// Activate this instance.
    /// </summary>
    protected override void Activate()
    {
        base.Activate();
        if (PhotonNetwork.isMasterClient)
        {
            StaticEventDispatcher.Invoke(new MultiplayerRequestStateChange(gameObject.name));
        }
    }

    /// <summary>
    /// Deactivate this instance.
    /// </summary>
    protected override void Deactivate()
    {
        base.Deactivate();
    }

    /// <summary>
    /// Updates the client.
    /// </summary>
    protected abstract void UpdateClient();

    /// <summary>
    /// Updates the master client.
    /// </summary>
    protected abstract void UpdateMasterClient();

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        if (!isActive)
            return;
        if (PhotonNetwork.isMasterClient)
        {
            UpdateMasterClient();
        }
        else
        {
            UpdateClient();
        }
    }

}
