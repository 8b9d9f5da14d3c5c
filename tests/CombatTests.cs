using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

[Collection("engine")]
public class CombatTests
{
	// Grave: on the first Allied turn the tanks take the town beside the bridge (7,85) and the
	// guns the road south of it (8,88); the Axis units appear on their turn, so the Axis fight.
	const string Tanks = "hex 8 96|hex 7 85", Guns = "hex 8 95|hex 8 88";

	static Host.Session Start(int players, string settings, params string[] moves)
	{
		Host.Session s = TestHost.NewSession();
		s.Load("ArnhemGame");
		var cmds = (settings == null ? "" : "click SettingsButtonClicked|click " + settings + "|click OKButtonPress|")
			+ "click NewGameClicked|click ScenarioGrave|click AlliesTeam|click playerToggle" + (players - 1)
			+ "|click NextButton|click saveGameButton0|click OKButton|" + string.Join("|", moves)
			+ "|click NextPhaseButton|click SetConfirmAction/OKButton";
		foreach (string c in cmds.Split('|')) s.Execute(c);
		return s;
	}

	// Two players: the Axis player ends the movement phase and the combat phase opens.
	static Host.Session AxisCombat()
	{
		Host.Session s = Start(2, null, Tanks, Guns);
		s.Execute("click OKButton");
		s.Execute("click NextPhaseButton");
		s.Execute("click SetConfirmAction/OKButton");
		return s;
	}

	[Fact]
	public void PlayerAttacksFromAMarkedUnitThroughTheCombatWindow()
	{
		Host.Session s = AxisCombat();
		Assert.Contains("redHex: 7 84, 8 82, 8 84, 8 86", s.Screen());
		Assert.Contains("redHex: 7 84, 7 85, 8 82, 8 84, 8 86, 8 88", s.Execute("hex 8 86"));
		var window = s.Execute("hex 7 85");
		foreach (string l in new[] { "phaseText: Phase 1 / 3", "attackerStrength: 6", "attackerOpponent: -10", "defenderStrength: 6",
			"defenderTerrain: 20", "defenderModifiers: 0%", "defenderSupply: ?", "<attackButton>", "<assaultButton>" })
			Assert.Contains(l, window);
		Assert.Contains(window, l => l.StartsWith("scoreSlider: "));
		Assert.Contains("phaseText: Phase 2 / 3", s.Execute("click SetCombat/attackButton"));
		var assault = s.Execute("click SetCombat/assaultButton");
		Assert.Contains("actionPointsText: 0 / 1", assault);
		Assert.Contains("attackerSupply: 8", assault);
		var end = s.Execute("click SetCombat/attackButton");
		Assert.Contains("phaseText: End Phase", end);
		Assert.Contains("<nextPhaseButton>", end);
		Infantry guard = Unit(153);
		Assert.True(guard.effectiveness < 10);
		Assert.Equal(2, guard.sector1.GetComponent<Sector>().smokeDuration);

		Assert.Contains("redHex: 7 84, 8 82, 8 84", s.Execute("click SetCombat/nextPhaseButton"));
		Assert.True(GameObject.Find("SetCombat") == null);
		Assert.Contains("*Unit,153,5," + guard.effectiveness + ",", PlayerPrefs.GetString("Arnhem1.txt"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ComputerPlaysItsWholeTurnAndHandsBackWithTheTurnWindow()
	{
		Host.Session s = Start(1, "difficultyHard", Guns);
		var back = s.Execute("click OKButton");
		Assert.Contains("nextPlayerText: Allied Turn", back);
		Assert.Contains("turnTimeText: 16:00 17/09/1944", back);
		Assert.True(Unit(107).effectiveness < 10);
		Assert.True(Unit(151).dugIn);
		Assert.Equal(("Hex 8,83", "Hex 8,85"), (Unit(155).sector1.name, Unit(156).sector1.name)); // the Axis hold Grave Bridge
		// Hard doubles the computer's 2 command points and raises its 1 assault point to 2; the
		// bridge guards assault the guns twice, one point each, and the save keeps none left.
		MissionControl m = TestGame.Mission;
		Assert.Equal((4, 2, 0), (m.totalCommandPoints, m.totalAssaultPoints, m.usedAssaultPoints));
		Assert.Equal(2, m.GetComponent<GameStats>().axisAssaults);
		string[] mc = PlayerPrefs.GetString("Arnhem1.txt").Split('*').First(l => l.StartsWith("MC,")).Split(',');
		Assert.Equal(("2", "0"), (mc[16], mc[17]));
		// The computer's Allies make for Grave Bridge.
		s = TestGame.Start(side: "AxisTeam", players: 1);
		s.Execute("click OKButton");
		Assert.Contains("unit Guards Arm (Allies) at 8 85", s.Execute("click OKButton"));
		Assert.Empty(Engine.Errors);

		// A worn-down computer unit in its HQ's supply and out of the enemy's reach rests.
		s = TestGame.Start(players: 1);
		s.Execute("click OKButton");
		Unit(152).effectiveness = 2;
		s.Execute("click NextPhaseButton");
		s.Execute("click SetConfirmAction/OKButton");
		s.Execute("click OKButton");
		Assert.True(Unit(152).resting);

		// The computer's combat marks the enemy on Nijmegen Town, not the last objective, first.
		s = TestGame.Start("ScenarioNijmegen", "AxisTeam", 1);
		s.Execute("click OKButton");
		s.Execute("click OKButton");
		s.Execute("click NextPhaseButton");
		s.Execute("click SetConfirmAction/OKButton");
		s.Execute("click OKButton");
		Assert.Equal((10, 1, 5), (Unit(252).cpuCombatFocus, Unit(253).cpuCombatFocus, Unit(251).cpuCombatFocus));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CombatCommentaryScrollsInTheTickerAtTheNextTurn()
	{
		Host.Session s = Start(1, "tickerToggle", Guns);
		var back = s.Execute("click OKButton");
		// One line for each of the computer's two attacks on the guns.
		Assert.Contains(back, l => l.StartsWith("newsText: Heavy Gun Battery attacked XXX Corps Guns causing ")
			&& l.Contains(" +++ Bridge Guard Infantry attacked XXX Corps Guns causing ") && l.EndsWith(" +++ "));
		s.Execute("click OKButton");
		Transform news = Host.Session.FindActive("newsText").transform;
		float x = news.position.x;
		s.Execute("wait 1");
		Assert.InRange(x - news.position.x, 50, 55);
	}

	[Fact]
	public void FlankedDefenderKeepsItsModifiersAndWinsOnPointsAgainstTwoPhases()
	{
		Host.Session s = AxisCombat();
		// Retreat in phase 1: the combat ends at once, with no supply spent and the defender unmarked.
		s.Execute("hex 8 84");
		s.Execute("hex 7 85");
		s.Execute("click SetCombat/retreatButton");
		Assert.Equal((30, 1, true), (Unit(151).supply, Mission.GetComponent<GameStats>().axisAttacks, GameObject.Find("SetCombat") == null));
		s.Execute("hex 8 86");
		Assert.Contains("defenderModifiers: 0%", s.Execute("hex 7 85"));
		s.Execute("click SetCombat/attackButton");
		// Retreat in phase 2: the defender fires once more and the fight is over.
		Assert.Contains("phaseText: End Phase", s.Execute("click SetCombat/retreatButton"));
		s.Execute("click SetCombat/nextPhaseButton");
		s.Execute("hex 7 84");
		// The flak shares the bridge guard's HQ: attacked this turn (-10) and flanked (-15).
		var window = s.Execute("hex 7 85");
		Assert.Contains("defenderModifiers: -25%", window);
		Assert.Contains("phaseText: Phase 1 / 2", window);
		Infantry tanks = Unit(108);
		Assert.Equal(0, tanks.victoryCnt);
		s.Execute("click SetCombat/attackButton");
		s.Execute("click SetCombat/attackButton");
		Assert.Equal(1, tanks.victoryCnt);
		Assert.Equal(5, Unit(154).morale);
	}

	[Fact]
	public void WithdrawCostsTheDefenderSupplyAndAdvanceTakesTheVacatedHex()
	{
		Host.Session s = AxisCombat();
		s.Execute("hex 7 84");
		s.Execute("hex 7 85");
		s.Execute("click SetCombat/attackButton");
		Infantry tanks = Unit(108);
		int health = tanks.effectiveness;
		Assert.Contains("phaseText: End Phase", s.Execute("click SetCombat/withdrawButton"));
		Assert.Equal((health, 9), (tanks.effectiveness, tanks.supply));
		s.Execute("click SetCombat/nextPhaseButton");

		Unit(107).effectiveness = 1;
		s.Execute("hex 8 86");
		s.Execute("hex 8 88");
		var end = Enumerable.Range(0, 3).SelectMany(i => s.Execute("click SetCombat/attackButton")).ToList();
		Assert.Equal(2, Unit(107).unitStatus);
		Assert.Contains("<holdGroundButton>", end);
		Assert.Contains("unit Bridge Gd (Axis) at 8 88", s.Execute("click SetCombat/advanceButton"));
	}

	[Fact]
	public void ViewRefreshesAfterAComputerCombat()
	{
		Start(1, null, Guns);
		Unit(107).effectiveness = 1;
		Engine.Run(TestGame.Find<Button>("SetNextTurn/OKButton").onClick.Invoke);
		Combat combat = GameObject.Find("CombatControl").GetComponent<Combat>();
		Renderer guard = Unit(153).GetComponent<Renderer>();
		for (int i = 0; combat.cpuCombatComplete && i < 10000; i++) Engine.RunFrame();
		Assert.True(guard.enabled);
		for (int i = 0; !combat.cpuCombatComplete && i < 10000; i++) Engine.RunFrame();
		Assert.Equal(2, Unit(107).unitStatus);
		// The next frame redraws the map: only the destroyed guns saw the bridge guard.
		Engine.RunFrame();
		Assert.False(guard.enabled);
	}
}
