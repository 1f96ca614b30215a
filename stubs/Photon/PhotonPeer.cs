// Stand-in for Photon's client peer (ExitGames.Client.Photon): one TCP connection to the relay, read on a
// background thread into a queue that the main thread drains, and the server's clock.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace ExitGames.Client.Photon
{
	public class PhotonPeer
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		readonly ConcurrentQueue<JsonObject> incoming = new ConcurrentQueue<JsonObject>();
		readonly object sendLock = new object();
		TcpClient tcp;
		StreamWriter writer;
		long offset, sentAt;
		bool closing;
		int awaiting;

		public bool isOpen { get; private set; }

		/// The relay's clock in milliseconds, from the last time it was fetched.
		public int ServerTimeInMilliSeconds { get { return (int)(clock.ElapsedMilliseconds + Interlocked.Read(ref offset)); } }

		/// Connects on a background thread; the outcome arrives as a queued "welcome", "connectFailed" or "closed".
		protected void Open(string host, int port, JsonObject hello)
		{
			var client = new TcpClient();
			tcp = client;
			closing = false;
			isOpen = true;
			Interlocked.Exchange(ref awaiting, 1);
			new Thread(() => Receive(client, host, port, hello)) { IsBackground = true, Name = "Photon" }.Start();
		}

		void Receive(TcpClient client, string host, int port, JsonObject hello)
		{
			bool connected = false;
			try
			{
				client.Connect(host, port);
				lock (sendLock) writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
				connected = true;
				Send(hello);
				var reader = new StreamReader(client.GetStream(), Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					JsonObject msg = JsonNode.Parse(line).AsObject();
					if (msg["time"] != null)
					{
						long now = clock.ElapsedMilliseconds;
						Interlocked.Exchange(ref offset, (long)msg["time"] + (now - Interlocked.Read(ref sentAt)) / 2 - now);
					}
					if (msg["op"] != null && ((string)msg["op"] is "welcome" or "rooms" or "joined" or "failed" or "left")) Replied();
					incoming.Enqueue(msg);
				}
			}
			catch (SocketException) {}
			catch (IOException) {}
			catch (ObjectDisposedException) {}
			catch (JsonException) {}
			client.Close();
			Interlocked.Exchange(ref awaiting, 0);
			incoming.Enqueue(new JsonObject { ["op"] = connected ? "closed" : "connectFailed", ["byUs"] = closing });
		}

		void Replied()
		{
			int n;
			do n = Volatile.Read(ref awaiting); while (n > 0 && Interlocked.CompareExchange(ref awaiting, n - 1, n) != n);
		}

		protected void Close()
		{
			closing = true;
			tcp?.Close();
		}

		protected void Send(JsonObject msg)
		{
			if ((string)msg["op"] == "hello" || (string)msg["op"] == "time") Interlocked.Exchange(ref sentAt, clock.ElapsedMilliseconds);
			lock (sendLock)
			{
				try
				{
					if (writer == null) return;
					if ((string)msg["op"] is "lobby" or "create" or "join" or "random" or "leave") Interlocked.Increment(ref awaiting);
					writer.WriteLine(msg.ToJsonString());
				}
				catch (IOException) {}
				catch (ObjectDisposedException) {}
			}
		}

		/// While a request's reply is due, waits briefly for it (as WWW does), so frames run without real time see it.
		protected bool TryTake(out JsonObject msg)
		{
			Stopwatch waited = Stopwatch.StartNew();
			while (!incoming.TryDequeue(out msg))
			{
				if (Volatile.Read(ref awaiting) <= 0 || waited.ElapsedMilliseconds > 2000) return false;
				Thread.Sleep(1);
			}
			return true;
		}

		protected void Closed() { isOpen = false; }
	}
}
