// Stand-in for PUN's NetworkingPeer: one client's state (lobby, room, players, views) and its handling of the
// relay's messages; PUN's callbacks go as messages to every active GameObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using ExitGames.Client.Photon;
using UnityEngine;

public class NetworkingPeer : PhotonPeer
{
	static readonly List<NetworkingPeer> active = new List<NetworkingPeer>();

	/// Every callback raised by this client, with its parameter (or null).
	public event Action<string, object> Callback;

	public bool autoJoinLobby = true;
	public bool isMessageQueueRunning = true;
	public bool connected, insideLobby;
	public PhotonPlayer player;
	public Room room;
	public int masterId;
	public RoomInfo[] roomList = new RoomInfo[0];
	internal readonly Dictionary<int, PhotonPlayer> players = new Dictionary<int, PhotonPlayer>();
	internal readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	readonly HashSet<int> allocated = new HashSet<int>();

	public NetworkingPeer() { player = new PhotonPlayer(this, true, -1, ""); }

	public PhotonPlayer[] playerList { get { return players.Values.OrderBy(p => p.ID).ToArray(); } }

	public bool isMasterClient { get { return room != null && masterId == player.ID; } }

	public bool Connect(string host, int port, string gameVersion)
	{
		if (isOpen)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'.");
			return false;
		}
		if (!active.Contains(this)) active.Add(this);
		PhotonHandler.Ensure();
		Open(host, port, new JsonObject { ["op"] = "hello", ["version"] = gameVersion, ["name"] = player.name });
		return true;
	}

	public void Disconnect() { Close(); }

	internal void Send(string op, JsonObject msg)
	{
		msg["op"] = op;
		Send(msg);
	}

	/// Handles the queued messages of every client, each as the current one, while its queue runs.
	public static void DispatchAll()
	{
		NetworkingPeer current = PhotonNetwork.networkingPeer;
		try
		{
			foreach (NetworkingPeer peer in active.ToArray())
			{
				PhotonNetwork.networkingPeer = peer;
				JsonObject msg;
				while (peer.isMessageQueueRunning && peer.TryTake(out msg)) peer.Handle(msg);
			}
		}
		finally
		{
			PhotonNetwork.networkingPeer = current;
		}
	}

	void Raise(string message, object arg = null)
	{
		Callback?.Invoke(message, arg);
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			if (!go) continue;
			try
			{
				go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	void Handle(JsonObject msg)
	{
		switch ((string)msg["op"])
		{
			case "welcome":
				connected = true;
				if (autoJoinLobby) Send("lobby", new JsonObject());
				else Raise("OnConnectedToMaster");
				break;
			case "lobby":
				insideLobby = true;
				Raise("OnJoinedLobby");
				break;
			case "rooms":
				roomList = msg["list"].AsArray().Select(n => ReadRoom(new RoomInfo((string)n["name"], null), n)).ToArray();
				Raise("OnReceivedRoomListUpdate");
				break;
			case "joined":
				insideLobby = false;
				roomList = new RoomInfo[0];
				room = (Room)ReadRoom(new Room((string)msg["room"]["name"]), msg["room"]);
				players.Clear();
				player.ID = (int)msg["actor"];
				foreach (JsonNode p in msg["players"].AsArray()) ReadPlayer(p);
				masterId = (int)msg["master"];
				if ((bool)msg["created"]) Raise("OnCreatedRoom");
				Raise("OnJoinedRoom");
				break;
			case "failed":
				Debug.LogWarning("Photon: " + msg["what"] + " failed: " + msg["msg"]);
				Raise((string)msg["what"] == "create" ? "OnPhotonCreateRoomFailed" : (string)msg["what"] == "join" ? "OnPhotonJoinRoomFailed" : "OnPhotonRandomJoinFailed");
				break;
			case "enter":
				PhotonPlayer entered = ReadPlayer(msg["player"]);
				Debug.Log("Photon: " + entered.name + " entered the room");
				room.playerCountField = players.Count;
				Raise("OnPhotonPlayerConnected", entered);
				break;
			case "leave":
				PlayerLeft((int)msg["id"], (int)msg["master"]);
				break;
			case "left":
				LeftRoom();
				Raise("OnLeftRoom");
				if (autoJoinLobby) Send("lobby", new JsonObject());
				break;
			case "props":
				int id = (int)msg["id"];
				PhotonPlayer target;
				if (id == 0 && room != null) Merge(room.customProperties, msg["props"]);
				else if (players.TryGetValue(id, out target))
				{
					Merge(target.customProperties, msg["props"]);
					if (msg["name"] != null) target.nameField = (string)msg["name"];
				}
				break;
			case "rpc":
				PhotonView view;
				if (!views.TryGetValue((int)msg["view"], out view) || !view)
				{
					Debug.LogError("Received RPC \"" + msg["name"] + "\" for viewID " + msg["view"] + " but this PhotonView does not exist!");
					break;
				}
				object[] args = ((object[])Decode(msg["args"])) ?? new object[0];
				ExecuteRpc(view, (string)msg["name"], args, PlayerById((int)msg["sender"]), (int)msg["ts"]);
				break;
			case "inst":
				Spawn((string)msg["prefab"], (Vector3)Decode(msg["pos"]), (Quaternion)Decode(msg["rot"]), msg["views"].AsArray().Select(n => (int)n).ToArray());
				break;
			case "destroy":
				foreach (JsonNode n in msg["views"].AsArray())
					if (views.TryGetValue((int)n, out view) && view) UnityEngine.Object.Destroy(view.gameObject);
				break;
			case "destroyPlayer":
				DestroyOwned((int)msg["id"]);
				break;
			case "connectFailed":
				Closed();
				active.Remove(this);
				// This stub always gives ExceptionOnConnect as the cause, whereas PUN passes the
				// cause it detected for the failed connection, such as a timeout.
				Raise("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
				Raise("OnDisconnectedFromPhoton");
				break;
			case "closed":
				Closed();
				active.Remove(this);
				connected = insideLobby = false;
				roomList = new RoomInfo[0];
				if (room != null) LeftRoom();
				// Any drop not started by this client is reported as DisconnectByServerLogic in
				// this stub, whereas PUN reports the cause it detected, such as a client or server
				// timeout.
				if (!(bool)msg["byUs"]) Raise("OnConnectionFail", DisconnectCause.DisconnectByServerLogic);
				Raise("OnDisconnectedFromPhoton");
				break;
		}
	}

	RoomInfo ReadRoom(RoomInfo info, JsonNode n)
	{
		info.open = (bool)n["open"];
		info.visible = (bool)n["visible"];
		info.maxPlayers = (int)n["maxPlayers"];
		info.playerCountField = (int)n["playerCount"];
		Merge(info.customProperties, n["props"]);
		return info;
	}

	PhotonPlayer ReadPlayer(JsonNode n)
	{
		int id = (int)n["id"];
		PhotonPlayer p = id == player.ID ? player : new PhotonPlayer(this, false, id, (string)n["name"]);
		if (p != player) Merge(p.customProperties, n["props"]);
		players[id] = p;
		return p;
	}

	PhotonPlayer PlayerById(int id)
	{
		PhotonPlayer p;
		return players.TryGetValue(id, out p) ? p : null;
	}

	void PlayerLeft(int id, int master)
	{
		PhotonPlayer gone = PlayerById(id);
		players.Remove(id);
		room.playerCountField = players.Count;
		DestroyOwned(id);
		bool switched = master != masterId;
		masterId = master;
		if (gone != null) Raise("OnPhotonPlayerDisconnected", gone);
		if (switched) Raise("OnMasterClientSwitched", PlayerById(master));
	}

	/// Leaving a room destroys the objects instantiated over the network, as PUN does.
	void LeftRoom()
	{
		foreach (PhotonView v in views.Values.ToArray())
			if (v && v.instantiationId > 0) UnityEngine.Object.Destroy(v.gameObject);
		room = null;
		players.Clear();
		allocated.Clear();
		player.ID = -1;
	}

	void DestroyOwned(int ownerId)
	{
		foreach (PhotonView v in views.Values.ToArray())
			if (v && v.ownerId == ownerId && v.instantiationId > 0) UnityEngine.Object.Destroy(v.gameObject);
	}

	static void Merge(Hashtable into, JsonNode props)
	{
		if (props == null) return;
		foreach (KeyValuePair<string, JsonNode> kv in props.AsObject())
		{
			// Properties are decoded without a peer, so a PhotonPlayer stored in room or player
			// properties, or inside a Hashtable argument, arrives as null in this stub. PUN
			// instead looks the player up by ID among the room's players.
			if (kv.Value == null) into.Remove(kv.Key);
			else into[kv.Key] = Decode(kv.Value, null);
		}
	}

	internal static JsonObject EncodeProps(Hashtable props)
	{
		var o = new JsonObject();
		foreach (DictionaryEntry e in props) o[e.Key.ToString()] = Encode(e.Value);
		return o;
	}

	internal void SendProps(int id, Hashtable props, string name)
	{
		if (room == null) return;
		var msg = new JsonObject { ["id"] = id, ["props"] = EncodeProps(props ?? new Hashtable()) };
		if (name != null) msg["name"] = name;
		Send("props", msg);
	}

	// Rooms

	JsonObject Me() { return new JsonObject { ["name"] = player.name, ["props"] = EncodeProps(player.customProperties) }; }

	public void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		var lobbyProps = new JsonArray();
		foreach (string key in propsToListInLobby ?? new string[0]) lobbyProps.Add(key);
		Send("create", new JsonObject
		{
			["name"] = roomName, ["visible"] = isVisible, ["open"] = isOpen, ["maxPlayers"] = maxPlayers,
			["props"] = EncodeProps(customRoomProperties ?? new Hashtable()), ["lobbyProps"] = lobbyProps, ["player"] = Me(),
		});
	}

	public void JoinRoom(string roomName) { Send("join", new JsonObject { ["name"] = roomName, ["player"] = Me() }); }

	public void JoinRandomRoom() { Send("random", new JsonObject { ["player"] = Me() }); }

	public void LeaveRoom() { Send("leave", new JsonObject()); }

	public void FetchServerTimestamp() { Send("time", new JsonObject()); }

	// Views and RPCs

	internal void Register(PhotonView view) { views[view.viewID] = view; }

	internal void Unregister(PhotonView view)
	{
		PhotonView known;
		if (views.TryGetValue(view.viewID, out known) && known == (object)view) views.Remove(view.viewID);
	}

	public int AllocateViewID(int ownerId)
	{
		for (int i = 1; i < PhotonNetwork.MAX_VIEW_IDS; i++)
		{
			int id = ownerId * PhotonNetwork.MAX_VIEW_IDS + i;
			if (!allocated.Contains(id) && !views.ContainsKey(id))
			{
				allocated.Add(id);
				return id;
			}
		}
		throw new Exception("AllocateViewID() failed. User " + ownerId + " is out of subIds, as all viewIDs are used.");
	}

	public void UnAllocateViewID(int viewID) { allocated.Remove(viewID); }

	public void Rpc(PhotonView view, string methodName, PhotonTargets target, PhotonPlayer to, object[] args)
	{
		if (room == null)
		{
			Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped.");
			return;
		}
		var msg = new JsonObject { ["view"] = view.viewID, ["name"] = methodName, ["args"] = Encode(args), ["ts"] = ServerTimeInMilliSeconds };
		bool local = to != null ? to.ID == player.ID : target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && isMasterClient);
		if (to != null) msg["to"] = to.ID;
		else if (target == PhotonTargets.MasterClient) msg["to"] = "master";
		else msg["to"] = "others";
		if (target == PhotonTargets.AllBuffered && to == null) msg["buffered"] = true;
		if (!local || (to == null && target != PhotonTargets.MasterClient)) Send("rpc", msg);
		if (local) ExecuteRpc(view, methodName, args, player, ServerTimeInMilliSeconds);
	}

	/// Calls each [RPC] method of that name on the view's GameObject whose parameters take the arguments,
	/// with or without a trailing PhotonMessageInfo.
	void ExecuteRpc(PhotonView view, string methodName, object[] args, PhotonPlayer sender, int timestamp)
	{
		var info = new PhotonMessageInfo(sender, (uint)timestamp / 1000.0, view);
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
		{
			for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				MethodInfo call = null;
				object[] callArgs = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || !m.IsDefined(typeof(RPC), true)) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (Fits(ps, args, ps.Length)) callArgs = args;
					else if (ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo) && Fits(ps, args, args.Length))
						callArgs = args.Concat(new object[] { info }).ToArray();
					if (callArgs != null)
					{
						call = m;
						break;
					}
				}
				if (call == null) continue;
				found = true;
				object result;
				try
				{
					result = call.Invoke(mb, callArgs);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
					break;
				}
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
				break;
			}
		}
		if (!found) Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [RPC] property that takes " + args.Length + " argument(s)!");
	}

	static bool Fits(ParameterInfo[] ps, object[] args, int count)
	{
		if (count != args.Length || ps.Length < count) return false;
		for (int i = 0; i < count; i++)
			if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
		return true;
	}

	// Instantiation

	public GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data, bool sceneObject)
	{
		if (room == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
			return null;
		}
		if (sceneObject && !isMasterClient)
		{
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
			return null;
		}
		GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		int count = prefab.GetComponentsInChildren<PhotonView>(true).Length;
		if (count == 0)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Prefab must have a PhotonView component.");
			return null;
		}
		var ids = new int[count];
		var idNodes = new JsonArray();
		for (int i = 0; i < count; i++)
		{
			ids[i] = AllocateViewID(sceneObject ? 0 : player.ID);
			allocated.Remove(ids[i]);
			idNodes.Add(ids[i]);
		}
		Send("inst", new JsonObject
		{
			["prefab"] = prefabName, ["pos"] = Encode(position), ["rot"] = Encode(rotation), ["group"] = group,
			["data"] = Encode(data), ["views"] = idNodes, ["scene"] = sceneObject,
		});
		// The data array goes out with the message, but neither this call nor the inst handler
		// hands it to the new object. In PUN it becomes the PhotonView's instantiationData.
		return Spawn(prefabName, position, rotation, ids);
	}

	GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int[] ids)
	{
		GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		// As PUN does, the prefab's views carry the IDs while it is copied, so the copy's Awake sees its owner.
		PhotonView[] pvs = prefab.GetComponentsInChildren<PhotonView>(true);
		for (int i = 0; i < pvs.Length && i < ids.Length; i++)
		{
			pvs[i].instantiationId = ids[0];
			pvs[i].ownerId = ids[i] / PhotonNetwork.MAX_VIEW_IDS;
			pvs[i].viewIdField = ids[i];
		}
		var go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		foreach (PhotonView pv in pvs)
		{
			pv.instantiationId = 0;
			pv.ownerId = 0;
			pv.viewIdField = 0;
		}
		PhotonView[] copies = go.GetComponentsInChildren<PhotonView>(true);
		for (int i = 0; i < copies.Length && i < ids.Length; i++)
			if (copies[i].viewID != ids[i]) copies[i].viewID = ids[i];
		return go;
	}

	public void Destroy(GameObject go)
	{
		PhotonView[] pvs = go.GetComponentsInChildren<PhotonView>(true);
		if (pvs.Length == 0)
		{
			Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + go);
			return;
		}
		PhotonView root = pvs[0];
		if (root.instantiationId < 1)
		{
			Debug.LogError("Failed to 'network-remove' GameObject because it is missing a valid InstantiationId on view: " + root + ". Not Destroying GameObject or PhotonViews!");
			return;
		}
		if (!root.isMine && !isMasterClient)
		{
			Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + root);
			return;
		}
		var ids = new JsonArray();
		foreach (PhotonView pv in pvs) ids.Add(pv.viewID);
		if (room != null) Send("destroy", new JsonObject { ["views"] = ids });
		UnityEngine.Object.Destroy(go);
	}

	public void DestroyPlayerObjects(PhotonPlayer target)
	{
		if (target.ID != player.ID && !isMasterClient)
		{
			Debug.LogError("Error calling DestroyPlayerObjects for player " + target.ID + ". Only the player himself or the MasterClient can do this.");
			return;
		}
		DestroyOwned(target.ID);
		Send("destroyPlayer", new JsonObject { ["id"] = target.ID });
	}

	// Values travel as [tag, value...] so that each arrives as the type it was sent as.

	internal static JsonNode Encode(object v)
	{
		switch (v)
		{
			case null: return null;
			case int i: return new JsonArray("i", i);
			case float f: return new JsonArray("f", f);
			case double d: return new JsonArray("d", d);
			case long l: return new JsonArray("l", l);
			case byte b: return new JsonArray("y", b);
			case bool b: return new JsonArray("b", b);
			case string s: return new JsonArray("s", s);
			case byte[] bytes: return new JsonArray("by", Convert.ToBase64String(bytes));
			case Vector3 p: return new JsonArray("v3", p.x, p.y, p.z);
			case Quaternion q: return new JsonArray("q", q.x, q.y, q.z, q.w);
			case PhotonPlayer p: return new JsonArray("p", p.ID);
			case Hashtable h: return new JsonArray("h", EncodeProps(h));
			case object[] a: return new JsonArray("a", new JsonArray(a.Select(Encode).ToArray()));
		}
		// Only the types listed above can be sent in this stub; a short, an int[], a string[] or a
		// Vector2 throws here, although PUN's serialization sends them.
		throw new ArgumentException("Photon cannot send a " + v.GetType() + ": " + v);
	}

	object Decode(JsonNode n) { return Decode(n, this); }

	static object Decode(JsonNode n, NetworkingPeer peer)
	{
		if (n == null) return null;
		JsonArray a = n.AsArray();
		switch ((string)a[0])
		{
			case "i": return (int)a[1];
			case "f": return (float)a[1];
			case "d": return (double)a[1];
			case "l": return (long)a[1];
			case "y": return (byte)a[1];
			case "b": return (bool)a[1];
			case "s": return (string)a[1];
			case "by": return Convert.FromBase64String((string)a[1]);
			case "v3": return new Vector3((float)a[1], (float)a[2], (float)a[3]);
			case "q": return new Quaternion((float)a[1], (float)a[2], (float)a[3], (float)a[4]);
			case "p": return peer?.PlayerById((int)a[1]);
			case "h":
				var h = new Hashtable();
				Merge(h, a[1]);
				return h;
			case "a": return a[1].AsArray().Select(e => Decode(e, peer)).ToArray();
		}
		throw new ArgumentException("Photon received an unknown value: " + n.ToJsonString());
	}
}
