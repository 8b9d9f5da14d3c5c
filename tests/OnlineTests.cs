/*
 * Drives the online menus against the HTTP server that the test process starts once. Each player
 * is a separate session whose data folder is kept, so a later Run with that folder brings back
 * that player's stored preferences. The helpers register, log in, create games and pick list rows
 * by their visible texts. User names get a random suffix because the server outlives each test,
 * and a name registered earlier would be refused as taken. The tests cover the login fields, game
 * list statuses, cancelling, joining with and without a password, and turns passed through the
 * server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Two players, each a run of the program with its own data folder, against the one
/// stand-in server of the test process.</summary>
[Collection("engine")]
public class OnlineTests
{
	/// <summary>A run of the program in the player's data folder (a fresh one the first time), at
	/// the login panel opened by the home screen's online button.</summary>
	static Host.Session Run(ref string folder)
	{
		// Fails early if the previous session logged engine errors, before the data folder is
		// switched.
		Assert.Empty(Engine.Errors);
		Host.Session s = TestHost.NewSession();
		// NewSession has just made a fresh folder; the first run keeps it and returns it, and
		// later runs switch back to the player's own folder.
		if (folder == null) folder = StandIn.Settings.DataFolder;
		else StandIn.Settings.DataFolder = folder;
		s.Load("ArnhemGame");
		s.Execute("click OnlineButton");
		return s;
	}

	/// <summary>
	/// Appends the first six hex digits of a new Guid to the given name.
	/// </summary>
	static string Name(string who) { return who + Guid.NewGuid().ToString("N").Substring(0, 6); }

	static List<string> Register(Host.Session s, string user)
	{
		s.Execute("click CreateAccountButton");
		s.Execute("type HWCreateAccountPanel/usernameInput " + user);
		s.Execute("type HWCreateAccountPanel/passwordInput pw");
		s.Execute("type HWCreateAccountPanel/displayNameInput " + user);
		// Returns the lines changed by the final click, which hold either the logged-in text or
		// the error modal.
		return s.Execute("click CreateAccount");
	}

	static List<string> Login(Host.Session s, string user)
	{
		s.Execute("type HWLoginPanel/usernameInput " + user);
		s.Execute("type HWLoginPanel/passwordInput pw");
		return s.Execute("click Login");
	}

	static Host.Session NewPlayer(string user, out string folder)
	{
		folder = null;
		Host.Session s = Run(ref folder);
		Register(s, user);
		return s;
	}

	static List<string> CreateGame(Host.Session s, params string[] choices)
	{
		s.Execute("click CreateGameButton");
		foreach (string c in choices) s.Execute(c);
		// Creating a game shows a modal that is dismissed before the list is used again; the lines
		// returned come from the create click itself.
		List<string> created = s.Execute("click CreateGame");
		s.Execute("click HWModalError/OKButton");
		return created;
	}

	/// <summary>Clicks a button of the list row showing all these texts (a player picks it by sight).</summary>
	static List<string> ClickRow(Host.Session s, string button, params string[] texts)
	{
		// Takes the first active row of either the active-games or join-games list that has a
		// child Text equal to each given text; First throws if no row matches.
		GameObject row = Engine.AllObjects.First(go => go.activeInHierarchy
			&& (go.GetComponent<HWActiveGameData>() != null || go.GetComponent<HWJoinGameData>() != null)
			&& texts.All(text => go.transform.Cast<Transform>().Any(t => t.GetComponent<Text>()?.text == text)));
		string name = row.name;
		// Renamed only for this click so the path names this row alone, then given its old name
		// back.
		row.name = "PickedRow";
		List<string> changes = s.Execute("click PickedRow/" + button);
		row.name = name;
		return changes;
	}

	[Fact]
	public void LoginRemembersTheFieldsAndErrorsShowInTheModal()
	{
		string user = Name("Ann"), folder = null;
		Host.Session s = Run(ref folder);
		// Registering logs the new user straight in.
		Assert.Contains("loggedInAsText: Logged in as: " + user, Register(s, user));
		s.Execute("click HWGameListPanel/BackButton");
		s.Execute("click OnlineButton");
		Assert.Contains("loggedInAsText: Logged in as: " + user, Login(s, user));

		s = Run(ref folder);
		// A new run in the same folder fills the user name field from the stored preference.
		Assert.Contains("usernameInput: [" + user + "]", s.Screen());
		// The password is not kept on the device.
		Assert.Contains("passwordInput: []", s.Screen());
		Assert.Equal(user, PlayerPrefs.GetString("arnhemuser"));
		// A second registration with the same name is refused by the server.
		Assert.Contains("info: That user name is already taken", Register(s, user));
		s.Execute("click HWModalError/OKButton");
		// Dismissing the modal removes its info line.
		Assert.DoesNotContain(s.Screen(), l => l.StartsWith("info:"));
		s.Execute("click HWCreateAccountPanel/BackButton");
		s.Execute("click ForgotPasswordButton");
		s.Execute("type HWForgotPasswordPanel/usernameInput " + user);
		var forgot = s.Execute("click ForgotPassword");
		Assert.Contains("title: Information", forgot);
		Assert.Contains(forgot, l => l.StartsWith("info: A password reset has been requested for " + user));
		s.Execute("click HWModalError/OKButton");
		// The user name field still holds the name, so typing a wrong password is enough to cause
		// a failed login.
		s.Execute("type HWLoginPanel/passwordInput x");
		Assert.Contains("info: Incorrect user name or password", s.Execute("click Login"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GameListShowsEachGameWithItsStatusAndCancelsAWaitingGame()
	{
		string ann = Name("Ann"), bob = Name("Bob"), folder;
		Host.Session s = NewPlayer(ann, out string annFolder);
		// A game with no opponent yet is Waiting and can be cancelled but not played.
		var waiting = CreateGame(s, "click scenarioMarketGarden");
		Assert.Contains("Scenario: Market Garden", waiting);
		Assert.Contains("Status: Waiting", waiting);
		Assert.Contains("<CancelButton>", waiting);
		Assert.DoesNotContain("<PlayButton>", waiting);
		CreateGame(s, "click scenarioGrave");

		s = NewPlayer(bob, out folder);
		s.Execute("click JoinGameButton");
		// The joiner then waits for the creator's first move.
		ClickRow(s, "JoinButton", "Grave", ann);
		s.Execute("click HWModalError/OKButton");
		var theirs = s.Screen();
		Assert.Contains("Opponent: " + ann, theirs);
		Assert.Contains("Status: Their Turn", theirs);
		Assert.DoesNotContain("<PlayButton>", theirs);

		s = Run(ref annFolder);
		var mine = Login(s, ann);
		Assert.Contains("Opponent: " + bob, mine);
		// The round stays at 0 until a turn has been played.
		Assert.Contains("Round: 0", mine);
		Assert.Contains("Status: Your Turn", mine);
		Assert.Contains("<PlayButton>", mine);
		// In active-game rows the Cancel button sits under ButtonContainer.
		Assert.Contains("info: Game Cancelled", ClickRow(s, "ButtonContainer/CancelButton", "Market Garden"));
		Assert.DoesNotContain("Scenario: Market Garden", s.Screen());
		// Only the Grave game remains after the cancel.
		Assert.Single(s.Screen(), "Scenario: Grave");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CreateGameWithScenarioSideAndPasswordAndJoinFromTheOpenList()
	{
		string ann = Name("Ann"), folder;
		Host.Session s = NewPlayer(ann, out folder);
		// The creator takes the Axis side here, and the joiner gets the first turn, as the status
		// checked below shows.
		Assert.Contains("info: Game Created Successfully!", CreateGame(s, "click scenarioNijmegen", "click sideAxis"));
		CreateGame(s, "click scenarioArnhem", "click sideAllies", "type joinPasswordInput secret");

		s = NewPlayer(Name("Bob"), out folder);
		var open = s.Execute("click JoinGameButton");
		Assert.Contains("Scenario: Arnhem", open);
		Assert.Contains("Opponent: " + ann, open);
		// Joining the password-protected game without its password is refused.
		Assert.Contains("info: This game needs its join password", ClickRow(s, "JoinButton", "Arnhem", ann));
		s.Execute("click HWModalError/OKButton");
		Assert.Contains("info: Game Joined Successfully!", ClickRow(s, "JoinButton", "Nijmegen", ann));
		var joined = s.Screen();
		Assert.Contains("Scenario: Nijmegen", joined);
		Assert.Contains("Status: Your Turn", joined);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlayersTakeTurnsThroughTheServerAndHomeLeavesWithoutSending()
	{
		string ann = Name("Ann"), bob = Name("Bob"), bobFolder;
		Host.Session s = NewPlayer(ann, out string annFolder);
		// With no choices given, the game is created with the default scenario, Grave, which the
		// row picked below matches.
		CreateGame(s);
		s = NewPlayer(bob, out bobFolder);
		s.Execute("click JoinGameButton");
		ClickRow(s, "JoinButton", "Grave", ann);

		s = Run(ref annFolder);
		Login(s, ann);
		// The server can't be reached when Play is pressed: the error shows and the list stays usable.
		string server = StandIn.Settings.ServerUrl;
		// Points the client at an address on port 1 for this click only; the original URL is
		// restored straight away so later calls reach the server.
		StandIn.Settings.ServerUrl = "http://127.0.0.1:1";
		var unreachable = s.Execute("click PlayButton");
		StandIn.Settings.ServerUrl = server;
		Assert.Contains("info: Cannot connect to destination host", unreachable);
		s.Execute("click HWModalError/OKButton");
		// With the server restored, a second press opens the game at the turn window.
		Assert.Contains("nextPlayerText: Allied Turn", s.Execute("click PlayButton"));
		s.Execute("click OKButton");
		s.Execute("click NextPhaseButton");
		// Confirming the phase end finishes the turn and sends it, so the list shows round 1 and
		// the opponent's turn.
		var sent = s.Execute("click SetConfirmAction/OKButton");
		Assert.Contains("Round: 1", sent);
		Assert.Single(s.Screen(), "Status: Their Turn");
		Assert.DoesNotContain("<PlayButton>", s.Screen());

		s = Run(ref bobFolder);
		Login(s, bob);
		// The opponent's Play loads the turn that was sent: the Axis turn at the same clock time.
		var axis = s.Execute("click PlayButton");
		Assert.Contains("nextPlayerText: Axis Turn", axis);
		Assert.Contains("turnTimeText: 14:00 17/09/1944", axis);
		Assert.Contains("phaseText: Axis Movement Phase", s.Execute("click OKButton"));
		// Home returns to the list without sending, so the round and status stay as they were.
		var list = s.Execute("click HomeButton");
		Assert.Contains("Round: 1", list);
		Assert.Contains("Status: Your Turn", list);
		Assert.Empty(Engine.Errors);
	}
}
