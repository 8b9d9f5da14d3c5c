/*
 * Checks what the game keeps between sessions: saved slots and resuming them, settings stored and
 * read back at the next start, and screens that return to where they were opened. Creating `new
 * Host.Session()` without TestHost.NewSession keeps the current data folder, which is how these
 * tests restart the program. Shown and Help compare the enabled help images with one screen's set,
 * and Close dismisses one tutorial panel at a time. The camera test checks pan, zoom and pinch
 * limits, and that an open dialog stops panning.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

[Collection("engine")]
public class SavesSettingsTests
{

	[Fact]
	public void EachOrderIsSavedAndResumingRestoresThePlayThatGoesOn()
	{
		Host.Session s = TestGame.Start(slot: 1);
		s.Execute("click OKButton");
		// Moves one unit from 8 95 to 8 94, then digs another in; each order is saved as it is
		// made.
		s.Execute("hex 8 95");
		s.Execute("hex 8 94");
		s.Execute("hex 6 79");
		s.Execute("click DigInButton");
		s.Execute("click HomeButton");
		// Home resets the live unit, so the dug-in state seen after resuming can only come from
		// the save.
		Assert.False(Unit(103).dugIn);
		var slots = s.Execute("click resumeButton");
		Assert.Contains("loadGameText1: Grave (2 player) - 14:00 17/09/1944 - Allied turn", slots);
		Assert.Contains("loadGameText0: N/A", slots);
		var resumed = s.Execute("click pickGame1");
		// Two of the eight points were spent: one for the move and one for the dig-in.
		Assert.Contains("actionPointsText: 6 / 8", resumed);
		Assert.Contains("unit XXX Guns (Allies) at 8 94", resumed);
		Assert.True(Unit(103).dugIn);
		Assert.Equal((1, true), (TestGame.Mission.turnPhase, TestGame.Mission.alliedTurn));
		s.Execute("click OKButton");
		s.Execute("hex 8 96");
		// The resumed game carries on, and one more move leaves 5 of 8.
		Assert.Contains("actionPointsText: 5 / 8", s.Execute("hex 8 95"));
		s.Execute("click HomeButton");
		s.Execute("click NewGameClicked");
		Assert.Contains("saveGameText1: Grave (2 player) - 14:00 17/09/1944 - Allied turn", s.Execute("click NextButton"));
		// A used slot asks before it is overwritten, and cancelling leaves the slot panel open.
		Assert.Contains("ConfirmText: Overwrite this saved game?", s.Execute("click saveGameButton1"));
		s.Execute("click CheckCancelButton");
		Assert.True(GameObject.Find("SetSaveGame") != null);
		Assert.Empty(StandIn.Engine.Errors);
	}

	[Fact]
	public void AnAxisOnePlayerGameResumesAtTheNextStartWithItsOwnUnitSet()
	{
		// One player on the Axis side in slot 0, so the computer takes the Allies.
		Host.Session s = TestGame.Start("ScenarioArnhem", "AxisTeam", 1, 0);
		s.Execute("click OKButton");
		// Unit354 is not among this game's units.
		Assert.DoesNotContain(GameObject.Find("Unit354"), TestGame.Mission.unitControl.GetComponent<UnitControl>().everyUnit);
		// Uses the same data folder, which stands for a restart of the program.
		s = new Host.Session();
		s.Load("ArnhemGame");
		Assert.Contains("loadGameText0: Arnhem (1 player) - 14:00 17/09/1944 - Axis turn", s.Execute("click resumeButton"));
		s.Execute("click pickGame0");
		Assert.True(TestGame.Mission.computerAllies);
		var units = TestGame.Mission.unitControl.GetComponent<UnitControl>().everyUnit.Select(u => u.GetComponent<Infantry>().unitId);
		// The resumed game has its own unit set, checked in this order.
		Assert.Equal(new[] { 301, 302, 303, 351, 352, 353 }, units);
		// The turn window's OK starts the Axis turn with its reinforcements.
		Assert.Contains("actionPointsText: 1 / 1", s.Execute("click OKButton"));
	}

	[Fact]
	public void SettingsApplyAndAreLoadedAgainAtTheNextStart()
	{
		Host.Session s = TestHost.NewSession();
		s.Load("ArnhemGame");
		Assert.Equal((1f, 1f), (TestGame.Mission.GetComponent<AudioSource>().volume, GameObject.Find("CombatControl").GetComponent<AudioSource>().volume));
		s.Execute("click SettingsButtonClicked");
		foreach (string c in new[] { "tutorialToggle", "logisicsToggle", "tickerToggle", "difficultyHard" }) s.Execute("click " + c);
		// Turning 3D on tilts the camera to 86 degrees, as the returned line shows.
		Assert.Contains(s.Execute("click threeDToggle"), l => l.EndsWith("tilt 86"));
		s.Execute("type musicSlider 0.25");
		s.Execute("type mapScrollSlider 1");
		s.Execute("click OKButtonPress");
		s = new Host.Session();
		s.Load("ArnhemGame");
		GameSettings gs = TestGame.Mission.gameSettings.GetComponent<GameSettings>();
		// Each clicked toggle reads back as true, difficultyHard is stored as 2, and the 3D toggle
		// leaves map2DOn false.
		Assert.Equal((true, true, true, true, 2, false), (gs.tutorialOn, gs.logisticsOn, gs.logisicsToggle.isOn, gs.tickerOn, gs.difficultSet, gs.map2DOn));
		Assert.Equal((0.25f, 1f), (TestGame.Mission.GetComponent<AudioSource>().volume, gs.mapScrollSpeed));
		// The tilt must be 86 degrees to within one decimal place.
		Assert.Equal(86, Camera.main.transform.rotation.tiltX, 1);
		s.Execute("click NewGameClicked");
		s.Execute("click playerToggle1");
		s.Execute("click NextButton");
		s.Execute("click saveGameButton0");
		s.Execute("click OKButton");
		s.Execute("click GameSummaryButton");
		s.Execute("click natoUnitsToggle");
		// The NATO toggle switches the unit to its original texture, and a second click restores
		// the unit picture.
		Assert.Same(Unit(101).origTexture, Unit(101).GetComponent<Renderer>().material.mainTexture);
		s.Execute("click natoUnitsToggle");
		Assert.Same(Unit(101).unitPicture.texture, Unit(101).GetComponent<Renderer>().material.mainTexture);
		// Closing the summary returns to the map's command bar.
		Assert.Contains("<NextUnitButton>", s.Execute("click OKButtonPress"));
	}

	[Fact]
	public void InstructionPagesSwitchAndOkReturnsToWhereTheyWereOpened()
	{
		Host.Session s = TestHost.NewSession();
		s.Load("ArnhemGame");
		s.Execute("click InstructionsButtonClicked");
		// SetButton2 shows page 3 and hides page 1.
		Assert.Contains("PageText2: Instructions page 3", s.Execute("click SetButton2"));
		Assert.DoesNotContain("PageText0: Instructions page 1", s.Screen());
		Assert.Contains("<NewGameClicked>", s.Execute("click OKButton"));
		s = TestGame.Start();
		s.Execute("click OKButton");
		Assert.Contains("PageText0: Instructions page 1", s.Execute("click InstructionsButton"));
		Assert.Contains("PageText1: Instructions page 2", s.Execute("click SetButton1"));
		s.Execute("click SetInstructions/OKButton");
		// Opened during play, the OK sets downOnInstructions and returns to the map.
		Assert.True(TestGame.Mission.downOnInstructions);
		Assert.Contains("<NextPhaseButton>", s.Screen());
	}

	/// <summary>
	/// Returns the names of all enabled images from the eight help arrays, help0 to help7, in array
	/// order.
	/// </summary>
	static string[] Shown()
	{
		GameHelp h = GameObject.Find("GameHelp").GetComponent<GameHelp>();
		return new[] { h.help0, h.help1, h.help2, h.help3, h.help4, h.help5, h.help6, h.help7 }.SelectMany(a => a).Where(t => t.enabled).Select(t => t.name).ToArray();
	}

	/// <summary>
	/// Gives the names expected for one screen; for example, Help(1) is help01, help11 and so on up
	/// to help71, one image from each array.
	/// </summary>
	static string[] Help(int screen) { return Enumerable.Range(0, 8).Select(n => "help" + n + screen).ToArray(); }

	[Fact]
	public void HelpButtonShowsTheOpenScreensHelpAndTheNextClickHidesIt()
	{
		Host.Session s = TestHost.NewSession();
		s.Load("ArnhemGame");
		// The home screen's help is screen 1.
		Assert.Contains("help01: (image)", s.Execute("click helpButton"));
		Assert.Equal(Help(1), Shown());
		s.Execute("click helpButton");
		Assert.Empty(Shown());
		Assert.DoesNotContain("help01: (image)", s.Screen());
		s.Execute("click SettingsButtonClicked");
		s.Execute("click helpButton");
		Assert.Equal(Help(3), Shown());
		// Clicking a settings toggle hides the help that is shown.
		s.Execute("click tutorialToggle");
		Assert.Empty(Shown());
		s.Execute("click OKButtonPress");
		s.Execute("click NewGameClicked");
		s.Execute("click NextButton");
		s.Execute("click saveGameButton0");
		Assert.False(TestGame.Mission.computerAllies); // the player plays the Allies, as the toggle shows
		s.Execute("click helpButton");
		// During play the help is screen 0.
		Assert.Equal(Help(0), Shown());
	}

	/// <summary>
	/// Waits one second, then clicks the active panel's first child and checks that the panel has
	/// gone inactive; this relies on that child being the panel's close control.
	/// </summary>
	static void Close(Host.Session s, string panel)
	{
		GameObject shown = Host.Session.FindActive(panel);
		s.Execute("wait 1");
		s.Execute("click " + shown.transform.GetChild(0).gameObject.name);
		Assert.False(shown.activeSelf);
	}

	[Fact]
	public void TutorialPanelsShowOnceAtTheirMomentsAndChain()
	{
		Host.Session s = TestHost.NewSession();
		s.Load("ArnhemGame");
		s.Execute("click SettingsButtonClicked");
		s.Execute("click tutorialToggle");
		// One player as the Allies, with the tutorial on.
		foreach (string c in new[] { "OKButtonPress", "NewGameClicked", "AlliesTeam", "playerToggle0", "NextButton", "saveGameButton0", "OKButton" })
			s.Execute("click " + c);
		// The first three panels come up one after another at the start.
		foreach (string p in new[] { "TutorialPanel0", "TutorialPanel1", "TutorialPanel2" }) Close(s, p);
		s.Execute("hex 6 79");
		// Selecting a unit brings up panel 3.
		Close(s, "TutorialPanel3");
		s.Execute("hex 7 83");
		Close(s, "UnitPanel0");
		s.Execute("click LogisticsButton");
		Close(s, "TutorialPanel4");
		s.Execute("click NextPhaseButton");
		s.Execute("click SetConfirmAction/OKButton");
		s.Execute("click OKButton");
		s.Execute("click OKButton");
		Close(s, "UnitPanel2");
		// No panel is up between its moments.
		Assert.False(TestGame.Find<SetTutorial>("SetTutorial").panelUp);
		s.Execute("click NextPhaseButton");
		s.Execute("click SetConfirmAction/OKButton");
		// Panel 8 comes up with the next phase.
		Close(s, "TutorialPanel8");
		s.Execute("hex 7 83");
		s.Execute("hex 7 84");
		// A move brings up panels 9, 10 and 11 in turn.
		foreach (string p in new[] { "TutorialPanel9", "TutorialPanel10", "TutorialPanel11" }) Close(s, p);
		Assert.False(TestGame.Find<SetTutorial>("SetTutorial").panelUp);
	}

	[Fact]
	public void CameraPansZoomsAndPinchesWithinBoundsFasterWithScrollSpeedButNotUnderDialogs()
	{
		Host.Session s = TestGame.Start();
		s.Execute("click OKButton");
		Transform cam = Camera.main.transform;
		float x = cam.position.x;
		s.Execute("drag 600 300 700 300");
		// A 100-pixel drag to the right moves the camera 750 to the left.
		Assert.Equal(x - 750, cam.position.x, 1);
		s.Execute("hold Horizontal 1 1");
		// One second of Horizontal input moves the camera 250 to the right.
		Assert.Equal(x - 500, cam.position.x, 1);
		s.Execute("hold Horizontal 1 100");
		// A long hold stops at the x limit of 10000.
		Assert.Equal(10000, cam.position.x);
		s.Execute("hold Mouse ScrollWheel 1 5");
		// Scrolling up stops at height 1000, and scrolling down stops at 200.
		Assert.Equal(1000, cam.position.y);
		s.Execute("hold Mouse ScrollWheel -1 5");
		Assert.Equal(200, cam.position.y);
		s.Execute("pinch -2000");
		// Pinching keeps the field of view between 80 and 170; 100 pinch units take 5 degrees off.
		Assert.Equal(170, Camera.main.fieldOfView);
		s.Execute("pinch 100");
		Assert.Equal(165, Camera.main.fieldOfView);
		s.Execute("pinch 2000");
		Assert.Equal(80, Camera.main.fieldOfView);
		s.Execute("click GameSummaryButton");
		s.Execute("hold Horizontal -1 1");
		// While the summary is open, the camera stays still.
		Assert.Equal(10000, cam.position.x);
		s.Execute("type mapScrollSlider 1");
		s.Execute("click OKButtonPress");
		s.Execute("hold Horizontal -1 1");
		// With the scroll speed slider at 1, one second moves the camera 750, three times the
		// earlier 250.
		Assert.Equal(10000 - 750, cam.position.x, 1);
	}
}
