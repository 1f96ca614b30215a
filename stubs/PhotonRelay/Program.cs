// Stand-in for the Photon cloud: runs the relay on 127.0.0.1 at the port given (default 5055) until stopped.
using System;
using System.Threading;

namespace PhotonRelay
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 5055;
			if (args.Length > 0 && !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: PhotonRelay [PORT]");
				return 2;
			}
			var relay = new Relay();
			relay.Start(port);
			Console.Error.WriteLine("Photon relay on 127.0.0.1:" + relay.port);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
