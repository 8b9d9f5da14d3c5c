using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class BackendNewsTests
{
	/// <summary>
	/// The local file that the version check reads and that gains a "General" entry once the title
	/// page loads.
	/// </summary>
	static string ParseFile { get { return Path.Combine(StandIn.Settings.DataFolder, "parse.json"); } }

	[Fact]
	public void VersionCheckNeedsAMatchingRowAndPushKeepsOneInstallationId()
	{
		Host.Session s = TestHost.NewSession();
		s.Load("ArnhemGame");
		Assert.False(TestGame.Find<OnlineStatus>("OnlineStatus").resStatus);
		File.WriteAllText(ParseFile, "{\"ArnhemVersion\":{\"a\":{\"CurrentVersion\":\"110\"}}}");
		s.Load("ArnhemGame");
		Assert.False(TestGame.Find<OnlineStatus>("OnlineStatus").resStatus);
		// Only a row whose CurrentVersion is "120" sets resStatus; "110" leaves it false, as does
		// a session with no row.
		File.WriteAllText(ParseFile, "{\"ArnhemVersion\":{\"a\":{\"CurrentVersion\":\"120\"}}}");
		s.Load("ArnhemGame");
		Assert.True(TestGame.Find<OnlineStatus>("OnlineStatus").resStatus);

		s.Load("TitlePage");
		string id = Engine.Log.Single(l => l.StartsWith("Parse Install Id is: "));
		Assert.Contains("\"General\"", File.ReadAllText(ParseFile));
		// A fresh session must log the same id, so the id is kept rather than made anew; Single
		// also fails if the line appears twice.
		new Host.Session().Load("TitlePage");
		Assert.Equal(id, Engine.Log.Single(l => l.StartsWith("Parse Install Id is: ")));
		Assert.Equal(id, "Parse Install Id is: " + Parse.ParseInstallation.CurrentInstallation.InstallationId);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NewsBadgeCountsUnreadNewsOpensANewPopupAtOnceAndAClickClearsItForGood()
	{
		string file = Path.Combine(Path.GetTempPath(), "news-" + Guid.NewGuid().ToString("N") + ".json");
		Environment.SetEnvironmentVariable("GAME_NEWS_FILE", file);
		try
		{
			const string page = "open URL: http://www.lorredor.example/news-feed/?sku=Arnhem";
			File.WriteAllText(file, "{\"latest_id\":12,\"popup_id\":0}");
			Host.Session s = TestHost.NewSession();
			// With nothing read yet, latest_id 12 shows as "9+"; the click opens the feed page and
			// clears the badge.
			Assert.Contains("UnreadCount: 9+", s.Load("ArnhemGame"));
			Assert.Contains(page, s.Execute("click NewsButton"));
			Assert.DoesNotContain(s.Screen(), l => l.StartsWith("UnreadCount"));

			File.WriteAllText(file, "{\"latest_id\":14,\"popup_id\":0}");
			// The click recorded 12 as read, so latest_id 14 gives 14 - 12 = 2 unread.
			Assert.Contains("UnreadCount: 2", new Host.Session().Load("ArnhemGame"));
			// A popup_id above the last read id opens the page on load and leaves no badge.
			File.WriteAllText(file, "{\"latest_id\":14,\"popup_id\":15}");
			var popup = new Host.Session().Load("ArnhemGame");
			Assert.Contains(page, popup);
			Assert.DoesNotContain(popup, l => l.StartsWith("UnreadCount"));
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			// Clearing the variable sends later requests back to the server's default news.json.
			Environment.SetEnvironmentVariable("GAME_NEWS_FILE", null);
			File.Delete(file);
		}
	}

	[Fact]
	public void MoreGamesAndLogoOpenTheirPagesAndBackGoesThroughTheMenusToTheGame()
	{
		Host.Session s = TestHost.NewSession();
		s.Load("ArnhemGame");
		Assert.Contains("open URL: http://www.lorredor.example/more-games/?sku=Arnhem", s.Execute("click MoreGamesButton"));
		Assert.Contains("open URL: https://www.lorredor.example/?ref=Arnhem", s.Execute("click LogoButton"));
		Assert.Contains("PlayButton: Play", s.Execute("click MoreGamesBack"));
		Assert.Equal("Menus", Engine.LoadedLevelName);
		var game = s.Execute("click PlayButton");
		Assert.Contains("<NewGameClicked>", game);
		Assert.Contains("UnreadCount: 3", game);
		Assert.Equal("ArnhemGame", Engine.LoadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FpsLabelShowsTheFrameRateAndSettingsFieldsTakeTypedText()
	{
		Host.Session s = TestHost.NewSession();
		s.Load("TitlePage");
		// 16.7 ms is 1000 / 60, the frame time at the target rate checked next.
		Assert.Contains("FPSDisplay: 16.7 ms (60 fps)", s.Execute("wait 2"));
		Assert.Equal(60, Application.targetFrameRate);
		s.Load("ArnhemGame");
		var settings = s.Execute("click SettingsButtonClicked");
		Assert.Contains("GameSettingsGUI#1: ********", settings);
		// Only 20 of the 26 typed letters stay: the field's 5 starting characters plus a to t make
		// 25.
		Assert.Contains("GameSettingsGUI#0: Montyabcdefghijklmnopqrst", s.Execute("type GameSettingsGUI#0 abcdefghijklmnopqrstuvwxyz"));
		Assert.Contains("GameSettingsGUI#2: E-mail@address.com.uk", s.Execute("type GameSettingsGUI#2 .uk"));
		Assert.Empty(Engine.Errors);
	}
}
