/*
 * Walks the main game scene through the test host: the home screen and its windows, the new-game
 * setup for each scenario and save slot, the turn window and phase banner, the drop phase and map
 * selection. Each test checks the lines the host reports and the objects and components left in
 * the scene.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class GameSceneTests
{
	[Fact]
	public void HomeScreenOffersItsChoicesAndResumeOnlyWithASave()
	{
		Host.Session s = TestHost.NewSession();
		var home = s.Load("ArnhemGame");
		Assert.Contains("<NewGameClicked>", home);
		// A fresh session has no save, so the resume button is absent.
		Assert.DoesNotContain("<resumeButton>", home);
		var newGame = s.Execute("click NewGameClicked");
		Assert.Contains("scenarioTitle: Grave, September 17th 1944 (5 turns)", newGame);
		Assert.Contains("AlliesTeam: [x]", newGame);
		Assert.Contains("playerToggle0: [x]", newGame);
		Assert.Contains("PlayerFrameText: You play against the computer.", newGame);
		Assert.Contains("<NewGameClicked>", s.Execute("click BackButton"));
		s.Execute("click InstructionsButtonClicked");
		Assert.True(GameObject.Find("SetInstructions") != null);
		s.Execute("click SetInstructions/OKButton");
		s.Execute("click SettingsButtonClicked");
		Assert.True(GameObject.Find("GameSettings") != null);
		s.Execute("click OKButtonPress");
		s.Execute("click quitButton");
		Assert.True(s.Quit);
	}

	[Fact]
	public void NewGameSetsUpEachScenarioAndStartsInTheChosenSlot()
	{
		Host.Session s = TestHost.NewSession();
		s.Load("ArnhemGame");
		s.Execute("click NewGameClicked");
		Assert.Contains("scenarioTitle: Arnhem, September 17th-22nd 1944 (45 turns)", s.Execute("click ScenarioArnhem"));
		Assert.Equal((22, 12), (TestGame.Mission.endDay, TestGame.Mission.endHour));
		// FindActive throws when no active object has the name: Arnhem offers no fourth player
		// toggle, Market Garden does.
		Assert.Throws<System.ArgumentException>(() => Host.Session.FindActive("playerToggle3"));
		s.Execute("click ScenarioMarketGarden");
		Assert.True(Host.Session.FindActive("playerToggle3").activeInHierarchy);
		s.Execute("click ScenarioNijmegen");
		s.Execute("click playerToggle1");
		var slots = s.Execute("click NextButton");
		// Slot texts count from 1 while the buttons count from 0, so saveGameText3 reads Slot 4.
		Assert.Contains("saveGameText3: Slot 4", slots);
		var started = s.Execute("click saveGameButton1");
		Assert.Contains("<OKButton>", started);
		// The game begins at once in the chosen slot, with the command bar in the scene.
		Assert.Equal(1, TestGame.Mission.scenarioNo);
		Assert.True(GameObject.Find("SetCommandBar") != null);
	}

	[Fact]
	public void TurnWindowShowsTheTurnAndItsOkStartsThePhaseWithABanner()
	{
		Host.Session s = TestGame.Start();
		var window = s.Screen();
		Assert.Contains("nextPlayerText: Allied Turn", window);
		Assert.Contains("turnTimeText: 14:00 17/09/1944", window);
		Assert.Contains("turnsLeftText: 6 turns to go.", window);
		var after = s.Execute("click OKButton");
		Assert.Contains("phaseText: Allied Movement Phase", after);
		s.Execute("wait 2.5");
		// The phase banner removes itself within 2.5 seconds.
		Assert.True(GameObject.Find("SetPhaseSplash") == null);
		s.Execute("click ObjectivesButton");
		s.Execute("click SetGameInfo/OKButton");
		// Opening and closing the objectives window leaves the scenario's end time, 04:00 on the
		// 18th, unchanged.
		Assert.Equal((18, 4), (TestGame.Mission.endDay, TestGame.Mission.endHour));
	}

	[Fact]
	public void DropPhaseLandsTheParatroopsPlacesTheRestAndMovesOnToMovement()
	{
		Host.Session s = TestGame.Start();
		var after = s.Execute("click OKButton");
		var drop = GameObject.Find("DZ Grave").GetComponent<DropZone>().dzSector;
		foreach (int id in new[] { 101, 102, 103, 104, 105, 106 })
			Assert.Contains(GameObject.Find("Unit" + id).GetComponent<Infantry>().sector1, drop);
		Assert.Contains("unit XXX Guns (Allies) at 8 95", after);
		Assert.Contains("actionPointsText: 8 / 8", after);
		Assert.Equal(1, TestGame.Mission.turnPhase);
		Assert.Equal(500, Camera.main.transform.position.y);
	}

	[Fact]
	public void MapClicksShowTerrainSelectUnitsAndNextUnitGlidesTheCamera()
	{
		Host.Session s = TestGame.Start();
		s.Execute("click OKButton");
		var terrain = s.Execute("hex 8 90");
		Assert.Contains("sectorTypeText: Fields & Road", terrain);
		var unit = s.Execute("hex 8 95");
		Assert.Contains("unitText: XXX Corps Guns", unit);
		Assert.Contains("rangeText: 3", unit);
		// The blackSpotHex list shown for the selected guns must include 8 94.
		Assert.Contains(unit, l => l.StartsWith("blackSpotHex: ") && l.Contains("8 94"));
		var next = s.Execute("click NextUnitButton");
		Assert.Contains("unitText: Guards Armoured", next);
		Vector3 hex = GameObject.Find("Hex 8,96").transform.position;
		// Next Unit picks the tanks on Hex 8,96, and the camera ends centred on that hex's x.
		Assert.Equal(hex.x, Camera.main.transform.position.x);
	}
}
