/*
 * Routes game sound effects. Thruster and heartbeat loops go through their own SoundEffectPlayers,
 * while bumps, button clicks and notifications are fired once through AudioPlayer.Blast. Any
 * screen change stops both loops.
 */
using System.Collections.Generic;

public class SoundEffectsManager : SpaghettiStateManager
{
	public SoundEffectPlayer thrusterPlayer;
	public SoundEffectPlayer bumpPlayer;
	public SoundEffectPlayer heartbeatPlayer;

	public AudioAsset[] bumpAssets;
	public AudioAsset button;

	public AudioAsset notificationChat;
	public AudioAsset notificationOxygenRefill;
	public AudioAsset notificationRepairOther;
	public AudioAsset notificationRepairYou;
	public AudioAsset notificationRoomEnter;
	public AudioAsset notificationRoomLeave;
	
	public override void UpdateState(List<InterfaceScreen> activeScreens)
	{
		// The heartbeat fades over 4 seconds and the thruster over 0.2, so a screen change ends
		// the heartbeat gently.
		StopHeartbeat();
		StopThruster();
	}

	public void StartThruster()
	{
		// A random start point keeps repeated thruster bursts from always beginning the same way.
		thrusterPlayer.PlaySound(true);
	}

    public void StopThruster()
	{
		thrusterPlayer.StopSound(0.2f);
	}

    public void PlayBump(UnityEngine.Vector3 position)
    {
        // One of bumpAssets is picked at random and played at the contact position.
        AudioPlayer.Blast((AudioAsset)Arrays.PickRandom(bumpAssets), position);
    }

	public void StartHeartbeat()
	{
		heartbeatPlayer.PlaySound();
	}

	public void StopHeartbeat()
	{
		heartbeatPlayer.StopSound(4);
	}

	public void PlayButton()
	{
		AudioPlayer.Blast(button);
	}

	public void PlayNotificationChat()
	{
		AudioPlayer.Blast(notificationChat);
	}

	public void PlayNotificationOxygenRefill()
	{
		AudioPlayer.Blast(notificationOxygenRefill);
	}

	public void PlayNotificationRepairOther()
	{
		AudioPlayer.Blast(notificationRepairOther);
	}

	public void PlayNotificationRepairYou()
	{
		AudioPlayer.Blast(notificationRepairYou);
	}

	public void PlayNotificationRoomEnter()
	{
		AudioPlayer.Blast(notificationRoomEnter);
	}

	public void PlayNotificationRoomLeave()
	{
		AudioPlayer.Blast(notificationRoomLeave);
	}
}
