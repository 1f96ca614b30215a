using System.Linq;
using UnityEngine;

namespace Game.Tests
{
	/// Steps the tests share: starting a scene as the player does, finding screens and controls, clicking.
	public static class TestKit
	{
		/// Each test starts as a new run of the player (the level load finalizes fade handles that earlier tests left
		/// behind: FadeManager keeps its fades in a static list that outlives a level).
		public static void Load( string scene )
		{
			EngineHost.Reset();
			Player.Scenes.Register();
			EngineHost.LoadScene( scene );
			LocalizationStart.Run( "Localization/index" );
			EngineHost.Run( 0.5f );
		}

		public static T Screen<T>( string name ) where T : Component
		{
			return GameObject.Find( name ).GetComponent<T>();
		}

		public static GUIControl Control( string text )
		{
			return GUI.lastRepaint.LastOrDefault( c => c.text.Contains( text ) );
		}

		/// Presses the left button at a GUI point, holds it for the seconds given and lets go.
		public static void Click( Vector2 guiPoint, float seconds = 0f )
		{
			EngineHost.SetMouse( guiPoint );
			EngineHost.PressKey( KeyCode.Mouse0 );
			EngineHost.Step();
			if( seconds > 0f ) EngineHost.Run( seconds );
			EngineHost.ReleaseKey( KeyCode.Mouse0 );
			EngineHost.Step();
		}

		public static void Click( string text )
		{
			Click( Control( text ).rect.center );
		}
	}
}
