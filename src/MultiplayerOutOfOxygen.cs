/*
 * Handles oxygen running out for the local player and respawns them after a delay. Spawned player
 * objects arrive through dispatcher messages. All of them are tracked for spacing checks, and only
 * the locally owned one gets its oxygen event hooked and its total oxygen time set. When that
 * oxygen is depleted, the master is told so it can dispatch a -1 score. The local player object is
 * destroyed through the game cartridge and a notice is shown. After a delay the player is
 * respawned above the cartridge's spawn point, at a height clear of other players.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class MultiplayerOutOfOxygen : Photon.MonoBehaviour
{
	[SerializeField]
	private float respawnTime = 10f;
	[SerializeField]
	private float totalOxygenTime = 120;

	private IGameCartridge game;
	private Notifiers notifier;
	private List<GameObject> playerObjects;

	private const float SPAWN_INCREMENT = 3f;
	private const float MIN_SAFE_DISTANCE = 1f;

	private void Awake()
	{
		playerObjects = new List<GameObject>();
		StaticEventDispatcher.Subscribe<MultiplayerObjectSpawned>(ObjectAdded);
		StaticEventDispatcher.Subscribe<MultiplayerObjectRemoved>(ObjectRemoved);

		// The cartridge is looked up once on a child object, and later calls rely on it being
		// present.
		game = (IGameCartridge)GetComponentInChildren(typeof(IGameCartridge));

		notifier = Hierarchy.GetComponentWithTag<Notifiers>("Notifiers");
	}

	private void OnDestroy()
	{
		playerObjects.Clear();
		StaticEventDispatcher.Unsubscribe<MultiplayerObjectSpawned>(ObjectAdded);
		StaticEventDispatcher.Unsubscribe<MultiplayerObjectRemoved>(ObjectRemoved);

		StopAllCoroutines();
		notifier.KillNotifier();
	}

	private void ObjectAdded(MultiplayerObjectSpawned message)
	{
		var view = message.PlayerObject.GetComponentInChildren<PhotonView>();
		if (view != null)
		{
			playerObjects.Add(message.PlayerObject);

			if (view.isMine)
			{
				var oxygen = message.PlayerObject.GetComponent<MultiplayerAstronautOxygen>();
				oxygen.OnOxygenDepleted += OxygenDepleted;
				oxygen.TotalOxygenTime = totalOxygenTime;
			}
		}
	}

	private void ObjectRemoved(MultiplayerObjectRemoved message)
	{
		var view = message.PlayerObject.GetComponentInChildren<PhotonView>();
		// Only locally owned objects are unhooked and removed here. Other players' objects stay
		// tracked until they are destroyed, and GetValidPosition then prunes them as null.
		if (view != null && view.isMine)
		{
			var oxygen = message.PlayerObject.GetComponent<MultiplayerAstronautOxygen>();
			oxygen.OnOxygenDepleted -= OxygenDepleted;
			playerObjects.Remove(message.PlayerObject);
		}
	}

	private void OxygenDepleted()
	{
		Debug.Log("OxygenDepleted");
		photonView.RPC("PlayerOutOfOxygen", PhotonTargets.MasterClient);
		RespawnPlayer();
	}

	private Coroutine RespawnPlayer()
	{
		return StartCoroutine("RespawnPlayerDelayed");
	}

	private IEnumerator RespawnPlayerDelayed()
	{
		game.DestroyPlayer();

		notifier.Notify(Localization.Translate("out_of_oxygen_hint"), null, true);

		// The delay grows with player ID to stagger respawns. A respawn time of 10 and ID 3 give
		// 13 seconds.
		yield return new WaitForSeconds(respawnTime + PhotonNetwork.player.ID);

		notifier.KillNotifier();

		var validPosition = GetValidPosition();
		game.SpawnPlayer(validPosition, game.GetLocalSpawnTransform().rotation);
	}

	private Vector3 GetValidPosition()
	{
		var candidatePosition = game.GetLocalSpawnTransform().position;
		for (var i = 0; i < 8; i++)
		{
			// The offset accumulates, so candidates sit 0, 3, 9, 18, 30, 45, 63 and 84 units above
			// the spawn point.
			candidatePosition += (Vector3.up * i) * SPAWN_INCREMENT;

			var validPosition = true;
			// Iterates backward so that RemoveAt does not skip the next entry.
			for (var j = playerObjects.Count-1; j >= 0; j--)
			{
				if (playerObjects[j] == null)
				{
					playerObjects.RemoveAt(j);
					continue;
				}
				var otherPlayer = playerObjects[j];
				if (Vector3.Distance(otherPlayer.transform.position, candidatePosition) < MIN_SAFE_DISTANCE)
				{
					//Too close... We need elsewhere
					validPosition = false;
				}
			}
			
			if (validPosition)
			{
				return candidatePosition;
			}
		}
		// If no height is clear after eight tries, the last and highest candidate is used.
		return candidatePosition;
	}

	[RPC]
	private void PlayerOutOfOxygen(PhotonMessageInfo info)
	{
		// Runs on the master and deducts 1 point from the sender, using the RPC's send timestamp.
		StaticEventDispatcher.Invoke(new MultiplayerRequestScoreChange(info.sender.ID, -1, info.timestamp, true));
	}
}
