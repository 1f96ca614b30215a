// Parts a scene builder adds: the options manager with its settings screens and layout, and the music and
// sound-effect managers with placeholder (silent) sounds.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// The options manager (tag OptionsManager, closed) with the audio and video settings screens and the GUILink_options layout.
		static SettingsManager Options()
		{
			// The manager is added switched off; the audio and video screens below hang under its
			// object as children.
			var manager = SceneKit.Add<SettingsManager>("SettingsManager", "OptionsManager");
			manager.enabled = false;
			manager.titleStyle = SceneKit.Style("settings_title", 28);
			manager.buttonStyle = SceneKit.Style("settings_button", 24);
			// This one gradient texture is shared by both screens. The video screen also reuses
			// the audio screen's low-item label style rather than building a second one.
			Texture2D gradient = SceneKit.Blank("font_gradient");
			var audio = ChildOf<AudioSettingsScreen>(manager, "AudioSettings");
			// The audio screen's own object gets an AudioSource. The two previews it is handed are
			// silent clips of 10 s (music) and 1 s (sound).
			audio.gameObject.AddComponent<AudioSource>();
			audio.fontGradient = gradient;
			audio.slider = SceneKit.Style("settings_slider", 0);
			audio.sliderThumb = SceneKit.Style("settings_slider_thumb", 0);
			audio.settingsItemsLabelLow = SceneKit.Style("settings_item_low", 18);
			audio.musicPreview = SilentClip("music_preview", 10f);
			audio.soundPreview = SilentClip("sound_preview", 1f);
			var video = ChildOf<VideoSettingsScreen>(manager, "VideoSettings");
			video.fontGradient = gradient;
			video.radio = SceneKit.Style("settings_radio", 18);
			video.settingsItemsLabel = SceneKit.Style("settings_item", 20);
			video.settingsItemsLabelLow = audio.settingsItemsLabelLow;
			SceneKit.Canvas(typeof(GUILink_options));
			return manager;
		}

		/// The MusicManager (menu theme scene-wide, another theme on the mission select) and the
		/// SoundEffectsManager (tag SoundEffectsManager) with its button sound and effect players.
		static void MenuSound()
		{
			var music = SceneKit.Add<MusicManager>("MusicManager");
			// These MusicManager fields are given by name as strings, so the compiler does not
			// check them against the type. A rename there shows up only when this builder runs.
			SceneKit.Set(music, "sceneWideMusic", new MusicManager.MusicProperties(SoundAsset("menu_theme", Channel.Identifier.MUSIC, 180f), 1f, 1f));
			// The ambient gets a null clip with both numbers zero, and the per-screen ambient list
			// below is empty, so no ambient sound is configured anywhere.
			SceneKit.Set(music, "sceneWideAmbient", new MusicManager.MusicProperties(null, 0f, 0f));
			SceneKit.Set(music, "musicScreenProperties", new[] { new MusicManager.MusicScreenProperties {
				// Only the screen named StoryModeMissionSelect overrides the scene-wide theme. Any
				// other screen keeps menu_theme.
				screenNames = new[] { "StoryModeMissionSelect" },
				properties = new MusicManager.MusicProperties(SoundAsset("missions_theme", Channel.Identifier.MUSIC, 180f), 1f, 1f) } });
			SceneKit.Set(music, "ambientScreenProperties", new MusicManager.MusicScreenProperties[0]);

			var sfx = SceneKit.Add<SoundEffectsManager>("SoundEffectsManager", "SoundEffectsManager");
			sfx.button = SoundAsset("button_click", Channel.Identifier.SFX, 0.2f);
			sfx.bumpAssets = new[] { SoundAsset("bump", Channel.Identifier.SFX, 0.5f) };
			// The thruster and heartbeat each get their own child object with a SoundEffectPlayer
			// and an AudioPlayer, built by Effect.
			sfx.thrusterPlayer = Effect(sfx, "Thruster", SoundAsset("thruster_loop", Channel.Identifier.SFX, 2f));
			sfx.heartbeatPlayer = Effect(sfx, "Heartbeat", SoundAsset("heartbeat", Channel.Identifier.SFX, 1f));
		}

		/// <summary>
		/// Creates a new object, sets its parent to the given component's transform, and returns
		/// the T added to that new object.
		/// </summary>
		static T ChildOf<T>(Component parent, string name) where T : Component
		{
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		/// <summary>
		/// The clip carries only a name and a length and holds no sample data.
		/// </summary>
		static AudioClip SilentClip(string name, float length) { return new AudioClip { name = name, length = length }; }

		/// <summary>
		/// Each call makes a fresh ScriptableObject instance with its own silent clip, so no two
		/// assets share a clip.
		/// </summary>
		static AudioAsset SoundAsset(string name, Channel.Identifier channel, float length)
		{
			var asset = ScriptableObject.CreateInstance<AudioAsset>();
			asset.name = name;
			asset.clip = SilentClip(name, length);
			asset.channel = channel;
			return asset;
		}

		static SoundEffectPlayer Effect(Component parent, string name, AudioAsset asset)
		{
			// The player and its AudioPlayer sit on one new child of the manager, and the asset
			// array always holds exactly the single asset passed in.
			var effect = ChildOf<SoundEffectPlayer>(parent, name);
			effect.audioPlayer = effect.gameObject.AddComponent<AudioPlayer>();
			effect.audioAssets = new[] { asset };
			return effect;
		}
	}
}
