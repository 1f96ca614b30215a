/*
 * A networked object run by its owner and shown by the others. Each frame it runs the tasks of its
 * owner state: the owner reads input, moves the object and sends its data a few times a second;
 * the others move it with the inputs received and smooth it towards the poses received.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public abstract class BaseMultiplayerObject : Photon.MonoBehaviour
{
	private const float SEND_INTERVAL = 0.1f;

	protected Dictionary<OwnerState, Task[]> taskToExecute = new Dictionary<OwnerState, Task[]>
	{
		{ OwnerState.Owner, new[] { Task.ProcessInput, Task.ProcessLogic, Task.SendInputData, Task.SendObjectData } },
		{ OwnerState.Remote, new[] { Task.ProcessLogic, Task.ApplySmoothing } },
	};

	private bool hasState;
	private OwnerState state;
	private float nextSendTime;

	protected abstract void StateChanged(OwnerState state);
	protected abstract void ProcessInput();
	protected abstract void ProcessLogic();
	protected abstract void SendObjectData();
	protected abstract void ReceivedObjectData(byte[] data, PhotonMessageInfo info);
	protected abstract void SendInputData();
	protected abstract void ReceivedInputData(byte[] data, PhotonMessageInfo info);
	protected abstract void ApplySmoothing();

	protected virtual void FixedUpdate()
	{
		OwnerState current = photonView.isMine ? OwnerState.Owner : OwnerState.Remote;
		if (!hasState || current != state)
		{
			hasState = true;
			state = current;
			StateChanged(state);
		}
		bool send = Time.time >= nextSendTime;
		if (send)
			nextSendTime = Time.time + SEND_INTERVAL;
		foreach (Task task in taskToExecute[state])
		{
			switch (task)
			{
				case Task.ProcessInput: ProcessInput(); break;
				case Task.ProcessLogic: ProcessLogic(); break;
				case Task.SendInputData: if (send) SendInputData(); break;
				case Task.SendObjectData: if (send) SendObjectData(); break;
				case Task.ApplySmoothing: ApplySmoothing(); break;
			}
		}
	}

	protected void SendObjectDataOverNetwork(byte[] data)
	{
		photonView.RPC("ObjectDataReceived", PhotonTargets.Others, data);
	}

	protected void SendInputDataOverNetwork(byte[] data)
	{
		photonView.RPC("InputDataReceived", PhotonTargets.Others, data);
	}

	[RPC]
	private void ObjectDataReceived(byte[] data, PhotonMessageInfo info)
	{
		ReceivedObjectData(data, info);
	}

	[RPC]
	private void InputDataReceived(byte[] data, PhotonMessageInfo info)
	{
		ReceivedInputData(data, info);
	}
}
