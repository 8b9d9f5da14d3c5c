// The start: runs the game's scenes from the licence screen, reads typed commands from standard
// input and prints what the screen shows. The stand-in server runs inside it unless one already
// listens on the port (GAME_SERVER_PORT, else 8750); the data folder is GAME_DATA, else ./data.
using System;
using System.Net;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string portText = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			int port = string.IsNullOrEmpty(portText) ? 8750 : int.Parse(portText);
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
				StandIn.Settings.ServerUrl = "http://127.0.0.1:" + port;
			try { StandInServer.Program.Start(port); }
			catch (HttpListenerException) { Console.WriteLine("(using the stand-in server already on port " + port + ")"); }

			Session session = new Session();
			Print(session.Start());
			string line;
			while (!session.Quit && (line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0) continue;
				Print(session.Execute(line));
			}
			return 0;
		}

		static void Print(System.Collections.Generic.IEnumerable<string> lines)
		{
			foreach (string l in lines) Console.WriteLine(l);
			Console.Out.Flush();
		}
	}
}
