using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(AstronautInputController))]
public class MultiplayerAstronautObject : BaseMultiplayerObject
{
 

    /// <summary>
    /// The cam switcher.
    /// </summary>
	[HideInInspector] public CameraSwitcher CamSwitcher;
    /// <summary>
    /// The controller.
    /// </summary>
    private AstronautInputController controller;

    /// <summary>
    /// The _cam control.
    /// </summary>
    private CameraControl _camControl;

    /// <summary>
    /// Gets the camera control.
    /// </summary>
    /// <value>The cam control.</value>
    private CameraControl camControl
    {
        get
        {
            _camControl = _camControl ?? Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
            return _camControl;
        }
    }

    /// <summary>
    /// The interpolation.
    /// </summary>
    private IInterpolation interpolation = new Interpolation();

    /// <summary>
    /// The serializer.
    /// </summary>
    private UnitySerializer serializer = new UnitySerializer();

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // get a reference to the controller.
        controller = GetComponent<AstronautInputController>();
        // disable it's autonomous update to allow multiplayer syncing.
        controller.UseCustomUpdate = true;
        // gets the cam switchers.
		CamSwitcher = gameObject.GetComponentInChildren<CameraSwitcher>();
        // dispatcher a notifier that this object has spawned.
        StaticEventDispatcher.Invoke(new MultiplayerObjectSpawned(gameObject, photonView.ownerId));
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    private void OnEnable()
    {
        // set the cam position.
        if (photonView.isMine)
        {
            CamSwitcher.ActivateCamera(0f);
        }
        else
        {
            CamSwitcher.DeactivateCamera();
        }
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    private void OnDestroy()
    {
        // dispatcher a notifier that this object has been removed.
        StaticEventDispatcher.Invoke(new MultiplayerObjectRemoved(gameObject, photonView.ownerId));
    }

    /// <summary>
    /// Raises the state changed event.
    /// </summary>
    /// <param name="state">State.</param>
    protected override void StateChanged(OwnerState state)
    {
        // removes the process input, because this component will handle it.
        // copies the list.
        List<Task> copyList = new List<Task>(taskToExecute[state]);        
        controller.UseCustomInput = !copyList.Contains(Task.ProcessInput);
    }

    /// <summary>
    /// Processes the input.
    /// </summary>
    protected override void ProcessInput(){}

    /// <summary>
    /// Processes the logic.
    /// </summary>
    protected override void ProcessLogic()
    {
        controller.LogicUpdate();
    }

    /// <summary>
    /// Sends the object data.
    /// </summary>
    protected override void SendObjectData()
    {
        // clears the serializer.
        serializer.Clear();

        // serializes the position and rotation.
        serializer.Serialize(transform.position);
        serializer.Serialize(transform.rotation);

        for (int i = 0; i < 6; i++)
        {
            serializer.Serialize(controller.input[i]);
        }
        // sends data.
        SendObjectDataOverNetwork(serializer.ByteArray);
    }

    /// <summary>
    /// Receiveds the object data.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="info">Info.</param>
    protected override void ReceivedObjectData(byte[] data, PhotonMessageInfo info)
    {
        // converts to the array of bytes.
        serializer.ByteArray = data;        
        // writes the data using the interpolation.
        interpolation.Write(serializer.DeserializeVector3(), serializer.DeserializeQuaternion(), info.timestamp);

        // reads each input of the inputcontroller.
        var tinput = new float[6];
        for (int i = 0; i < 6; i++)
        {
            tinput[i] = serializer.DeserializeFloat();
        }
        controller.input = tinput;
    }

    /// <summary>
    /// Sends the input data.
    /// </summary>
    protected override void SendInputData()
    {
        // clears the serializer.
        serializer.Clear();
        // gets the input.
        var input = controller.GetInput();
        // serializers the input.
        for (int i = 0; i < 6; i++)
        {
            serializer.Serialize(input[i]);
        }
        // sends the input data.
        SendInputDataOverNetwork(serializer.ByteArray);
    }

    /// <summary>
    /// Receiveds the input data.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="info">Info.</param>
    protected override void ReceivedInputData(byte[] data, PhotonMessageInfo info)
    {
        // converts to array of bytes.
        serializer.ByteArray = data;

        // deserializes input.
        var tinput = new float[6];
        for (int i = 0; i < 6; i++)
        {
            tinput[i] = serializer.DeserializeFloat();
        }

        controller.input = tinput;
    }

    /// <summary>
    /// Applies the smoothing.
    /// </summary>
    protected override void ApplySmoothing()
    {
        interpolation.Apply(transform, PhotonNetwork.time);
    }

}
