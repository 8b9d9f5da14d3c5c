/*
 * Plays single turns of the game scene and checks moves, orders, unit sheets, objectives, supply
 * and the turn clock through the host's screen lines. EndTurn clicks the next phase, confirming
 * when asked, until the next-turn window opens. NextRound calls EndTurn twice with one OK in
 * between, so a test advances a whole round to the first side's next window. Line picks out a
 * single screen line by its prefix, which the tests use to compare hex lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

[Collection("engine")]
public class TurnPlayTests
{
	static bool Open(string panel) { return GameObject.Find(panel) != null; }

	/// <summary>
	/// Returns an empty string when no line has the prefix; SingleOrDefault throws if more than one
	/// does.
	/// </summary>
	static string Line(List<string> lines, string start) { return lines.SingleOrDefault(l => l.StartsWith(start)) ?? ""; }

	/// <summary>Ends the side's turn as a player does: next phase, confirming, until the turn window.</summary>
	static List<string> EndTurn(Host.Session s)
	{
		var seen = new List<string>();
		// The loop is capped at six phase clicks and stops as soon as the turn window shows.
		for (int i = 0; i < 6 && !Open("SetNextTurn"); i++)
		{
			seen.AddRange(s.Execute("click NextPhaseButton"));
			if (Open("SetConfirmAction")) seen.AddRange(s.Execute("click SetConfirmAction/OKButton"));
		}
		return seen;
	}

	/// <summary>Plays on to the first side's next turn window.</summary>
	static List<string> NextRound(Host.Session s)
	{
		EndTurn(s);
		s.Execute("click SetNextTurn/OKButton");
		return EndTurn(s);
	}

	[Fact]
	public void MoveSpendsAPointAndShowsTheEnemiesInSightOnly()
	{
		Host.Session s = TestGame.Start();
		s.Execute("click OKButton");
		// After one round the clock reads 16:00.
		Assert.Contains("turnTimeText: 16:00 17/09/1944", NextRound(s));
		s.Execute("click SetNextTurn/OKButton");
		// The Axis unit stays hidden until an Allied unit can see it.
		Assert.DoesNotContain(s.Screen(), l => l.StartsWith("unit Bridge Gd"));
		s.Execute("hex 8 96");
		var forward = s.Execute("hex 8 90");
		Assert.Contains("unit Guards Arm (Allies) at 8 90", forward);
		Assert.Contains("unit Bridge Gd (Axis) at 8 86", forward);
		// The move spends one of the 4 points and brings the Axis unit into sight.
		Assert.Contains("actionPointsText: 3 / 4", forward);
		// A two-player game offers no undo.
		Assert.DoesNotContain("<UndoButton>", s.Screen());
		s.Execute("hex 8 90");
		var back = s.Execute("hex 8 96");
		// Moving back spends another point and hides the enemy again.
		Assert.Contains("actionPointsText: 2 / 4", back);
		Assert.DoesNotContain(s.Screen(), l => l.StartsWith("unit Bridge Gd"));
		// Two players: an order can't be undone, even with no unit selected.
		s.Execute("click DefendButton");
		// The check still holds after a further order and a click away from the unit.
		s.Execute("hex 5 60");
		Assert.DoesNotContain("<UndoButton>", s.Screen());
		Assert.Empty(StandIn.Engine.Errors);
	}

	[Fact]
	public void OrdersMarkTheUnitSpendAPointAndSaveAndUndoPutsTheLastOneBack()
	{
		Host.Session s = TestGame.Start(players: 1);
		s.Execute("click OKButton");
		s.Execute("hex 8 95");
		var dug = s.Execute("click DigInButton");
		// Digging in adds the marker, zeroes the unit's movement points and spends one of 8.
		Assert.Contains("marker digInPrefab on XXX Guns", dug);
		Assert.Contains("movementPointsText: 0.0", dug);
		Assert.Contains("actionPointsText: 7 / 8", dug);
		// The save is one string of records split by '*', and unit 107's record holds the dug-in
		// flag at field 11.
		string saved = PlayerPrefs.GetString("Arnhem1.txt").Split('*').First(r => r.StartsWith("Unit,107,"));
		Assert.Equal("True", saved.Split(',')[11]);
		s.Execute("hex 8 96");
		Assert.Contains("marker defendPrefab on Guards Arm", s.Execute("click DefendButton"));
		s.Execute("hex 6 79");
		Assert.Contains("marker restPrefab on 1/504th", s.Execute("click RestButton"));
		// Undo takes back only the last order, the rest, and returns its point: from 5 to 6 of 8.
		Assert.Contains("actionPointsText: 6 / 8", s.Execute("click UndoButton"));
		Assert.DoesNotContain("marker restPrefab on 1/504th", s.Screen());
		s.Execute("hex 4 80");
		Assert.Contains("unit 82nd Recon (Allies) at 4 76", s.Execute("hex 4 76"));
		var undone = s.Execute("click UndoButton");
		// Undoing a move puts the unit back and returns the point.
		Assert.Contains("unit 82nd Recon (Allies) at 4 80", undone);
		Assert.Contains("actionPointsText: 6 / 8", undone);
		Assert.Empty(StandIn.Engine.Errors);
	}

	[Fact]
	public void UnitInfoShowsTheSheetSetsSupplyPriorityAndHidesEnemyValues()
	{
		Host.Session s = TestGame.Start();
		s.Execute("click OKButton");
		s.Execute("hex 8 95");
		var sheet = s.Execute("click UnitInfoButton");
		Assert.Contains("unitName: XXX Corps Guns", sheet);
		Assert.Contains("supply: 10", sheet);
		// Priority one is ticked, and clicking supplyTwo sets turnSupply to 2.
		Assert.Contains("supplyOne: [x]", sheet);
		s.Execute("click supplyTwo");
		Assert.Equal(2, Unit(107).turnSupply);
		Assert.Contains("<UnitInfoButton>", s.Execute("click PressOK"));
		Assert.False(Open("SetUnitInfo"));

		EndTurn(s);
		s.Execute("click SetNextTurn/OKButton");
		s.Execute("hex 6 79");
		var enemy = s.Execute("click UnitInfoButton");
		Assert.Contains("unitName: 1/504th Infantry", enemy);
		// An enemy's sheet hides supply and morale and has no priority boxes.
		Assert.Contains("supply: ??", enemy);
		Assert.Contains("morale: ??", enemy);
		Assert.DoesNotContain(s.Screen(), l => l.StartsWith("supplyOne"));
		Assert.Empty(StandIn.Engine.Errors);
	}

	[Fact]
	public void ObjectivesListTheScoringOnesAndTheirFlagsTakeTheOwnersColour()
	{
		Host.Session s = TestGame.Start("ScenarioNijmegen");
		s.Execute("click OKButton");
		var info = s.Execute("click ObjectivesButton");
		// Only the two scoring objectives get rows, and each side starts with 500.
		Assert.Contains("scenarioTitle: Nijmegen, September 17th-20th 1944 (27 turns)", info);
		Assert.Contains("alliesTotalScore: 500", info);
		Assert.Contains("axisTotalScore: 500", info);
		Assert.Contains("objectiveTitle0: Nijmegen Town", info);
		Assert.Contains("axisObjectiveScore0: 500", info);
		Assert.Contains("objectiveTitle1: Nijmegen Bridge", info);
		Assert.Contains("alliesObjectiveScore1: 500", info);
		Assert.DoesNotContain(info, l => l.StartsWith("objectiveTitle2"));
		// Red flags mark Axis-held objectives and blue flags Allied-held ones, with the value in
		// the name.
		Assert.Contains("flag flagRed500 at 8 47", info);
		Assert.Contains("flag flagBlue500 at 8 49", info);
		s.Execute("click SetGameInfo/OKButton");
		Assert.False(Open("SetGameInfo"));

		// The Axis take the bridge: the flag turns and the scores follow.
		EndTurn(s);
		s.Execute("click SetNextTurn/OKButton");
		s.Execute("hex 9 46");
		// Entering the bridge hex turns its flag red.
		Assert.Contains("flag flagRed500 at 8 49", s.Execute("hex 8 49"));
		// Clicking the hex again shows the scores: the Axis hold both objectives for 1000, and the
		// Allies have 0.
		var bar = s.Execute("hex 8 49");
		Assert.Contains("axisScoreText: 1000", bar);
		Assert.Contains("alliedScoreText: 0", bar);
		Assert.Empty(StandIn.Engine.Errors);
	}

	[Fact]
	public void SupplyOverlayShowsTheHqReachAndASecondPressClearsIt()
	{
		Host.Session s = TestGame.Start(players: 1);
		s.Execute("click OKButton");
		s.Execute("hex 8 95");
		// greenHex lists the hexes within the selected unit's HQ reach; it includes 5 78 but not
		// the unit's own hex.
		string green = Line(s.Execute("click LogisticsButton"), "greenHex: ");
		Assert.Contains("5 78", green);
		Assert.DoesNotContain("8 95", green);
		s.Execute("click LogisticsButton");
		// A second press clears the overlay.
		Assert.Equal("", Line(s.Screen(), "greenHex: "));
		s.Execute("hex 8 95");
		// Selecting the unit and pressing again gives the same hexes.
		Assert.Equal(green, Line(s.Execute("click LogisticsButton"), "greenHex: "));
		Assert.Empty(StandIn.Engine.Errors);
	}

	[Fact]
	public void NextPhaseAsksWhilePointsOrAttacksAreLeftAndHandsOverAsTheClockSkipsTheNight()
	{
		Host.Session s = TestGame.Start();
		s.Execute("click OKButton");
		// Ending the phase with points left asks first, and Back keeps phase 1.
		Assert.Contains("checkText: You still have some movement command points available. Are you sure you want to end this phase?", s.Execute("click NextPhaseButton"));
		s.Execute("click SetConfirmAction/BackButton");
		Assert.Equal(1, TestGame.Mission.turnPhase);
		s.Execute("click NextPhaseButton");
		var axis = s.Execute("click SetConfirmAction/OKButton");
		Assert.Contains("nextPlayerText: Axis Turn", axis);
		Assert.Contains("turnTimeText: 14:00 17/09/1944", axis);

		s.Execute("click SetNextTurn/OKButton");
		s.Execute("hex 8 84");
		s.Execute("click DigInButton");
		s.Execute("hex 9 84");
		s.Execute("click DigInButton");
		// With the Axis units dug in, ending the combat phase asks again because combat options
		// remain.
		Assert.Contains("phaseText: Axis Combat Phase", s.Execute("click NextPhaseButton"));
		Assert.Contains("checkText: You still have some combat options available. Are you sure you want to end this phase?", s.Execute("click NextPhaseButton"));
		var allies = s.Execute("click SetConfirmAction/OKButton");
		Assert.Contains("nextPlayerText: Allied Turn", allies);
		Assert.Contains("turnTimeText: 16:00 17/09/1944", allies);

		s.Execute("click SetNextTurn/OKButton");
		// Each round adds two hours up to 20:00, and the next one starts at 00:00 of the next day.
		Assert.Contains("turnTimeText: 18:00 17/09/1944", NextRound(s));
		s.Execute("click SetNextTurn/OKButton");
		Assert.Contains("turnTimeText: 20:00 17/09/1944", NextRound(s));
		s.Execute("click SetNextTurn/OKButton");
		Assert.Contains("turnTimeText: 00:00 18/09/1944", NextRound(s));

		// Four players: the 1st Airborne's player commands its three units, then XXX Corps' its two.
		s = TestGame.Start("ScenarioMarketGarden", players: 4);
		// With four players, each turn window counts only that player's units' points.
		Assert.Contains("actionPointsText: 3 / 3", s.Execute("click OKButton"));
		EndTurn(s);
		Assert.Contains("actionPointsText: 2 / 2", s.Execute("click SetNextTurn/OKButton"));
		Assert.Empty(StandIn.Engine.Errors);
	}

	[Fact]
	public void SupplyDropLandsOnAFreeDropZoneHexAtEighteenHundredAndACrateFeedsTheHq()
	{
		Host.Session s = TestGame.Start("ScenarioNijmegen");
		s.Execute("click OKButton");
		NextRound(s);
		s.Execute("click SetNextTurn/OKButton");
		Assert.Contains("turnTimeText: 18:00 17/09/1944", NextRound(s));
		// Crates of an earlier drop lie on every free hex of the zone but the last, which this drop takes.
		var units = TestGame.Mission.unitControl.GetComponent<UnitControl>().allUnits;
		// The free hexes are those of the drop zone that no unit stands on.
		var free = GameObject.Find("DZ Nijmegen").GetComponent<DropZone>().dzSector.Where(h => units.All(u => u.GetComponent<Infantry>().sector1 != h)).ToList();
		// Drops crates on every free hex except the last.
		foreach (GameObject h in free.Take(free.Count - 1)) TestGame.Mission.GetComponent<SupplyDrop>().DropSupply(h);
		// The zero wait lets the scene process the drops before the turn ends.
		s.Execute("wait 0");
		var drop = s.Execute("click SetNextTurn/OKButton");
		string crate = Line(drop, "supply crate at ").Replace("supply crate at ", "");
		Sector last = free.Last().GetComponent<Sector>();
		Assert.Equal(last.sectorX + " " + last.sectorY, crate);
		// The drop lands on the last free hex, and no unit stands there.
		Assert.DoesNotContain(drop, l => l.StartsWith("unit ") && l.EndsWith(" at " + crate));

		// Each crate the 505th passes over on its way feeds its HQ five.
		int hqSupply = Unit(201).supply, crates = free.Count;
		s.Execute("hex 11 40");
		Assert.Contains("unit 505th (Allies) at " + crate, s.Execute("hex " + crate));
		Assert.DoesNotContain("supply crate at " + crate, s.Screen());
		// Each crate missing from the screen was passed over; for example, 4 crates with 1 left
		// gives the HQ 15 more.
		Assert.Equal(hqSupply + 5 * (crates - s.Screen().Count(l => l.StartsWith("supply crate at "))), Unit(201).supply);
		Assert.Empty(StandIn.Engine.Errors);
	}

	[Fact]
	public void TheLastRowCanBeReachedAndEntered()
	{
		Host.Session s = TestGame.Start();
		s.Execute("click OKButton");
		// blackSpotHex lists the reachable hexes separated by ", ", and the last row, 97, is among
		// them.
		Assert.Contains("8 97", Line(s.Execute("hex 8 95"), "blackSpotHex: ").Split(", "));
		s.Execute("hex 8 96");
		Assert.Contains("unit Guards Arm (Allies) at 8 97", s.Execute("hex 8 97"));
	}
}
