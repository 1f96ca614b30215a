/*
 * Chooses a music track and an ambient track for the front active screen and drives Music and
 * Ambient to match. Each channel looks the screen up in its per-screen list and falls back to the
 * scene-wide entry. A coroutine then fades the channel out if nothing applies, or does nothing if
 * the asset is unchanged. Otherwise, after delay seconds, it fades the old track out and the new
 * one in. The last choices live in static fields, shared across instances and scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : SpaghettiStateManager
{
    [System.Serializable]
    public class MusicProperties
    {
        public AudioAsset audioAsset;
        public float fadeInTime;
        public float fadeOutTime;

        public MusicProperties(AudioAsset audioAsset, float fadeInTime, float fadeOutTime)
        {
            this.audioAsset = audioAsset;
            this.fadeInTime = fadeInTime;
            this.fadeOutTime = fadeOutTime;
        }
    }

    [System.Serializable]
    public class MusicScreenProperties
    {
        public MusicProperties properties;
		public string[] screenNames;
    }

	public enum AudioChannel
	{
		MUSIC,
        AMBIENT,
	}

    [SerializeField]
    MusicProperties sceneWideMusic;

	[SerializeField]
	MusicProperties sceneWideAmbient;

    [SerializeField]
    MusicScreenProperties[] musicScreenProperties;

	[SerializeField]
	MusicScreenProperties[] ambientScreenProperties;

	/// <summary>
	/// Compared with the new choice so that the same asset is not restarted.
	/// </summary>
	static MusicProperties lastMusic;
	static MusicProperties lastAmbient;

    float musicVolume = 1f;
    float ambientVolume = 0.35f;

    float delay = 0.25f;

	public override void UpdateState(List<InterfaceScreen> activeScreens)
	{
		// Only the first active screen decides the tracks, so the list must hold at least one.
		UpdateMusic(activeScreens[0].name);
	}

	protected void Start()
	{
	}

    private void UpdateMusic(string screenName)
    {
		var musicProperties = GetPropertiesForScreen(screenName, AudioChannel.MUSIC);
		var ambientProperties = GetPropertiesForScreen(screenName, AudioChannel.AMBIENT);

		StartCoroutine(Play(musicProperties, AudioChannel.MUSIC));
		StartCoroutine(Play(ambientProperties, AudioChannel.AMBIENT));
    }

	IEnumerator Play(MusicProperties musicProperties, AudioChannel channel)
	{
		var last = channel == AudioChannel.MUSIC? lastMusic : lastAmbient;
        if (musicProperties == null)
        {
            if (last != null)
            {
                if (channel == AudioChannel.MUSIC)
                {
                    Music.FadeOutAll(last.fadeOutTime);
                    lastMusic = null;
                }
                else
                {
                    Ambient.FadeOutAll(last.fadeOutTime);
                    lastAmbient = null;
                }
            }

            yield break;
        }

        // Same asset: it keeps playing untouched, whatever the new fade times are.
        if (last != null && musicProperties.audioAsset == last.audioAsset)
		{
			yield break;
		}

        if (delay > 0)
        {
            var t = new Timer(delay, true);
            while (t)
			    yield return null;
        }

        if (channel == AudioChannel.MUSIC)
        {
            if (last != null)
            {
                Music.FadeOutAll(last.fadeOutTime);
            }
		    Music.FadeAsset(musicProperties.audioAsset, musicVolume, musicProperties.fadeInTime);

		    // A copy is stored, so later edits to the serialized entry don't change what was
		    // recorded.
		    lastMusic = new MusicProperties(musicProperties.audioAsset, musicProperties.fadeInTime, musicProperties.fadeOutTime);
        }
        else
        {
            if (last != null)
            {
                Ambient.FadeOutAll(last.fadeOutTime);
            }
            Ambient.FadeAsset(musicProperties.audioAsset, ambientVolume, musicProperties.fadeInTime);

            lastAmbient = new MusicProperties(musicProperties.audioAsset, musicProperties.fadeInTime, musicProperties.fadeOutTime);
        }
	}

	public MusicProperties GetPropertiesForScreen(string screenName, AudioChannel channel)
	{
        var scenewide = channel == AudioChannel.MUSIC ? sceneWideMusic : sceneWideAmbient;
        var screenProperties = channel == AudioChannel.MUSIC ? musicScreenProperties : ambientScreenProperties;

		// Per-screen entries are searched in array order before the fallback. If two entries list
		// the same name, the first wins, even when a scene-wide track is set.
		foreach (var properties in screenProperties)
		{
			foreach (var name in properties.screenNames)
			{
				if (name == screenName)
				{
					return properties.properties;
				}
			}
		}

        // A scene-wide entry with no asset counts as none, and Play then fades the channel out.
        if (scenewide.audioAsset != null)
        {
            return scenewide;
        }

        return null;
	}
}
