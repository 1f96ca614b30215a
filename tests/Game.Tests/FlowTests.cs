/*
 * Checks that the main menu's screen graph moves between screens on named events. Each test
 * rebuilds the engine, loads the scene, runs one frame and then fires an event on the splash
 * screen. One event follows a link to the menu, and the other has no link and must throw.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FlowTests
	{
		static ScreenManager LoadMainMenu()
		{
			EngineHost.Reset();
			Player.Scenes.Register();
			EngineHost.LoadScene( "MainMenu" );
			EngineHost.Step();
			return GameObject.FindGameObjectWithTag( "SpaghettiRoot" ).GetComponent<ScreenManager>();
		}

		static T Find<T>() where T : InterfaceScreen
		{
			// Finds a screen through a game object named exactly like its class, so renaming
			// either one breaks this lookup.
			return GameObject.Find( typeof( T ).Name ).GetComponent<T>();
		}

		[Fact]
		public void SplashNextGoesToMainMenu()
		{
			ScreenManager manager = LoadMainMenu();
			SplashIntro splash = Find<SplashIntro>();
			MainMenu menu = Find<MainMenu>();
			Assert.True( splash.isActive && splash.enabled );
			Assert.Equal( new InterfaceScreen[] { splash }, manager.currentScreens );

			splash.SendEvent( "Next" );

			Assert.True( menu.isActive && menu.enabled );
			Assert.False( splash.isActive || splash.enabled );
			Assert.Equal( new InterfaceScreen[] { menu }, manager.currentScreens );
		}

		[Fact]
		public void EventWithoutLinkThrows()
		{
			LoadMainMenu();
			Exception e = Assert.Throws<Exception>( () => Find<SplashIntro>().SendEvent( "Nowhere" ) );
			Assert.Contains( "Could not find outgoing link with name", e.Message );
		}
	}
}
