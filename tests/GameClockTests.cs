/*
 * Checks MissionControl's clock on a bare component: four-hour steps across midnight and the
 * turns-left text.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class GameClockTests
{
	static MissionControl NewClock(int day, int hour, int endDay, int endHour)
	{
		StandIn.Engine.Reset();
		GameObject go = new GameObject("MissionControl");
		// The object is inactive before AddComponent, so Awake does not run and only the fields
		// set below shape the clock.
		go.SetActive(false);
		MissionControl mc = go.AddComponent<MissionControl>();
		mc.dateTimeText = new GameObject("dateTimeText").AddComponent<GUIText>();
		mc.turnNumberText = new GameObject("turnNumberText").AddComponent<GUIText>();
		mc.turnDescriptionText = new GameObject("turnDescriptionText").AddComponent<GUIText>();
		mc.timeLeftText = new GameObject("timeLeftText").AddComponent<GUIText>();
		mc.dateDay = day; mc.dateMonth = 9; mc.timeHour = hour;
		mc.endDay = endDay; mc.endHour = endHour;
		return mc;
	}

	[Fact]
	public void AdvanceTimeSkipsTheNightAndDisplayTimeCountsTurnsLeft()
	{
		MissionControl mc = NewClock(17, 20, 18, 4);
		mc.AdvanceTime();
		// 20:00 on the 17th plus four hours rolls over to 00:00 on the 18th.
		Assert.Equal((18, 0), (mc.dateDay, mc.timeHour));
		mc.AdvanceTime();
		Assert.Equal(4, mc.timeHour);
		mc.AdvanceTime();
		Assert.Equal(8, mc.timeHour);

		mc = NewClock(17, 20, 18, 4);
		mc.DisplayTime();
		Assert.Equal("20:00 17/09/1944", mc.dateTimeText.text);
		// 20:00, 00:00 and 04:00 are the three turns up to the end at 04:00 on the 18th.
		Assert.Equal("3 turns to go.", mc.turnDescriptionText.text);
	}
}
