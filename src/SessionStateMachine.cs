/*
 * Keeps a client's screen flow on the state the master client broadcasts through the
 * StateSyncObject: each state names the screen to show.
 */
using UnityEngine;

[RequireComponent(typeof(ScreenManager))]
public class SessionStateMachine : MonoBehaviour
{
	private void Awake()
	{
		StaticEventDispatcher.Subscribe<MultiplayerStateChanged>(StateChanged);
	}

	private void OnDestroy()
	{
		StaticEventDispatcher.Unsubscribe<MultiplayerStateChanged>(StateChanged);
	}

	private void StateChanged(MultiplayerStateChanged change)
	{
		if (PhotonNetwork.isMasterClient || string.IsNullOrEmpty(change.State))
			return;
		GetComponent<ScreenManager>().JumpToScreen(change.State);
	}
}
