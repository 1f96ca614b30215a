/*
 * The airlock phase's feedback, while enabled: the heartbeat plays and beats faster as the oxygen
 * runs low.
 */
using UnityEngine;

public class Phase6Feeback : MonoBehaviour
{
	private Oxygen oxygen;
	private SoundEffectsManager sounds;
	private HeartbeatController heartbeat;

	private void OnEnable()
	{
		oxygen = Hierarchy.GetComponentWithTag<Oxygen>("Oxygen");
		sounds = Hierarchy.GetComponentWithTag<SoundEffectsManager>("SoundEffectsManager");
		heartbeat = Hierarchy.GetComponentWithTag<HeartbeatController>("SoundEffectsManager");
		sounds.StartHeartbeat();
	}

	private void OnDisable()
	{
		if(sounds != null)
			sounds.StopHeartbeat();
	}

	private void Update()
	{
		heartbeat.chaosWeight = 1f - oxygen.remaining;
	}
}
