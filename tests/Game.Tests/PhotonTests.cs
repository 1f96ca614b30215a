using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PhotonTests : IDisposable
	{
		public class Recorder : MonoBehaviour
		{
			public static List<string> seen = new List<string>();
			void Note(string what) { seen.Add(PhotonNetwork.playerName + " " + what); }
			void OnJoinedRoom() { Note("joined " + PhotonNetwork.room.name); }
			void OnPhotonCreateRoomFailed() { Note("create failed"); }
			void OnPhotonPlayerConnected(PhotonPlayer p) { Note("sees " + p.name); }
			void OnPhotonPlayerDisconnected(PhotonPlayer p) { Note("lost " + p.name); }
			void OnMasterClientSwitched(PhotonPlayer p) { Note("master " + p.name); }
			[RPC] void Hit(int n, PhotonMessageInfo info) { Note("hit " + n + " from " + info.sender.name); }
		}

		readonly PhotonRelay.Relay relay = new PhotonRelay.Relay();
		readonly List<NetworkingPeer> clients = new List<NetworkingPeer>();

		public PhotonTests()
		{
			EngineHost.Reset();
			Recorder.seen.Clear();
			relay.Start(0);
			PhotonNetwork.ServerPort = relay.port;
			new GameObject("recorder").AddComponent<Recorder>();
		}

		public void Dispose()
		{
			foreach (NetworkingPeer c in clients) c.Disconnect();
			relay.Stop();
			PhotonNetwork.networkingPeer = null;
		}

		static void Until(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(watch.ElapsedMilliseconds < 30000, "timed out");
				EngineHost.Step();
				Thread.Sleep(1);
			}
		}

		NetworkingPeer Use(NetworkingPeer client)
		{
			PhotonNetwork.networkingPeer = client;
			return client;
		}

		NetworkingPeer Connect(string name)
		{
			NetworkingPeer client = Use(new NetworkingPeer());
			clients.Add(client);
			PhotonNetwork.playerName = name;
			PhotonNetwork.ConnectUsingSettings("1.1.1");
			Until(() => client.insideLobby);
			return client;
		}

		NetworkingPeer JoinAs(string name, string room)
		{
			NetworkingPeer client = Connect(name);
			Until(() => client.roomList.Any(r => r.name == room));
			PhotonNetwork.JoinRoom(client.roomList.First(r => r.name == room));
			Until(() => client.room != null);
			return client;
		}

		[Fact]
		public void SecondClientFindsAndJoinsTheCreatedRoom()
		{
			NetworkingPeer a = Connect("PILOT1");
			MultiplayerUtils.CreateRoom("ALPHA", 8, "pw");
			Until(() => a.room != null);
			Assert.True(PhotonNetwork.isMasterClient);

			NetworkingPeer b = Connect("PILOT2");
			Until(() => b.roomList.Length == 1);
			RoomInfo listed = PhotonNetwork.GetRoomList()[0];
			Assert.Equal(new object[] { "ALPHA", 1, 8, "PILOT1", "pw" }, new object[] { listed.name, listed.playerCount, listed.maxPlayers, listed.customProperties["players"], listed.customProperties["password"] });
			Assert.False(MultiplayerUtils.IsRoomNameUnique("ALPHA"));
			MultiplayerUtils.CreateRoom("ALPHA", 8, "");
			Until(() => Recorder.seen.Contains("PILOT2 create failed"));

			PhotonNetwork.JoinRoom(listed);
			Until(() => Recorder.seen.Contains("PILOT1 sees PILOT2"));
			Assert.Contains("PILOT2 joined ALPHA", Recorder.seen);
			Assert.Equal(new[] { "PILOT1", "PILOT2" }, a.playerList.Select(p => p.name));
			Assert.Equal(new[] { "PILOT1", "PILOT2" }, b.playerList.Select(p => p.name));
			Assert.False(PhotonNetwork.isMasterClient);
			Assert.True(b.playerList[0].isMasterClient);
		}

		[Fact]
		public void RpcsReachTheRoomAndBufferedOnesALateJoiner()
		{
			var boxes = new Dictionary<string, GameObject>();
			NetworkingPeer a = Connect("A");
			PhotonNetwork.CreateRoom("R", true, true, 4);
			Until(() => a.room != null);
			NetworkingPeer b = JoinAs("B", "R");
			foreach (NetworkingPeer c in new[] { a, b })
				boxes[Use(c).player.name] = Box();

			Use(a);
			boxes["A"].GetPhotonView().RPC("Hit", PhotonTargets.All, 7);
			Until(() => Recorder.seen.Contains("B hit 7 from A"));
			Assert.Contains("A hit 7 from A", Recorder.seen);

			boxes["A"].SendMessage("OnClick");
			Until(() => !boxes["A"] && !boxes["B"]);

			NetworkingPeer c3 = Connect("C");
			boxes["C"] = Box();
			Until(() => c3.roomList.Length == 1);
			PhotonNetwork.JoinRoom(c3.roomList[0]);
			Until(() => !boxes["C"]);
			Assert.DoesNotContain(Recorder.seen, s => s.StartsWith("C hit"));
		}

		static GameObject Box()
		{
			var go = new GameObject("box");
			go.AddComponent<Recorder>();
			go.AddComponent<OnClickDestroy>().DestroyByRpc = true;
			go.GetPhotonView().viewID = 5;
			return go;
		}

		[Fact]
		public void LeavingPlayerTakesItsObjectsAndMastershipAlong()
		{
			var prefab = new GameObject("Probe");
			prefab.AddComponent<PhotonView>();
			EngineHost.RegisterPrefab("Probe", prefab);
			NetworkingPeer a = Connect("A");
			PhotonNetwork.CreateRoom("R", true, true, 4);
			Until(() => a.room != null);
			NetworkingPeer b = JoinAs("B", "R");

			Use(a);
			GameObject mine = PhotonNetwork.Instantiate("Probe", Vector3.one, Quaternion.identity, 0);
			int id = mine.GetPhotonView().viewID;
			PhotonView copy = null;
			Until(() => (copy = UnityEngine.Object.FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.viewID == id && v.gameObject != mine)) != null);
			Assert.Equal(new object[] { a.player.ID, false, Vector3.one }, new object[] { copy.ownerId, copy.isMine, copy.transform.position });

			Use(a);
			PhotonNetwork.LeaveRoom();
			Until(() => Recorder.seen.Contains("B master B"));
			Assert.Contains("B lost A", Recorder.seen);
			Until(() => !copy && !mine);
			Use(b);
			Assert.True(PhotonNetwork.isMasterClient);
		}
	}
}
