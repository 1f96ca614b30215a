using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OverlaysTests
	{
		static string[] Labels()
		{
			return GUI.lastRepaint.Select( c => c.text ).ToArray();
		}

		[Fact]
		public void PlacedOverlaysDrawTheirTextAndTheSignUnderThePointerLoadsTheMenu()
		{
			EngineHost.Reset();
			Player.Scenes.Register();
			EngineHost.LoadScene( "OverlaysExample" );
			EngineHost.Run( 0.5f );
			Assert.Contains( "No Internet Available ", Labels() );
			Assert.Contains( "59.9", Labels() );
			Assert.DoesNotContain( Labels(), t => t.StartsWith( "ViewID" ) );

			EngineHost.SetMouse( new Vector2( 640, 360 ) );
			EngineHost.Step();
			EngineHost.Step();
			Assert.Contains( "ViewID 7 InstID 0 Lvl 0 scene", Labels() );

			EngineHost.SetMouse( new Vector2( 890, 360 ) );
			EngineHost.PressKey( KeyCode.Mouse0 );
			EngineHost.Step();
			EngineHost.ReleaseKey( KeyCode.Mouse0 );
			EngineHost.Step();
			EngineHost.Step();
			Assert.Equal( "MainMenu", Application.loadedLevelName );
		}
	}
}
