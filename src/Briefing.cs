using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Briefing : MultiplayerStateNode
{
    /// <summary>
    /// The _notifiers.
    /// </summary>
    private Notifiers _notifiers;

    /// <summary>
    /// Gets the notifiers.
    /// </summary>
    /// <value>The notifiers.</value>
    public Notifiers notifiers
    {
        get
        {
            if (_notifiers == null)
            {
                _notifiers = Hierarchy.GetComponentWithTag<Notifiers>();
            }
            return _notifiers;
        }
    }

    private CameraControl _control;

    [SerializeField]
    private CameraScript cameraScript;
	
    private CameraControl control
    {
        get
        {
            if (_control == null)
            {
                _control = Hierarchy.GetComponentWithTag<CameraControl>();
            }
            return _control;
        }
    }


    /// <summary>
    /// The time it should show the briefing.
    /// </summary>
    [SerializeField]
    private double DisplayBriefingTime = 5;

    /// <summary>
    /// The completed time.
    /// </summary>
    private double completedTime;

    /// <summary>
    /// The objective.
    /// </summary>
    private string objective;

    /// <summary>
    /// The description.
    /// </summary>
    private string description;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        StaticEventDispatcher.Subscribe<MultiplayerCartridgeChanged>(CartridgeChanged);
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        StaticEventDispatcher.Unsubscribe<MultiplayerCartridgeChanged>(CartridgeChanged);
    }

    /// <summary>
    /// Cartridges the changed.
    /// </summary>
    /// <param name="change">Change.</param>
    private void CartridgeChanged(MultiplayerCartridgeChanged change)
    {
        var cartridge = (IGameCartridge)change.CartridgeSettings.Prefab.GetComponent(typeof(IGameCartridge));
        objective = cartridge.Objective;
        description = cartridge.Description;
    }

    /// <summary>
    /// Activate this instance.
    /// </summary>
    protected override void Activate()
    {
        base.Activate();
		
		
        completedTime = double.MaxValue;
        StartCoroutine("ShowNotifierHack");
		
        if (PhotonNetwork.isMasterClient)
        {
            StartTimer();
        }
		
		control.HardCut(cameraScript, 10);
		
		
    }

    /// <summary>
    /// Deactivate this instance.
    /// </summary>
    protected override void Deactivate()
    {
        base.Deactivate();
        StartCoroutine("HideNotifier");		
	
		control.HardCut(null, 10);
		
    }
    
    /// <summary>
    /// Shows the notifier hack.
    /// </summary>
    /// <returns>The notifier hack.</returns>
    private IEnumerator ShowNotifierHack()
    {
        yield return null;
        notifiers.SetObjective(Localization.Translate(objective).ToStickyUpper(), Localization.Translate(description).ToStickyUpper());
        notifiers.Notify(Localization.Translate(objective).ToStickyUpper(), Localization.Translate(description).ToStickyUpper(),false);
    }
    
    /// <summary>
    /// Hides the notifier.
    /// </summary>
    /// <returns>The notifier.</returns>
    private IEnumerator HideNotifier()
    {
        yield return null;
        notifiers.KillNotifier();
    }

    /// <summary>
    /// Updates the client.
    /// </summary>
    protected override void UpdateClient()
    {

    }

    /// <summary>
    /// Updates the master client.
    /// </summary>
    protected override void UpdateMasterClient()
    {
        if (PhotonNetwork.time >= completedTime)
        {
            SendEvent("Next");
        }
    }

    /// <summary>
    /// Starts the timer.
    /// </summary>
    private void StartTimer()
    {
        photonView.RPC("SetTimer", PhotonTargets.All, PhotonNetwork.time + DisplayBriefingTime);
    }

    /// <summary>
    /// Sets the timer.
    /// </summary>
    /// <param name="time">Time.</param>
    [RPC]
    private void SetTimer(double time)
    {
        completedTime = time;
    }

    /// <summary>
    /// Raises the photon player connected event.
    /// </summary>
    /// <param name="player">Player.</param>
    private void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        photonView.RPC("SetTimer", player, completedTime);
    }
}
