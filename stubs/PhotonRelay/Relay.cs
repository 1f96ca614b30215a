// Stand-in for the Photon cloud: keeps the rooms and players of each game version, hands out player ids and
// relays RPCs, instantiations and destroys (the buffered ones to late joiners too), as newline-delimited
// JSON over TCP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace PhotonRelay
{
	/// <summary>
	/// Accepts loopback TCP clients, serving each on its own thread and handling every parsed line
	/// under the one gate lock, so rooms, players and caches change one message at a time. Rooms
	/// are matched by name within the game version sent in hello, actor numbers count up per room,
	/// and when the master leaves the lowest remaining actor takes over. Instantiations and
	/// buffered RPCs are kept in the room's cache and replayed to each joiner; they are dropped
	/// when their views are destroyed or their owner leaves, and scene instantiations are owned by
	/// 0. Lobby peers of that version get a new room list when a room is entered or left or its
	/// room properties are set.
	/// </summary>
	public class Relay
	{
		class Peer
		{
			public TcpClient tcp;
			public StreamWriter writer;
			public string version = "", name = "";
			public JsonObject props = new JsonObject();
			public bool inLobby;
			public Room room;
			public int actor;
		}

		class Room
		{
			public string name, version;
			public bool open, visible;
			public int maxPlayers, nextActor = 1, master;
			public JsonObject props = new JsonObject();
			public string[] lobbyProps = new string[0];
			public List<Peer> players = new List<Peer>();
			public List<Cached> cache = new List<Cached>();
		}

		class Cached
		{
			public int owner;
			public int[] views;
			public string line;
		}

		readonly object gate = new object();
		readonly List<Peer> peers = new List<Peer>();
		readonly List<Room> rooms = new List<Room>();
		readonly Stopwatch clock = Stopwatch.StartNew();
		TcpListener listener;

		public int port { get; private set; }

		/// Listens on 127.0.0.1 at this port (0 picks a free one, then read port).
		public void Start(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			this.port = ((IPEndPoint)listener.LocalEndpoint).Port;
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Stop();
			lock (gate) foreach (Peer p in peers.ToArray()) p.tcp.Close();
		}

		void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient tcp = listener.AcceptTcpClient();
					var peer = new Peer { tcp = tcp, writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" } };
					lock (gate) peers.Add(peer);
					new Thread(() => Serve(peer)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException) {}
			catch (ObjectDisposedException) {}
		}

		void Serve(Peer peer)
		{
			try
			{
				var reader = new StreamReader(peer.tcp.GetStream(), Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null)
					if (line.Length > 0)
					{
						JsonObject msg = JsonNode.Parse(line).AsObject();
						lock (gate) Handle(peer, msg);
					}
			}
			catch (IOException) {}
			catch (ObjectDisposedException) {}
			catch (JsonException) {}
			lock (gate)
			{
				Leave(peer);
				peers.Remove(peer);
			}
			peer.tcp.Close();
		}

		long Now { get { return clock.ElapsedMilliseconds; } }

		void Handle(Peer peer, JsonObject msg)
		{
			switch ((string)msg["op"])
			{
				case "hello":
					peer.version = (string)msg["version"] ?? "";
					peer.name = (string)msg["name"] ?? "";
					Send(peer, new JsonObject { ["op"] = "welcome", ["time"] = Now });
					break;
				case "lobby":
					peer.inLobby = true;
					Send(peer, new JsonObject { ["op"] = "lobby" });
					Send(peer, RoomList(peer.version));
					break;
				case "create":
					Create(peer, msg);
					break;
				case "join":
					Join(peer, msg, rooms.FirstOrDefault(r => r.version == peer.version && r.name == (string)msg["name"]), "join");
					break;
				case "random":
					Join(peer, msg, rooms.FirstOrDefault(r => r.version == peer.version && r.open && r.visible && !Full(r)), "random");
					break;
				case "leave":
					Leave(peer);
					Send(peer, new JsonObject { ["op"] = "left" });
					break;
				case "props":
					SetProps(peer, msg);
					break;
				case "time":
					Send(peer, new JsonObject { ["op"] = "time", ["time"] = Now });
					break;
				case "rpc":
				case "inst":
				case "destroy":
				case "destroyPlayer":
					if (peer.room != null) Relayed(peer, msg);
					break;
			}
		}

		static bool Full(Room r) { return r.maxPlayers > 0 && r.players.Count >= r.maxPlayers; }

		void Create(Peer peer, JsonObject msg)
		{
			string name = (string)msg["name"];
			if (string.IsNullOrEmpty(name)) name = Guid.NewGuid().ToString();
			if (peer.room != null || rooms.Any(r => r.version == peer.version && r.name == name))
			{
				Send(peer, new JsonObject { ["op"] = "failed", ["what"] = "create", ["msg"] = "A game with the specified id already exist." });
				return;
			}
			var room = new Room
			{
				name = name, version = peer.version,
				open = (bool)msg["open"], visible = (bool)msg["visible"], maxPlayers = (int)msg["maxPlayers"],
				props = (JsonObject)(msg["props"]?.DeepClone() ?? new JsonObject()),
				lobbyProps = msg["lobbyProps"]?.AsArray().Select(n => (string)n).ToArray() ?? new string[0],
			};
			rooms.Add(room);
			Enter(peer, msg, room, true);
		}

		void Join(Peer peer, JsonObject msg, Room room, string what)
		{
			if (peer.room != null || room == null || !room.open || Full(room))
			{
				string why = room == null ? "Game does not exist" : Full(room) ? "Game full" : "Game closed";
				Send(peer, new JsonObject { ["op"] = "failed", ["what"] = what, ["msg"] = peer.room != null ? "Already in a game" : why });
				return;
			}
			Enter(peer, msg, room, false);
		}

		void Enter(Peer peer, JsonObject msg, Room room, bool created)
		{
			peer.name = (string)msg["player"]?["name"] ?? peer.name;
			peer.props = (JsonObject)(msg["player"]?["props"]?.DeepClone() ?? new JsonObject());
			peer.inLobby = false;
			peer.room = room;
			peer.actor = room.nextActor++;
			if (room.players.Count == 0) room.master = peer.actor;
			room.players.Add(peer);
			var list = new JsonArray();
			foreach (Peer p in room.players) list.Add(PlayerJson(p));
			Send(peer, new JsonObject
			{
				["op"] = "joined", ["created"] = created, ["actor"] = peer.actor, ["master"] = room.master, ["players"] = list,
				["room"] = RoomJson(room, room.props.DeepClone()),
			});
			foreach (Cached c in room.cache) SendLine(peer, c.line);
			Broadcast(room, peer, new JsonObject { ["op"] = "enter", ["player"] = PlayerJson(peer) });
			ListChanged(room.version);
		}

		void Leave(Peer peer)
		{
			Room room = peer.room;
			if (room == null) return;
			room.players.Remove(peer);
			room.cache.RemoveAll(c => c.owner == peer.actor);
			peer.room = null;
			if (room.players.Count == 0) rooms.Remove(room);
			else
			{
				if (room.master == peer.actor) room.master = room.players.Min(p => p.actor);
				Broadcast(room, null, new JsonObject { ["op"] = "leave", ["id"] = peer.actor, ["master"] = room.master });
			}
			ListChanged(room.version);
		}

		void SetProps(Peer peer, JsonObject msg)
		{
			Room room = peer.room;
			if (room == null) return;
			int id = (int)msg["id"];
			Peer target = room.players.FirstOrDefault(p => p.actor == id);
			if (id != 0 && target == null) return;
			JsonObject props = id == 0 ? room.props : target.props;
			foreach (KeyValuePair<string, JsonNode> kv in msg["props"]?.AsObject() ?? new JsonObject())
			{
				props.Remove(kv.Key);
				if (kv.Value != null) props[kv.Key] = kv.Value.DeepClone();
			}
			if (target != null && msg["name"] != null) target.name = (string)msg["name"];
			Broadcast(room, null, msg);
			if (id == 0) ListChanged(room.version);
		}

		/// RPCs go to the "to" target (others, the master client or one actor); instantiations and destroys to the others.
		void Relayed(Peer peer, JsonObject msg)
		{
			Room room = peer.room;
			string op = (string)msg["op"];
			msg["sender"] = peer.actor;
			string line = msg.ToJsonString();
			if (op == "inst")
				room.cache.Add(new Cached { owner = (bool)msg["scene"] ? 0 : peer.actor, views = Ints(msg["views"]), line = line });
			else if (op == "rpc" && (bool?)msg["buffered"] == true)
				room.cache.Add(new Cached { owner = peer.actor, views = new[] { (int)msg["view"] }, line = line });
			else if (op == "destroy")
			{
				int[] views = Ints(msg["views"]);
				room.cache.RemoveAll(c => c.views.Intersect(views).Any());
			}
			else if (op == "destroyPlayer")
				room.cache.RemoveAll(c => c.owner == (int)msg["id"]);
			JsonNode to = msg["to"];
			string target = to != null && to.GetValueKind() == System.Text.Json.JsonValueKind.String ? (string)to : null;
			foreach (Peer p in room.players.ToArray())
			{
				bool send = to == null || target == "others" ? p != peer
					: target == "master" ? p.actor == room.master
					: p.actor == (int)to;
				if (send) SendLine(p, line);
			}
		}

		static int[] Ints(JsonNode n) { return n.AsArray().Select(v => (int)v).ToArray(); }

		static JsonObject PlayerJson(Peer p)
		{
			return new JsonObject { ["id"] = p.actor, ["name"] = p.name, ["props"] = p.props.DeepClone() };
		}

		static JsonObject RoomJson(Room r, JsonNode props)
		{
			return new JsonObject
			{
				["name"] = r.name, ["open"] = r.open, ["visible"] = r.visible, ["maxPlayers"] = r.maxPlayers,
				["playerCount"] = r.players.Count, ["props"] = props,
			};
		}

		/// The lobby lists the visible rooms with only their properties named for the lobby.
		JsonObject RoomList(string version)
		{
			var list = new JsonArray();
			foreach (Room r in rooms.Where(r => r.version == version && r.visible))
			{
				var props = new JsonObject();
				foreach (string key in r.lobbyProps)
					if (r.props[key] != null) props[key] = r.props[key].DeepClone();
				list.Add(RoomJson(r, props));
			}
			return new JsonObject { ["op"] = "rooms", ["list"] = list };
		}

		void ListChanged(string version)
		{
			foreach (Peer p in peers.Where(p => p.inLobby && p.version == version).ToArray())
				Send(p, RoomList(version));
		}

		void Broadcast(Room room, Peer except, JsonObject msg)
		{
			string line = msg.ToJsonString();
			foreach (Peer p in room.players.ToArray())
				if (p != except) SendLine(p, line);
		}

		void Send(Peer peer, JsonObject msg) { SendLine(peer, msg.ToJsonString()); }

		static void SendLine(Peer peer, string line)
		{
			try
			{
				lock (peer) peer.writer.WriteLine(line);
			}
			catch (IOException) {}
			catch (ObjectDisposedException) {}
		}
	}
}
