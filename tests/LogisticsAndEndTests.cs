/*
 * Plays the game scene through its end-of-turn logistics step and its scenario end, driving it
 * only with the host's click and hex commands and checking screen lines and component fields.
 * StartWithLogisticsReport turns the logistics setting on before it chooses the scenario, so the
 * logistics report follows the movement phase. PlayUntil clicks through phases and windows until a
 * condition holds. The end-game test writes a stats file before play and reads it back afterwards.
 * The home-button test checks that leaving resets the live scene while the saved slot still offers
 * a resume.
 */
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using static TestGame;

[Collection("engine")]
public class LogisticsAndEndTests
{

	/// <summary>Ends phases and turns (turn window, confirmations) until the condition holds.</summary>
	static void PlayUntil(Host.Session s, System.Func<bool> done)
	{
		// Clicks OK while a turn window or confirmation shows an OKButton, and otherwise moves the
		// phase on; the cap of 100 clicks stops a game that never reaches the condition, so the
		// assertion below fails instead of the loop running forever.
		for (int i = 0; i < 100 && !done(); i++)
			s.Execute(s.Screen().Contains("<OKButton>") ? "click OKButton" : "click NextPhaseButton");
		Assert.True(done());
	}

	/// <summary>A Grave game as the Allies with the logistics report set on, at its first movement phase.</summary>
	static Host.Session StartWithLogisticsReport(int players)
	{
		Host.Session s = TestHost.NewSession();
		s.Load("ArnhemGame");
		// The settings toggle is clicked before NewGameClicked so the setting is already on when
		// the game starts. playerToggle takes the player count less one, so 2 clicks playerToggle1
		// and 1 clicks playerToggle0.
		foreach (string c in new[] { "SettingsButtonClicked", "logisicsToggle", "OKButtonPress", "NewGameClicked", "ScenarioGrave", "AlliesTeam",
			"playerToggle" + (players - 1), "NextButton", "saveGameButton0", "OKButton" })
			s.Execute("click " + c);
		return s;
	}

	[Fact]
	public void LogisticsSuppliesAndRestsThenReportsEachHqUntilOkHandsTheTurnOn()
	{
		Host.Session s = StartWithLogisticsReport(2);
		// The 1/504th worn down as combat leaves a unit: it draws two a turn and rests.
		Infantry inf = Unit(103);
		inf.supply = 4; inf.morale = 5; inf.effectiveness = 5;
		s.Execute("hex 6 79");
		s.Execute("click RestButton");
		inf.turnSupply = 2;	// its supply priority, as the unit sheet sets it
		s.Execute("click NextPhaseButton");
		// The OK after the phase end runs logistics, and the lines it returns are the report's
		// first page.
		var report = s.Execute("click OKButton");

		// Its battalion HQ is out of reach over the fields, so the divisional HQ supplies it and pays.
		Assert.Equal((6, 28, 20, 6, 33), (inf.supply, Unit(101).supply, Unit(102).supply, inf.morale, inf.unitRecover));
		UnityEngine.UI.Slider progress = TestGame.Mission.logisticsWindow.GetComponent<LogisticsWindow>().setSplash.GetComponent<SetSplash>().splashSlider;
		// The splash bar stands full, at 8 of 8, once the logistics pass has finished.
		Assert.Equal((8f, 8f), (progress.value, progress.maxValue));
		Assert.Contains("unitName0: 82nd Airborne Div HQ", report);
		Assert.Contains("unitName3: Guards Armoured", report);
		// Page one holds rows 0 to 3, so row 4 is only on page two and there is no Previous button
		// yet.
		Assert.DoesNotContain(report, l => l.StartsWith("unitName4"));
		Assert.Contains("<NextButton>", report);
		Assert.DoesNotContain("<PreviousButton>", report);
		s.Execute("click NextButton");
		var page2 = s.Screen();
		Assert.Contains("unitName1: 1/504th Infantry", page2);
		Assert.Contains("unitADM1: 6/5/3", page2);
		// The supply cell shows the new total with the unit's priority of 2 in brackets.
		Assert.Contains("unitSupply1: 6 (2)", page2);
		Assert.Contains("unitMorale1: 6", page2);
		Assert.Contains("unitHealth1: 5", page2);
		Assert.Contains("unitName4: 376th Field Artillery", page2);
		SetLogistics logistics = TestGame.Find<SetLogistics>("SetLogistics");
		// Index 1 is this unit's row, and its indicator shows the on sprite because the unit drew
		// supply.
		Assert.Equal(logistics.onSprite, logistics.unitSupplyInd[1].sprite);
		Assert.Contains("<PreviousButton>", page2);
		Assert.Contains("unitName3: Guards Armoured", s.Execute("click PreviousButton"));
		// Going back to page one hides row 4 again.
		Assert.DoesNotContain(s.Screen(), l => l.StartsWith("unitName4"));
		// Closing the report hands the turn to the Axis and removes the report panel.
		var next = s.Execute("click OkButton");
		Assert.Contains("nextPlayerText: Axis Turn", next);
		Assert.True(GameObject.Find("SetLogistics") == null);
		Assert.Empty(StandIn.Engine.Errors);
	}

	[Fact]
	public void TheComputersLogisticsPhasePassesWithoutTheReport()
	{
		// With one player the Axis side has no human player.
		Host.Session s = StartWithLogisticsReport(1);
		s.Execute("click NextPhaseButton");
		s.Execute("click OKButton");
		s.Execute("click OkButton");
		// After these clicks the next window is the Allied turn at 16:00, two hours on, and no
		// report panel remains, so the Axis logistics ran without showing one.
		var next = s.Execute("click OKButton");
		Assert.Contains("turnTimeText: 16:00 17/09/1944", next);
		Assert.Contains("nextPlayerText: Allied Turn", next);
		Assert.True(GameObject.Find("SetLogistics") == null);
		Assert.Empty(StandIn.Engine.Errors);
	}

	[Fact]
	public void GameEndsAtTheScenarioEndWithWinnerStatsMapViewAchievementsAndDeletesTheSlot()
	{
		Host.Session s = TestGame.Start();
		string steam = Path.Combine(StandIn.Settings.DataFolder, "steam.json");
		Directory.CreateDirectory(StandIn.Settings.DataFolder);
		// Starts the completed count at 9, so this win raises it to 10 and also earns the
		// ten-scenario achievement checked below.
		File.WriteAllText(steam, "{\"stats\":{\"COMPLETED_MULTIPLAYER_SCENARIOS\":9}}");
		s.Execute("click OKButton");
		// The Allies hold Grave bridge (500 points of the 400 needed), as taking it leaves it.
		TestGame.Mission.objectiveSector[4].GetComponent<Sector>().alliedOwned = true;
		Unit(103).effectiveness = 5;
		s.Execute("hex 6 79");
		s.Execute("click RestButton");
		// Ends phases and turns until the game-over panel appears.
		PlayUntil(s, () => GameObject.Find("SetGameOver") != null);

		// The scenario ends on day 18 at hour 4.
		Assert.Equal((18, 4), (TestGame.Mission.dateDay, TestGame.Mission.timeHour));
		var over = s.Screen();
		Assert.Contains("winText: Victory to the Allies!", over);
		Assert.Contains("alliesScoreText: 500", over);
		Assert.Contains("axisScoreText: 0", over);
		Assert.Contains("alliesHealthText: 1", over);
		Assert.Contains("axisLuckText: 0", over);
		JsonData recorded = JsonMapper.ToObject(File.ReadAllText(steam));
		// The count is the 9 written above plus this completed game.
		Assert.Equal(10, (int)recorded["stats"]["COMPLETED_MULTIPLAYER_SCENARIOS"]);
		// The comparison depends on order, so the achievements must be recorded in exactly this
		// order.
		Assert.Equal(new[] { "WIN_GRAVE_AS_ALLIES", "COMPLETED_SCENARIO_ON_DIFFICULTY_1", "COMPLETED_ONE_MULTIPLAYER_SCENARIO", "COMPLETED_TEN_MULTIPLAYER_SCENARIO" },
			recorded["achievements"].Keys.ToArray());

		// The map view replaces the game-over panel and shows the final positions, and its OK
		// brings the panel back.
		var map = s.Execute("click ViewMapButton");
		Assert.Contains("unit Guards Arm (Allies) at 8 96", map);
		Assert.True(GameObject.Find("SetGameOver") == null);
		Assert.Contains("winText: Victory to the Allies!", s.Execute("click SetViewMap/OKButton"));
		var home = s.Execute("click SetGameOver/OKButton");
		Assert.Contains("<NewGameClicked>", home);
		// Going home from the game-over panel deletes the save key for slot 0, so resume is no
		// longer offered.
		Assert.False(PlayerPrefs.HasKey("Arnhem1.txt"));
		Assert.DoesNotContain("<resumeButton>", s.Screen());
		// The in-game command bar is gone on the home screen.
		Assert.True(GameObject.Find("SetCommandBar") == null);
		Assert.Empty(StandIn.Engine.Errors);
	}

	[Fact]
	public void HomeButtonClosesAndResetsTheGameOffersResumeAndANewGameBeginsClean()
	{
		Host.Session s = TestGame.Start();
		s.Execute("click OKButton");
		s.Execute("hex 6 79");
		s.Execute("click RestButton");
		Assert.True(Unit(103).unitRestIndicator.GetComponent<Renderer>().enabled);
		TestGame.Mission.objectiveSector[4].GetComponent<Sector>().alliedOwned = true;
		// Home is pressed in the middle of a turn, after an order and an objective change.
		var home = s.Execute("click HomeButton");

		Assert.Contains("<resumeButton>", home);
		MissionControl m = TestGame.Mission;
		// The live mission is back at the scenario start: day 17, hour 14, turn 0, phase 0, with
		// the Allies to move.
		Assert.Equal((17, 14, 0, 0, true), (m.dateDay, m.timeHour, m.turnNumber, m.turnPhase, m.alliedTurn));
		// The unit returns to status 0, no longer rests and has no sector, and its rest marker is
		// hidden.
		Assert.Equal((0, false, null), (Unit(103).unitStatus, Unit(103).resting, Unit(103).sector1));
		Assert.False(Unit(103).unitRestIndicator.GetComponent<Renderer>().enabled);
		Assert.False(m.objectiveSector[4].GetComponent<Sector>().alliedOwned);
		Assert.All(m.objectives, o => Assert.False(o.GetComponent<Renderer>().enabled));
		// The save still holds the game at its start time, so resume lists it.
		Assert.Contains("loadGameText0: Grave (2 player) - 14:00 17/09/1944 - Allied turn", s.Execute("click resumeButton"));
		s.Execute("click SetResumeGame/BackButton");

		s.Execute("click NewGameClicked");
		s.Execute("click NextButton");
		// Slot 1 starts a new game at its drop phase, which has no next-phase button; after OK,
		// unit 103 is placed with status 1 and supply 10.
		var fresh = s.Execute("click saveGameButton1");
		Assert.Contains("turnText: Allied", fresh);
		Assert.Contains("phaseText: Drop", fresh);
		Assert.Contains("alliedScoreText: 0", fresh);
		Assert.DoesNotContain("<NextPhaseButton>", fresh);
		s.Execute("click OKButton");
		Assert.Equal((1, 10, false), (Unit(103).unitStatus, Unit(103).supply, Unit(103).resting));
		Assert.Empty(StandIn.Engine.Errors);
	}
}
