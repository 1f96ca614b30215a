/*
 * Plays the single-player Repair ISS mission through the TestKit helpers: loading scenes, finding
 * screens by object name, finding drawn controls by text and clicking points. StartMission loads
 * the level, skips the intro, dismisses the fly-to hint with a click and leaves the first fix
 * target active. It also stores the screen manager so tests can jump straight to later screens.
 * The tests steer the astronaut through input axes and run engine time to check the fix button,
 * thrusters, bumps, oxygen loss and refill, the outro and the debris timer.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
	public class RepairISSTests
	{
		/// <summary>
		/// Set by StartMission; the tests that jump between screens call StartMission first.
		/// </summary>
		static ScreenManager manager;

		/// Loads the mission as the mission select does, skips the intro and closes the first hint.
		static void StartMission()
		{
			Load( "SinglePlayerRepairISS" );
			manager = GameObject.FindGameObjectWithTag( "SpaghettiRoot" ).GetComponent<ScreenManager>();
			Assert.True( Screen<CutsceneMissionIntro>( "CutsceneMissionIntro" ).isActive );
			Click( Control( "SKIP" ).rect.center );
			// 1.5 seconds lets the skipped intro give way to the hint.
			EngineHost.Run( 1.5f );
			Assert.True( Screen<ShowHint>( "HintFlyToSpot" ).isActive );
			Click( new Vector2( 640, 360 ) );
			EngineHost.Step();
			Assert.True( Screen<FixTarget>( "FixSpot1" ).isActive );
		}

		static void Fly( float forward, float seconds )
		{
			// Holds Vertical_2 at forward for the given engine time, then zeroes it so later steps
			// add no input.
			EngineHost.SetAxis( "Vertical_2", forward );
			EngineHost.Run( seconds );
			EngineHost.SetAxis( "Vertical_2", 0f );
		}

		[Fact]
		public void RepairButtonOfTheMissionSelectLoadsTheMission()
		{
			Load( "MainMenu" );
			// Jumps straight to the mission select instead of clicking through the menu.
			GameObject.FindGameObjectWithTag( "SpaghettiRoot" ).GetComponent<ScreenManager>().JumpToScreen( "StoryModeMissionSelect" );
			EngineHost.Step();

			Click( Control( "REPAIR THE ISS" ).rect.center );
			EngineHost.Run( 2f );

			Assert.Equal( "SinglePlayerRepairISS", Application.loadedLevelName );
			Assert.True( Screen<CutsceneMissionIntro>( "CutsceneMissionIntro" ).isActive );
			Assert.NotNull( GameObject.FindGameObjectWithTag( "Player" ) );
		}

		[Fact]
		public void FlyingIntoTheSpotAndHoldingTheFixButtonFixesIt()
		{
			StartMission();
			Assert.Null( Control( "fix_button" ) );

			// Four seconds forward and two back leave the astronaut at the spot, where the fix
			// button appears.
			Fly( 1f, 4f );
			Fly( -1f, 2f );

			GUIControl button = Control( "fix_button" );
			Assert.NotNull( button );
			Vector3 spot = Camera.main.WorldToScreenPoint( new Vector3( 0, 0, 12 ) );
			// The button sits over the spot's screen point; y is flipped because
			// WorldToScreenPoint counts from the bottom and GUI rects from the top, and precision
			// 0 compares whole units.
			Assert.Equal( spot.x, button.rect.center.x, 0 );
			Assert.Equal( UnityEngine.Screen.height - spot.y, button.rect.center.y, 0 );
			Assert.NotNull( Control( "0 OF 3" ) );

			// Holding the press for 2.2 seconds completes the fix, moving the counter from 0 OF 3
			// to 1 OF 3.
			Click( button.rect.center, 2.2f );

			Assert.NotNull( Control( "1 OF 3" ) );
			EngineHost.Run( 1f );
			Assert.False( Screen<FixTarget>( "FixSpot1" ).isActive );
			Assert.True( Screen<CutsceneFixTarget>( "CutsceneFixSpot1" ).isActive );
		}

		[Fact]
		public void FlyingThroughTheSpotHidesTheFixButtonAgain()
		{
			StartMission();

			Fly( 1f, 5f );
			Assert.NotNull( Control( "fix_button" ) );
			// Two more seconds forward carry the astronaut past the spot, so the button hides
			// while the target stays active.
			Fly( 1f, 2f );

			Assert.Null( Control( "fix_button" ) );
			Assert.True( Screen<FixTarget>( "FixSpot1" ).isActive );
		}

		[Fact]
		public void PressingWhereTheFixButtonWasAfterLeavingTheSpotFixesNothing()
		{
			StartMission();
			Fly( 1f, 4f );
			Fly( -1f, 2f );
			Rect button = Control( "fix_button" ).rect;
			GameObject.FindGameObjectWithTag( "Player" ).transform.position = Vector3.zero;
			EngineHost.Step();
			Assert.Null( Control( "fix_button" ) );

			// The press lands where the button was, but the astronaut has left the spot, so the
			// counter stays at 0 OF 3.
			Click( button.center, 2.5f );

			Assert.NotNull( Control( "0 OF 3" ) );
			Assert.True( Screen<FixTarget>( "FixSpot1" ).isActive );
		}

		[Fact]
		public void TurningAndPitchingAtOnceFiresAThruster()
		{
			StartMission();
			EngineHost.SetAxis( "Horizontal", 1f );
			EngineHost.SetAxis( "Vertical", 1f );
			// Both axes are set before a single step, so the thruster fires within one frame.
			EngineHost.Step();

			Assert.Contains( GameObject.FindGameObjectWithTag( "Player" ).GetComponentsInChildren<ParticleSystem>(), p => p.isPlaying );
		}

		[Fact]
		public void BumpingIntoTheStationPlaysTheBumpAndThePushedAnimation()
		{
			StartMission();
			GameObject astronaut = GameObject.FindGameObjectWithTag( "Player" );
			astronaut.transform.position = new Vector3( 0, 0, 12 );
			// Placed at the spot with a sideways speed of 4, the astronaut hits the station within
			// 0.7 seconds.
			astronaut.GetComponent<Rigidbody>().velocity = new Vector3( 4, 0, 0 );

			EngineHost.Run( 0.7f );

			// The bump sound is recognised by the name prefix of its audio object.
			Assert.Contains( Object.FindObjectsOfType<GameObject>(), go => go.name.StartsWith( "Audio Blast: bump_" ) );
			Assert.True( astronaut.GetComponentInChildren<Animation>().IsPlaying( "Player_Pushed" ) );
		}

		[Fact]
		public void OxygenRunningOutAsksToRetryAndRetryStartsOver()
		{
			StartMission();
			Oxygen oxygen = GameObject.FindGameObjectWithTag( "Oxygen" ).GetComponent<Oxygen>();

			// 63 seconds empties the oxygen and brings up the popup offering MAIN MENU and TRY
			// AGAIN.
			EngineHost.Run( 63f );

			Assert.Equal( 0f, oxygen.remaining );
			Assert.NotNull( Control( "MAIN MENU" ) );
			Click( Control( "TRY AGAIN" ).rect.center );
			EngineHost.Run( 1f );
			Assert.True( Screen<ShowHint>( "HintFlyToSpot" ).isActive );
			Click( new Vector2( 640, 360 ) );
			EngineHost.Step();
			Assert.True( Screen<FixTarget>( "FixSpot1" ).isActive );
			// After retry, oxygen is back at 1 to within one decimal place, and input is enabled
			// again.
			Assert.Equal( 1f, oxygen.remaining, 1 );
			Assert.True( GameObject.FindGameObjectWithTag( "Player" ).GetComponent<AstronautInputController>().enabled );
		}

		[Fact]
		public void OxygenRunningOutAndMainMenuReturnsToTheMenu()
		{
			StartMission();
			EngineHost.Run( 63f );

			Click( Control( "MAIN MENU" ).rect.center );
			EngineHost.Run( 2f );

			Assert.Equal( "MainMenu", Application.loadedLevelName );
			Assert.Null( GameObject.FindGameObjectWithTag( "Player" ) );
		}

		[Fact]
		public void ReachingTheStationRefillsTheOxygenAndReturnsToTheSpot()
		{
			StartMission();
			Oxygen oxygen = GameObject.FindGameObjectWithTag( "Oxygen" ).GetComponent<Oxygen>();
			EngineHost.Run( 20f );
			// Draining below 0.7 first ensures that the refill has something visible to restore.
			Assert.True( oxygen.remaining < 0.7f );

			// Moving to (0, 0, -9) puts the astronaut at the station; 1.5 seconds lets its prompt
			// appear.
			GameObject.FindGameObjectWithTag( "Player" ).transform.position = new Vector3( 0, 0, -9 );
			EngineHost.Run( 1.5f );
			Assert.NotNull( Control( "OXYGEN STATION" ) );
			Click( new Vector2( 640, 360 ) );
			EngineHost.Run( 1f );
			Assert.True( Screen<CutsceneOxygenRefill>( "RefillAtSpot1" ).isActive );
			EngineHost.Run( 8f );

			Assert.True( Screen<FixTarget>( "FixSpot1" ).isActive );
			Assert.True( oxygen.remaining > 0.9f );
			// No opaque black control is left drawn after the refill.
			Assert.DoesNotContain( GUI.lastRepaint, c => c.value == "rgba(0,0,0,1)" );
		}

		[Fact]
		public void SkippingTheRefillCutsceneDuringItsFadeLetsTheFadeGo()
		{
			StartMission();
			GameObject.FindGameObjectWithTag( "Player" ).transform.position = new Vector3( 0, 0, -9 );
			EngineHost.Run( 1.5f );
			Click( new Vector2( 640, 360 ) );
			EngineHost.Run( 3f );
			Assert.True( Screen<CutsceneOxygenRefill>( "RefillAtSpot1" ).isActive );

			Click( Control( "SKIP" ).rect.center );
			EngineHost.Run( 1.5f );

			Assert.True( Screen<FixTarget>( "FixSpot1" ).isActive );
			Assert.DoesNotContain( GUI.lastRepaint, c => c.rect.x == -10 );
		}

		[Fact]
		public void MissionCompleteTappedReturnsToTheMenu()
		{
			StartMission();
			manager.JumpToScreen( "CutsceneMissionOutro" );
			EngineHost.Run( 8f );
			Assert.NotNull( Control( "MISSION COMPLETE" ) );

			Click( new Vector2( 640, 360 ) );
			EngineHost.Run( 2f );

			Assert.Equal( "MainMenu", Application.loadedLevelName );
			Assert.NotNull( Control( "[title_main]" ) );
		}

		[Fact]
		public void DebrisTimerRunningOutSendsOutOfTime()
		{
			StartMission();
			FixTarget timed = Screen<FixTarget>( "FixSpot3" );
			// Jumping directly to the third fix target starts the debris timer, as the assert
			// checks.
			manager.JumpToScreen( timed );
			DebrisTimer timer = GameObject.FindGameObjectWithTag( "DebrisTimer" ).GetComponent<DebrisTimer>();
			Assert.True( timer.running );

			// With half a second left, one second of running lets the timer expire.
			timer.timeLeft = 0.5f;
			EngineHost.Run( 1f );

			Assert.False( timed.isActive );
			Assert.True( Screen<DebrisOutOfTimePopup>( "DebrisOutOfTimePopup" ).isActive );
			Assert.NotNull( Control( "OUT OF TIME" ) );

			EngineHost.Run( 1f );
			Click( Control( "TRY AGAIN" ).rect.center );
			EngineHost.Run( 0.5f );
			Assert.True( Screen<PickupDebris>( "PickupDebris" ).isActive );
			// Retrying returns to PickupDebris with the timer reset to its full time.
			Assert.Equal( timer.totalTime, timer.timeLeft );
		}
	}
}
