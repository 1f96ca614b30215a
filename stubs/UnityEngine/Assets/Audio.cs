// Stand-in for the engine's audio: clips are silent placeholders with a length; an AudioSource keeps its
// clip, volume and playing state (it stops by itself at the clip's end unless looping) and plays nothing;
// starting a clip logs "AudioSource plays <clip>" with the object and volume.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		float startedAt;
		bool playing;
		float pausedTime = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		float elapsed { get { return pausedTime >= 0 ? pausedTime : (Time.time - startedAt) * Mathf.Abs(pitch); } }

		public bool isPlaying
		{
			get
			{
				if (!playing || pausedTime >= 0) return false;
				if (!loop && (clip == null || elapsed >= clip.length)) playing = false;
				return playing;
			}
		}

		public float time
		{
			get { return !playing || clip == null ? 0f : loop ? elapsed % Mathf.Max(clip.length, 0.0001f) : Mathf.Min(elapsed, clip.length); }
			set { startedAt = Time.time - value / Mathf.Max(Mathf.Abs(pitch), 0.0001f); if (pausedTime >= 0) pausedTime = value; }
		}

		public void Play()
		{
			playing = true;
			pausedTime = -1f;
			startedAt = Time.time;
			Debug.Log("AudioSource plays " + (clip != null ? clip.name : "no clip") + " on " + gameObject.name + " at volume " + volume.ToString("0.##"));
		}

		public void Stop() { playing = false; pausedTime = -1f; }

		public void Pause() { if (playing && pausedTime < 0) pausedTime = elapsed; }

		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }

		public void PlayOneShot(AudioClip oneShot, float volumeScale) { Debug.Log("PlayOneShot " + (oneShot != null ? oneShot.name : "null")); }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
