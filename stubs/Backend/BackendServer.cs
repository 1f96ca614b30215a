// Stand-in for the game's web back end: an HTTP server on 127.0.0.1 that answers the game's signed
// posts to index.php?module=…&method=… and serves profanity.txt, keeping its players in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace Backend
{
	public class BackendServer : IDisposable
	{
		/// The game's Web.HASH_KEY: a secret the game and its server share.
		public const string HASH_KEY = "HASH_KEY_PLACEHOLDER";

		static readonly string[] titles = { "rookie", "cadet", "astronaut", "commander", "veteran" };
		static readonly int[] titlePoints = { 0, 100, 500, 2000, 10000 };

		public class Player
		{
			public int id { get; set; }
			public string social_id { get; set; }
			public string social_platform { get; set; }
			public string name { get; set; }
			public string picture { get; set; }
			public int games_played { get; set; }
			public int games_won { get; set; }
			public int games_ended_last { get; set; }
			public int win_points { get; set; }
		}

		readonly HttpListener listener = new HttpListener();
		readonly string hashKey;
		readonly List<Player> players;

		public string url { get; private set; }
		public string file { get; private set; }

		public BackendServer(int port, string file, string hashKey = HASH_KEY)
		{
			this.file = file;
			this.hashKey = hashKey;
			url = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(url);
			players = File.Exists(file) ? JsonSerializer.Deserialize<List<Player>>(File.ReadAllText(file)) : new List<Player>();
		}

		public static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// As Web.CalcSignature: SHA-256 of the data followed by the key, in lower-case hex.
		public static string Sign(string data, string key)
		{
			return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(data + key)));
		}

		public void Start()
		{
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			listener.Close();
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				string reply;
				try { reply = Answer(context.Request, context.Response); }
				catch (Exception e) { reply = Error(-1, e.Message); }
				byte[] body = Encoding.UTF8.GetBytes(reply);
				context.Response.ContentType = "application/json";
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		string Answer(HttpListenerRequest request, HttpListenerResponse response)
		{
			string path = request.Url.AbsolutePath;
			if (path == "/profanity.txt")
			{
				var words = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "profanity.txt")).Select(w => w.Trim()).Where(w => w.Length > 0);
				string list = new JsonObject { ["words"] = new JsonArray(words.Select(w => (JsonNode)w).ToArray()) }.ToJsonString();
				return new JsonObject { ["data"] = list, ["signature"] = Sign(list, hashKey) }.ToJsonString();
			}
			if (path != "/index.php" || request.HttpMethod != "POST")
			{
				response.StatusCode = 404;
				return Error(-1, "Not found: " + request.HttpMethod + " " + path);
			}
			string body;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			var form = HttpUtility.ParseQueryString(body);
			string data = form["data"] ?? "";
			if (form["signature"] != Sign(data, hashKey)) return Error(-3, "Invalid signature");
			JsonNode input = JsonNode.Parse(data);
			string call = request.QueryString["module"] + "." + request.QueryString["method"];
			lock (players)
			{
				switch (call)
				{
					case "user.load":
						return Reply(Load(input));
					case "players.get":
						var ids = input["players"].AsArray().Select(n => (int)(double)n).ToList();
						return Reply(new JsonArray(players.Where(p => ids.Contains(p.id)).OrderBy(p => ids.IndexOf(p.id)).Select(p => (JsonNode)Record(p)).ToArray()));
					case "players.save":
						Save(input["players"].AsArray());
						return "{\"code\":0}";
					case "leaderboard.get":
						return Reply(Page((int)(double)input["page"], (int)(double)input["page_size"]));
				}
			}
			return Error(-1, "Unknown call: " + call);
		}

		/// Finds the player for a social id on a platform, or creates one, and takes the name and picture sent.
		JsonNode Load(JsonNode input)
		{
			string socialId = (string)input["social_id"], platform = (string)input["social_platform"];
			if (string.IsNullOrEmpty(socialId)) throw new ArgumentException("social_id is missing");
			Player p = players.FirstOrDefault(x => x.social_id == socialId && x.social_platform == platform);
			if (p == null)
			{
				p = new Player { id = players.Count == 0 ? 1 : players.Max(x => x.id) + 1, social_id = socialId, social_platform = platform, name = socialId };
				players.Add(p);
			}
			p.name = (string)input["name"] ?? p.name;
			p.picture = (string)input["picture"] ?? p.picture;
			Store();
			return Record(p);
		}

		/// Adds one game's result to each known player: its score to the win points, a win for rank 1,
		/// an ended-last for the last rank.
		void Save(JsonArray results)
		{
			foreach (JsonNode r in results)
			{
				Player p = players.FirstOrDefault(x => x.id == (int)(double)r["id"]);
				if (p == null) continue;
				int rank = (int)(double)r["rank"];
				p.games_played++;
				p.win_points += (int)(double)r["score"];
				if (rank == 1) p.games_won++;
				if (rank == (int)(double)r["total_players"]) p.games_ended_last++;
			}
			Store();
		}

		/// One page of the players by win points, each with its place and its points as a share of the top's.
		JsonNode Page(int page, int size)
		{
			if (page < 1 || size < 1) throw new ArgumentException("page and page_size start at 1");
			var ordered = players.OrderByDescending(p => p.win_points).ThenBy(p => p.id).ToList();
			int top = ordered.Count > 0 ? ordered[0].win_points : 0;
			var entries = new JsonArray();
			for (int i = (page - 1) * size; i < Math.Min(ordered.Count, page * size); i++)
			{
				JsonObject e = Record(ordered[i]);
				e["number"] = i + 1;
				e["rank"] = top > 0 ? (double)ordered[i].win_points / top : 0.0;
				entries.Add(e);
			}
			return new JsonObject { ["total"] = ordered.Count, ["entries"] = entries };
		}

		static JsonObject Record(Player p)
		{
			int t = 0;
			while (t + 1 < titles.Length && p.win_points >= titlePoints[t + 1]) t++;
			return new JsonObject {
				["id"] = p.id, ["name"] = p.name, ["picture"] = p.picture ?? "", ["title"] = titles[t],
				["games_played"] = p.games_played, ["games_won"] = p.games_won,
				["games_ended_last"] = p.games_ended_last, ["win_points"] = p.win_points
			};
		}

		string Reply(JsonNode data)
		{
			string d = data.ToJsonString();
			return new JsonObject { ["code"] = 1, ["data"] = d, ["signature"] = Sign(d, hashKey) }.ToJsonString();
		}

		static string Error(int code, string message)
		{
			return new JsonObject { ["code"] = code, ["message"] = message }.ToJsonString();
		}

		void Store()
		{
			File.WriteAllText(file, JsonSerializer.Serialize(players, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
