/*
 * Shows sliders for music and sound-effect volume. The MUSIC and SFX channel volumes are loaded
 * from EncryptedPrefs when the screen is enabled and saved when it is disabled. While a slider is
 * dragged, the screen's AudioSource plays a preview clip at that slider's volume, and releasing
 * the left mouse button stops it.
 */
using UnityEngine;

public class AudioSettingsScreen : SettingsScreen 
{
	public GUIStyleAsset slider;
	public GUIStyleAsset sliderThumb;
	public GUIStyleAsset settingsItemsLabelLow;
	GUIStyle sliderCustomThumbStyle;

    Channel sfx;
    Channel music;

	/// <summary>
	/// Static, so each GA.API.Design.NewEvent call happens at most once per run, across all
	/// instances of this screen.
	/// </summary>
	static bool changedSFXVol;
	static bool changedMusicVol;

	private bool _dragginMusic;
	/// <summary>
	/// Setting true swaps in the music preview and plays it; setting false stops the shared source,
	/// which also stops a sound preview.
	/// </summary>
	private bool dragginMusic
	{
		get
		{
			return _dragginMusic;
		}
		set
		{
			if (value)
			{
				audio.clip = musicPreview;
				audio.Play();
			}
			else
			{
				audio.Stop();
			}
			_dragginMusic = value;
		}
	}

	private bool _dragginSound;
	private bool dragginSound
	{
		get
		{
			return _dragginSound;
		}
		set
		{
			if (value)
			{
				audio.clip = soundPreview;
				audio.Play();
			}
			else
			{
				audio.Stop();
			}
			_dragginSound = value;
		}
	}

	public AudioClip musicPreview;
	public AudioClip soundPreview;
	
	private float sliderMusicValue;
	public float SliderMusicValue
	{
		get
		{
			return sliderMusicValue;
		}
		set
		{
			// Only a real change counts, so the per-frame assignment in OnGUI does not start a
			// preview on its own.
			if (value != sliderMusicValue)
			{
				if (!dragginMusic)
				{
					dragginMusic = true;
				}
				
				// Clamping keeps the channel volume between 0 and 1 whatever the caller passes.
				sliderMusicValue = Mathf.Clamp(value, 0f, 1f);
                music.volume = sliderMusicValue;
                audio.volume = sliderMusicValue;
				if (!changedMusicVol)
				{
					GA.API.Design.NewEvent("Options_ChangedMusicVolume");
					changedMusicVol = true;
				}
			}
		}
	}
	
	private float sliderAudioValue;
	public float SliderAudioValue
	{
		get
		{
			return sliderAudioValue;
		}
		set
		{
			if (value != sliderAudioValue)
			{
				if (!dragginSound)
				{
					dragginSound = true;
				}
				
				sliderAudioValue = Mathf.Clamp(value, 0f, 1f);

                sfx.volume = sliderAudioValue;
                audio.volume = sliderAudioValue;
				if (!changedSFXVol)
				{
					GA.API.Design.NewEvent("Options_ChangedSFXVolume");
					changedSFXVol = true;
				}
			}
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		sliderCustomThumbStyle = new GUIStyle(sliderThumb.guiStyle);

		sfx = Channel.GetChannel(Channel.Identifier.SFX);
		music = Channel.GetChannel(Channel.Identifier.MUSIC);
	}

	private void OnEnable()
	{
		sfx.volume = EncryptedPrefs.GetFloat("sfx_volume", sfx.volume);
		music.volume = EncryptedPrefs.GetFloat("music_volume", music.volume);

		// The loaded values go straight into the sliders, so opening the screen starts no preview
		// and sends no change event.
		sliderMusicValue = music.volume;
		sliderAudioValue = sfx.volume;

		audio.Stop();
	}

	private void OnDisable()
	{
		// Saved on disable so the next OnEnable restores them.
		EncryptedPrefs.Set("sfx_volume", sfx.volume.ToString());
		EncryptedPrefs.Set("music_volume", music.volume.ToString());
		
		audio.Stop();
	}
	
	
	protected override void OnGUI()
	{
		base.OnGUI();
		
		Rect sliderRect = GUIMaster.Get(GUILink_options.audio_volume_slider_thumb);
		sliderCustomThumbStyle.fixedWidth = sliderRect.width;
		sliderCustomThumbStyle.fixedHeight = sliderRect.height;
		
		SliderMusicValue = GUI.HorizontalSlider(GUIMaster.Get(GUILink_options.music_volume_slider), SliderMusicValue, 0f, 1f, slider.guiStyle, sliderCustomThumbStyle);
		SliderAudioValue = GUI.HorizontalSlider(GUIMaster.Get(GUILink_options.audio_volume_slider), SliderAudioValue, 0f, 1f, slider.guiStyle, sliderCustomThumbStyle);
		
		// Dragging ends on left-button release; both flags are cleared together since they share
		// one audio source.
		if (dragginMusic || dragginSound)
		{
			if (Input.GetMouseButtonUp(0))
			{
				dragginMusic = false;
				dragginSound = false;
			}
		}
				
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_options.audio_volume_text), Localization.Translate("audio_volume").ToUpper(), settingsItemsLabelLow.guiStyle, fontGradient);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_options.music_volume_text), Localization.Translate("music_volume").ToUpper(), settingsItemsLabelLow.guiStyle, fontGradient);
	}
}
