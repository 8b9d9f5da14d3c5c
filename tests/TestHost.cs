using System;
using System.IO;
using System.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh data folder and the stand-in server, started once on a free port.</summary>
public static class TestHost
{
	static int port;

	public static Host.Session NewSession()
	{
		StartServer();
		string data = Path.Combine(Path.GetTempPath(), "wargame-test-" + Guid.NewGuid().ToString("N"));
		StandIn.Settings.DataFolder = data;
		return new Host.Session();
	}

	public static void StartServer()
	{
		if (port != 0) return;
		for (int p = 18750 + Environment.ProcessId % 1000; ; p++)
		{
			try { StandInServer.Program.Start(p); port = p; break; }
			catch (HttpListenerException) { }
		}
		StandIn.Settings.ServerUrl = "http://127.0.0.1:" + port;
	}
}
