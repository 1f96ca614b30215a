/*
 * Tests the backend session layer against a local BackendServer. The constructor resets the
 * engine, drops any session, starts a server on a free port with a new temp JSON file and points
 * Web.baseUrl at it; Dispose stops the server, deletes the file and clears the url. Requests
 * finish as EngineHost.Step advances, so RunUntil steps until a condition holds or 600 frames
 * pass, then asserts it. SignIn requests a Facebook social user's session and requires the loader
 * to end in Done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Backend;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SessionTests : IDisposable
	{
		BackendServer server;

		public SessionTests()
		{
			EngineHost.Reset();
			SessionManager.DestroySession();
			server = Serve( BackendServer.HASH_KEY );
			Web.baseUrl = server.url;
		}

		public void Dispose()
		{
			server.Dispose();
			File.Delete( server.file );
			Web.baseUrl = string.Empty;
		}

		static BackendServer Serve( string key )
		{
			var s = new BackendServer( BackendServer.FreePort(), Path.Combine( Path.GetTempPath(), Guid.NewGuid() + ".json" ), key );
			s.Start();
			return s;
		}

		static void RunUntil( Func<bool> done )
		{
			// The 600-step cap makes a request that never finishes fail the assertion instead of
			// hanging the test.
			for( int i = 0; i < 600 && !done(); i++ ) EngineHost.Step();
			Assert.True( done() );
		}

		static Session SignIn( string id, string name )
		{
			ISessionLoader loader = SessionManager.GetSession( new SocialUser( id, name, "" ), SocialPlatform.Facebook );
			RunUntil( () => loader.status != SessionLoaderStatus.Loading );
			Assert.Equal( SessionLoaderStatus.Done, loader.status );
			return loader.session;
		}

		[Fact]
		public void SignInCreatesSessionAndRaisesObtained()
		{
			Session obtained = null;
			Action<Session> seen = s => obtained = s;
			SessionManager.onSessionObtained += seen;
			Session first = SignIn( "ana-1", "Ana" );
			SessionManager.onSessionObtained -= seen;

			Assert.Same( first, obtained );
			Assert.Same( first, SessionManager.session );
			Assert.False( first.isGuest );
			Assert.Equal( "Ana", first.person.name );
			// The same social id signs in to the same person id, and a different one gets a new
			// person.
			Assert.Equal( first.person.id, SignIn( "ana-1", "Ana" ).person.id );
			Assert.NotEqual( first.person.id, SignIn( "bo-2", "Bo" ).person.id );
		}

		[Fact]
		public void SaveMarksDirtyAndRefreshReadsSavedData()
		{
			SignIn( "ana-1", "Ana" );
			// Refresh returns null until a save marks the session dirty; after that, the refreshed
			// session becomes the current one and holds the saved win points and wins.
			Assert.Null( SessionManager.RefreshSession() );

			ISessionSaver saver = SessionManager.SaveSession( new SessionSaveData( 120, 3, 1 ) );
			RunUntil( () => saver.status != SessionLoaderStatus.Loading );
			Assert.True( SessionManager.session.dirty );

			ISessionLoader refresh = SessionManager.RefreshSession();
			RunUntil( () => refresh.status != SessionLoaderStatus.Loading );
			Assert.Same( refresh.session, SessionManager.session );
			Assert.Equal( 120, SessionManager.session.data.winPoints );
			Assert.Equal( 1, SessionManager.session.data.gamesWon );
			Assert.Equal( 0, SessionManager.session.data.gamesEndedLast );
		}

		[Fact]
		public void ResponseWithWrongSignatureIsRefused()
		{
			// A second server signs with another key; the request carries that key's signature,
			// and Web.ParseRequest must refuse the signed reply with RESPONSE_FAIL and log
			// "Corrupt server response".
			const string otherKey = "another key";
			var logs = new List<string>();
			Action<string> log = logs.Add;
			EngineHost.LogWritten += log;
			BackendServer other = Serve( otherKey );
			using( other )
			{
				string data = JSON.JsonEncode( new Hashtable { { "social_id", "ana-1" }, { "social_platform", "facebook" } } );
				var form = new WWWForm();
				form.AddField( "data", data );
				form.AddField( "signature", BackendServer.Sign( data, otherKey ) );
				var download = new WWW( other.url + "index.php?module=user&method=load", form );
				while( !download.isDone ) System.Threading.Thread.Sleep( 10 );

				Assert.Equal( Web.RESPONSE_FAIL, Web.ParseRequest( download ) );
			}
			File.Delete( other.file );
			EngineHost.LogWritten -= log;
			Assert.Contains( logs, l => l.Contains( "Corrupt server response" ) );
		}

		[Fact]
		public void ProfanityFilterMasksListedWordsAndL33t()
		{
			var filter = new ProfanityFilter();
			RunUntil( () => filter.status != ProfanityFilter.Status.Loading );

			// Listed words are masked in any case and in l33t spelling, while a longer word that
			// contains one is left as it is.
			Assert.Equal( "oh **** it", filter.FilterInput( "oh damn it" ) );
			Assert.Equal( "oh **** it", filter.FilterInput( "oh D4MN it" ) );
			Assert.Equal( "damnation", filter.FilterInput( "damnation" ) );
		}

		[Fact]
		public void LeaderboardPagesByWinPoints()
		{
			// Win points 10, 40 and 20 with two entries per page: page one holds B and C, and page
			// two holds A alone as entry number 3.
			int a = SignIn( "a", "A" ).person.id, b = SignIn( "b", "B" ).person.id, c = SignIn( "c", "C" ).person.id;
			ISessionSaver saver = SessionManager.BatchSaveSessions( new Dictionary<int, SessionSaveData> {
				{ a, new SessionSaveData( 10, 3, 3 ) }, { b, new SessionSaveData( 40, 3, 1 ) }, { c, new SessionSaveData( 20, 3, 2 ) } } );
			RunUntil( () => saver.status != SessionLoaderStatus.Loading );

			var board = new Leaderboard( 2 );
			RunUntil( () => board.status != Leaderboard.Status.Loading );
			Assert.Equal( 2, board.totalPages );
			Assert.Equal( new[] { "B", "C" }, new[] { board.currentPage[0].person.name, board.currentPage[1].person.name } );
			Assert.Equal( 0.5f, board.currentPage[1].rank );
			Assert.True( board.hasNextPage && !board.hasPrevPage );

			board.NextPage();
			// NextPage starts a load right away, so the status is Loading before any Step.
			Assert.Equal( Leaderboard.Status.Loading, board.status );
			RunUntil( () => board.status != Leaderboard.Status.Loading );
			Assert.Equal( 2, board.currentPageNumber );
			Assert.Equal( 1, board.currentPage.count );
			Assert.Equal( 3, board.currentPage[0].number );
			Assert.Equal( 10, board.currentPage[0].winPoints );
			Assert.True( board.hasPrevPage && !board.hasNextPage );
		}
	}
}
