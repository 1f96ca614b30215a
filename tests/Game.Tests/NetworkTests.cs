/*
 * Sets up the networked tests. Each instance starts a fresh relay and game server on free ports
 * with a temporary JSON store, points Photon and web calls at them and loads the resources
 * localization. Dispose disconnects every client, stops both servers, deletes the store and clears
 * the shared settings. The helpers create active Photon clients, feed shell commands, read
 * repainted text and step frames until a condition holds.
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
	/// What the lobby and round tests share: the game server and Photon relay stand-ins started on free
	/// loopback ports, Photon clients, the player's typed commands, and waits that run frames.
	public abstract class NetworkTests : IDisposable
	{
		readonly PhotonRelay.Relay relay = new PhotonRelay.Relay();
		/// <summary>
		/// A GUID-named file in the temp folder gives each instance its own store.
		/// </summary>
		protected readonly BackendServer server = new BackendServer( BackendServer.FreePort(), Path.Combine( Path.GetTempPath(), Guid.NewGuid() + ".json" ), BackendServer.HASH_KEY );
		readonly List<NetworkingPeer> clients = new List<NetworkingPeer>();
		readonly Player.Shell shell = new Player.Shell( TextWriter.Null );
		protected readonly List<string> log = new List<string>();

		protected NetworkTests()
		{
			EngineHost.LogWritten += log.Add;
			EngineHost.Reset();
			SessionManager.DestroySession();
			relay.Start( 0 );
			PhotonNetwork.ServerPort = relay.port;
			server.Start();
			Web.baseUrl = server.url;
			LocalizationStart.Run( "Localization/index", null, null );
		}

		public virtual void Dispose()
		{
			EngineHost.LogWritten -= log.Add;
			foreach( NetworkingPeer c in clients ) c.Disconnect();
			relay.Stop();
			server.Dispose();
			File.Delete( server.file );
			Web.baseUrl = string.Empty;
			PhotonNetwork.networkingPeer = null;
		}

		protected static void Until( Func<bool> done )
		{
			Stopwatch watch = Stopwatch.StartNew();
			while( !done() )
			{
				// Fails after 30 seconds instead of hanging; each pass runs one frame and sleeps 1
				// ms.
				Assert.True( watch.ElapsedMilliseconds < 30000, "timed out" );
				EngineHost.Step();
				Thread.Sleep( 1 );
			}
		}

		protected NetworkingPeer Client( string name )
		{
			var client = new NetworkingPeer();
			clients.Add( client );
			// Replaces the previous active peer, so static PhotonNetwork calls act for this client
			// until it is reassigned.
			PhotonNetwork.networkingPeer = client;
			PhotonNetwork.playerName = name;
			return client;
		}

		protected void Run( params string[] lines ) { foreach( string line in lines ) shell.Run( line ); }

		protected static string[] Shown() { return GUI.lastRepaint.Select( c => c.text ).ToArray(); }
	}
}
