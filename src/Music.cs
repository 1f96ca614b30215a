/*
 * The music twin of Ambient: one looping AudioPlayer child per music asset, under a singleton that
 * is created lazily and survives scene loads. FadeAsset fades an asset toward a volume, creating its
 * player and starting it silent if needed; FadeOutAll fades every playing asset out and removes it,
 * returning the longest fade so callers can wait on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Music : MonoBehaviour
{
	static Music _instance = null;
	static Music instance
	{
		get
		{
			if (_instance == null)
			{
				var musicControl = new GameObject("Music Control (Music)");
				_instance = musicControl.AddComponent<Music>();
				DontDestroyOnLoad(musicControl);
			}
			return _instance;
		}
	}

	private Dictionary<AudioAsset, AudioPlayer> playing = new Dictionary<AudioAsset, AudioPlayer>();

	public static Coroutine FadeOutAll(float duration)
	{
		return instance._FadeOutAll(duration);
	}

	Coroutine _FadeOutAll(float duration)
	{
		Coroutine longestRunning = null;
		foreach (var asset in new List<AudioAsset>(playing.Keys))
			longestRunning = StartCoroutine(FadeOutAndStop(asset, duration));
		return longestRunning;
	}

	public static Coroutine FadeAsset(AudioAsset asset, float volume, float duration)
	{
		return instance._FadeAsset(asset, volume, duration);
	}

	Coroutine _FadeAsset(AudioAsset asset, float volume, float duration)
	{
		if (asset == null)
			return new Timer(duration, true).Wait();

		AudioPlayer player;
		if (!playing.TryGetValue(asset, out player))
		{
			var go = new GameObject("Audio Player: " + asset.name);
			go.transform.parent = transform;
			player = go.AddComponent<AudioPlayer>();
			player.source.loop = true;
			player.PlayAsset(asset, 0);
			playing.Add(asset, player);
		}
		return player.FadeVolume(volume, duration);
	}

	IEnumerator FadeOutAndStop(AudioAsset asset, float duration)
	{
		var fade = FadeAsset(asset, 0, duration);
		var player = playing[asset];
		player.name += " (Removing)";
		playing.Remove(asset);

		yield return fade;

		Destroy(player.gameObject);
	}
}
