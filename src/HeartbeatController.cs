/*
 * Each frame sets the source's pitch between heartbeatPitchMin and heartbeatPitchMax by
 * chaosWeight, which starts at 1, so the pitch starts at the maximum.
 */
using UnityEngine;

public class HeartbeatController : MonoBehaviour
{
	public SoundEffectPlayer soundEffectsPlayer;

	public AudioSource audioSource;

	public float heartbeatPitchMin;
	public float heartbeatPitchMax;

	private float heartbeatPitch;

	public float chaosWeight
	{
		get;
		set;
	}

	private void Start()
	{
		chaosWeight = 1;
	}

	private void Update()
	{
		audioSource.pitch = Mathf.Lerp(heartbeatPitchMin, heartbeatPitchMax, chaosWeight);
	}
}
