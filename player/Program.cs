// The start: plays the host's part. It registers the scene builders, builds the first scene, runs frames
// and takes typed commands from standard input, printing what changed on screen after each one.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Options options = Options.Parse(args);
			if (options == null) return 2;
			Start(options);
			var shell = new Shell(Console.Out);
			shell.Print(GUI.lastRepaint, true);
			string line;
			while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
				if (!shell.Run(line)) break;
			return 0;
		}

		/// Builds the first scene and loads the localisation, as the game's first frames do.
		public static Options options;

		public static void Start(Options options)
		{
			Program.options = options;
			EngineHost.Reset();
			WebPage.parameters = options.page;
			Scenes.Register();
			EngineHost.LoadScene(options.scene);
			LocalizationStart.Run(options.indexLocation, options.language, options.indexUrl);
			// The web build asks its page for the parameters at start.
			ParameterGetter.WaitForParameters();
			if (options.relay != null) { string[] relay = options.relay.Split(':'); PhotonNetwork.ServerAddress = relay[0]; if (relay.Length > 1) PhotonNetwork.ServerPort = int.Parse(relay[1]); }
			SignIn.Run(options);
			EngineHost.Run(0.5f);
		}
	}

	public class Options
	{
		public string scene = "MainMenu";
		public string indexLocation = "Localization/index";
		public string page = "";
		public string server = Environment.GetEnvironmentVariable("GAME_SERVER");
		public string user;
		public bool guest;
		public string language;
		public string indexUrl;
		public string relay;

		public static Options Parse(string[] args)
		{
			var o = new Options();
			for (int i = 0; i < args.Length; i++)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
					case "--scene": o.scene = value; i++; break;
					case "--page": o.page = value; i++; break;
					case "--server": o.server = value; i++; break;
					case "--user": o.user = value; i++; break;
					case "--guest": o.guest = true; break;
					case "--language": o.language = value; i++; break;
					case "--index-url": o.indexUrl = value; i++; break;
					case "--relay": o.relay = value; i++; break;
					default:
						Console.Error.WriteLine("unknown option " + args[i] + "\nusage: player [--scene NAME]");
						return null;
				}
			}
			return o;
		}
	}
}
