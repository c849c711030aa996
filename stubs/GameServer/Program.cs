// Stand-in for the game's server: the console program. The port comes from LANDELOR_SERVER_PORT
// (8080 when unset) or "--port N"; it runs until stdin closes or Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8080;
			string setting = Environment.GetEnvironmentVariable("LANDELOR_SERVER_PORT");
			if (!string.IsNullOrEmpty(setting) && !int.TryParse(setting, out port))
			{
				Console.Error.WriteLine("LANDELOR_SERVER_PORT is not a port: " + setting);
				return 2;
			}
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--port" && (i + 1 >= args.Length || !int.TryParse(args[++i], out port)))
				{
					Console.Error.WriteLine("usage: GameServer [--port N]");
					return 2;
				}
			}
			string bundleRoot = GameServer.FindBundleRoot();
			if (bundleRoot == null)
			{
				Console.Error.WriteLine("No 002_LandeLor/Assets/Bundles found; every bundle answers 404.");
			}
			GameServer server = new GameServer(bundleRoot);
			port = server.Start(port);
			Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");

			ManualResetEventSlim end = new ManualResetEventSlim();
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				end.Set();
			};
			Thread stdin = new Thread(() =>
			{
				while (Console.In.ReadLine() != null)
				{
				}
				end.Set();
			});
			stdin.IsBackground = true;
			stdin.Start();
			end.Wait();
			server.Stop();
			return 0;
		}
	}
}
