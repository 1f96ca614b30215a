/*
 * Plays one asset picked at random from audioAssets on its AudioPlayer, optionally from a random
 * point in the clip. Stopping is either immediate or a linear fade from the asset's desiredVolume
 * down to zero.
 */
using System.Collections;
using UnityEngine;

public class SoundEffectPlayer : MonoBehaviour
{
	public AudioAsset[] audioAssets;
	public AudioPlayer audioPlayer;

	private AudioAsset playingAsset;

	private bool isQuitting;

	public void PlaySound(bool randomOffset = false)
	{
		if (audioPlayer.isPlaying)
		{
			// A new sound cancels any fade still running, so an old stop can't silence it.
			StopCoroutine("DoStopSound");
		}

		playingAsset = (AudioAsset)Arrays.PickRandom(audioAssets);

		audioPlayer.SetVolume(playingAsset.desiredVolume);
		audioPlayer.PlayAsset(playingAsset);

		if (randomOffset)
        {
            var duration = audioPlayer.source.clip.length;
            var offset = Random.value*duration;
            audioPlayer.source.time = offset;
        }
	}

	private void OnApplicationQuit()
	{
		isQuitting = true;
	}

	public Coroutine StopSound(float fadeOutTime = 0)
	{
		// While the app is quitting, no coroutine is started.
		if (isQuitting)
		{
			return null;
		}

		return StartCoroutine("DoStopSound", fadeOutTime);
	}

	IEnumerator DoStopSound(float fadeOutTime)
	{
		if (audioPlayer.isPlaying && fadeOutTime > 0)
		{
			var t = new Timer(fadeOutTime);
			while (t)
			{
				audioPlayer.SetVolume(Mathf.Lerp(playingAsset.desiredVolume, 0, t.progress));
				yield return null;
			}

			audioPlayer.SetVolume(0);
		}

        audioPlayer.Stop();
	}
}
