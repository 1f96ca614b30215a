/*
 * Plays AudioAssets through the AudioSource on its object. The source's volume is the player's own
 * volume times the volume of the asset's channel, and follows the channel when it changes. Blast
 * plays an asset once on a temporary player that removes itself when the sound ends.
 */
using System.Collections;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
	AudioSource _source;
	public AudioSource source
	{
		get
		{
			if (_source == null)
			{
				_source = GetComponent<AudioSource>();
				if (_source == null)
					_source = gameObject.AddComponent<AudioSource>();
			}
			return _source;
		}
	}

	public bool isPlaying
	{
		get { return source.isPlaying; }
	}

	float volume = 1f;
	Channel channel;
	IEnumerator fade;

	public void SetVolume(float volume)
	{
		this.volume = volume;
		ApplyVolume();
	}

	void ApplyVolume()
	{
		source.volume = volume * (ReferenceEquals(channel, null) ? 1f : channel.volume);
	}

	void OnChannelVolumeChange(float channelVolume)
	{
		ApplyVolume();
	}

	public void PlayAsset(AudioAsset asset)
	{
		Channel c = Channel.GetChannel(asset.channel);
		if (!ReferenceEquals(c, channel))
		{
			if (!ReferenceEquals(channel, null))
				channel.onVolumeChange -= OnChannelVolumeChange;
			channel = c;
			channel.onVolumeChange += OnChannelVolumeChange;
		}
		ApplyVolume();
		source.clip = asset.clip;
		source.Play();
	}

	public void PlayAsset(AudioAsset asset, float volume)
	{
		this.volume = volume;
		PlayAsset(asset);
	}

	/// <summary>
	/// Moves the volume to the target over duration seconds of real time; a new fade replaces a running one.
	/// </summary>
	public Coroutine FadeVolume(float volume, float duration)
	{
		if (fade != null)
			StopCoroutine(fade);
		fade = DoFade(volume, duration);
		return StartCoroutine(fade);
	}

	IEnumerator DoFade(float target, float duration)
	{
		float start = volume;
		Timer t = new Timer(duration, true);
		while (t)
		{
			SetVolume(Mathf.Lerp(start, target, t.progress));
			yield return null;
		}
		SetVolume(target);
		fade = null;
	}

	public void Stop()
	{
		source.Stop();
	}

	public static void Blast(AudioAsset asset, Vector3 position = default(Vector3))
	{
		if (asset == null)
			return;
		GameObject go = new GameObject("Audio Blast: " + asset.name);
		go.transform.position = position;
		AudioPlayer player = go.AddComponent<AudioPlayer>();
		player.PlayAsset(asset, asset.desiredVolume);
		player.StartCoroutine(player.DestroyWhenDone());
	}

	IEnumerator DestroyWhenDone()
	{
		while (source.isPlaying)
			yield return null;
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		if (!ReferenceEquals(channel, null))
			channel.onVolumeChange -= OnChannelVolumeChange;
	}
}
