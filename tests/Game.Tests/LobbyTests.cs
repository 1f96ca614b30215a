/*
 * Drives the multiplayer lobby through the player shell, using the local game server and Photon
 * relay set up by the base class. Rooms are created first by other clients. This player's client
 * then signs in, loads the lobby scene and waits until it has seen the expected number of rooms.
 * Clicks and typing go through shell commands, and screen text is read from the last repaint.
 * PhotonNetwork has one active peer, so the tests switch it by creating clients or by assigning it
 * directly.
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
	public class LobbyTests : NetworkTests
	{
		/// Another player's client creates a room through MultiplayerUtils, before this one opens the lobby.
		void RoomOf( string player, string room, string password )
		{
			// Client makes the new peer the active one, so the connect and create calls below act
			// for this other player.
			NetworkingPeer other = Client( player );
			PhotonNetwork.ConnectUsingSettings( PhotonConnection.MULTIPLAYER_VERSION );
			Until( () => other.insideLobby );
			MultiplayerUtils.CreateRoom( room, 8, password );
			// Waiting for room to be set ensures the room exists before the lobby client connects
			// and counts rooms.
			Until( () => other.room != null );
		}

		/// This player's client opens the lobby scene (signed in as name) and waits for the room list.
		NetworkingPeer OpenLobby( string name, int rooms )
		{
			ISessionLoader loader = SessionManager.GetSession( new SocialUser( name, name, "" ), SocialPlatform.Facebook );
			// Waits for a session under exactly this name and for the profanity filter to report
			// Ready.
			Until( () => SessionManager.hasSession && SessionManager.session.person.name == name && SessionManager.profanityFilter.status == ProfanityFilter.Status.Ready );
			// The peer gets an empty name, yet the assert below expects the signed-in name, which
			// therefore comes from the session and not from this call.
			NetworkingPeer me = Client( "" );
			Player.Scenes.Register();
			EngineHost.LoadScene( "MultiplayerLobby" );
			// rooms is the number created by RoomOf beforehand; the wait also needs the
			// join/create screen to be active.
			Until( () => PhotonNetwork.connected && me.roomList.Length == rooms && Screen<MultiplayerJoinCreateRoom>().isActive );
			EngineHost.Step();
			Assert.Equal( name, PhotonNetwork.player.name );
			return me;
		}

		static T Screen<T>() where T : InterfaceScreen { return GameObject.Find( typeof( T ).Name ).GetComponent<T>(); }

		/// <summary>
		/// Takes the centre of the link's layout rect and sends it as a shell command, so a centre
		/// of (100, 50) becomes "clickat 100 50".
		/// </summary>
		void ClickAt( Enum link ) { Vector2 c = GUIMaster.Get( link ).center; Run( "clickat " + c.x + " " + c.y ); }


		[Fact]
		public void JoinScreenSearchFindsTheRoomAnotherClientCreated()
		{
			RoomOf( "PILOT1", "ALPHA", "" );
			RoomOf( "ZULU", "BRAVO", "" );
			NetworkingPeer me = OpenLobby( "PILOT2", 2 );
			Assert.Equal( new[] { "ALPHA", "BRAVO" }, PhotonNetwork.GetRoomList().Select( r => r.name ).OrderBy( n => n ) );

			Run( "click join room" );
			Assert.True( Screen<MultiplayerJoinRoom>().isActive );
			Assert.Contains( "BRAVO", Shown() );
			ClickAt( GUILink_multiplayerjoinaroom.search_box );
			// Typing the creator's name in lower case keeps ALPHA and hides BRAVO, so the search
			// matches the creator without regard to case.
			Run( "type pilot1" );
			Assert.Contains( "ALPHA", Shown() );
			Assert.DoesNotContain( "BRAVO", Shown() );

			ClickAt( GUILink_multiplayerjoinaroom.selection_1 );
			Run( "click join room" );
			Until( () => Screen<EnterRoom>().isActive );
			Assert.Equal( "ALPHA", me.room.name );
			// The player list holds the creator first, then this player.
			Assert.Equal( new[] { "PILOT1", "PILOT2" }, me.playerList.Select( p => p.name ) );
		}

		[Fact]
		public void JoinScreenJoinsTheSelectedRoomAfterAnotherPlayerReordersTheList()
		{
			RoomOf( "PILOT1", "ALPHA", "" );
			RoomOf( "ZULU", "BRAVO", "" );
			NetworkingPeer me = OpenLobby( "PILOT2", 2 );
			Run( "click join room" );
			// BRAVO is selected in the second row before the list reorders; the later join must
			// still reach BRAVO.
			ClickAt( GUILink_multiplayerjoinaroom.selection_2 );

			// A third player joins BRAVO, which now sorts first, as the most players.
			NetworkingPeer third = Client( "ECHO" );
			PhotonNetwork.ConnectUsingSettings( PhotonConnection.MULTIPLAYER_VERSION );
			Until( () => third.roomList.Length == 2 );
			PhotonNetwork.JoinRoom( third.roomList.First( r => r.name == "BRAVO" ) );
			// Stopping the third client's queue and handing the active peer back to me makes the
			// following waits and clicks act for this player again.
			third.isMessageQueueRunning = false;
			PhotonNetwork.networkingPeer = me;
			// A count of 2 means ZULU plus ECHO, the update that moves BRAVO up the list.
			Until( () => me.roomList.Any( r => r.name == "BRAVO" && r.playerCount == 2 ) );
			EngineHost.Step();
			Run( "click join room" );
			Until( () => me.room != null );
			Assert.Equal( "BRAVO", me.room.name );
		}

		[Fact]
		public void PrivateRoomAsksForItsPasswordAndRefusesAWrongOne()
		{
			RoomOf( "PILOT1", "ALPHA", "pw" );
			NetworkingPeer me = OpenLobby( "PILOT2", 1 );
			Run( "click join room" );
			Assert.DoesNotContain( log, l => l.StartsWith( "[Exception]" ) );
			// A private room stays hidden until private_check is clicked.
			Assert.DoesNotContain( "ALPHA", Shown() );
			ClickAt( GUILink_multiplayerjoinaroom.private_check );
			ClickAt( GUILink_multiplayerjoinaroom.selection_1 );
			Run( "click join room" );
			Assert.Contains( "ENTER THE ROOM'S PASSWORD", Shown() );

			ClickAt( GUILink_passwordpopup.password_textfield );
			// The wait gives the failed join time to answer before the message is read.
			Run( "type wrong", "click join", "wait 1" );
			Assert.Contains( "WRONG PASSWORD", Shown() );
			Assert.Null( me.room );

			ClickAt( GUILink_passwordpopup.password_textfield );
			// Five backspaces clear the five letters of "wrong".
			for( int i = 0; i < 5; i++ ) Run( "key Backspace" );
			Run( "type pw", "click join" );
			Until( () => Screen<EnterRoom>().isActive );
			Assert.Equal( "ALPHA", me.room.name );
		}

		[Fact]
		public void CreateScreenMasksABadWordThenItsRoomTakesAnotherPlayer()
		{
			NetworkingPeer me = OpenLobby( "PILOT1", 0 );
			Run( "click create room" );
			ClickAt( GUILink_createroom.room_name_textfield );
			Run( "type damn ship", "click create room" );
			Until( () => Screen<NewRoom>().isActive );
			// The bad word is masked with four asterisks, and the name is upper-cased.
			Assert.Equal( "**** SHIP", me.room.name );
			Assert.True( PhotonNetwork.isMasterClient );

			NetworkingPeer other = Client( "PILOT2" );
			// After Client, this connect acts for PILOT2; the wait on me's player list shows that
			// the room took a second player.
			PhotonNetwork.ConnectUsingSettings( PhotonConnection.MULTIPLAYER_VERSION );
			Until( () => other.roomList.Length == 1 );
			PhotonNetwork.JoinRoom( other.roomList[0] );
			Until( () => me.playerList.Length == 2 );
		}

		[Fact]
		public void HubLeadsToTheLeaderboardBackAndPreviousToTheMainMenu()
		{
			SessionManager.GetSession( new SocialUser( "ACE", "ACE", "" ), SocialPlatform.Facebook );
			Until( () => SessionManager.hasSession );
			// A score of 120 is saved for ACE before the lobby opens, so the leaderboard has an
			// entry besides PILOT1.
			ISessionSaver saver = SessionManager.SaveSession( new SessionSaveData( 120, 3, 1 ) );
			Until( () => saver.status != SessionLoaderStatus.Loading );
			OpenLobby( "PILOT1", 0 );

			Run( "click leaderboards" );
			Until( () => Shown().Contains( "1 / 1" ) );
			// From ACE onward, empty texts and texts starting with '[' are dropped and six are
			// kept: two rows of three values, ACE with 1 and 120, then PILOT1 with 2 and 0.
			Assert.Equal( new[] { "ACE", "1", "120", "PILOT1", "2", "0" }, Shown().SkipWhile( t => t != "ACE" ).Where( t => t.Length > 0 && t[0] != '[' ).Take( 6 ) );
			Run( "click main menu" );
			Assert.True( Screen<MultiplayerJoinCreateRoom>().isActive );
			// Only back, pressed from the join/create screen, leaves the lobby for the MainMenu
			// scene.
			Run( "click back" );
			Assert.Equal( "MainMenu", Application.loadedLevelName );
		}
	}
}
