/*
 * Keeps one Channel component for each Identifier value on a single shared GameObject that
 * survives scene loads. The static constructor fills the map before any lookup, so GetChannel can
 * return a channel straight away. Each channel holds a volume and a mute flag, and changing either
 * one raises onVolumeChange. A fade is a coroutine that moves the volume to a target over time,
 * and starting a new fade stops the one already running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Channel is an audio unit responsible for the volume of the audio clips that play through it.
/// There's a pre-set list of Channels in the enumerator Identifier. To get access to any of
/// them, call Channel.GetChannel( Channel.Identifier.MUSIC )
/// </summary>
public class Channel : MonoBehaviour {

	#region Channel mapping
	public enum Identifier{
		MUSIC,
		SFX,
		INTERFACE,
		VOICES
	}

	private static Dictionary<Identifier, Channel> channelMap;

	private static GameObject _go;
	public static GameObject go
	{
		get
		{
			// The object is created on the first request and reused after that, so all channels
			// share it.
			if( _go == null )
			{
				_go = new GameObject( "Audio Channels" );
				GameObject.DontDestroyOnLoad( _go );
			}

			return _go;
		}
	}

	static Channel()
	{
		InitChannelMap();
	}

	private static void InitChannelMap()
	{
		channelMap = new Dictionary<Identifier, Channel>();

		// Get the available keys from the possible Identifier values
		Type enumType = typeof( Identifier );
		Array enumValues = Enum.GetValues( enumType );
		
		// Every enum value gets its own component here, so a later GetChannel on a declared value
		// always finds an entry.
		foreach( int value in enumValues )
		{
			Identifier i = (Identifier)Enum.ToObject( enumType, value );
			Channel channel = CreateChannel();
			channelMap.Add( i, channel );
		}
	}

	private static Channel CreateChannel()
	{
		Channel channel = go.AddComponent<Channel>();
		return channel;
	}

	public static Channel GetChannel( Channel.Identifier channel )
	{
		return channelMap[channel];
	}

	#endregion

	#region Channel properties

	private float _volume = 1f;
	public float volume
	{
		// A muted channel reports 0 but keeps its stored level, so unmuting restores that level.
		get{ return muted? 0 : _volume; }
		set 
		{ 
			if( _volume != value ) {
				_volume = value; 
				onVolumeChange( volume );
			}
		}
	}

	private bool _muted = false;
	public bool muted
	{
		get{ return _muted; }
		set 
		{ 
			bool wasChanged = value != _muted;
			_muted = value; 
			if( wasChanged ) {
				onVolumeChange( volume );
			}
		}
	}

	/// <summary>
	/// Starting the event with an empty handler means raising it needs no null check.
	/// </summary>
	public event Action<float> onVolumeChange = (float a)=>{};

	#endregion

	protected struct FadeData
	{
		public float volume;
		public float duration;
		
		public FadeData( float volume, float duration )
		{
			this.volume = volume;
			this.duration = duration;
		}
	}

	public Coroutine FadeVolume( float targetVolume, float duration )
	{
		// The coroutine is started and stopped by name, so only one fade runs at a time on each
		// channel.
		StopCoroutine( "_FadeVolume" );
		
		return StartCoroutine( "_FadeVolume", new FadeData( targetVolume, duration ) );
	}

	IEnumerator _FadeVolume( FadeData fade )
	{
		float start = volume;
		Timer t = new Timer( fade.duration, true );
		
		while( t )
		{
			// Mathf.Lerp clamps progress to the 0 to 1 range. For example, a start of 1, a target
			// of 0 and a progress of 0.25 give a volume of 0.75.
			volume = Mathf.Lerp( start, fade.volume, t.progress );
			yield return null;
		}
		
		// Setting the target after the loop makes the fade end exactly on that value, whatever the
		// last step reached.
		volume = fade.volume;
	}

}
