/*
 * Covers the scenes before the game itself: the licence check, the start movie and the title page,
 * each loaded into a fresh session and driven by clicks, typing and waits.
 */
using System.IO;
using System.Linq;
using StandIn;
using Xunit;

[Collection("engine")]
public class StartTests
{
	[Fact]
	public void LicenceScreenOpensFormatsTheKeyAndTheServerRefusesIt()
	{
		Host.Session s = TestHost.NewSession();
		Assert.Contains("<SubmitButton>", s.Start());
		// The first start writes the store check file into the data folder, and a second session
		// in that folder then reports the product as not activated.
		Assert.True(File.Exists(Path.Combine(StandIn.Settings.DataFolder, "Store", "StoreCheck.JSON")));

		s = new Host.Session();
		Assert.Contains("ErrorMessage: Product is not yet activated.", s.Start());
		Assert.Contains("ErrorMessage: Key is too short, please re-enter", s.Execute("click SubmitButton"));
		// Typed keys are uppercased and split into groups of five joined by dashes.
		Assert.Contains("UnityInput: [ABCDE-GHIJK-MNOPQ-STUVW-YZ123]", s.Execute("type UnityInput abcdefghijklmnopqrstuvwxyz123"));
		// The server refuses the key with error code 2, and the scene stays on Authentication.
		Assert.Contains("ErrorMessage: Activation refused by the licence server error code 2", s.Execute("click SubmitButton"));
		Assert.Equal("Authentication", Engine.LoadedLevelName);
		Assert.StartsWith("open URL: mailto:support@", s.Execute("click SupportButton").Single());
		s.Execute("click ExitButton");
		// Exit sets the session's Quit flag.
		Assert.True(s.Quit);
	}

	[Fact]
	public void StartMovieLoadsTheTitlePageWhenItEnds()
	{
		Host.Session s = TestHost.NewSession();
		Assert.Contains("HandheldVideoCaption: (start movie playing)", s.Load("StartMovie"));
		// After four seconds the movie has ended and the title page is loaded.
		s.Execute("wait 4");
		Assert.Equal("TitlePage", Engine.LoadedLevelName);
	}

	[Fact]
	public void TitlePageTypesItsPromptPlaysTheThemeAndAClickStartsTheGame()
	{
		Host.Session s = TestHost.NewSession();
		s.Load("TitlePage");
		s.Execute("wait 1");
		// The prompt is typed out over the first two seconds, and the theme has played by the
		// fourth.
		Assert.Contains("StartText: Tap to Start.", s.Execute("wait 1"));
		s.Execute("wait 2");
		Assert.Equal("themeTune", UnityEngine.GameObject.Find("TitlePage").GetComponent<UnityEngine.AudioSource>().lastPlayed.name);
		s.Execute("click StartText");
		Assert.Equal("ArnhemGame", Engine.LoadedLevelName);
	}
}
