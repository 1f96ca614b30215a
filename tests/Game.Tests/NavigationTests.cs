/*
 * Tests walking, pathfinding and range events in the NavigationExample scene. Load resets the
 * engine, loads the scene, removes the walker's logging component unless asked to keep it,
 * subscribes a list to the engine log and runs one frame. Each test detaches that list again.
 * Paths are read as concatenated polygon names, and gates carrying BlockNavMeshPolygon are dropped
 * at a point to close the polygon there. The range tests subscribe the walker as activator and the
 * sleeper by hand, move the walker by its transform and count log lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class NavigationTests
	{
		/// The example scene: Ground A, B, C along x welded to Deck D, E, F beside them; the walker on A, the goal on C.
		static List<string> Load( bool withDriver )
		{
			EngineHost.Reset();
			Player.Scenes.Register();
			EngineHost.LoadScene( "NavigationExample" );
			if( !withDriver )
				Object.DestroyImmediate( Walker().GetComponent<NavigationExampleLog>() );
			var log = new List<string>();
			// LogWritten is static, so every test must detach log.Add, or the list keeps receiving
			// lines from later tests.
			EngineHost.LogWritten += log.Add;
			EngineHost.Step();
			return log;
		}

		static NavigationEntity Walker() { return GameObject.Find( "Walker" ).GetComponent<NavigationEntity>(); }

		static string Path()
		{
			List<IAStarNode> path = Walker().GetComponent<NavigationPathing>().GetPath( Walker(), GameObject.Find( "Goal" ).GetComponent<NavigationPoint>() );
			// A null path stays null; otherwise the names are joined, so polygons A, B and C give
			// "ABC".
			return path == null ? null : string.Concat( path.Select( p => ( (NavigationPolygon)p ).name ) );
		}

		static void Block( Vector3 at )
		{
			var gate = new GameObject( "Gate" + at.x );
			gate.transform.position = at;
			gate.AddComponent<BlockNavMeshPolygon>();
			// A tenth of a second of frames lets the new blocker take effect before the next
			// query.
			EngineHost.Run( 0.1f );
		}

		[Fact]
		public void ExampleScene_LogsPath_Reroute_RangeEvents_AndArrival()
		{
			List<string> log = Load( true );
			EngineHost.Run( 2f );
			EngineHost.LogWritten -= log.Add;
			string[] expected = { "Path from Walker to Goal: Ground.A > Ground.B > Ground.C", "clamped to (-4.9, 0.0, 0.0)", "Polygon B blocked",
				"Path from Walker to Goal: Ground.A > Deck.D > Deck.E > Deck.F > Ground.C", "Sleeper wakes: Walker", "Sleeper sleeps: Walker", "Walker reached the goal" };
			int at = 0;
			foreach( string e in expected )
			{
				// Searching from the last match checks that the expected lines appear in this
				// order, with other lines allowed between them.
				at = log.FindIndex( at, l => l.Contains( e ) );
				Assert.True( at >= 0, e );
			}
		}

		[Fact]
		public void Path_GoesThroughThreePolygons_ReroutesAcrossMeshes_AndIsNoneToABlockedOne()
		{
			var log = Load( false );
			EngineHost.LogWritten -= log.Add;
			var pathing = Walker().GetComponent<NavigationPathing>();
			Assert.Equal( "ABC", Path() );
			Assert.True( pathing.CanReach( new Vector3( 20, 0, 0 ) ) );
			new GameObject( "Ramp" ).AddComponent<NavigationMesh>();	// a mesh added at runtime keeps the registered navigators
			// Blocking B at x=10 moves the route onto Deck as ADEFC. Blocking at x=20 then leaves
			// no path to the goal. (20, 0, 0) becomes unreachable, while (20, 0, 10) on Deck stays
			// reachable.
			Block( new Vector3( 10, 0, 0 ) );
			Assert.Equal( "ADEFC", Path() );
			Block( new Vector3( 20, 0, 0 ) );
			Assert.Null( Path() );
			Assert.False( pathing.CanReach( new Vector3( 20, 0, 0 ) ) );
			Assert.True( pathing.CanReach( new Vector3( 20, 0, 10 ) ) );
		}

		[Fact]
		public void Walker_FollowedAcrossMeshes_NudgedBackOnTheMesh_AndOffItReachesNothing()
		{
			var log = Load( false );
			EngineHost.LogWritten -= log.Add;
			NavigationEntity walker = Walker();
			walker.position = new Vector3( 0, 0, 10 );
			EngineHost.Step();
			// At z=10 the walker stands on Deck, so currentMesh follows it across meshes.
			Assert.Equal( "Deck", walker.currentMesh.name );
			walker.position = Vector3.zero;
			EngineHost.Step();
			walker.keepOnMesh = true;
			walker.position = new Vector3( -8, 0, 0 );
			EngineHost.Step();
			// With keepOnMesh set, the move to x=-8 is pulled back to about -4.95, inside A.
			Assert.InRange( walker.position.x, -4.96f, -4.94f );
			Assert.Equal( "A", walker.currentPolygon.name );
			walker.keepOnMesh = false;
			// At z=-50 the walker is off both meshes, so nothing is reachable and there is no
			// second-best target.
			walker.position = new Vector3( 0, 0, -50 );
			EngineHost.Step();
			var pathing = walker.GetComponent<NavigationPathing>();
			Assert.False( pathing.CanReach( new Vector3( 20, 0, 0 ) ) );
			Assert.Null( pathing.GetSecondBest( GameObject.Find( "Goal" ).GetComponent<NavigationPoint>() ) );
		}

		[Fact]
		public void EdgeIntersect_IsNoneForALineEndingInside_AndARemovedPolygonIsNotTheClosest()
		{
			var log = Load( false );
			EngineHost.LogWritten -= log.Add;
			NavigationMesh ground = Walker().currentMesh;
			// The line from the origin to (2, 0, 0) ends inside the first polygon and so crosses
			// no edge.
			Assert.Null( ground.polygons[0].GetEdgeIntersect( new Line( Vector3.zero, new Vector3( 2, 0, 0 ) ), Walker() ) );
			ground.RemovePolygon( ground.polygons[0] );
			Assert.Equal( "B", ground.FindClosestPolygon( Walker() ).name );
		}

		[Fact]
		public void Move_IsClampedAtTheMeshEdge_AndAtABlockedPolygon()
		{
			var log = Load( false );
			EngineHost.LogWritten -= log.Add;
			NavigationEntity walker = Walker();
			NavigationMesh ground = walker.currentMesh;
			// ClampMoveVector returns the allowed move. A -8 move in x is cut to about -4.9, while
			// +8 is kept whole because B lies that way. With the last argument true, (-8, 0, 2) is
			// clamped in x but keeps almost all its z. After B is blocked, +8 stops near 4.9.
			Assert.InRange( ground.ClampMoveVector( walker, new Vector3( -8, 0, 0 ), false ).x, -4.91f, -4.88f );
			Assert.Equal( new Vector3( 8, 0, 0 ), ground.ClampMoveVector( walker, new Vector3( 8, 0, 0 ), false ) );
			Vector3 slid = ground.ClampMoveVector( walker, new Vector3( -8, 0, 2 ), true );
			Assert.InRange( slid.x, -4.91f, -4.88f );
			Assert.InRange( slid.z, 1.9f, 2f );
			Block( new Vector3( 10, 0, 0 ) );
			Assert.InRange( ground.ClampMoveVector( walker, new Vector3( 8, 0, 0 ), false ).x, 4.88f, 4.91f );
		}

		[Fact]
		public void RangeSystem_WakesTheSleeperWhenAnActivatorComesWithinItsRange_AndSleepsItWhenItLeaves()
		{
			var log = Load( false );
			var ranges = GameObject.Find( "RangeSystem" ).GetComponent<RangeSystem>();
			ranges.SubscribeActivator( Walker().GetComponent<RangeBase>() );
			ranges.SubscribeSleeper( GameObject.Find( "Sleeper" ).GetComponent<RangeBase>() );
			Walker().transform.position = new Vector3( 10, 0, 6.5f );
			EngineHost.Run( 0.1f );
			// z=7 is still in range, since no event is logged there; only the return to z=0 logs
			// the sleep, which gives two events.
			Walker().transform.position = new Vector3( 10, 0, 7 );
			EngineHost.Run( 0.1f );
			Walker().transform.position = new Vector3( 10, 0, 0 );
			EngineHost.Run( 0.1f );
			EngineHost.LogWritten -= log.Add;
			var events = log.Where( l => l.Contains( "Sleeper" ) ).ToList();
			Assert.Equal( 2, events.Count );
			Assert.Contains( "wakes: Walker within 4 at (10.0, 0.0, 6.5)", events[0] );
			Assert.Contains( "sleeps: Walker left at (10.0, 0.0, 0.0)", events[1] );
		}

		[Fact]
		public void RangeSystem_SleepsTheSleeperWhenAnActivatorInRangeUnsubscribes()
		{
			var log = Load( false );
			var ranges = GameObject.Find( "RangeSystem" ).GetComponent<RangeSystem>();
			var activator = Walker().GetComponent<RangeBase>();
			ranges.SubscribeActivator( activator );
			ranges.SubscribeSleeper( GameObject.Find( "Sleeper" ).GetComponent<RangeBase>() );
			Walker().transform.position = new Vector3( 10, 0, 6.5f );
			EngineHost.Run( 0.1f );
			// Unsubscribing an activator that is in range puts the sleeper to sleep at once and
			// logs the walker's last position.
			ranges.UnsubscribeActivator( activator );
			EngineHost.LogWritten -= log.Add;
			Assert.Contains( log, l => l.Contains( "Sleeper sleeps: Walker left at (10.0, 0.0, 6.5)" ) );
		}
	}
}
