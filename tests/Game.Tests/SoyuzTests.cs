/*
 * Drives the Soyuz mission scene through the test host and checks its flow: loading from the
 * mission select, debris damage leading to the death screen and its two answers, debris detail
 * switching by distance, and reaching the target. Most tests call StartMission first, which loads
 * the scene and sets the shared static astronaut field that Park and HitBy read, so those helpers
 * only work after it. Debris pieces are moved by hand rather than flown, and assertions read the
 * last GUI repaint through TestKit's Control and Screen lookups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
	public class SoyuzTests
	{
		/// <summary>
		/// Set by StartMission to the object tagged Player; it is static, so a test that skips
		/// StartMission must not call Park or HitBy.
		/// </summary>
		static GameObject astronaut;

		/// Loads the mission, skips the intro, closes the goal and parks the astronaut away from the debris field.
		static void StartMission()
		{
			Load( "SinglePlayerSoyuzMission" );
			Click( Control( "SKIP" ).rect.center );
			EngineHost.Run( 1f );
			Click( new Vector2( 640, 360 ) );
			EngineHost.Step();
			// Fails here if the skip and goal clicks did not leave the Phase9 screen running.
			Assert.True( Screen<Phase9>( "Phase9" ).isActive );
			astronaut = GameObject.FindGameObjectWithTag( "Player" );
			Park( new Vector3( 0, 0, -200 ) );
		}

		static void Park( Vector3 position )
		{
			astronaut.transform.position = position;
			// Zeroing the velocity keeps the astronaut from drifting off the parked point during
			// the next Run.
			astronaut.GetComponent<Rigidbody>().velocity = Vector3.zero;
		}

		static Phase9DebrisLOD[] Debris()
		{
			return GameObject.Find( "DebrisField" ).GetComponentsInChildren<Phase9DebrisLOD>();
		}

		/// Moves a debris piece onto the astronaut and lets it grow into view and collide.
		static void HitBy( Phase9DebrisLOD piece, float seconds )
		{
			piece.transform.position = astronaut.transform.position;
			EngineHost.Run( seconds );
			// Lifting the piece 300 units after the run keeps it from hitting again on later
			// steps.
			piece.transform.position += Vector3.up * 300f;
		}

		static bool Shown( Phase9DebrisLOD piece, string detail )
		{
			// Single throws unless exactly one child renderer ends with the suffix, so a piece
			// with a missing or doubled detail mesh fails the test.
			return piece.GetComponentsInChildren<Renderer>().Single( r => r.name.EndsWith( detail ) ).enabled;
		}

		[Fact]
		public void SoyuzButtonOfTheMissionSelectLoadsTheMission()
		{
			Load( "MainMenu" );
			// Goes straight to the mission select through the ScreenManager on the SpaghettiRoot
			// object instead of clicking through the menu.
			GameObject.FindGameObjectWithTag( "SpaghettiRoot" ).GetComponent<ScreenManager>().JumpToScreen( "StoryModeMissionSelect" );
			EngineHost.Step();

			Click( Control( "SOYUZ CONTROL" ).rect.center );
			EngineHost.Run( 2f );

			Assert.Equal( "SinglePlayerSoyuzMission", Application.loadedLevelName );
			Assert.True( Screen<SoyuzIntroCutscene>( "SoyuzIntroCutscene" ).isActive );
		}

		[Fact]
		public void DamageReachingTheAllowedCountSendsFailAndRetryReloadsTheMission()
		{
			StartMission();
			Phase9DebrisLOD[] debris = Debris();
			Assert.True( debris.Length >= 20 );
			Assert.NotNull( Control( "0%" ) );

			HitBy( debris[0], 0.3f );
			Assert.NotNull( Control( "50%" ) );
			// The test expects this second hit, only 0.3 s after the first, to leave the display
			// at 50% and Phase9 running.
			HitBy( debris[1], 0.3f );
			Assert.NotNull( Control( "50%" ) );
			Assert.True( Screen<Phase9>( "Phase9" ).isActive );

			// Waiting 1.2 s first lets the third hit count, and two counted hits end Phase9 and
			// open Phase9Death.
			EngineHost.Run( 1.2f );
			HitBy( debris[2], 0.3f );
			Assert.False( Screen<Phase9>( "Phase9" ).isActive );
			Assert.True( Screen<Phase9Death>( "Phase9Death" ).isActive );
			// The 4.5 s run gives the death screen time to show its message and answers.
			EngineHost.Run( 4.5f );
			Assert.NotNull( Control( "THE DEBRIS WRECKED YOUR SUIT" ) );

			Click( Control( "TRY AGAIN" ).rect.center );
			EngineHost.Run( 1f );
			Assert.Equal( "SinglePlayerSoyuzMission", Application.loadedLevelName );
			Assert.True( Screen<SoyuzIntroCutscene>( "SoyuzIntroCutscene" ).isActive );
		}

		[Fact]
		public void MainMenuAnswerOfTheDeathScreenLoadsTheMenu()
		{
			StartMission();
			Phase9DebrisLOD[] debris = Debris();
			// Two hits separated by 1.2 s plus 1 s both count, which opens the death screen; the
			// 4.5 s run then waits for its answers.
			HitBy( debris[0], 1.2f );
			EngineHost.Run( 1f );
			HitBy( debris[1], 1.2f );
			EngineHost.Run( 4.5f );

			Click( Control( "MAIN MENU" ).rect.center );
			EngineHost.Run( 1f );

			Assert.Equal( "MainMenu", Application.loadedLevelName );
		}

		[Fact]
		public void DebrisHittingTheAstronautOnTheDeathScreenMakesNoImpact()
		{
			StartMission();
			Phase9DebrisLOD[] debris = Debris();
			HitBy( debris[0], 1.2f );
			EngineHost.Run( 1f );
			HitBy( debris[1], 1.2f );
			Assert.True( Screen<Phase9Death>( "Phase9Death" ).isActive );
			// Counts ImpactFX particle systems once the death screen is up; the later hit must not
			// add one.
			int impacts = Object.FindObjectsOfType<ParticleSystem>().Count( p => p.name.StartsWith( "ImpactFX" ) );

			EngineHost.Run( 1f );
			HitBy( debris[2], 1.2f );

			Assert.Equal( impacts, Object.FindObjectsOfType<ParticleSystem>().Count( p => p.name.StartsWith( "ImpactFX" ) ) );
		}

		[Fact]
		public void DeathScreenOpenedBeforeTheAstronautSpawnsAsksOnceHeSpawns()
		{
			Load( "SinglePlayerSoyuzMission" );
			// No Player-tagged object exists right after load, so the death screen opens before
			// the astronaut spawns.
			Assert.Null( GameObject.FindGameObjectWithTag( "Player" ) );

			GameObject.FindGameObjectWithTag( "SpaghettiRoot" ).GetComponent<ScreenManager>().JumpToScreen( "Phase9Death" );
			EngineHost.Run( 4.5f );

			Assert.NotNull( Control( "THE DEBRIS WRECKED YOUR SUIT" ) );
			// The astronaut spawns during the run and is expected to come in with input disabled
			// while the death screen asks.
			Assert.False( GameObject.FindGameObjectWithTag( "Player" ).GetComponent<AstronautInputController>().enabled );
		}

		[Fact]
		public void LODManagerSwitchesAPieceByItsDistanceToThePlayer()
		{
			StartMission();
			Phase9DebrisLOD piece = Debris()[0];
			Collider collider = piece.GetComponent<Collider>();
			// Each row puts the piece straight ahead at a distance and gives which detail shows
			// and whether the collider is on, e.g. at 50 only _Low, at 30 only _High, at 4 _High
			// plus the collider; the second 100 checks it switches back off.
			var expected = new[] {
				( distance: 100f, low: false, high: false, solid: false ),
				( distance: 50f, low: true, high: false, solid: false ),
				( distance: 30f, low: false, high: true, solid: false ),
				( distance: 100f, low: false, high: false, solid: false ),
				( distance: 4f, low: false, high: true, solid: true ) };

			foreach ( var e in expected )
			{
				piece.transform.position = astronaut.transform.position + astronaut.transform.forward * e.distance;
				EngineHost.Run( 0.1f );
				Assert.Equal( e.low, Shown( piece, "_Low" ) );
				Assert.Equal( e.high, Shown( piece, "_High" ) );
				Assert.Equal( e.solid, collider.enabled );
				// A Waypoint child is expected only under 25 units, so only the 4-unit row has
				// one.
				Assert.Equal( e.distance < 25f, piece.GetComponentInChildren<Waypoint>() != null );
			}
			Assert.True( piece.Moving );
		}

		[Fact]
		public void ReachingTheTargetPlaysTheOutroAndReturnsToTheMenuNotUnderItsFade()
		{
			StartMission();
			var log = new List<string>();
			// Kept in a variable so the finally block can detach the same delegate and later
			// tests' logs stay out of this list.
			System.Action<string> listen = log.Add;
			EngineHost.LogWritten += listen;
			try
			{
				Park( GameObject.FindGameObjectWithTag( "Target" ).transform.position );
				EngineHost.Run( 1.5f );

				Assert.False( Screen<Phase9>( "Phase9" ).isActive );
				Assert.True( Screen<Phase9Outro>( "Phase9Outro" ).isActive );
				// The 40.5 s run covers the outro; by its end the completion log line must be
				// written and MainMenu loaded.
				EngineHost.Run( 40.5f );
				Assert.Contains( log, l => l.Contains( "Singleplayer_mission3_Completed" ) );
				Assert.Equal( "MainMenu", Application.loadedLevelName );
				Click( new Vector2( 640, 360 ) );
				EngineHost.Run( 2f );
				Assert.NotNull( Control( "STORY MODE" ) );
				// A black control at x -10 left in the repaint would mean the outro's fade still
				// covers the menu.
				Assert.DoesNotContain( GUI.lastRepaint, c => c.rect.x == -10 && c.value == "rgba(0,0,0,1)" );
			}
			finally { EngineHost.LogWritten -= listen; }
		}
	}
}
