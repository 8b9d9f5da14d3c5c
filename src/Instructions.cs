/*
 * Drives a paged help screen built from GUIText rows, a sidebar of section links, and next, back
 * and OK buttons. Each frame, Update does nothing unless the screen's GUITexture is enabled. On a
 * left-mouse release it works out which element was clicked and sets pageNo, either by stepping
 * one page or by jumping to the first page of a sidebar section. ShowPage then resets every row
 * and sidebar entry through ClearText, and PopPage picks one of the twenty-two page methods by
 * pageNo. Each page method writes its rows, whitens its own sidebar entry and sets whether next
 * and back respond, and those flags keep stepping inside pages 1 to 22.
 */
using UnityEngine;

/// <summary>
/// The GUI elements are public fields that this class reads but never assigns; the private fields
/// pageNo and gColor are the only state the class keeps itself.
/// </summary>
public class Instructions : MonoBehaviour
{
	/// <summary>
	/// Only the enabled flag of this element's GUITexture is read. While it is false, Update
	/// returns at once and no click reaches the buttons or the sidebar. Nothing in this class
	/// changes that flag.
	/// </summary>
	public GUITexture instructionsScreen;
	public GUIText instructionsTitle;
	/// <summary>
	/// Sidebar links to sections. Update reads indices 0 to 15 and the page methods whiten one of
	/// them, so the array needs at least sixteen entries or those lines throw
	/// IndexOutOfRangeException. Each index maps to the first page of its section, not to its own
	/// index plus one; for example, index 5 opens page 8.
	/// </summary>
	public GUIText[] sidebarText;
	/// <summary>
	/// Rows of the page body, addressed 0 to 22 by the page methods, so at least twenty-three
	/// entries are needed. Row 0 holds the page title and gets the accent colour from ClearText;
	/// the other rows are reset to white and filled per page.
	/// </summary>
	public GUIText[] pageText;
	/// <summary>
	/// Its GUITexture enabled flag is set by every page method and checked in Update before
	/// stepping forward. Page22 switches it off, which is what stops next from raising pageNo past
	/// 22.
	/// </summary>
	public GUITexture nextButton;
	/// <summary>
	/// Checked like nextButton before stepping back. Page1 switches it off, so once a page has been
	/// shown, back cannot take pageNo below 1.
	/// </summary>
	public GUITexture backButton;
	/// <summary>
	/// Clicking it calls DisableInstructions; no page method changes its state.
	/// </summary>
	public GUITexture okButton;
	/// <summary>
	/// Current page, expected in the range 1 to 22. It starts at 0, and a value outside that range
	/// matches no case in PopPage, so ShowPage would leave all rows empty and the next/back flags
	/// as they were. For example, with pageNo 0 and next enabled, a click on next gives 1 and shows
	/// the first page.
	/// </summary>
	private int pageNo;
	public GameObject missionControl;
	/// <summary>
	/// Accent colour (RGB 125, 193, 162, fully opaque) for page titles, in-page subheadings and
	/// every sidebar entry except the current section's. White marks the current entry and the
	/// ordinary rows.
	/// </summary>
	private Color32 gColor = new Color32(125, 193, 162, 255);

	/// <summary>
	/// Called every frame by Unity. All navigation goes through here, and each click handler only
	/// sets pageNo and calls ShowPage, so the page shown always follows from pageNo at the time of
	/// the last ShowPage call.
	/// </summary>
	private void Update ()
	{
		// Clicks are ignored while the instructions backdrop is hidden, so clicks at the same
		// screen positions do not page this help when it is not shown.
		if (!instructionsScreen.GetComponent<GUITexture>().enabled)
		{
			return;
		}

		// GetMouseButtonUp(0) is true only on the frame the left button is released, so one click
		// acts at most once per element, even if the button was held across several frames.
		if (Input.GetMouseButtonUp(0))
		{
			// HitTest compares the screen-space mouse position with the element's on-screen
			// rectangle. The checks below are separate ifs, not else-ifs: if two elements overlap
			// under the cursor, both act in this frame and the last one to call ShowPage decides
			// the page.
			if (nextButton.HitTest(Input.mousePosition))
			{
				// Stepping is gated by the button's enabled flag, not by a range test on pageNo;
				// the last page keeps this flag false, so a hit there does nothing.
				if (nextButton.GetComponent<GUITexture>().enabled)
				{
					// Example: on page 7, next makes pageNo 8, and Page8 then highlights sidebar
					// entry 5 instead of entry 4, so the sidebar follows the step across a section
					// boundary.
					pageNo = pageNo + 1;
					ShowPage();
				}
			}

			if (backButton.HitTest(Input.mousePosition))
			{
				// Same gate as next; Page1 turns this flag off, so page 1 is the floor.
				if (backButton.GetComponent<GUITexture>().enabled)
				{
					// Example: on page 10, back makes pageNo 9, which keeps sidebar entry 6
					// highlighted because pages 9 and 10 share that section.
					pageNo = pageNo - 1;
					ShowPage();
				}
			}

			// Unlike next and back, the OK hit is acted on without checking the button's enabled
			// flag.
			if (okButton.HitTest(Input.mousePosition))
			{
				DisableInstructions();
			}

			// Sidebar jumps set pageNo to a fixed value, so they work from any page, even while
			// pageNo is still 0, and they ignore the next/back flags. The page method that runs
			// then sets those flags afresh.
			if (sidebarText[0].HitTest(Input.mousePosition))
			{
				pageNo = 1;
				ShowPage();
			}

			if (sidebarText[1].HitTest(Input.mousePosition))
			{
				pageNo = 2;
				ShowPage();
			}

			if (sidebarText[2].HitTest(Input.mousePosition))
			{
				pageNo = 3;
				ShowPage();
			}

			if (sidebarText[3].HitTest(Input.mousePosition))
			{
				pageNo = 4;
				ShowPage();
			}

			if (sidebarText[4].HitTest(Input.mousePosition))
			{
				pageNo = 5;
				ShowPage();
			}

			// Section links skip the follow-on pages of multi-page sections. Index 4 opens page 5
			// and index 5 jumps to 8, so pages 6 and 7 are reached only by stepping with next or
			// back from page 5 or page 8.
			if (sidebarText[5].HitTest(Input.mousePosition))
			{
				pageNo = 8;
				ShowPage();
			}

			// Index 6 opens page 9; page 10 belongs to the same section and is reached only by
			// stepping.
			if (sidebarText[6].HitTest(Input.mousePosition))
			{
				pageNo = 9;
				ShowPage();
			}

			// Index 7 opens page 11, the first of the two pages that share this entry; page 12
			// follows with next.
			if (sidebarText[7].HitTest(Input.mousePosition))
			{
				pageNo = 11;
				ShowPage();
			}

			if (sidebarText[8].HitTest(Input.mousePosition))
			{
				pageNo = 13;
				ShowPage();
			}

			if (sidebarText[9].HitTest(Input.mousePosition))
			{
				pageNo = 14;
				ShowPage();
			}

			if (sidebarText[10].HitTest(Input.mousePosition))
			{
				pageNo = 15;
				ShowPage();
			}

			// Index 11 opens page 16; page 17 shares the entry and has no link of its own.
			if (sidebarText[11].HitTest(Input.mousePosition))
			{
				pageNo = 16;
				ShowPage();
			}

			if (sidebarText[12].HitTest(Input.mousePosition))
			{
				pageNo = 18;
				ShowPage();
			}

			if (sidebarText[13].HitTest(Input.mousePosition))
			{
				pageNo = 19;
				ShowPage();
			}

			// Index 14 opens page 20; page 21 is the second page of that section.
			if (sidebarText[14].HitTest(Input.mousePosition))
			{
				pageNo = 20;
				ShowPage();
			}

			// The last link, index 15, opens page 22, the final page, whose method disables next.
			if (sidebarText[15].HitTest(Input.mousePosition))
			{
				pageNo = 22;
				ShowPage();
			}
		}
	}

	public void EnableInstructions()
	{
	}

	public void DisableInstructions()
	{
	}

	/// <summary>
	/// Public entry point for redrawing after pageNo has been set, whether by Update or by a caller
	/// outside this class.
	/// </summary>
	public void ShowPage()
	{
		// ClearText must run before PopPage, or rows that the chosen page does not write would
		// keep text and colours from the previous page.
		ClearText();
        
		PopPage();
	}

	/// <summary>
	/// Resets the page to a blank base: every row empty, visible and white, every sidebar entry in
	/// the accent colour, and the title row in the accent colour. Page methods rely on this and set
	/// only what differs, so rows a page never writes stay blank and subheadings coloured on one
	/// page do not stay coloured on the next.
	/// </summary>
	public void ClearText()
	{
		foreach (var thisText in pageText)
		{
			thisText.text = string.Empty;
			// Rows are forced visible on every redraw, whatever their enabled state was before.
			thisText.GetComponent<GUIText>().enabled = true;
			// White is the body colour; a page recolours only its subheading rows after this.
			thisText.color = Color.white;
		}
        
		foreach (var sidebar in sidebarText)
		{
			// All sidebar entries drop back to the accent colour; the page method then whitens
			// just its own entry, leaving exactly one section highlighted.
			sidebar.color = gColor;
		}
        
		// Row 0 is the page title, so it is in the accent colour unless a page overrides it.
		pageText[0].color = gColor;
	}

	/// <summary>
	/// Maps pageNo one-to-one onto Page1 to Page22. There is no default case, so any other value,
	/// such as 0, 23 or a negative number, draws nothing beyond what ClearText already set.
	/// </summary>
	private void PopPage()
	{
		switch (pageNo)
		{
			case 1:
				Page1();
				break;
            
			case 2:
				Page2();
				break;
            
			case 3:
				Page3();
				break;

			case 4:
				Page4();
				break;

			case 5:
				Page5();
				break;

			// Cases 6 and 7, like 10, 12, 17 and 21, have no sidebar link pointing at them and are
			// reached only by stepping one page at a time.
			case 6:
				Page6();
				break;
            
			case 7:
				Page7();
				break;

			case 8:
				Page8();
				break;

			case 9:
				Page9();
				break;

			case 10:
				Page10();
				break;

			case 11:
				Page11();
				break;

			case 12:
				Page12();
				break;

			case 13:
				Page13();
				break;

			case 14:
				Page14();
				break;

			case 15:
				Page15();
				break;

			case 16:
				Page16();
				break;

			case 17:
				Page17();
				break;

			case 18:
				Page18();
				break;
            
			case 19:
				Page19();
				break;

			case 20:
				Page20();
				break;

			case 21:
				Page21();
				break;

			case 22:
				Page22();
				break;
		}
	}

	/// <summary>
	/// Introductory page and the lower bound of stepping: it is the only page that turns back off,
	/// just as Page22 is the only one that turns next off. It writes all 23 rows.
	/// </summary>
	private void Page1()
	{
		ClearText();

		// Whitens sidebar entry 0 after ClearText set all entries to the accent colour; every page
		// method follows this pattern with its own section's index.
		sidebarText[0].color = Color.white;

		pageText[0].text = "Introduction";
		pageText[1].text = "Arnhem: Airborne Assault is a wargame for between one and four players, based on the";
		pageText[2].text = "famous Operation Market Garden campaign in September 1944.";
		pageText[3].text = string.Empty;
		pageText[4].text = "Each player manages units in either the Allied or Axis forces fighting over the";
		pageText[5].text = "bridges leading to the Dutch town of Arnhem. The aim of the game is to either";
		pageText[6].text = "capture or defend the bridge objectives by a certain time in the game.";
		pageText[7].text = string.Empty;
		pageText[8].text = "The game features:";
		pageText[9].text = "  - Over 100 different individual units of 7 different types with strengths and weaknesses.";
		pageText[10].text = "  - A day/night cycle affecting visibility, combat and unit command options";
		pageText[11].text = "  - An intelligent fog of war mechanic, ensuring that only line of sight units can be seen.";
		pageText[12].text = "    For example, you can be concealed in the woods and see your opponent, but they can't see you!";
		pageText[13].text = "  - Between one and four player matches. Single player, pass and play, and cross-platform online";
		pageText[14].text = "    multiplayer modes.";
		pageText[15].text = "  - Opposition AI for Axis units (Allied AI to come).";
		pageText[16].text = "  - Three small battle scenarios and one main campaign scenario.";
		pageText[17].text = "  - A large and accurate map covering the area from south of Grave to just north of Arnhem.";
		pageText[18].text = "  - Supply drops, reinforcements and air drop schedules.";
		pageText[19].text = "  - Logistics, regrouping and HQ command modelling.";
		pageText[20].text = "  - Complex combat mechanics, taking into account terrain, unit types, range, morale and health.";
		pageText[21].text = "    Units can dig in, defend and be affected by artillery fire.";
		pageText[22].text = "  - Simple to learn but containing depth and detail, the perfect game for the beginner or expert.";
        
		// With next on and back off, Update can only step forward from here, which keeps pageNo at
		// 1 or above.
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = false;
	}

	/// <summary>
	/// Historical background page; a single-page section for sidebar entry 1, with both buttons on.
	/// </summary>
	private void Page2()
	{
		ClearText();
        
		sidebarText[1].color = Color.white;
		
		// Row 0 keeps the accent colour from ClearText, so titles need no colour line.
		pageText[0].text = "Historical Background";	
		pageText[1].text = "Operation Market Garden (17-25 September 1944) was an unsuccessful Allied military operation,";
		pageText[2].text = "fought in the Netherlands and Germany in the Second World War. It was the largest airborne";
		pageText[3].text = "operation up to that time.";	
		pageText[4].text = string.Empty;	
		pageText[5].text = "Field Marshal Montgomery's goal was to force an entry into Germany over the Lower Rhine. He";
		pageText[6].text = "wanted to circumvent the northern end of the Siegfried Line and this required the operation";
		pageText[7].text = "to seize the bridges across the Maas River and two arms of the Rhine (the Wall and the Lower";
		pageText[8].text = "Rhine) as well as several smaller canals and tributaries. Crossing the Lower Rhine would allow";
		pageText[9].text = "the Allies to encircle Germany's industrial heartland in the Ruhr from the north. It made large";
		pageText[10].text = "scale use of airborne forces, whose tactical objectives were to secure the bridges and allow";
		pageText[11].text = "a rapid advance by armoured units into Northern Germany.";
		pageText[12].text = string.Empty;
		pageText[13].text = "Several bridges between Eindhoven and Nijmegen were captured at the beginning of the operation";
		pageText[14].text = "but General Horrocks' XXX Corps ground force advance was delayed. At Arnhem, the British Airborne";
		pageText[15].text = "1st Division encountered far stronger resistance than anticipated. In the ensuing battle, only";
		pageText[16].text = "a small force managed to hold one end of the Arnhem road bridge, and after the ground forces";
		pageText[17].text = "failed to relieve them, they were overrun on 21 September. The rest of the division, trapped";
		pageText[18].text = "in a small pocket west of the bridge, had to be evacuated on 25 September. The Allies failed";
		pageText[19].text = "to cross the Rhine in sufficient force and the river remained a barrier to their advance until";
		pageText[20].text = "offences at Remagen, Oppenheim, Rees and Wesel in March 1945. The failre of Market Garden ended";
		pageText[21].text = "Allied expectations of finishing the war by Christmas 1944.";
		pageText[22].text = string.Empty;
        
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Quick start page for sidebar entry 2. All 23 rows are written, with blank strings as
	/// paragraph gaps.
	/// </summary>
	private void Page3()
	{
		ClearText();

		sidebarText[2].color = Color.white;
		
		pageText[0].text = "Quick Start";
		pageText[1].text = string.Empty;
		pageText[2].text = "Arnhem: Airborne Assault is an easy game to start playing, although underneath the simple facade";
		pageText[3].text = "lies a much deeper complexity. This section provides a quick explanation of how to play the game.";
		pageText[4].text = "However, it's recommended that once you have played a couple of games you use the rest of the";
		pageText[5].text = "information in this guide to help you understand some of the deeper tactical opportunities.";
		pageText[6].text = string.Empty;
		pageText[7].text = "For your first game select a one player game in the Grave scenario, and choose to play the Allied side.";
		pageText[8].text = string.Empty;
		pageText[9].text = "Every turn you have a number of command points. This is shown on the console, and determines the";
		pageText[10].text = "number of units you can order each turn. Tap on a unit to select it. This shows where the unit can";
		pageText[11].text = "move to - select one of the available locations if you'd like to move your unit.";
		pageText[12].text = string.Empty;
		pageText[13].text = "Alternatively if you wish you can order your unit to dig in or defend by tapping the associated icon";
		pageText[14].text = "on the console. Should you decide not to order this unit you can simply select a different unit.";
		pageText[15].text = string.Empty;
		pageText[16].text = "Once you've ordered your units, tap the next phase button. If any of your units are in combat range";
		pageText[17].text = "with the enemy, you can now order them to attack. This takes you to the combat screen where attacks";
		pageText[18].text = "are resolved.";
		pageText[19].text = string.Empty;
		pageText[20].text = "On completion of the combat phase tap on the next phase button again. This now moves the game to";
		pageText[21].text = "the logistics phase where any supplies and other changes are applied to your units. Once you have";
		pageText[22].text = "finished reviewing this, tap OK to end your turn.";
        
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Page for sidebar entry 3 about starting games; like the pages before it, it writes every row
	/// and enables both buttons.
	/// </summary>
	private void Page4()
	{
		ClearText();
        
		sidebarText[3].color = Color.white;
		
		pageText[0].text = "Starting a Game";
		pageText[1].text = string.Empty;
		pageText[2].text = "From the opening screen, you can choose to start either a new game or load up an existing save. Four";
		pageText[3].text = "save game slots are available for you to save your game in.";
		pageText[4].text = string.Empty;
		pageText[5].text = "A number of scenarios can be played, each increasing in length and challenge to the last. One or two";
		pageText[6].text = "players can play the smaller scenarios, and the main campaign (Operation Market Garden) can by played";
		pageText[7].text = "by between one and four players. In this instance, in a one or two player game one player is the Axis";
		pageText[8].text = "side and one player the Allies. In a three player game one player plays the Axis, one player plays the";
		pageText[9].text = "US units and one player plays the UK units. In a four player game, one player is the Axis side, one";
		pageText[10].text = "player plays the 1st Airborne Division, one player plays the 82nd Airborne Division, and one player";
		pageText[11].text = "plays the XXX Corps.";
		pageText[12].text = string.Empty;
		pageText[13].text = "Once you have decided which scenario is going to be played, and the number of players that are going";
		pageText[14].text = "to play it, tap the OK button. You're then asked which of the four save game slots you wish to use";
		pageText[15].text = "to store the game in. You can choose either an empty slot, or overwrite one containing an existing";
		pageText[16].text = "save game.";
		pageText[17].text = string.Empty;
		pageText[18].text = "Once this is chosen tap OK again to start the game.";
		pageText[19].text = string.Empty;
		pageText[20].text = "To play an online game, toggle the Online Game option on. When you then start the game you will be";
		pageText[21].text = "given the option to enter the user names of the players you'd like to play against. Set the time";
		pageText[22].text = "limit for moves - players who do not play their move in the limit will miss a turn. Then send the game.";
        
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// First of three pages (5, 6 and 7) that share sidebar entry 4. Subheadings are marked by
	/// recolouring rows 6, 11, 15 and 19 to the accent colour; ClearText turns them back to white
	/// on the next redraw.
	/// </summary>
	private void Page5()
	{
		ClearText();
        
		sidebarText[4].color = Color.white;
		
		pageText[0].text = "General Information (1/3)";
		pageText[1].text = string.Empty;
		pageText[2].text = "When you start a new game you're immediately presented with the main screen. In the middle of the screen";
		pageText[3].text = "is the game map. This can be scrolled by swiping your finger across it. Tapping on a hex (empty or not)";
		pageText[4].text = "will show information about that hex on the right hand side of the screen in the control panel.";
		pageText[5].text = string.Empty;
		// Colour and text are both set in the same frame before drawing, so their order here makes
		// no difference.
		pageText[6].color = gColor;
		pageText[6].text = "Terrain Types";
		pageText[7].text = "The map shows a number of terrain types (fields, woods, marsh, road, town, river, etc.). Each unit";
		pageText[8].text = "type in the game behaves differently on each terrain. Examine the unit information screen to find";
		pageText[9].text = "out how this affects a given unit.";
		pageText[10].text = string.Empty;
		pageText[11].color = gColor;
		pageText[11].text = "Control Panel";
		pageText[12].text = "The control panel contains a number of functions which can be used to command your units and show";
		pageText[13].text = "information about them, as well as information on the current scenario.";
		pageText[14].text = string.Empty;
		pageText[15].color = gColor;
		pageText[15].text = "Next Unit";
		pageText[16].text = "This allows you to move to either the next available unit to command, or the next unit which is able";
		pageText[17].text = "to go into battle against your opponent.";
		pageText[18].text = string.Empty;
		pageText[19].color = gColor;
		pageText[19].text = "Supplies";
		pageText[20].text = "This shows the supply range of the HQ units associated with the rest of your units. This option can";
		pageText[21].text = "be toggled on and off. Selecting it highlights the hexes that your unit needs to be in in order to";
		pageText[22].text = "be supplied or reinforced.";
        
		// Both buttons stay on. The enabled state is rewritten on every page, so it never depends
		// on which page came before.
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Second page of the section, reached only by next from 5 or back from 7; it whitens entry 4
	/// again so the section stays highlighted.
	/// </summary>
	private void Page6()
	{
		ClearText();
        
		sidebarText[4].color = Color.white;
		
		pageText[0].text = "General Information (2/3)";
		pageText[1].text = string.Empty;
		// Subheadings here sit on rows 2, 7, 10, 14 and 19, different rows from page 5, which
		// works only because ClearText resets all row colours first.
		pageText[2].color = gColor;
		pageText[2].text = "Next Phase";
		pageText[3].text = "This moves the game on to the next hase. The game consists of four phases each turn (not all of which";
		pageText[4].text = "occur every turn): Reinforcements; Movement; Combat; Logistics. Detailed information is given on each";
		pageText[5].text = "of these phases in this guide.";
		pageText[6].text = string.Empty;
		pageText[7].color = gColor;
		pageText[7].text = "Dig In";
		pageText[8].text = "This allows units to dig in, reducing the damage that they receive in battle.";
		pageText[9].text = string.Empty;
		pageText[10].color = gColor;
		pageText[10].text = "Defend";
		pageText[11].text = "This allows a unit to defend, again reducing the damage that they receive in battle. Units that are";
		pageText[12].text = "defending may not attack in combat.";
		pageText[13].text = string.Empty;
		pageText[14].color = gColor;
		pageText[14].text = "Rest";
		pageText[15].text = "This allows units to rest. Resting below strength units inside the supply range of their HQ will";
		pageText[16].text = "gradually recover manpower as dispersed troops find their way back to their unit. However, resting";
		pageText[17].text = "units are at reduced strength if attacked.";
		pageText[18].text = string.Empty;
		pageText[19].color = gColor;
		pageText[19].text = "Information";
		pageText[20].text = "This shows detailed informtion on the currently selected unit, including its combat modifiers,";
		pageText[21].text = "reinforcement level and current combat adjustments.";
		pageText[22].text = string.Empty;
        
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Last page of the three-page section for entry 4, reached by next from 6 or back from 8.
	/// </summary>
	private void Page7()
	{
		ClearText();
        
		sidebarText[4].color = Color.white;
		
		pageText[0].text = "General Information (3/3)";
		pageText[1].text = string.Empty;
		pageText[2].color = gColor;
		pageText[2].text = "Settings";
		pageText[3].text = "This shows the current scenario settings, high level objectives, score and time limits for the scenario.";
		pageText[4].text = string.Empty;
		pageText[5].color = gColor;
		pageText[5].text = "Objectives";
		pageText[6].text = "This shows the current scenario objectives, and also which side owns them. Axis owned objectives";
		pageText[7].text = "are shown by a red flag, allied ones by a blue flag. The objective markers can be toggled on and off";
		pageText[8].text = "as required.";
		// Rows 9 to 22 are set to blank, the same state ClearText left them in, so the page ends
		// after row 8.
		pageText[9].text = string.Empty;
		pageText[10].text = string.Empty;
		pageText[11].text = string.Empty;
		pageText[12].text = string.Empty;
		pageText[13].text = string.Empty;
		pageText[14].text = string.Empty;
		pageText[15].text = string.Empty;
		pageText[16].text = string.Empty;
		pageText[17].text = string.Empty;
		pageText[18].text = string.Empty;
		pageText[19].text = string.Empty;
		pageText[20].text = string.Empty;
		pageText[21].text = string.Empty;
		pageText[22].text = string.Empty;
        
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Opened by sidebar entry 5 or by stepping from page 7 or page 9. Only rows 0 to 8 hold text.
	/// </summary>
	private void Page8()
	{
		ClearText();
        
		sidebarText[5].color = Color.white;
		
		pageText[0].text = "Air Drop and Reinforcements Phase";
		pageText[1].text = string.Empty;
		pageText[2].text = "If any reinforcements are due on a turn, they are shown on the start of the map at the start of that";
		pageText[3].text = "turn. Unit reinforcement dates are shown on the Logistics window.";
		pageText[4].text = string.Empty;
		pageText[5].text = "In addition to units, supplies are also dropped during the game. At 0800 hours every day supplies";
		pageText[6].text = "are dropped into the 1st Airborne Division DZ. At 1800 hours every day supplies are dropped into the";
		pageText[7].text = "82nd Airborne Division DZ. These can be collected by either side and are automatically sent to the";
		pageText[8].text = "collecting unit's owning HQ for onward distribution.";
		pageText[9].text = string.Empty;
		pageText[10].text = string.Empty;
		pageText[11].text = string.Empty;
		pageText[12].text = string.Empty;
		pageText[13].text = string.Empty;
		pageText[14].text = string.Empty;
		pageText[15].text = string.Empty;
		pageText[16].text = string.Empty;
		pageText[17].text = string.Empty;
		pageText[18].text = string.Empty;
		pageText[19].text = string.Empty;
		pageText[20].text = string.Empty;
		pageText[21].text = string.Empty;
		pageText[22].text = string.Empty;
        
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// First of two pages for sidebar entry 6; page 10 follows with next.
	/// </summary>
	private void Page9()
	{
		ClearText();
        
		sidebarText[6].color = Color.white;
		
		pageText[0].text = "Movement Phase (1/2)";
		pageText[1].text = string.Empty;
		pageText[2].text = "Each turn a player receives a number of command points. This is calculated by totalling a small base";
		pageText[3].text = "number of command points and adding command points for each HQ that is currently active.";
		pageText[4].text = "Every action that a unit takes then in any turn uses one command point. Unused command points are";
		pageText[5].text = "not carried over to subsequent turns.";
		pageText[6].text = string.Empty;
		pageText[7].text = "Each command point allows for one order to be given to any unit. This can be used to perform any one";
		pageText[8].text = "function on the unit - move, dig in, defend or rest.";
		pageText[9].text = string.Empty;
		// Row 10 is a subheading, so it gets the accent colour.
		pageText[10].color = gColor;
		pageText[10].text = "Moving";
		pageText[11].text = "To move a unit, tap on it. This then shows up which hexes the unit can move into. Tap on one of these";
		pageText[12].text = "hexes and the unit wil move using the shortest available path. Each tap represents one command point,";
		pageText[13].text = "so if you want your unit to move to point B via point A then you'll need to use two command points";
		pageText[14].text = "to do so.";
		pageText[15].text = string.Empty;
		pageText[16].text = "Units running into an enemy unit will stop immediately, and the rest of their movement points will be";
		pageText[17].text = "lost. The exception to this rule is reconnaisance units which are still able to move after";
		pageText[18].text = "encountering the enemy (assuming sufficient command points and movement points are available).";
		pageText[19].text = string.Empty;
		pageText[20].text = "Each unit has a different movement cost for different types of terrain. Refer to the unit information";
		pageText[21].text = "screen to get a detailed view of the movement cost for each unit type.";
		pageText[22].text = string.Empty;
                
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Second page for entry 6, with subheadings on rows 2, 7 and 12; every row is written.
	/// </summary>
	private void Page10()
	{
		ClearText();
        
		sidebarText[6].color = Color.white;
		
		pageText[0].text = "Movement Phase (2/2)";
		pageText[1].text = string.Empty;
		pageText[2].color = gColor;
		pageText[2].text = "Digging In";
		pageText[3].text = "Digging in provides protection for a unit, but costs one supply point to carry out.";
		pageText[4].text = "Dug in units can subsequently be set to defend, providing the greatest possible defensive bonus";
		pageText[5].text = "in combat.";
		pageText[6].text = string.Empty;
		pageText[7].color = gColor;
		pageText[7].text = "Defending";
		pageText[8].text = "Defending puts the unit in defensive mode, providing a defensive bonus in combat. Doing this does";
		pageText[9].text = "not require any supply. Defending units may not subsequently dig in if they haven't already.";
		pageText[10].text = "Defending units may not attack the enemy.";
		pageText[11].text = string.Empty;
		pageText[12].color = gColor;
		pageText[12].text = "Resting";
		pageText[13].text = "Resting allows units to start to recover strength up to a maximum of 7 points of strength. In order";
		pageText[14].text = "to recover a strength point a unit needs to be within supply range of its owning HQ, or that HQ's HQ.";
		pageText[15].text = "A unit needs to rest for three turns in order to recover one strength point. View the Regroup value in";
		pageText[16].text = "the unit information screen to see how far through this cycle the unit is. Resting units suffer a";
		pageText[17].text = "penalty in combat if attacked.";
		pageText[18].text = string.Empty;
		pageText[19].text = "Once all command points have been used up for a turn no further orders may be given. Any unspent";
		pageText[20].text = "command points are lost at the end of each turn.";
		pageText[21].text = string.Empty;
		pageText[22].text = "Tap on the next phase button once all orders have been given for a turn.";
        
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// First of two pages for sidebar entry 7; every row is written.
	/// </summary>
	private void Page11()
	{
		ClearText();
        
		sidebarText[7].color = Color.white;
		
		pageText[0].text = "Combat Phase (1/2)";
		pageText[1].text = string.Empty;
		pageText[2].color = gColor;
		pageText[2].text = "Overview";
		pageText[3].text = "Each unit may attack once per turn. Combat then takes place between the attacking unit and the selected";
		pageText[4].text = "defending unit.  Combat takes place in three phases. At the end of each phase the aggressor can decide";
		pageText[5].text = "how to continue the combat. In each phase there are a number of different offensive & defensive options:";
		pageText[6].text = string.Empty;
		pageText[7].text = "1. Attack. This performs a basic attack on the opposing unit.";
		pageText[8].text = "2. Assault. This performs an aggressive attack on the opposing unit. Doing so uses up two supply points.";
		pageText[9].text = "    If the unit has insufficient supply points then it cannot assault. In addition the number of assaults that";
		pageText[10].text = "    can be performed each turn is limited by the assault point counter on the console. A successful assault";
		pageText[11].text = "    results in double the amount of damage being incurred by the defending unit.";
		pageText[12].text = "3. Withdraw. This causes the attacking unit to retreat from the combat encounter. If this is the first phase";
		pageText[13].text = "    of combat, then there is no penalty in doing this. However, if applied in any subsequent phase then ordering";
		pageText[14].text = "    a withdrawal will allow the defending unit a single attack attempt on the attacking unit before the withdrawal";
		pageText[15].text = "    is effected and the combat ends.";
		pageText[16].text = "4. Retreat. A retreat is the same as a withdrawal, the difference being that it offers a fighting retreat from";
		pageText[17].text = "    the combat phase. In this way the defending unit does not gain a free attack on the attacking unit.";
		pageText[18].text = "    However, the attacking unit needs to use one supply point in order to perform this retreat.";
		pageText[19].text = string.Empty;
		pageText[20].text = "A unit’s strength is determined by a number of factors, including its attacking and defending score,";
		pageText[21].text = "the terrain it is in, its overall health, and the type of unit it is in combat with. A number of additional modifiers";
		pageText[22].text = "are also applied (see Combat Adjustments, on the next page).";
        
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Second page for entry 7, reached only by next from 11 or back from 13. Rows 21 and 22 end
	/// the page blank.
	/// </summary>
	private void Page12()
	{
		ClearText();
        
		sidebarText[7].color = Color.white;
		
		pageText[0].text = "Combat Phase (2/2)";
		pageText[1].text = string.Empty;
		pageText[2].color = gColor;
		pageText[2].text = "Combat Success Overview";
		pageText[3].text = "As well as providing these attacking options, the combat screen also displays information relating to the";
		pageText[4].text = "likelihood that the attack will be successful, and information relating to the overall calculation of success";
		pageText[5].text = "This overview is shown in a green/red box in the right hand combat window. Note that this just shows the";
		pageText[6].text = "probability that the attacking unit will succeed in it’s attack. Each combat phase also allows the defender";
		pageText[7].text = "to retaliate, and the probability of this being successful is not shown.";
		pageText[8].text = string.Empty;
		pageText[9].color = gColor;
		pageText[9].text = "Combat Adjustments";
		pageText[10].text = "A number of adjustments are made when determining the overall offensive and defensive strength of any";
		pageText[11].text = "given unit. These adjustments are listed below.";
		pageText[12].text = "Defending unit dug in: +15%";
		pageText[13].text = "Defending unit actively defending: +25%";
		pageText[14].text = "Defending unit resting: -30%";
		pageText[15].text = "Defending unit already attacked this turn: -15%";
		pageText[16].text = "Defending unit under artillery attack this turn: -15%";
		pageText[17].text = "Defending unit out of supply: -30%";
		pageText[18].text = string.Empty;
		pageText[19].text = "Naturally the sequence in which you attack with your units needs to be considered to ensure that you";
		pageText[20].text = "gain the best value from your combat turn.";
		pageText[21].text = string.Empty;
		pageText[22].text = string.Empty;
        
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Single page for sidebar entry 8; the text stops at row 12.
	/// </summary>
	private void Page13()
	{
		ClearText();
        
		sidebarText[8].color = Color.white;
		
		pageText[0].text = "Logistics Phase";
		pageText[1].text = string.Empty;
		pageText[2].text = "At the end of each turn, supplies are allocated to each unit in supply range of either its own battalion";
		pageText[3].text = "HQ or its Divisional HQ. Units out of range of either receive no supplies. If both HQs are out of supply";
		pageText[4].text = "then this also prevents a unit receiving supplies that turn.";
		pageText[5].text = string.Empty;
		pageText[6].text = "Once supplies have been allocated the player is displayed a report showing the order of battle, and";
		pageText[7].text = "the status of each of their units. Icons shown whether values have increased or decreased since the";
		pageText[8].text = "last report. Information is also provided showing whether units have been destroyed, and also the";
		pageText[9].text = "expected arrival date of reinforcements.";
		pageText[10].text = string.Empty;
		pageText[11].text = "Closing the logistics screen ends your turn. Play then passes to the next player. Use the home button";
		pageText[12].text = "on the Control Panel to exit the game.";
		pageText[13].text = string.Empty;
		pageText[14].text = string.Empty;
		pageText[15].text = string.Empty;
		pageText[16].text = string.Empty;
		pageText[17].text = string.Empty;
		pageText[18].text = string.Empty;
		pageText[19].text = string.Empty;
		pageText[20].text = string.Empty;
		pageText[21].text = string.Empty;
		pageText[22].text = string.Empty;
        
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Single page for entry 9, with text in rows 0 to 13.
	/// </summary>
	private void Page14()
	{
		ClearText();
        
		sidebarText[9].color = Color.white;
		
		pageText[0].text = "Visibility";
		pageText[1].text = string.Empty;
		pageText[2].text = "Arnhem: Airborne Assault uses a fog of war mechanic, allowing you only to see enemy units that";
		pageText[3].text = "your own units can see. Generally units can see another unit up to four hexes away. However,";
		pageText[4].text = "units may be concealed (for example, they may be hidden in woods or in a town), and so not so";
		pageText[5].text = "readily visible. Note that a unit could be sitting on the edge of the woods and see another unit";
		pageText[6].text = "clearly, but the unit it can see may not be able to see it because it is concealed.";
		pageText[7].text = string.Empty;
		pageText[8].text = "Obviously you can only attack units that you can see. For example, a unit may be in attack range of";
		pageText[9].text = "an artillery unit. However, if the artillery unit cannot see the unit to attack it then it cannot do so. In this";
		pageText[10].text = "instance it will need a friendly spotter unit to be moved into position in order to allow it to see the";
		pageText[11].text = "target unit.";
		pageText[12].text = string.Empty;
		pageText[13].text = "For additional information on Visibility, please see the section titled Day/Night Cycle.";
		pageText[14].text = string.Empty;
		pageText[15].text = string.Empty;
		pageText[16].text = string.Empty;
		pageText[17].text = string.Empty;
		pageText[18].text = string.Empty;
		pageText[19].text = string.Empty;
		pageText[20].text = string.Empty;
		pageText[21].text = string.Empty;
		pageText[22].text = string.Empty;
        
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Single page for entry 10; rows 17 to 22 are left blank.
	/// </summary>
	private void Page15()
	{
		ClearText();
        
		sidebarText[10].color = Color.white;
		
		pageText[0].text = "Day/Night Cycle";
		pageText[1].text = string.Empty;
		pageText[2].text = "Arnhem: Airborne Assault incorporates a day/night cycle which has a number of impacts on the";
		pageText[3].text = "gameplay. Night time is indicated by a darker hex during a turn. Night time takes place between";
		pageText[4].text = "2000 hours and 0600 hours.";
		pageText[5].text = string.Empty;
		pageText[6].text = "The most immediate impact of night time operations is a lack of visibility. While during the daytime";
		pageText[7].text = "standard visibility is four hexes, during the night time this is reduced to two. This is very helpful if";
		pageText[8].text = "you’re trying to remove troops from an unwanted combat engagement under cover of darkness!";
		pageText[9].text = string.Empty;
		pageText[10].text = "However, ordering troops during the night time is harder, and this is reflected in the game in a";
		pageText[11].text = "reduction in the overall command points during the movement phase and assault points in the";
		pageText[12].text = "combat phase.";
		pageText[13].text = string.Empty;
		pageText[14].text = "During the combat phase, night time makes combat more confused, and as a result combat is";
		pageText[15].text = "on the whole less successful during the night time. This particularly affects ranged units, where";
		pageText[16].text = "spotting the enemy becomes much harder.";
		pageText[17].text = string.Empty;
		pageText[18].text = string.Empty;
		pageText[19].text = string.Empty;
		pageText[20].text = string.Empty;
		pageText[21].text = string.Empty;
		pageText[22].text = string.Empty;

		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// First of two pages for sidebar entry 11. Rows 21 and 22 are never assigned here, so they
	/// keep the blank text ClearText gave them. Subheadings sit on rows 6, 13 and 18.
	/// </summary>
	private void Page16()
	{
		ClearText();
        
		sidebarText[11].color = Color.white;
		
		pageText[0].text = "Unit Types";
		pageText[1].text = string.Empty;
		pageText[2].text = "Arnhem: Airborne Assault places a number of different units at your disposal. Understanding how to get";
		pageText[3].text = "the most from each one is the key to winning the game. A brief description of the strengths and weaknesses";
		pageText[4].text = "of each is below.";
		pageText[5].text = string.Empty;
		pageText[6].color = gColor;
		pageText[6].text = "HQ";
		pageText[7].text = "HQ units are important for three reasons. Firstly they provide you with command points, and so the number";
		pageText[8].text = "of HQ units that you have at your disposal directly influences your ability to move your units. Secondly";
		pageText[9].text = "they provide supply to units within supply range, ensuring the ready availability of ammunition. Thirdly";
		pageText[10].text = "units within supply range of their associated HQ can also rest and regroup allowing them to recover some";
		pageText[11].text = "strength. However your HQ units are weak and so need to be carefully protected.";
		pageText[12].text = string.Empty;
		pageText[13].color = gColor;
		pageText[13].text = "Infantry";
		pageText[14].text = "Infantry are your workhorse units. Left in the open they are exposed to attack. However, they gain strong";
		pageText[15].text = "defensive bonuses in cover such as woodland and town locations. Light infantry units in particular are";
		pageText[16].text = "very mobile and can be used to get behind enemy lines.";
		pageText[17].text = string.Empty;
		pageText[18].color = gColor;
		pageText[18].text = "Engineer";
		pageText[19].text = "Engineer units are the only unit that are able to cross rivers. In addition Engineer units are good at";
		pageText[20].text = "destroying artillery units and gain combat bonuses against these units.";

		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Continuation of the entry 11 section, reached only by next from 16 or back from 18. It has
	/// no page title; row 0 carries the first subheading instead.
	/// </summary>
	private void Page17()
	{
		ClearText();
        
		sidebarText[11].color = Color.white;
		
		// ClearText already gave row 0 this colour, so this assignment leaves it unchanged.
		pageText[0].color = gColor;
		pageText[0].text = "Reconnaisance";
		pageText[1].text = "Reconnaisance units are particularly mobile, covering a lot of ground very quickly. While most units lose";
		pageText[2].text = "any available movement when they encounter an enemy unit, reconnaisance units may use an additional command";
		pageText[3].text = "point to move away from the enemy unit if necessary.";
		pageText[4].text = string.Empty;
		pageText[5].color = gColor;
		pageText[5].text = "Tank";
		pageText[6].text = "Tank units are very powerful and as such are useful at breaking through enemy defences. Tank units are at";
		pageText[7].text = "their best when attacking in open countryside - they're less effective in towns and woodland. Tank units are";
		pageText[8].text = "unable to move through marshland but can quickly move around on roads.";
		pageText[9].text = string.Empty;
		pageText[10].color = gColor;
		pageText[10].text = "Anti-Tank";
		pageText[11].text = "Anti-Tank units provide short range firepower, having a range of two hexes. This makes them best used when";
		pageText[12].text = "immediately behind stronger units such as infantry. As their name suggests Anti-Tank units are particularly";
		pageText[13].text = "effective when placed against tank units.";
		pageText[14].text = string.Empty;
		pageText[15].color = gColor;
		pageText[15].text = "Artillery";
		pageText[16].text = "Artillery units are used for greater range attacks, having a range of up to four hexes. Like Anti-Tank units";
		pageText[17].text = "they're relatively weak when defending, and so are best used when they're being protected by infantry units.";
		pageText[18].text = "With the aid of a spotter they're able to fire at units even if they can't directly see them (such as at night";
		pageText[19].text = "or in woodland). Units that have been fired at by artillery units suffer defensive penalties, and so artillery";
		pageText[20].text = "units are particularly useful when part of a combined assault.";

		// Rows 21 and 22 are not written and stay blank; both buttons stay on because the page
		// sits mid-sequence.
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Single page for sidebar entry 12; the text ends at row 8.
	/// </summary>
	private void Page18()
	{
		ClearText();
        
		sidebarText[12].color = Color.white;
		
		pageText[0].text = "Winning the Game";
		pageText[1].text = string.Empty;
		pageText[2].text = "Each scenario in Arnhem: Airborne Assault contains a victory condition expressed in terms of";
		pageText[3].text = "a points requirement, and a deadline for achieving this. The game ends at the point this deadline";
		pageText[4].text = "is reached, and it is at this point that a winner is decided. Achieving the victory point condition any";
		pageText[5].text = "earlier in the game is not relevant in this context.";
		pageText[6].text = string.Empty;
		pageText[7].text = "Use the settings button on the control panel to obtain a detailed view relating to the number of points";
		pageText[8].text = "each side has scored at any point in the game, and to review the victory point requirement.";
		pageText[9].text = string.Empty;
		pageText[10].text = string.Empty;
		pageText[11].text = string.Empty;
		pageText[12].text = string.Empty;
		pageText[13].text = string.Empty;
		pageText[14].text = string.Empty;
		pageText[15].text = string.Empty;
		pageText[16].text = string.Empty;
		pageText[17].text = string.Empty;
		pageText[18].text = string.Empty;
		pageText[19].text = string.Empty;
		pageText[20].text = string.Empty;
		pageText[21].text = string.Empty;
		pageText[22].text = string.Empty;

		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}
    
	/// <summary>
	/// Single page for entry 13; rows 14 to 22 are blank.
	/// </summary>
	private void Page19()
	{
		ClearText();
        
		sidebarText[13].color = Color.white;
		
		pageText[0].text = "Settings";
		pageText[1].text = string.Empty;
		pageText[2].text = "If you wish to play online games against other players, you'll need to register an account. In order";
		pageText[3].text = "to do this please enter and username, password and e-mail address, then press Register.";
		pageText[4].text = string.Empty;
		pageText[5].text = "When subsequently logging on you just need to enter a username and password. Note that if you select";
		pageText[6].text = "the option to connect at startup then you only need to do this when you first start the game. If your";
		pageText[7].text = "Uconnection was successful then you'll see your username at the bottom left hand corner of the screen.";
		pageText[8].text = string.Empty;
		pageText[9].text = "If you forget your password, please enter your username and e-mail address and then select Reset Pass.";
		pageText[10].text = "A password reset e-mail will then be sent to you.";
		pageText[11].text = string.Empty;
		pageText[12].text = "Other options allow you to view the map in 2D or 3D mode, and to enable and disable game music and sound";
		pageText[13].text = "effects.";
		pageText[14].text = string.Empty;
		pageText[15].text = string.Empty;
		pageText[16].text = string.Empty;
		pageText[17].text = string.Empty;
		pageText[18].text = string.Empty;
		pageText[19].text = string.Empty;
		pageText[20].text = string.Empty;
		pageText[21].text = string.Empty;
		pageText[22].text = string.Empty;

		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// First of two pages for sidebar entry 14, laid out as question rows in the accent colour (2,
	/// 7, 11, 16 and 20), each followed by answer rows in white.
	/// </summary>
	private void Page20()
	{
		ClearText();
        
		sidebarText[14].color = Color.white;
		
		pageText[0].text = "Frequenty Asked Questions (1/2)";	
		pageText[1].text = string.Empty;
		pageText[2].color = gColor;
		pageText[2].text = "- Why can’t my unit attack?";
		pageText[3].text = "Check that it has supply - units without supply cannot attack. Has it already attacked this turn? Is it";
		pageText[4].text = "definitely your unit (for example, in a 4 player game)? Is it defending or resting? Units in either of";
		pageText[5].text = "these modes cannot attack. This may also affect your units ability to assault during a combat turn.";
		pageText[6].text = string.Empty;
		pageText[7].color = gColor;
		pageText[7].text = "- Why is my unit being attacked by an enemy I can’t see?";
		pageText[8].text = "Sometimes a unit will be spotted by ‘invisible’ enemy artillery units. For example, units that are hidden";
		pageText[9].text = "on the edge of woodland.";
		pageText[10].text = string.Empty;
		pageText[11].color = gColor;
		pageText[11].text = "- Why isn’t my unit getting supply?";
		pageText[12].text = "Units take supply from their designated HQ, and any HQ belonging to that HQ. Use the logistics button on the";
		pageText[13].text = "command panel to see what the supply range is, and ensure that the unit that is not being supplied is in this";
		pageText[14].text = "sphere. Does the supplying HQ have any supply left itself? If it’s out of supply it can’t supply units.";		
		pageText[15].text = string.Empty;
		pageText[16].color = gColor;
		pageText[16].text = "- Where did the retreating unit go?";
		pageText[17].text = "Sometimes following combat enemy units retreat out of visible range. A red outline box shows the direction in";
		pageText[18].text = "which the unit retreated, even if you can no longer see it.";
		pageText[19].text = string.Empty;
		pageText[20].color = gColor;
		pageText[20].text = "- Why can’t I register my username?";
		pageText[21].text = "If you get a failure when registering then either your internet connection doesn’t work, your e-mail address";
		pageText[22].text = "is invalid, or your username is invalid (it may already be taken). Try a different one.";
        
		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Second page for entry 14, reached by next from 20 or back from 22.
	/// </summary>
	private void Page21()
	{
		ClearText();
        
		sidebarText[14].color = Color.white;
		
		pageText[0].text = "Frequenty Asked Questions (2/2)";	
		pageText[1].text = string.Empty;
		pageText[2].color = gColor;	
		pageText[2].text = "- What is the difference between a retreat and a withdrawl?";	
		pageText[3].text = "Units withdrawing from combat in the first phase do so at no cost. When a unit withdraws from combat in";
		pageText[4].text = "phases 2 or 3 the enemy gets one free shot. However, if you use the retreat option instead your unit";
		pageText[5].text = "loses a point of supply but does not allow the enemy a free shot. Essentially it's a fighting retreat.";
		pageText[6].text = string.Empty;
		pageText[7].color = gColor;
		pageText[7].text = "- How do I collect supply?";
		pageText[8].text = "Units moving onto a supply icon pick up the supply and send it directly to their owning HQ. Units do";
		pageText[9].text = "this even if they're en route to a different hex.";
		pageText[10].text = string.Empty;
		pageText[11].color = gColor;
		pageText[11].text = "- Why isn't my unit recovering when it's resting?";
		pageText[12].text = "Units needs to be inside the supply zone of their HQ in order to recover strength. Use the logistics button to";
		pageText[13].text = "check this. Units recover one third of their strength each turn that they're resting, so it takes three turns";
		pageText[14].text = "to recover strength points.";
		pageText[15].text = string.Empty;
		// Rows 16 and 20 get the accent colour but empty text, so the colour has nothing to show;
		// ClearText resets it on the next redraw.
		pageText[16].color = gColor;
		pageText[16].text = string.Empty;
		pageText[17].text = string.Empty;
		pageText[18].text = string.Empty;
		pageText[19].text = string.Empty;
		pageText[20].color = gColor;
		pageText[20].text = string.Empty;
		pageText[21].text = string.Empty;
		pageText[22].text = string.Empty;

		nextButton.GetComponent<GUITexture>().enabled = true;
		backButton.GetComponent<GUITexture>().enabled = true;
	}

	/// <summary>
	/// Final page, opened by sidebar entry 15 or by next from 21; it is the upper bound of
	/// stepping.
	/// </summary>
	private void Page22()
	{
		ClearText();
        
		sidebarText[15].color = Color.white;
		
		pageText[0].text = "About Arnhem: Airborne Assault";	
		pageText[1].text = string.Empty;
		pageText[2].text = "Thank you for buying and playing Arnhem: Airborne Assault.";
		pageText[3].text = string.Empty;
		pageText[4].color = gColor;	
		pageText[4].text = "Historical Note";	
		pageText[5].text = "A significant amount of research and study has gone into making this the game it is. However,";
		pageText[6].text = "it's in the nature of these things that not everything is or can be 100% accurate. For example,";
		pageText[7].text = "throughout the operation the Germans reorganised a number of their units and battalions into";
		pageText[8].text = "different Kampfgruppen. Indeed their ability to do this and their efficiency in doing so was one";
		pageText[9].text = "reason for their success in this encounter.";
		pageText[10].text = string.Empty;
		pageText[11].text = "In addition a number of changes and compromises have been made in order to balance the game as";
		pageText[12].text = "much as possible. Apologies to anyone who is offended by this.";
		pageText[13].text = string.Empty;
		pageText[14].color = gColor;
		pageText[14].text = "And finally...";	
		pageText[15].text = "Arnhem: Airborne Assault was, in part, inspired by games of R T Smith's Arnhem on the";	
		pageText[16].text = "Amstrad CPC464. Hopefully this game provides others with similar enjoyment.";
		pageText[17].text = string.Empty;
		pageText[18].text = "Thanks and much credit for the game goes to Sam Carter for helping with ideas, balancing,";		
		pageText[19].text = "extensive playtesting and bug spotting. Hopefully we got most of them. Any feedback or comments";		
		pageText[20].text = "are always very welcome - e-mail feedback@studio.example, or @example_studio on Twitter.";		
		// Row 21 is not written here and stays blank from ClearText, leaving a gap before the
		// closing line in row 22.
		pageText[22].text = " - Alex Morgan, February 2015.";

		// Turning next off is what stops Update from raising pageNo past 22; back stays on so the
		// reader can step to page 21.
		nextButton.GetComponent<GUITexture>().enabled = false;
		backButton.GetComponent<GUITexture>().enabled = true;
	}
}
