// Stand-in for the game's web back end: starts BackendServer on 127.0.0.1 at the port given
// (default 8765), keeping players in the file given (default players.json in the game's data folder).
using System;
using System.IO;
using System.Threading;

namespace Backend
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
			string file = args.Length > 1 ? args[1] : DefaultFile();
			using (var server = new BackendServer(port, file))
			{
				server.Start();
				Console.Error.WriteLine("[BACKEND] Listening on " + server.url + ", players in " + file);
				var stop = new ManualResetEvent(false);
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
				stop.WaitOne();
			}
			return 0;
		}

		static string DefaultFile()
		{
			string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SpaceGame");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, "players.json");
		}
	}
}
