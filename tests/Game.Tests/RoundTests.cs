/*
 * Plays multiplayer rounds end to end. OpenRoom signs two players in on the backend, loads the
 * lobby scene as PILOT1, creates a room there and joins PILOT2 to it through a second Photon peer.
 * Both peers go through PhotonNetwork.networkingPeer, so any send as PILOT2 switches it to other
 * and then back to me. Tests wait with Until on active screens, shown texts and log lines, and
 * they change scores directly through StaticEventDispatcher. The last two tests build a room and a
 * StateSyncObject without the lobby scene, and check UnitySerializer with no network at all.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Backend;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// A room's round: this client plays the lobby scene as the master, another client joins through Photon only.
	public class RoundTests : NetworkTests
	{
		/// <summary>
		/// Kept so tests can swap PhotonNetwork.networkingPeer between the two; me is the master
		/// whose scene is being played.
		/// </summary>
		NetworkingPeer me, other;

		/// <summary>
		/// Looks up the scene object named exactly like the component type and returns that
		/// component, so it depends on that naming.
		/// </summary>
		static T Find<T>() where T : Component { return GameObject.Find( typeof( T ).Name ).GetComponent<T>(); }

		/// <summary>
		/// The social id and the name are both the given name. It waits until loading ends and the
		/// profanity filter is ready, then returns the backend person id.
		/// </summary>
		static int SignIn( string name )
		{
			ISessionLoader loader = SessionManager.GetSession( new SocialUser( name, name, "" ), SocialPlatform.Facebook );
			Until( () => loader.status != SessionLoaderStatus.Loading && SessionManager.profanityFilter.status == ProfanityFilter.Status.Ready );
			return loader.session.person.id;
		}

		/// PILOT1 creates room ALPHA in the lobby scene; PILOT2's client (signed in on the server too) joins it.
		/// The shelf keeps only the given mode (all if -1), each round lasting gameTime seconds.
		void OpenRoom( int mode = -1, double gameTime = 6.0 )
		{
			// PILOT2 signs in only to get its id for the room properties; PILOT1 signs in last, so
			// its session is the one SessionManager keeps.
			int pilot2 = SignIn( "PILOT2" );
			SignIn( "PILOT1" );
			me = Client( "" );
			Player.Scenes.Register();
			EngineHost.LoadScene( "MultiplayerLobby" );
			// Short waits make the lobby and briefing pass quickly, while the long results wait
			// keeps results on screen to be read.
			Player.SceneKit.Set( Find<NewRoom>(), "allPlayersReadyWaitTime", 1.0 );
			Player.SceneKit.Set( Find<Briefing>(), "DisplayBriefingTime", 0.5 );
			Player.SceneKit.Set( Find<Results>(), "defaultWaitTime", 60.0 );
			GameCartridgeShelf shelf = Find<GameCartridgeShelf>();
			// mode picks one entry of shelf.Games, so every round plays that cartridge; -1 keeps
			// them all. Every kept cartridge then gets the given gameTime.
			if( mode >= 0 ) shelf.Games = new[] { shelf.Games[mode] };
			foreach( GameCartridgeSettings game in shelf.Games )
				Player.SceneKit.Set( game.Prefab.GetComponent( typeof( IGameCartridge ) ), "gameTime", gameTime );
			// Once connected with the join/create screen active, one Step draws it before the
			// scripted clicks.
			Until( () => PhotonNetwork.connected && Find<MultiplayerJoinCreateRoom>().isActive );
			EngineHost.Step();
			Run( "click create room" );
			Vector2 c = GUIMaster.Get( GUILink_createroom.room_name_textfield ).center;
			// Clicks the name field, types the room name, and creates the room.
			Run( "clickat " + c.x + " " + c.y, "type alpha", "click create room" );
			Until( () => Find<NewRoom>().isActive );
			// Client makes PILOT2's peer the active one, so the properties and the connect below
			// belong to it; its properties carry PILOT2's backend id and zero win points.
			other = Client( "PILOT2" );
			PhotonNetwork.player.SetCustomProperties( new System.Collections.Hashtable { { "id", pilot2 }, { "winPoints", 0 } } );
			PhotonNetwork.ConnectUsingSettings( PhotonConnection.MULTIPLAYER_VERSION );
			// The other peer joins the only room it sees; the setup is done when the master lists
			// two players.
			Until( () => other.roomList.Length == 1 );
			PhotonNetwork.JoinRoom( other.roomList[0] );
			Until( () => me.playerList.Length == 2 );
			// The other client shares this process's scene, so it only sends.
			other.isMessageQueueRunning = false;
			// Every later call goes through the master again.
			PhotonNetwork.networkingPeer = me;
		}

		/// The other client says something in the chat, through the chat screen's view.
		void OtherSays( string text )
		{
			PhotonNetwork.networkingPeer = other;
			// A temporary view with the chat screen's view id lets the other peer call
			// ReceiveChatMessage on the master's chat; the view is destroyed only after the master
			// is the active peer again.
			var view = new GameObject( "OtherChat" ).AddComponent<PhotonView>();
			view.viewID = Find<ChatScreen>().GetComponent<PhotonView>().viewID;
			view.RPC( "ReceiveChatMessage", PhotonTargets.Others, PhotonNetwork.player, text );
			PhotonNetwork.networkingPeer = me;
			UnityEngine.Object.DestroyImmediate( view.gameObject );
		}

		[Fact]
		public void RoundRunsFromTheRoomLobbyThroughTheGameToTheSavedResults()
		{
			// Mode 0 with the default six-second rounds.
			OpenRoom( 0 );
			Until( () => Shown().Contains( "PILOT2" ) );
			Assert.Contains( "PILOT1", Shown() );
			Until( () => Find<Briefing>().isActive );
			Until( () => Find<GameConsole>().isActive );
			Until( () => UnityEngine.Object.FindObjectsOfType<MultiplayerAstronautObject>().Length == 1 );
			// Waits until the HUD shows SCORE and a time text starting with 0:0.
			Until( () => Shown().Contains( "SCORE" ) && Shown().Any( t => t.StartsWith( "0:0" ) ) );

			Vector2 chat = GUIMaster.Get( GUILink_hud.chat_button ).center;
			// The local player types "damn ship"; it must show masked as "**** ship" in the same
			// chat window as PILOT2's message.
			Run( "clickat " + chat.x + " " + chat.y, "click type a message", "type damn ship" );
			OtherSays( "hello pilot" );
			Until( () => Shown().Any( t => t.Contains( "hello pilot" ) ) );
			string window = Shown().First( t => t.Contains( "hello pilot" ) );
			Assert.Contains( "**** ship", window );
			Assert.Contains( "PILOT2", window );

			// Scores 3 for PILOT2 and 1 for PILOT1; the test then waits for results and for the
			// master's log line that scores were saved.
			StaticEventDispatcher.Invoke( new MultiplayerRequestScoreChange( other.player.ID, 3, 1.0, true ) );
			StaticEventDispatcher.Invoke( new MultiplayerRequestScoreChange( me.player.ID, 1, 0.5, true ) );
			Until( () => Find<Results>().isActive );
			Until( () => log.Contains( "[Log] [MASTERCLIENT] Saved scores to backend." ) );
			Until( () => Shown().Contains( "1/1" ) );
			// In the results, the text right after PILOT2 is its score 3.
			string[] ranked = Shown().SkipWhile( t => t != "PILOT2" ).ToArray();
			Assert.Equal( "3", ranked[1] );
			Assert.Contains( "PILOT1", ranked );

			// The backend leaderboard then lists PILOT2 before PILOT1, with win points 3 and 1.
			var board = new Leaderboard( 5 );
			Until( () => board.status == Leaderboard.Status.Ready );
			Assert.Equal( new[] { "PILOT2", "PILOT1" }, Enumerable.Range( 0, 2 ).Select( i => board.currentPage[i].person.name ) );
			Assert.Equal( new[] { 3, 1 }, Enumerable.Range( 0, 2 ).Select( i => board.currentPage[i].winPoints ) );
		}
	

		[Fact]
		public void InGamePlayerListShowsTheRoomsPlayersRankedByScore()
		{
			// Sixty-second rounds keep the round running for the whole test.
			OpenRoom( 0, 60.0 );
			Until( () => Find<GameConsole>().isActive );
			StaticEventDispatcher.Invoke( new MultiplayerRequestScoreChange( other.player.ID, 2, 1.0, true ) );
			Vector2 icon = GUIMaster.Get( GUILink_multiplayerlistofplayers.list_of_player_icon_collider ).center;
			Run( "clickat " + icon.x + " " + icon.y );
			Until( () => Shown().Contains( "1/1" ) );
			// After PILOT2 scores 2, the seven texts following NEXT start with PILOT2's row ranked
			// first and run into PILOT1's row.
			Assert.Equal( new[] { "1", "PILOT2", "[photoFrame]", "", "2", "2", "PILOT1" }, Shown().SkipWhile( t => t != "NEXT" ).Skip( 1 ).Take( 7 ) );
			Run( "click close" );
			Assert.DoesNotContain( "LIST OF PLAYERS", Shown() );
		}

		[Fact]
		public void PlayerListOpenWhenTheRoundEndsGivesTheWaypointMarkersBackNextRound()
		{
			// Three-second rounds and a one-second results wait make the round end with the player
			// list still open and the next round begin.
			OpenRoom( 0, 3.0 );
			Player.SceneKit.Set( Find<Results>(), "defaultWaitTime", 1.0 );
			Until( () => Find<GameConsole>().isActive && Shown().Contains( "[waypoint_marker]" ) );
			Vector2 icon = GUIMaster.Get( GUILink_multiplayerlistofplayers.list_of_player_icon_collider ).center;
			Run( "clickat " + icon.x + " " + icon.y );
			// An open player list hides the waypoint markers; they must come back half a second
			// into the next round.
			Assert.DoesNotContain( "[waypoint_marker]", Shown() );
			Until( () => Find<Results>().isActive );
			Until( () => Find<GameConsole>().isActive && Shown().Contains( "SCORE" ) );
			Run( "wait 0.5" );
			Assert.Contains( "[waypoint_marker]", Shown() );
		}

		[Fact]
		public void CubeRaceScoresThePlayerWhoFliesIntoTheCube()
		{
			OpenRoom( 1, 60.0 );
			Until( () => Find<GameConsole>().isActive );
			Until( () => UnityEngine.Object.FindObjectsOfType<MultiplayerAstronautObject>().Length == 1 );
			// In mode 1, nine seconds of forward thrust fly the astronaut into the cube for one
			// point.
			Run( "axis Vertical_2 1", "wait 9" );
			Assert.Equal( 1, Find<StateSyncObject>().GetScoreByID( me.player.ID ).ScoreTotal );
		}

		[Fact]
		public void CameraFollowsThisClientsAstronautFromItsSpawnNotAnotherPlayers()
		{
			OpenRoom( 1, 60.0 );
			// Another player's astronaut is in the scene first, tagged Player as every network copy is.
			var remote = new GameObject( "RemoteAstronaut" ) { tag = "Player" };
			remote.AddComponent<Rigidbody>().useGravity = false;
			// Forty units away, far enough that the camera being within 4 of the local astronaut
			// tells the two apart.
			remote.transform.position = new Vector3( 40, 0, 0 );
			Until( () => Find<GameConsole>().isActive );
			Until( () => UnityEngine.Object.FindObjectsOfType<MultiplayerAstronautObject>().Length == 1 );
			Run( "wait 0.5" );

			Vector3 mine = UnityEngine.Object.FindObjectOfType<MultiplayerAstronautObject>().transform.position;
			Assert.True( Vector3.Distance( Camera.main.transform.position, mine ) < 4f );
			Assert.DoesNotContain( log, l => l.StartsWith( "[Exception]" ) );
		}

		[Fact]
		public void RescueScoresTheTargetTowedFromWhereItFloatsToTheAirlock()
		{
			OpenRoom( 2, 60.0 );
			Until( () => Find<GameConsole>().isActive );
			// Mode 2 starts with two rescue targets; forward thrust attaches one of them to this
			// player.
			Until( () => UnityEngine.Object.FindObjectsOfType<MultiplayerRescueTarget>().Length == 2 );
			Run( "axis Vertical_2 1" );
			Until( () => UnityEngine.Object.FindObjectsOfType<MultiplayerRescueTarget>().Any( t => t.AttachedOwnerId == me.player.ID ) );
			MultiplayerRescueTarget towed = UnityEngine.Object.FindObjectsOfType<MultiplayerRescueTarget>().Single( t => t.AttachedOwnerId == me.player.ID );
			Assert.True( GameObject.Find( "TowedBuddy(Clone)" ) );
			Until( () => Find<StateSyncObject>().GetScoreByID( me.player.ID ).ScoreTotal == 1 );
			Assert.True( towed.transform.position.z > 15f, "the target follows the towed buddy" );
			// Once the rescue is scored, the target is marked REMOVED, the towed buddy's copy is
			// destroyed and a third target exists.
			Assert.Equal( MultiplayerRescueTarget.REMOVED, towed.AttachedOwnerId );
			Assert.False( GameObject.Find( "TowedBuddy(Clone)" ) );
			Assert.Equal( 3, UnityEngine.Object.FindObjectsOfType<MultiplayerRescueTarget>().Length );
		}

		[Fact]
		public void RescueTargetHandedBetweenTwoOtherPlayersKeepsOneRopeToIt()
		{
			OpenRoom( 2, 60.0 );
			Until( () => UnityEngine.Object.FindObjectsOfType<MultiplayerRescueTarget>().Length == 2 && UnityEngine.Object.FindObjectsOfType<MultiplayerAstronautObject>().Length == 1 );
			// Ropes are counted before two fake astronauts are announced for players 7 and 8.
			// Handing the target from 7 to 8 within one frame must leave exactly one new rope
			// after the Step.
			int ropes = UnityEngine.Object.FindObjectsOfType<LineRenderer>().Length;
			MultiplayerRescueTarget target = UnityEngine.Object.FindObjectsOfType<MultiplayerRescueTarget>()[0];
			foreach( int id in new[] { 7, 8 } )
			{
				var astronaut = new GameObject( "Astronaut" + id );
				// Photon treats a view id divided by MAX_VIEW_IDS as its owner, so this first id
				// in player id's block marks the view as that player's.
				astronaut.AddComponent<PhotonView>().viewID = id * PhotonNetwork.MAX_VIEW_IDS + 1;
				StaticEventDispatcher.Invoke( new MultiplayerObjectSpawned( astronaut, id ) );
			}
			target.AttachedOwnerId = 7;
			target.AttachedOwnerId = 8;
			EngineHost.Step();
			Assert.Equal( ropes + 1, UnityEngine.Object.FindObjectsOfType<LineRenderer>().Length );
		}

		[Fact]
		public void PlayerOutOfOxygenLosesAPointAndRespawnsAboveItsSpawn()
		{
			OpenRoom( 0, 60.0 );
			Until( () => Find<GameConsole>().isActive );
			Until( () => UnityEngine.Object.FindObjectsOfType<MultiplayerAstronautObject>().Length == 1 );
			GameObject first = UnityEngine.Object.FindObjectOfType<MultiplayerAstronautObject>().gameObject;
			// With zero oxygen, the astronaut is destroyed within a second and the score drops to
			// -1; eleven seconds later a new one stands at (-7, 0, 0).
			Find<Oxygen>().SetValue( 0f );
			EngineHost.Run( 1f );
			Assert.False( first );
			Assert.Equal( -1, Find<StateSyncObject>().GetScoreByID( me.player.ID ).ScoreTotal );
			EngineHost.Run( 11f );
			MultiplayerAstronautObject again = UnityEngine.Object.FindObjectOfType<MultiplayerAstronautObject>();
			Assert.NotNull( again );
			Assert.Equal( new Vector3( -7f, 0f, 0f ), again.transform.position );
		}

		[Fact]
		public void SpectatorsNextPlayerLabelFollowsTheOtherPlayersAstronaut()
		{
			OpenRoom( 0, 60.0 );
			Until( () => Find<GameConsole>().isActive );
			Until( () => UnityEngine.Object.FindObjectsOfType<MultiplayerAstronautObject>().Length == 1 );
			// The other peer spawns an astronaut at (20, 0, 0). Once this player runs out of
			// oxygen, the camera is far from it until next player is clicked, and within 10 of it
			// 1.5 seconds after the click.
			PhotonNetwork.networkingPeer = other;
			PhotonNetwork.Instantiate( "MultiplayerAstronaut", new Vector3( 20f, 0f, 0f ), Quaternion.identity, 0 );
			PhotonNetwork.networkingPeer = me;
			Find<Oxygen>().SetValue( 0f );
			Until( () => Shown().Contains( "NEXT PLAYER" ) );
			Assert.True( Vector3.Distance( Camera.main.transform.position, new Vector3( 20f, 0f, 0f ) ) > 10f );
			Run( "click next player", "wait 1.5" );
			Assert.True( Vector3.Distance( Camera.main.transform.position, new Vector3( 20f, 0f, 0f ) ) < 10f );
		}

		[Fact]
		public void MasterAddsAndSetsScoresAndRanksTiesByTheEarlierLastScoreThenById()
		{
			// Builds room R through Photon alone, A creating and B joining as in OpenRoom; the
			// StateSyncObject below gets view id 1.
			me = Client( "A" );
			PhotonNetwork.ConnectUsingSettings( PhotonConnection.MULTIPLAYER_VERSION );
			Until( () => me.insideLobby );
			PhotonNetwork.CreateRoom( "R", true, true, 4 );
			Until( () => me.room != null );
			other = Client( "B" );
			PhotonNetwork.ConnectUsingSettings( PhotonConnection.MULTIPLAYER_VERSION );
			Until( () => other.roomList.Length == 1 );
			PhotonNetwork.JoinRoom( other.roomList[0] );
			Until( () => me.playerList.Length == 2 );
			other.isMessageQueueRunning = false;
			PhotonNetwork.networkingPeer = me;
			var go = new GameObject( "StateSyncObject" );
			go.AddComponent<PhotonView>().viewID = 1;
			var sync = go.AddComponent<StateSyncObject>();
			int a = me.player.ID, b = other.player.ID;
			List<PlayerScore> announced = null;
			// Records the list each MultiplayerScoreChanged carries; unsubscribed in finally so
			// later tests don't feed it.
			Action<MultiplayerScoreChanged> seen = m => announced = m.PlayerScores;
			StaticEventDispatcher.Subscribe( seen );
			try
			{
				Assert.Equal( new[] { a, b }, sync.GetPlayerRanking() );
				// With no flag the change sets the total, and with true it adds: b is set to 5 at
				// 7.0, a adds 2 and 1 for 3 with last time 6.0, then b is set to 3 at 8.0.
				StaticEventDispatcher.Invoke( new MultiplayerRequestScoreChange( b, 5, 7.0 ) );
				Assert.Equal( new[] { b, a }, sync.GetPlayerRanking() );
				StaticEventDispatcher.Invoke( new MultiplayerRequestScoreChange( a, 2, 5.0, true ) );
				StaticEventDispatcher.Invoke( new MultiplayerRequestScoreChange( a, 1, 6.0, true ) );
				StaticEventDispatcher.Invoke( new MultiplayerRequestScoreChange( b, 3, 8.0 ) );
				Assert.Equal( 3, sync.GetScoreByID( a ).ScoreTotal );
				Assert.Equal( 3, sync.GetScoreByID( b ).ScoreTotal );
				Assert.Same( sync.PlayerScores, announced );
				// Tied at 3, a ranks first because its last score came earlier, 6.0 against 8.0.
				Assert.Equal( new[] { a, b }, sync.GetPlayerRanking() );
				StaticEventDispatcher.Invoke( new MultiplayerRequestScoreChange( b, 3, 6.0 ) );
				// With b's last time also 6.0, the tie falls to id and a stays first.
				Assert.Equal( new[] { a, b }, sync.GetPlayerRanking() );
				StaticEventDispatcher.Invoke( new MultiplayerRequestScoreChange( b, 0, 1.0, true ) );
				// b adding 0 at 1.0 moves its last time to 1.0, so b leads, and GetPlayerPlace
				// gives a, now second, the place 1.
				Assert.Equal( new[] { b, a }, sync.GetPlayerRanking() );
				Assert.Equal( 1, sync.GetPlayerPlace( a ) );
			}
			finally
			{
				StaticEventDispatcher.Unsubscribe( seen );
			}
		}

		[Fact]
		public void SerializerReadsBackTheValuesTheGameWritesInOrderAndNotPastTheEnd()
		{
			// Values read back in the order written; one more read past the end throws, and after
			// Clear a single int takes 4 bytes.
			var writer = new UnitySerializer();
			writer.Serialize( 7 );
			writer.Serialize( 3.25 );
			writer.Serialize( new Vector3( 1f, -2f, 3.5f ) );
			writer.Serialize( new Quaternion( 0f, 0.6f, 0f, 0.8f ) );
			writer.Serialize( -0.5f );
			var reader = new UnitySerializer { ByteArray = writer.ByteArray };
			Assert.Equal( 7, reader.DeserializeInt() );
			Assert.Equal( 3.25, reader.DeserializeDouble() );
			Assert.Equal( new Vector3( 1f, -2f, 3.5f ), reader.DeserializeVector3() );
			Assert.Equal( new Quaternion( 0f, 0.6f, 0f, 0.8f ), reader.DeserializeQuaternion() );
			Assert.Equal( -0.5f, reader.DeserializeFloat() );
			Assert.Throws<InvalidOperationException>( () => reader.DeserializeInt() );
			writer.Clear();
			writer.Serialize( 1 );
			Assert.Equal( 4, writer.ByteArray.Length );
		}
	}
}
