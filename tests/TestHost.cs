/*
 * Provides the shared start-up for all tests. TestHost gives each session its own temporary data
 * folder and starts the in-process game server on the first call only. TestGame clicks through the
 * home screen to a new game and looks up scene objects. Parallel runs are switched off for the
 * assembly because the settings, scene and server are shared by the whole process.
 */
using System;
using System.IO;
using System.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh data folder and the stand-in server, started once on a free port.</summary>
public static class TestHost
{
	/// <summary>
	/// Zero until the server is running, so the port search in StartServer happens once per
	/// process.
	/// </summary>
	static int port;

	public static Host.Session NewSession()
	{
		StartServer();
		// A new Guid for each session keeps every folder empty when the session starts.
		string data = Path.Combine(Path.GetTempPath(), "wargame-test-" + Guid.NewGuid().ToString("N"));
		StandIn.Settings.DataFolder = data;
		return new Host.Session();
	}

	public static void StartServer()
	{
		if (port != 0) return;
		// Starts at 18750 plus the process id modulo 1000 (id 4321 gives 19071) and counts up
		// while a port is taken, which throws HttpListenerException.
		for (int p = 18750 + Environment.ProcessId % 1000; ; p++)
		{
			try { StandInServer.Program.Start(p); port = p; break; }
			catch (HttpListenerException) { }
		}
		StandIn.Settings.ServerUrl = "http://127.0.0.1:" + port;
	}
}

/// <summary>Starts a game from the game scene's home screen, as a player does.</summary>
public static class TestGame
{
	public static Host.Session Start(string scenario = "ScenarioGrave", string side = "AlliesTeam", int players = 2, int slot = 0)
	{
		Host.Session s = TestHost.NewSession();
		s.Load("ArnhemGame");
		s.Execute("click NewGameClicked");
		s.Execute("click " + scenario);
		s.Execute("click " + side);
		s.Execute("click playerToggle" + (players - 1));
		s.Execute("click NextButton");
		s.Execute("click saveGameButton" + slot);
		return s;
	}

	public static T Find<T>(string name) where T : UnityEngine.Component
	{
		return Host.Session.FindActive(name).GetComponent<T>();
	}

	public static Infantry Unit(int id) { return UnityEngine.GameObject.Find("Unit" + id).GetComponent<Infantry>(); }

	/// <summary>
	/// Looked up on every access, so it follows a reloaded scene.
	/// </summary>
	public static MissionControl Mission { get { return UnityEngine.GameObject.Find("MissionControl").GetComponent<MissionControl>(); } }
}
