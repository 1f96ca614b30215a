/*
 * Tests saved settings and audio channels in the main menu. The module initializer points
 * GAME_DATA_DIR at a new temp folder before any test runs. NewProcess imitates a restart: it
 * reloads PlayerPrefs, clears EncryptedPrefs' private loaded flag so the store is read again, and
 * sets both channel volumes back to 1, so any other value seen afterwards came from saved data.
 * LoadMainMenu resets the engine, loads the menu scene and runs localization before the first
 * Step.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
	public class SettingsTests
	{
		/// Saved settings of every test go to a temp folder, never to the user's.
		[ModuleInitializer]
		internal static void UseTempDataFolder()
		{
			Environment.SetEnvironmentVariable( "GAME_DATA_DIR", Path.Combine( Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString( "N" ) ) );
		}

		/// What a new start of the player reads: the prefs file again, and EncryptedPrefs from it.
		static void NewProcess()
		{
			PlayerPrefs.Reload();
			// The flag is reached by its name through reflection, so renaming it breaks every test
			// that calls NewProcess.
			typeof( EncryptedPrefs ).GetField( "loaded", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, false );
			Channel.GetChannel( Channel.Identifier.MUSIC ).volume = 1f;
			Channel.GetChannel( Channel.Identifier.SFX ).volume = 1f;
		}

		static void LoadMainMenu()
		{
			EngineHost.Reset();
			Player.Scenes.Register();
			EngineHost.LoadScene( "MainMenu" );
			LocalizationStart.Run( "Localization/index", null, null );
			EngineHost.Step();
		}

		[Fact]
		public void OptionsMusicSliderIsAppliedSavedAndReadOnNextStart()
		{
			PlayerPrefs.DeleteAll();
			NewProcess();
			LoadMainMenu();
			GameObject.Find( "SplashIntro" ).GetComponent<SplashIntro>().SendEvent( "Next" );
			EngineHost.Step();
			Click( "OPTIONS" );
			Assert.NotNull( GameObject.Find( "Audio Blast: button_click" ) );
			EngineHost.Run( 1f );
			var manager = Hierarchy.GetComponentWithTag<SettingsManager>( "OptionsManager" );
			Assert.True( manager.enabled );
			Assert.DoesNotContain( GUI.lastRepaint, c => c.text.StartsWith( "STORY" ) );

			Rect slider = GUIMaster.Get( GUILink_options.music_volume_slider );
			// A click a quarter of the way along the slider sets music volume to 0.25; after
			// restarts, the stored value, the channel and the drawn slider must all read 0.25.
			Click( new Vector2( slider.x + slider.width * 0.25f, slider.center.y ) );
			Assert.Equal( 0.25f, Channel.GetChannel( Channel.Identifier.MUSIC ).volume, 3 );
			Click( "BACK" );
			Assert.False( manager.enabled );
			Assert.Contains( GUI.lastRepaint, c => c.text.StartsWith( "STORY" ) );

			NewProcess();
			Assert.Equal( 0.25f, EncryptedPrefs.GetFloat( "music_volume" ), 3 );
			NewProcess();
			LoadMainMenu();
			Assert.Equal( 0.25f, Channel.GetChannel( Channel.Identifier.MUSIC ).volume, 3 );
			Hierarchy.GetComponentWithTag<SettingsManager>( "OptionsManager" ).enabled = true;
			EngineHost.Step();
			Assert.Contains( GUI.lastRepaint, c => c.kind == "Slider" && c.value == "0.25" );
		}

		[Fact]
		public void EncryptedPrefsRejectAStoreWhoseHashDoesNotMatch()
		{
			PlayerPrefs.DeleteAll();
			NewProcess();
			EncryptedPrefs.Set( "music_volume", "0.3" );
			NewProcess();
			Assert.Equal( 0.3f, EncryptedPrefs.GetFloat( "music_volume", 1f ) );

			// The stored text under "_ep" is edited without a matching hash, so the store is
			// refused after the restart and the default 1 is returned.
			PlayerPrefs.SetString( "_ep", PlayerPrefs.GetString( "_ep" ).Replace( "0.3", "0.9" ) );
			NewProcess();
			Assert.Equal( 1f, EncryptedPrefs.GetFloat( "music_volume", 1f ) );
		}

		[Fact]
		public void EncryptedPrefsSetDataReplacesTheStore()
		{
			PlayerPrefs.DeleteAll();
			NewProcess();
			EncryptedPrefs.Set( "music_volume", "0.3" );
			string data = EncryptedPrefs.GetData();
			EncryptedPrefs.Set( "music_volume", "0.8" );

			// SetData brings back the whole earlier snapshot, so 0.8 is gone. The later Set writes
			// the store with the restored 0.3 still in it, and 0.3 survives the restart.
			EncryptedPrefs.SetData( data );
			Assert.Equal( 0.3f, EncryptedPrefs.GetFloat( "music_volume" ) );
			EncryptedPrefs.Set( "sfx_volume", "0.5" );
			NewProcess();
			Assert.Equal( 0.3f, EncryptedPrefs.GetFloat( "music_volume" ) );
		}

		[Fact]
		public void MutedChannelTellsListenersNoVolume()
		{
			NewProcess();
			Channel music = Channel.GetChannel( Channel.Identifier.MUSIC );
			var heard = new System.Collections.Generic.List<float>();
			Action<float> listener = heard.Add;
			music.onVolumeChange += listener;
			try
			{
				music.muted = true;
				music.volume = 0.5f;
				music.muted = false;
				// Muting reports 0, setting 0.5 while muted still reports 0, and unmuting reports
				// 0.5.
				Assert.Equal( new[] { 0f, 0f, 0.5f }, heard );
			}
			finally
			{
				music.onVolumeChange -= listener;
				music.muted = false;
			}
		}

		[Fact]
		public void MenuMusicPlaysAndFollowsTheMusicChannel()
		{
			PlayerPrefs.DeleteAll();
			NewProcess();
			LoadMainMenu();
			EngineHost.Run( 2f );
			AudioSource source = GameObject.Find( "Audio Player: menu_theme" ).GetComponent<AudioSource>();
			Assert.True( source.isPlaying );
			// After two seconds the menu theme is playing at the channel's volume 1; a later
			// channel change to 0.4 reaches the source with no Step between.
			Assert.Equal( 1f, source.volume, 3 );

			Channel.GetChannel( Channel.Identifier.MUSIC ).volume = 0.4f;
			Assert.Equal( 0.4f, source.volume, 3 );
		}

		[Fact]
		public void CameraChoiceWorksAsRadioButtons()
		{
			NewProcess();
			LoadMainMenu();
			// Starts from third person, so clicking THIRD PERSON raises no event, the first FIRST
			// PERSON click raises true, and the repeated click raises nothing.
			VideoSettingsScreen.isFirstCameraOn = false;
			var changes = new System.Collections.Generic.List<bool>();
			Action<bool> listener = changes.Add;
			VideoSettingsScreen.CameraViewChanged += listener;
			try
			{
				Hierarchy.GetComponentWithTag<SettingsManager>( "OptionsManager" ).enabled = true;
				EngineHost.Step();
				Click( "THIRD PERSON" );
				Click( "FIRST PERSON" );
				Click( "FIRST PERSON" );
				Assert.True( VideoSettingsScreen.isFirstCameraOn );
				Assert.Equal( new[] { true }, changes );
				Assert.Contains( GUI.lastRepaint, c => c.text == "FIRST PERSON" && c.value == "on" );
			}
			finally
			{
				VideoSettingsScreen.CameraViewChanged -= listener;
				VideoSettingsScreen.isFirstCameraOn = false;
			}
		}
	}
}
