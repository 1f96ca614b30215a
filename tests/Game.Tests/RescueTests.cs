/*
 * Drives the single-player rescue mission through the engine host. StartMission loads the main
 * menu, opens the mission, skips its intro and leaves the buckle minigame running. It also stores
 * the mission's ScreenManager in the static manager field, so StartFlight, TetherAndYank and every
 * test that calls JumpToScreen must run it first. Game time passes only through EngineHost.Step
 * and Run, so each number of seconds is how far the simulated game moves before the next
 * assertion. The last test builds a Rope by itself on a reset host, apart from any scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
	public class RescueTests
	{
		/// <summary>
		/// Set by StartMission from the SpaghettiRoot object of the mission scene; being static, it
		/// holds whichever mission the latest StartMission loaded.
		/// </summary>
		static ScreenManager manager;

		/// Loads the mission as the mission select does and skips the intro: the buckle minigame runs.
		static void StartMission()
		{
			Load( "MainMenu" );
			// Jumping the menu's ScreenManager straight to mission select skips the menu clicks;
			// the Step that follows lets that screen draw, so Control can find its button.
			GameObject.FindGameObjectWithTag( "SpaghettiRoot" ).GetComponent<ScreenManager>().JumpToScreen( "StoryModeMissionSelect" );
			EngineHost.Step();
			Click( Control( "RESCUE MISSION" ).rect.center );
			// Two seconds let the scene load, and the assertion checks that the click really
			// loaded the rescue scene.
			EngineHost.Run( 2f );
			Assert.Equal( "SinglePlayerRescueMission", Application.loadedLevelName );
			// Fetched again after the load, because the menu's SpaghettiRoot object belonged to
			// the scene that was replaced.
			manager = GameObject.FindGameObjectWithTag( "SpaghettiRoot" ).GetComponent<ScreenManager>();
			Click( Control( "SKIP" ).rect.center );
			EngineHost.Run( 1f );
			Assert.True( Screen<Phase1>( "Phase1" ).isActive );
		}

		/// Presses on the minigame's slider, moves to the right end of its box and lets go.
		static void DragSlider()
		{
			// In the latest repaint, the first Box is taken as the track and the last Button as
			// the knob. Press, move and release each get their own Step, so the game sees each
			// input state in a separate frame.
			GUIControl box = GUI.lastRepaint.First( c => c.kind == "Box" );
			EngineHost.SetMouse( GUI.lastRepaint.Last( c => c.kind == "Button" ).rect.center );
			EngineHost.PressKey( KeyCode.Mouse0 );
			EngineHost.Step();
			// Aims 5 pixels inside the box's right edge, so the pointer ends at the far end while
			// still over the box.
			EngineHost.SetMouse( new Vector2( box.rect.xMax - 5, box.rect.center.y ) );
			EngineHost.Step();
			EngineHost.ReleaseKey( KeyCode.Mouse0 );
			EngineHost.Step();
			// One second after the release lets the minigame react before the next drag or
			// assertion.
			EngineHost.Run( 1f );
		}

		/// Jumps to the cutscene before the flight to the buddy, skips it and closes the flight's objective.
		static void StartFlight()
		{
			StartMission();
			// Jumps past the earlier phases to the cutscene, then holds Space for a single Step to
			// skip it.
			manager.JumpToScreen( "Phase2_Outro_Cutscene" );
			EngineHost.Step();
			EngineHost.PressKey( KeyCode.Space );
			EngineHost.Step();
			EngineHost.ReleaseKey( KeyCode.Space );
			EngineHost.Run( 1.5f );
			Assert.NotNull( Control( "REACH YOUR BUDDY" ) );
			// A click at (640, 360) closes the objective popup; one Step lets the screen take the
			// click.
			Click( new Vector2( 640, 360 ) );
			EngineHost.Step();
		}

		[Fact]
		public void DraggingTheSliderThreeTimesReleasesTheBuckle()
		{
			StartMission();
			Phase1_Game game = Screen<Phase1_Game>( "BuckleGame" );

			DragSlider();
			DragSlider();
			// Two drags still leave the game Busy, so only the third drag brings Success.
			Assert.Equal( Phase1_Game.GameState.Busy, game.gameState );
			DragSlider();

			Assert.Equal( Phase1_Game.GameState.Success, game.gameState );
			Assert.True( Screen<Cutscene_Phase1_WIN>( "Cutscene_Phase1_WIN" ).isActive );
		}

		[Fact]
		public void NotReleasingTheBuckleInTimeShowsTheLoseCutsceneAndRetryStartsOver()
		{
			StartMission();
			Phase1_Game game = Screen<Phase1_Game>( "BuckleGame" );
			DragSlider();
			DragSlider();

			// With only two drags done, nine idle seconds are enough for the minigame to end in
			// Fail.
			EngineHost.Run( 9f );

			Assert.Equal( Phase1_Game.GameState.Fail, game.gameState );
			Assert.True( Screen<Cutscene_Phase1_LOSE>( "Cutscene_Phase1_LOSE" ).isActive );
			// The lose question shows only partway through the cutscene; two more seconds reach
			// it.
			EngineHost.Run( 2f );
			Assert.NotNull( Control( "COULD NOT RELEASE THE BUCKLE" ) );
			Click( Control( "TRY AGAIN" ).rect.center );
			EngineHost.Run( 1f );
			Assert.True( Screen<Phase1>( "Phase1" ).isActive );
			// The Phase1_Game reference taken before the loss reads Busy again after the retry.
			Assert.Equal( Phase1_Game.GameState.Busy, game.gameState );
		}

		[Fact]
		public void LeavingTheLoseCutsceneBeforeItsQuestionStopsTheQuestion()
		{
			StartMission();
			// Ten seconds without any drag reach the lose cutscene.
			EngineHost.Run( 10f );
			Assert.True( Screen<Cutscene_Phase1_LOSE>( "Cutscene_Phase1_LOSE" ).isActive );

			// Leaving the cutscene early and then waiting three seconds checks that its question
			// is not shown later.
			manager.JumpToScreen( "Phase1" );
			EngineHost.Run( 3f );

			Assert.True( Screen<Phase1>( "Phase1" ).isActive );
			Assert.Null( Control( "COULD NOT RELEASE THE BUCKLE" ) );
		}

		[Fact]
		public void RetryAfterOxygenRanOutSendsOutOfOxygenToTheFlight()
		{
			StartFlight();
			Oxygen oxygen = GameObject.FindGameObjectWithTag( "Oxygen" ).GetComponent<Oxygen>();
			// At 0.02 the oxygen runs out within the five seconds below.
			oxygen.SetValue( 0.02f );

			EngineHost.Run( 5f );

			Assert.NotNull( Control( "YOU RAN OUT OF OXYGEN" ) );
			Click( Control( "TRY AGAIN" ).rect.center );
			EngineHost.Run( 1.5f );
			Assert.True( Screen<Phase3>( "Phase3" ).isActive );
			Assert.NotNull( Control( "REACH YOUR BUDDY" ) );
			Click( new Vector2( 640, 360 ) );
			EngineHost.Step();
			// After the retry and the closed objective, the oxygen is 0.5 to one decimal place,
			// not the 0.02 it ran out from.
			Assert.Equal( 0.5f, oxygen.remaining, 1 );
		}

		/// Flies to the buddy, closes the tow's objective and whips the buddy round: turning while thrusting away.
		static void TetherAndYank()
		{
			StartFlight();
			// Five seconds of full thrust on Vertical_2, then three seconds of coasting, reach the
			// buddy and move the screens on to Phase5.
			EngineHost.SetAxis( "Vertical_2", 1f );
			EngineHost.Run( 5f );
			EngineHost.SetAxis( "Vertical_2", 0f );
			EngineHost.Run( 3f );
			Assert.True( Screen<Phase5>( "Phase5" ).isActive );
			Assert.NotNull( Control( "TOW YOUR BUDDY" ) );
			Click( new Vector2( 640, 360 ) );
			// Turning alone for two seconds must leave the tether whole; only turning while
			// thrusting for seven seconds breaks it.
			EngineHost.SetAxis( "Horizontal", 1f );
			EngineHost.Run( 2f );
			Assert.Null( Control( "THE TETHER BROKE" ) );

			EngineHost.SetAxis( "Vertical_2", 1f );
			EngineHost.Run( 7f );
			EngineHost.SetAxis( "Horizontal", 0f );
			EngineHost.SetAxis( "Vertical_2", 0f );
			EngineHost.Run( 1f );
			// Leaves the tether-broke screen showing for the callers' buttons.
			Assert.NotNull( Control( "THE TETHER BROKE" ) );
		}

		[Fact]
		public void ReachingTheBuddyTethersHimAndYankingBreaksTheTether()
		{
			TetherAndYank();

			Click( Control( "MAIN MENU" ).rect.center );
			EngineHost.Run( 1f );
			Assert.Equal( "MainMenu", Application.loadedLevelName );
		}

		[Fact]
		public void TryAgainAfterTheTetherBrokeRestartsTheTowAndAStraightTowReachesTheMarker()
		{
			TetherAndYank();

			Click( Control( "TRY AGAIN" ).rect.center );
			EngineHost.Run( 2f );
			// TRY AGAIN brings back the tow objective, which is closed before towing again.
			Assert.NotNull( Control( "TOW YOUR BUDDY" ) );
			Click( new Vector2( 640, 360 ) );
			EngineHost.SetAxis( "Vertical_2", 1f );
			// Ten seconds of straight thrust with no turning tow the buddy to the marker, which
			// ends Phase5 and starts Phase6.
			EngineHost.Run( 10f );
			EngineHost.SetAxis( "Vertical_2", 0f );

			Assert.Null( Control( "THE TETHER BROKE" ) );
			Assert.False( Screen<Phase5>( "Phase5" ).isActive );
			Assert.True( Screen<Phase6>( "Phase6" ).isActive );
		}

		[Fact]
		public void FlyingIntoTheAirlockPlaysTheOutroAndReturnsToTheMenu()
		{
			StartMission();
			manager.JumpToScreen( "Phase6" );
			EngineHost.Step();

			// Placing the player at z = 44 puts it in the airlock, and a single Step starts
			// Cutscene7.
			GameObject.FindGameObjectWithTag( "Player" ).transform.position = new Vector3( 0, 0, 44 );
			EngineHost.Step();

			Assert.True( Screen<Cutscene7>( "Cutscene7" ).isActive );
			// Eight seconds of cutscene end in a load of the main menu.
			EngineHost.Run( 8f );
			Assert.Equal( "MainMenu", Application.loadedLevelName );
		}

		[Fact]
		public void OxygenRunningOutBeforeTheAirlockShowsTheDeathAndRetryStartsTheAirlockAgain()
		{
			StartMission();
			manager.JumpToScreen( "Phase6" );
			// No Step runs between the jump and the oxygen drop; the 0.02 runs out during the two
			// seconds below.
			GameObject.FindGameObjectWithTag( "Oxygen" ).GetComponent<Oxygen>().SetValue( 0.02f );

			EngineHost.Run( 2f );
			Assert.True( Screen<CutscenePhase6Death>( "CutscenePhase6Death" ).isActive );
			EngineHost.Run( 7f );

			Assert.NotNull( Control( "YOU RAN OUT OF OXYGEN" ) );
			Click( Control( "TRY AGAIN" ).rect.center );
			EngineHost.Step();
			Assert.True( Screen<Phase6>( "Phase6" ).isActive );
			// The retry moves the player back to the origin.
			Assert.Equal( Vector3.zero, GameObject.FindGameObjectWithTag( "Player" ).transform.position );
		}

		[Fact]
		public void RopePulledPastItsBreakForceBreaksInTwoHalves()
		{
			// Two kinematic spring joints 4 apart, each linked to an end node, hold a five-node
			// rope with gravity off.
			EngineHost.Reset();
			SpringJoint start = new GameObject( "Start" ).AddComponent<SpringJoint>();
			SpringJoint end = new GameObject( "End" ).AddComponent<SpringJoint>();
			end.transform.position = new Vector3( 0, 0, 4 );
			start.rigidbody.isKinematic = end.rigidbody.isKinematic = true;
			start.spring = end.spring = 30;
			var rope = new Rope( start, end, 5 );
			rope.UseGravity = false;
			rope.Mass = 0.05f;
			start.connectedBody = rope.Nodes[0].rigidbody;
			end.connectedBody = rope.Nodes[4].rigidbody;
			List<Transform> first = null, second = null;
			// Broken passes the two halves of the rope, and the handler records them.
			rope.Broken += ( a, b ) => { first = a; second = b; };

			EngineHost.Run( 1f );
			Assert.Null( first );
			// Moving the end from z 4 to z 10 stretches the rope until it breaks; the halves must
			// be non-empty and, joined in order, equal the rope's nodes.
			end.transform.position = new Vector3( 0, 0, 10 );
			EngineHost.Run( 1f );

			Assert.NotNull( first );
			Assert.NotEmpty( first );
			Assert.NotEmpty( second );
			Assert.Equal( rope.Nodes, first.Concat( second ) );
		}
	}
}
