/*
 * A sound as the game plays it: the clip, the volume it is meant to play at and the channel whose
 * volume scales it.
 */
using UnityEngine;

public class AudioAsset : ScriptableObject
{
	public AudioClip clip;
	public float desiredVolume = 1f;
	public Channel.Identifier channel = Channel.Identifier.SFX;
}
