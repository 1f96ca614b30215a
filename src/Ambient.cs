/*
 * Keeps one looping AudioPlayer child per ambient asset, under a singleton that is created lazily
 * and survives scene loads. FadeAsset fades an asset toward a volume, creating its player and
 * starting it silent if needed. CrossFadeMusic and FadeOutAll queue other or all assets in
 * cleanupList with a duration. CleanUp starts a fade-out-and-destroy coroutine for each and
 * returns the longest, so callers can wait on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ambient : MonoBehaviour 
{
    static Ambient _instance = null;
    /// <summary>
    /// The first access builds the GameObject, so no scene setup is needed.
    /// </summary>
    static Ambient instance 
    {
        get {
            if (_instance == null) 
            {
                _instance = SetupMusic();
            }
            return _instance;
        }
    }

    static Ambient SetupMusic()
    {
        var musicControl = new GameObject("Music Control (Ambient)");
        var musicControlScript = musicControl.AddComponent<Ambient>();

        DontDestroyOnLoad(musicControl);

        return musicControlScript;
    }

    /// <summary>
    /// An asset leaves this map as soon as its fade-out starts, so a later FadeAsset for it builds
    /// a fresh player.
    /// </summary>
    private Dictionary<AudioAsset, AudioPlayer> playing = new Dictionary<AudioAsset, AudioPlayer>();
	private Dictionary<AudioAsset, float> cleanupList = new Dictionary<AudioAsset, float>();

    AudioPlayer CreatePlayer(string identifier)
    {
        var go = new GameObject("Audio Player: " + identifier);
        go.transform.parent = this.transform;

        var player = go.AddComponent<AudioPlayer>();
        player.source.loop = true;

		return player;
    }

    public static Coroutine CrossFadeMusic(AudioAsset asset, float volume, float duration)
    {
        return instance._CrossFadeMusic(asset, volume, duration);
    }

    Coroutine _CrossFadeMusic(AudioAsset asset, float volume, float duration)
    {
        foreach (var item in playing)
        {
            if (item.Key != asset)
            {
                // The target keeps its player, so its volume fades from its current level instead
                // of restarting.
                this.cleanupList.Add(item.Key, duration);
            }
        }

        CleanUp();

        return FadeAsset(asset, volume, duration);
    }

    public static Coroutine FadeOutAll(float duration)
    {
        return instance._FadeOutAll(duration);
    }

    Coroutine _FadeOutAll(float duration)
    {
        foreach (var item in playing)
        {
            this.cleanupList.Add(item.Key, duration);
        }
        return CleanUp();
    }

    Coroutine CleanUp()
    {
        Coroutine longestRunning = null;
        // Starting below any duration makes the first entry win; an empty list returns null.
        float longestDuration = float.NegativeInfinity;
        foreach (var item in cleanupList)
        {
            var coroutine = StartCoroutine(FadeOutAndStop(item.Key, item.Value));

			if (item.Value > longestDuration)
			{
				longestRunning = coroutine;
				longestDuration = item.Value;
			}
        }
        cleanupList.Clear();
        return longestRunning;
    }

    public static Coroutine FadeAsset(AudioAsset asset, float volume, float duration)
    {
        return instance._FadeAsset(asset, volume, duration);
    }

    Coroutine _FadeAsset(AudioAsset asset, float volume, float duration)
    {
        if (asset == null)
        {
            // A null asset still yields a wait of the given length, so callers can yield on it the
            // same way.
            var timer = new Timer(duration, true);
            return timer.Wait();
        }

        AudioPlayer player = null; 
        if (playing.ContainsKey(asset))
        {
            player = playing[asset];
        }
        else
        {
            player = CreatePlayer(asset.name);
			player.PlayAsset(asset, 0);
			playing.Add(asset, player);
        }

        return player.FadeVolume(volume, duration);
    }

    IEnumerator FadeOutAndStop(AudioAsset asset, float duration)
    {
        // FadeAsset must run while the asset is still in playing, or it would create a new player.
        // Removing it right after keeps later calls from reusing this dying one.
        var fade = FadeAsset(asset, 0, duration);
        var player = playing[asset];
        player.name += " (Removing)";
        playing.Remove(asset);
        
        yield return fade;

        Destroy(player.gameObject);

        yield break;
    }
}
