// The game scene ("ArnhemGame"), built as the editor's scene file would: the controllers, the
// panels with their buttons, the 98 x 17 hex map and the order of battle read from GameScene.json,
// blank art, and every reference between objects wired as the code reads it (scene-notes.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Builds the whole game scene in code and exposes two hooks for the host. Build creates every
	/// object, registers it under the role names that other wiring looks up, and fills component
	/// fields. It then adds buttons and links and sets the initial state. Busy and MapScreen read
	/// the running scene back through the same roles and the Hexes grid.
	/// </summary>
	public static class GameScene
	{
		/// <summary>
		/// Hexes is indexed [column, row], so x runs 0..16 and y runs 0..97. HexAt and Map both
		/// keep to these bounds.
		/// </summary>
		public const int Columns = 17, Rows = 98;
		/// <summary>
		/// Filled by Map and read by Units, MapScreen and HexAt. It stays null until Build has
		/// reached Map, and both MapScreen and HexAt check for that.
		/// </summary>
		public static GameObject[,] Hexes;
		static SceneBuilder b;
		static SceneWiring w;
		/// <summary>
		/// Components waiting for the single fill pass in Build. Build clears it first, so a second
		/// Build does not fill the components of an earlier one again.
		/// </summary>
		static readonly List<Component> toFill = new List<Component>();
		/// <summary>
		/// Template objects that MakePrefabs converts at the very end of Build, after every
		/// reference to them has been wired.
		/// </summary>
		static readonly List<GameObject> prefabs = new List<GameObject>();

		static T Add<T>(GameObject go) where T : Component, new()
		{
			// Every component added through here is also queued in toFill, so its fields get
			// filled in the fill pass. Components added straight with AddComponent or b.Add are
			// not queued.
			T c = go.AddComponent<T>();
			toFill.Add(c);
			return c;
		}

		static GameObject Obj(string name, bool active = true, GameObject parent = null) { return b.Obj(name, parent, active); }

		static GameObject Panel<T>(string name, bool active, params string[] roles) where T : Component, new()
		{
			// Creates the object, adds its script and registers it under every given role name, so
			// several field names in other scripts can resolve to this one panel.
			GameObject go = Obj(name, active);
			Add<T>(go);
			w.Role(go, roles);
			return go;
		}

		public static void Build(SceneBuilder builder)
		{
			// The builder and a fresh wiring are stored statically because every helper below
			// reaches them through b and w rather than through parameters.
			b = builder;
			w = new SceneWiring(b);
			toFill.Clear();
			prefabs.Clear();
			// The order of battle, map and objective data come from GameScene.json next to the
			// executable. A missing file or key makes Build throw before any wiring is done.
			JsonData data = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameScene.json")));

			// The controllers, in the scene's order: MissionControl first.
			GameObject mc = Obj("MissionControl");
			// Registered before the other controllers because Units and Map look it up through
			// w["missionControl"].
			w.Role(mc, "missionControl");
			MissionControl mission = Add<MissionControl>(mc);
			Add<AirDrop>(mc); Add<SupplyDrop>(mc); Add<SoundControl>(mc); Add<GameStats>(mc); Add<Logistics>(mc); Add<GuiScaler>(mc);
			// The AudioSource is added directly, so it is not queued for filling.
			mc.AddComponent<AudioSource>();

			GameObject light = Obj("Light");
			light.AddComponent<Light>();
			w.Role(light, "light");
			GameObject cam = Obj("Main Camera");
			cam.tag = "MainCamera";
			Camera camera = cam.AddComponent<Camera>();
			camera.fieldOfView = 90;
			// Placed 600 up and 7000 back, with a 90 degree pitch about x, so the camera looks
			// straight down onto the map plane.
			cam.transform.position = new Vector3(0, 600, -7000);
			cam.transform.rotation = Quaternion.Euler(90, 0, 0);
			Add<CameraControl>(cam); Add<PinchZoom>(cam);
			w.Role(cam, "cameraControl", "mainCamera");

			Panel<Combat>("CombatControl", true, "combatControl").AddComponent<AudioSource>();
			Panel<TerrainSettings>("Terrain", true, "terrain");
			GameObject logistics = Panel<LogisticsWindow>("LogisticsWindow", true, "logisticsWindow");
			// The logistics window carries a GUITexture that starts disabled.
			logistics.AddComponent<GUITexture>().enabled = false;
			Panel<NewGame>("NewGame", true, "newGame");
			Panel<SaveGameScreen>("SaveGameScreen", true, "saveGameScreen", "saveGame", "saveLoadGame", "saveScreen", "saveLoadScreen");
			Panel<Settings>("Settings", true, "settingsWindow", "infoSettings", "settings");
			Panel<SplashScreen>("SplashScreen", true, "splashScreen");
			Panel<OnlineStatus>("OnlineStatus", true, "onlineStatus");
			Panel<ServerStatus>("ServerStatus", true, "serverStatus");
			Panel<ConfirmBox>("ConfirmBox", true, "confirmBox");
			Panel<GameHelp>("GameHelp", true, "gameHelp");
			Panel<SaveGameFlash>("SaveGameFlash", true, "saveGameFlash");
			// AlphaCanvas and Backdrop have only a name and a role, and they start inactive.
			w.Role(Obj("AlphaCanvas", false), "alphaCanvas");
			w.Role(Obj("Backdrop", false), "backdrop");

			// The panels, inactive until opened, but the home screen, the tutorial and the ticker.
			GameObject home = Panel<HomeScreen>("HomeScreen", true, "homeScreen");
			Panel<NewGameScreen>("NewGameScreen", false, "scenarioSelectScreen", "newGameScreen");
			Panel<SetSaveGame>("SetSaveGame", false, "setSaveScreen");
			Panel<SetResumeGame>("SetResumeGame", false, "resumeGameScreen");
			Panel<GameSettings>("GameSettings", false, "gameSettings", "setGameSettings", "gameSettingsCanvas", "gameSettingsScreen");
			Panel<SetCommandBar>("SetCommandBar", false, "setCommandBar", "commandBar");
			Panel<SetCombat>("SetCombat", false, "setCombat", "combatCanvas", "combatScreen");
			Panel<SetUnitInfo>("SetUnitInfo", false, "setUnitInfo", "unitInfoCanvas", "unitInfoWindow");
			Panel<SetGameInfo>("SetGameInfo", false, "setGameInfo", "gameInfoCanvas");
			Panel<SetInstructions>("SetInstructions", false, "setInstructions", "instructionsCanvas", "instructionsScreen");
			Panel<SetConfirmAction>("SetConfirmAction", false, "setConfirmAction", "confirmActionCanvas");
			Panel<SetGameOver>("SetGameOver", false, "setGameOver", "gameOverCanvas");
			Panel<SetViewMap>("SetViewMap", false, "setViewMap", "viewMapCanvas");
			Panel<SetNextTurn>("SetNextTurn", false, "setNextTurn", "nextTurnScreen");
			Panel<SetPhaseSplash>("SetPhaseSplash", false, "turnSplash");
			Panel<SetLogistics>("SetLogistics", false, "setLogistics");
			Panel<SetSplash>("SetSplash", false, "setSplash");
			Panel<SetTutorial>("SetTutorial", true, "tutorial", "tutorialCanvas", "tutorialScreen");
			Panel<SetTickerTape>("NewsTicker", true, "newsTicker");
			// This is a plain object with no script. It is registered so that references to it
			// resolve.
			w.Role(Obj("MultiplayerScreen", false), "multiPlayerScreen"); // GameHelp reads it by activeSelf; the online panels stay active and hide by CanvasGroup
			// Class-specific overrides are registered before any fill, so the fill pass can apply
			// them.
			ClassRoles();

			// The order matters here. Templates must come first because Map reads the clearHex
			// texture. UnitTypes registers the "<type>Type" roles that Units reads, and Map
			// creates the Hexes and drop-zone roles that Units uses for starting sectors and
			// unitDZ.
			Templates();
			UnitTypes(data["unitTypes"]);
			Map(data);
			Units(data["units"]);
			GameObject units = Obj("UnitControl");
			Add<UnitControl>(units);
			w.Role(units, "unitControl");

			// Array lengths and the logistics rows are set up before the fill pass. Buttons runs
			// after it because Buttons reads fields the fill has set, such as home.resumeButton
			// and combat.attackButton.
			Lengths();
			LogisticsRows();
			// ToList takes a copy, so the loop works on a fixed snapshot of the queue.
			foreach (Component c in toFill.ToList()) w.Fill(c);
			Buttons();
			Links();
			// Online runs after the fill pass, so its panels are filled one by one inside
			// OnlinePanel.
			Online();
			InitialState();
			// The host hooks are set last, after the scene is complete.
			Session.SceneScreen = MapScreen;
			Session.SceneBusy = Busy;
		}

		static void ClassRoles()
		{
			// Fields whose object differs by class (scene-notes.md).
			w.ClassRole("SaveGameScreen.newGameScreen", w["newGame"]);
			w.ClassRole("SaveGameScreen.gameSettings", w["settings"]);
			w.ClassRole("SaveGameScreen.gameSettingsCanvas", w["gameSettings"]);
			w.ClassRole("SetSaveGame.newGameScreen", w["newGameScreen"]);
			w.ClassRole("SetGameInfo.newGameScreen", w["newGameScreen"]);
			w.ClassRole("SetViewMap.setGameOver", w["setGameOver"]);
			w.ClassRole("NewGame.newGameWindow", w["newGameScreen"]);
			w.ClassRole("MissionControl.newGameWindow", w["newGameScreen"]);
			w.ClassRole("MissionControl.logisticsWindow", w["logisticsWindow"]);
			// A hex's supplyPrefab holds the crate dropped on it, none at the start.
			w.ClassRole("Sector.supplyPrefab", null);
			w.ClassRole("GameHelp.saveLoadScreen", w["resumeGameScreen"]);
		}

		static void Lengths()
		{
			// Each call is keyed "Class.field" with an element count, for example twelve clock
			// sprites on the command bar.
			w.Length("SetCommandBar.clockSprite", 12);
			w.Length("SetCommandBar.terrainSprite", 10);
			// Zero here, but Buttons later replaces comButton with its own array of twelve buttons
			// built from barButtons.
			w.Length("SetCommandBar.comButton", 0);
			w.Length("SetCombat.attackerHits", 3);
			w.Length("SetCombat.defenderHits", 3);
			w.Length("SetCombat.hitDamage", 12);
			w.Length("SetCombat.healthSprite", 11);
			w.Length("HealthIndicators.healthDisplay", 11);
			w.Length("SetGameInfo.objectiveTitle", 5);
			w.Length("SetGameInfo.alliesObjectiveScore", 5);
			w.Length("SetGameInfo.axisObjectiveScore", 5);
			w.Length("SetSaveGame.saveGameText", 4);
			w.Length("SetSaveGame.saveGameButton", 4);
			w.Length("SetResumeGame.loadGameText", 4);
			w.Length("SetResumeGame.pickGame", 4);
			w.Length("NewGameScreen.playerToggle", 4);
			w.Length("NewGame.scenarioButton", 4);
			w.Length("NewGame.scenarioMap", 4);
			w.Length("NewGame.scenarioOn", 4);
			w.Length("NewGame.scenarioOff", 4);
			w.Length("NewGame.scenarioDesc", 3);
			w.Length("Settings.scenarioText", 4);
			w.Length("Settings.objectiveTitle", 5);
			w.Length("Settings.axisObjectiveScore", 5);
			w.Length("Settings.alliesObjectiveScore", 5);
			// Registers GameHelp.help0 to GameHelp.help7, seven entries each.
			for (int i = 0; i < 8; i++) w.Length("GameHelp.help" + i, 7); // one per screen
		}

		static void LogisticsRows()
		{
			// The report switches each row on and off through the parent of its texts and images.
			SetLogistics report = C<SetLogistics>("setLogistics");
			// Eight rows, each a child of the SetLogistics panel and inactive at the start.
			GameObject[] rows = new GameObject[8];
			for (int i = 0; i < rows.Length; i++) rows[i] = Obj("Row" + i, false, w["setLogistics"]);
			// Type.GetFields with no flags returns only public fields. Of those, only the fields
			// typed Text[] or Image[] are given per-row arrays.
			foreach (FieldInfo f in typeof(SetLogistics).GetFields())
			{
				if (f.FieldType != typeof(Text[]) && f.FieldType != typeof(Image[])) continue;
				Array a = Array.CreateInstance(f.FieldType.GetElementType(), rows.Length);
				// Element i is a blank of the field's element type, named after the field plus the
				// row index and parented to row i. A Text[] field named f, for example, gets f0 to
				// f7, one in each row.
				for (int i = 0; i < rows.Length; i++) a.SetValue(w.Blank(f.FieldType.GetElementType(), f.Name + i, rows[i]), i);
				// These arrays are assigned directly, so the report is set before the fill pass
				// runs.
				f.SetValue(report, a);
			}
		}

		// Template hexes and prefabs ------------------------------------------------------------------

		static GameObject Textured(string name, GameObject parent = null)
		{
			// The texture and the material are both named after the object. MapScreen reports hex
			// marks by that texture name.
			GameObject go = Obj(name, true, parent);
			go.AddComponent<Renderer>().material = new Material { mainTexture = new Texture(name), name = name };
			return go;
		}

		static GameObject Prefab(string name, string tag = null)
		{
			// Each prefab is a textured object that is queued for MakePrefab. The tag is set only
			// when one is given.
			GameObject go = Textured(name);
			if (tag != null) go.tag = tag;
			prefabs.Add(go);
			return go;
		}

		static void Templates()
		{
			GameObject templates = Obj("HexTemplates");
			// Ten hex templates under HexTemplates, each registered under its own name as a role.
			// Map reads clearHex's texture as the default for every hex.
			foreach (string n in new[] { "clearHex", "blackHex", "blueHex", "redHex", "nightRedHex", "greenHex", "nightGreenHex", "yellowHex", "whiteSpotHex", "blackSpotHex" })
				w.Role(Textured(n, templates), n);
			w.Role(Textured("UnitSelector"), "unitSelector");
			w.Role(Textured("HQSelector"), "hqSelector");

			GameObject health = Prefab("HealthIndicator");
			Add<HealthIndicators>(health);
			w.Role(health, "healthPrefab");
			foreach (string n in new[] { "movementTag", "supplyTag", "eliteTag", "smokePrefab", "objectivePrefab", "digInPrefab", "defendPrefab", "restPrefab", "explosion" })
				w.Role(Prefab(n), n);
			// These alias the three tag templates under a second role name each, so fields named
			// either way resolve to the same object.
			w.Role(w["movementTag"], "movementTagPrefab");
			w.Role(w["supplyTag"], "supplyTagPrefab");
			w.Role(w["eliteTag"], "eliteTagPrefab");
			foreach (string n in new[] { "subordPrefab", "peerSelector" })
			{
				GameObject sel = Prefab(n, "Selector");
				// Each selector prefab is tagged "Selector" and gets a one-texture
				// selector_texture array named after the prefab.
				Add<Selector>(sel).selector_texture = new[] { new Texture(n) };
				w.Role(sel, n);
			}
			GameObject target = Prefab("targetPrefab", "Target");
			Add<TargetControl>(target);
			w.Role(target, "targetPrefab");
			GameObject supply = Prefab("supplyPrefab", "Supply");
			Add<Supply>(supply);
			w.Role(supply, "supplyPrefab");
		}

		static void MakePrefabs()
		{
			foreach (GameObject prefab in prefabs) Engine.MakePrefab(prefab);
		}

		// The unit types, the map and the units ------------------------------------------------------

		static void SetFields(Component c, JsonData values)
		{
			// Copies each JSON key onto the public field of the same name. Keys with no matching
			// field are skipped.
			foreach (string key in values.Keys)
			{
				FieldInfo f = c.GetType().GetField(key);
				if (f == null) continue;
				JsonData v = values[key];
				// Only int, float, bool and string fields are set; fields of any other type are
				// left as they were.
				if (f.FieldType == typeof(int)) f.SetValue(c, (int)v);
				else if (f.FieldType == typeof(float)) f.SetValue(c, v.IsDouble ? (float)(double)v : (float)(int)v);
				else if (f.FieldType == typeof(bool)) f.SetValue(c, (bool)v);
				else if (f.FieldType == typeof(string)) f.SetValue(c, (string)v);
			}
		}

		/// <summary>
		/// Maps a unit-type key in the JSON to the role names of that type object. UnitTypes looks
		/// up every key here, so a key that is not in this table throws KeyNotFoundException.
		/// </summary>
		static readonly Dictionary<string, string[]> typeRoles = new Dictionary<string, string[]>
		{
			{ "hq", new[] { "hqUnitType", "hQ" } },
			{ "recon", new[] { "reconUnitType", "reconnaisanceUnitType", "reconnaisance" } },
			{ "heavyArtillery", new[] { "heavyArtilleryUnitType", "heavyArtillery" } },
			{ "lightArtillery", new[] { "lightArtilleryUnitType", "lightArtillery" } },
			{ "tank", new[] { "tankUnitType", "tank" } },
			{ "infantry", new[] { "infantryUnitType", "infantry" } },
			{ "engineer", new[] { "engineerUnitType", "engineer" } },
		};

		static void UnitTypes(JsonData types)
		{
			// One object per JSON unit type, holding its UnitDetails values and an AudioSource.
			foreach (string key in types.Keys)
			{
				GameObject go = Obj("UnitType " + key);
				UnitDetails details = Add<UnitDetails>(go);
				go.AddComponent<AudioSource>();
				SetFields(details, types[key]);
				w.Role(go, typeRoles[key]);
				// The extra "<key>Type" role, for example "tankType", is what Units resolves from
				// a unit's "type" value.
				w.Role(go, key + "Type");
			}
		}

		static void Map(JsonData data)
		{
			// The grid is built with rows outside and columns inside. Each hex is stored both in
			// Hexes[x, y] and in the Row array that is handed to MissionControl.
			Hexes = new GameObject[Columns, Rows];
			GameObject map = Obj("Map");
			Row[] rows = new Row[Rows];
			Texture clear = w["clearHex"].GetComponent<Renderer>().material.mainTexture;
			for (int y = 0; y < Rows; y++)
			{
				rows[y] = new Row { hexCol = new GameObject[Columns] };
				for (int x = 0; x < Columns; x++)
				{
					GameObject hex = Obj("Hex " + x + "," + y, true, map);
					// The scene places each hex; MissionControl.Start moves it along z by row.
					hex.transform.position = new Vector3((x - 8) * 220 + (y % 2) * 110, 1, 10000 - y * 200);
					hex.AddComponent<Renderer>().material = new Material { mainTexture = clear };
					// Every hex gets a box collider 210 by 10 by 190.
					hex.AddComponent<Collider>().size = new Vector3(210, 10, 190);
					Sector sector = Add<Sector>(hex);
					sector.sectorX = x;
					sector.sectorY = y;
					string key = x + "," + y;
					// Terrain keys have the form "x,y". Each listed flag names a bool field of
					// Sector that is set to true, and a hex with no entry is plain field. A flag
					// name that is not a field makes GetField return null and throws.
					if (data["terrain"].Keys.Contains(key))
						foreach (JsonData flag in data["terrain"][key]) typeof(Sector).GetField((string)flag).SetValue(sector, true);
					else sector.field = true;
					rows[y].hexCol[x] = hex;
					Hexes[x, y] = hex;
				}
			}
			MissionControl mission = w["missionControl"].GetComponent<MissionControl>();
			mission.hexRow = rows;

			JsonData obj = data["objectives"];
			// Exactly five objectives are read. A JSON list with fewer entries throws, and extra
			// entries are ignored.
			mission.objectiveSector = new GameObject[5];
			mission.objectiveScore = new int[5];
			mission.objectiveName = new string[5];
			for (int i = 0; i < 5; i++)
			{
				mission.objectiveSector[i] = Hexes[(int)obj["sectors"][i][0], (int)obj["sectors"][i][1]];
				// The named sector is flagged as an objective. The score and name at the same
				// index belong to it.
				mission.objectiveSector[i].GetComponent<Sector>().objective = true;
				mission.objectiveScore[i] = (int)obj["scores"][i];
				mission.objectiveName[i] = (string)obj["names"][i];
			}
			// The score and flag arrays are only sized to five here, with empty entries.
			mission.objectives = new GameObject[5];
			mission.objAlliedScore = new int[5];
			mission.objAxisScore = new int[5];
			mission.objAlliedTurnScore = new int[5];
			mission.objAxisTurnScore = new int[5];

			// Each drop zone gets its hexes, the same Sector flag set on every one of them, a
			// camera focus hex and a role named after the zone.
			foreach (JsonData dz in data["dropZones"])
			{
				GameObject zone = Obj((string)dz["name"]);
				DropZone drop = Add<DropZone>(zone);
				drop.dzSector = new GameObject[dz["hexes"].Count];
				for (int i = 0; i < dz["hexes"].Count; i++)
				{
					drop.dzSector[i] = Hexes[(int)dz["hexes"][i][0], (int)dz["hexes"][i][1]];
					typeof(Sector).GetField((string)dz["flag"]).SetValue(drop.dzSector[i].GetComponent<Sector>(), true);
				}
				drop.cameraFocus = Hexes[(int)dz["focus"][0], (int)dz["focus"][1]];
				w.Role(zone, (string)dz["name"]);
			}
			SupplyDrop supplyDrop = w["missionControl"].GetComponent<SupplyDrop>();
			// These roles exist only if the JSON has zones named exactly "DZ Supply" and "DZ
			// Nijmegen".
			supplyDrop.dropZone1 = w["DZ Supply"];
			supplyDrop.dropZone2 = w["DZ Nijmegen"];
		}

		static void Units(JsonData units)
		{
			// Maps unit id to object. A repeated id replaces the earlier entry, so HQ links
			// resolve to the last unit with that id.
			var byId = new Dictionary<int, GameObject>();
			GameObject army = Obj("Units");
			foreach (JsonData u in units)
			{
				int id = (int)u["unitId"];
				GameObject go = Obj("Unit" + id, true, army);
				go.tag = "Unit";
				// Units start far off the map at -10000 on every axis.
				go.transform.position = new Vector3(-10000, -10000, -10000);
				go.AddComponent<Renderer>().material = new Material { mainTexture = new Texture("unit " + id) };
				// Infantry is added directly, not through Add, so missionControl can be set before
				// it is queued.
				Infantry inf = go.AddComponent<Infantry>();
				// The missionControl reference is set before Infantry.Awake (scene-notes.md).
				inf.missionControl = w["missionControl"];
				toFill.Add(inf);
				SetFields(Add<CpuMovement>(go), u); // targetObjective: the objective of the unit's scenario
				Add<CpuCombat>(go);
				SetFields(inf, u);
				inf.unitType = w[(string)u["type"] + "Type"];
				// start and dz are optional. A unit with no dz gets dropDay and dropTime of 99.
				if (u.Keys.Contains("start")) inf.startingSector = Hexes[(int)u["start"][0], (int)u["start"][1]];
				if (u.Keys.Contains("dz")) inf.unitDZ = w[(string)u["dz"]];
				else { inf.dropDay = 99; inf.dropTime = 99; }
				byId[id] = go;
			}
			// HQ links are set in a second pass because an HQ may appear later in the list than
			// its subordinates.
			foreach (JsonData u in units)
				if (u.Keys.Contains("hq")) byId[(int)u["unitId"]].GetComponent<Infantry>().hq = byId[(int)u["hq"]];
		}

		// Buttons and the initial state -------------------------------------------------------------

		static T C<T>(string role) where T : Component { return w[role].GetComponent<T>(); }

		static void Buttons()
		{
			// The home screen's three named methods are wired by name, and Resume and Quit are
			// wired straight to their fields.
			HomeScreen home = C<HomeScreen>("homeScreen");
			foreach (string m in new[] { "NewGameClicked", "SettingsButtonClicked", "InstructionsButtonClicked" })
				w.Button(home, m);
			home.resumeButton.onClick.AddListener(home.ResumeGameClicked);
			home.quitButton.onClick.AddListener(home.QuitButtonClicked);

			NewGameScreen ngs = C<NewGameScreen>("newGameScreen");
			foreach (string m in new[] { "ScenarioGrave", "ScenarioNijmegen", "ScenarioArnhem", "ScenarioMarketGarden", "NextButton" })
				w.Button(ngs, m);
			// One player and the Allies are on at the start, as NewGame starts (NextButton reads the toggles).
			ngs.playerToggle[0].isOn = true;
			ngs.alliesToggle.isOn = true;
			// The four player-count toggles share one group and call PlayerCount1 to PlayerCount4.
			// The side toggles share another group.
			ToggleGroup players = w.Group(w["newGameScreen"], "PlayerGroup");
			for (int i = 0; i < 4; i++) w.Toggle(ngs.playerToggle[i], ngs, "PlayerCount" + (i + 1), players);
			ToggleGroup sides = w.Group(w["newGameScreen"], "SideGroup");
			ngs.alliesToggle.gameObject.name = "AlliesTeam";
			w.Toggle(ngs.alliesToggle, ngs, "AlliesTeam", sides);
			// The Axis toggle is made here with b.Add, so it is not in the fill queue.
			w.Toggle(b.Add<Toggle>(Obj("AxisTeam", true, w["newGameScreen"])), ngs, "AxisTeam", sides);
			ngs.playerFrame = Obj("PlayerFrame", true, w["newGameScreen"]);
			b.Text(ngs.playerFrame, "PlayerFrameText", "You play against the computer.");
			// The back button on the new-game screen calls the home screen's handler.
			b.Button(w["newGameScreen"], "BackButton", home.BackButtonClicked);

			SetSaveGame save = C<SetSaveGame>("setSaveScreen");
			// n is copied inside the loop so that each lambda keeps its own slot number, 1 to 4.
			// Capturing i itself would give every button the value i has after the loop ends,
			// which is 4.
			for (int i = 0; i < 4; i++) { int n = i + 1; save.saveGameButton[i].onClick.AddListener(() => save.SetSave(n)); }
			save.backButton.onClick.AddListener(save.BackButton);
			// The overwrite prompt starts inactive under the save screen, and its buttons call the
			// save script's check handlers.
			GameObject confirm = Obj("ConfirmOverwrite", false, w["setSaveScreen"]);
			b.Text(confirm, "ConfirmText", "Overwrite this saved game?");
			b.Button(confirm, "CheckOKButton", save.CheckOKButton);
			b.Button(confirm, "CheckCancelButton", save.CheckCancelButton);
			save.confirmOverwrite = confirm;

			SetResumeGame resume = C<SetResumeGame>("resumeGameScreen");
			for (int i = 0; i < 4; i++) { int n = i + 1; resume.pickGame[i].onClick.AddListener(() => resume.SetLoad(n)); }
			w.Button(resume, "BackButton");

			SetCommandBar bar = C<SetCommandBar>("setCommandBar");
			string[] barButtons = { "NextUnitButton", "LogisticsButton", "NextPhaseButton", "DigInButton", "DefendButton", "RestButton", "UnitInfoButton", "GameSummaryButton", "ObjectivesButton", "HomeButton", "InstructionsButton", "UndoButton" };
			// One button per name in barButtons, in that order, replacing the zero-length array
			// set in Lengths. Each button also gets a tooltip object that starts inactive.
			bar.comButton = barButtons.Select(m => w.Button(bar, m)).ToArray();
			bar.toolTips = barButtons.Select(m => Obj(m + "Tip", false, w["setCommandBar"])).ToArray();

			SetCombat combat = C<SetCombat>("setCombat");
			combat.attackButton.onClick.AddListener(combat.PressAttack);
			combat.assaultButton.onClick.AddListener(combat.PressAssault);
			combat.retreatButton.onClick.AddListener(combat.PressRetreat);
			combat.withdrawButton.onClick.AddListener(combat.PressWithdraw);
			combat.nextPhaseButton.onClick.AddListener(combat.PressNextPhase);
			combat.holdGroundButton.onClick.AddListener(combat.PressHoldGround);
			combat.advanceButton.onClick.AddListener(combat.PressAdvance);

			SetUnitInfo info = C<SetUnitInfo>("setUnitInfo");
			w.Button(info, "PressOK");
			ToggleGroup priority = w.Group(w["setUnitInfo"], "SupplyPriority");
			// The three supply-priority toggles are moved under the group object and call
			// pressZero, pressOne and pressTwo.
			info.supplyPriority = priority.gameObject;
			foreach (Toggle t in new[] { info.supplyZero, info.supplyOne, info.supplyTwo }) t.transform.SetParent(priority.transform);
			w.Toggle(info.supplyZero, info, "pressZero", priority);
			w.Toggle(info.supplyOne, info, "pressOne", priority);
			w.Toggle(info.supplyTwo, info, "pressTwo", priority);
			w.Button(C<SetGameInfo>("setGameInfo"), "OKButton");
			w.Button(C<SetNextTurn>("setNextTurn"), "OKButton");
			w.Button(C<SetConfirmAction>("setConfirmAction"), "OKButton");
			w.Button(C<SetConfirmAction>("setConfirmAction"), "BackButton");
			w.Button(C<SetGameOver>("setGameOver"), "OKButton");
			w.Button(C<SetGameOver>("setGameOver"), "ViewMapButton");
			w.Button(C<SetViewMap>("setViewMap"), "OKButton");
			SetLogistics logistics = C<SetLogistics>("setLogistics");
			logistics.previousButton.gameObject.name = "PreviousButton";
			logistics.previousButton.onClick.AddListener(logistics.PreviousButton);
			logistics.nextButton.gameObject.name = "NextButton";
			logistics.nextButton.onClick.AddListener(logistics.NextButton);
			w.Button(logistics, "OkButton");

			SetInstructions instructions = C<SetInstructions>("setInstructions");
			instructions.pageView = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// Only page 0 starts active. SetButton is wired once per page with the page index.
				instructions.pageView[i] = Obj("Page" + i, i == 0, w["setInstructions"]);
				b.Text(instructions.pageView[i], "PageText" + i, "Instructions page " + (i + 1));
				w.Button(instructions, "SetButton", i);
			}
			w.Button(instructions, "OKButton");

			SetTutorial tutorial = C<SetTutorial>("tutorial");
			// Thirteen tutorial panels and seven unit panels, all inactive, with shown-flag arrays
			// of matching length.
			tutorial.tutorialPanel = new GameObject[13];
			tutorial.tutorialShown = new bool[13];
			tutorial.unitPanel = new GameObject[7];
			tutorial.unitShown = new bool[7];
			for (int i = 0; i < 13; i++) { tutorial.tutorialPanel[i] = Obj("TutorialPanel" + i, false, w["tutorial"]); b.Text(tutorial.tutorialPanel[i], "TutorialText" + i, "Tutorial " + i); }
			for (int i = 0; i < 7; i++) { tutorial.unitPanel[i] = Obj("UnitPanel" + i, false, w["tutorial"]); b.Text(tutorial.unitPanel[i], "UnitPanelText" + i, "Unit type " + i); }

			GameSettings settings = C<GameSettings>("gameSettings");
			w.Toggle(settings.tutorialToggle, settings, "SetTutorial");
			w.Toggle(settings.threeDToggle, settings, "Set3D");
			w.Toggle(settings.logisicsToggle, settings, "SetLogistics");
			w.Toggle(settings.natoUnitsToggle, settings, "SetNato");
			w.Toggle(settings.tickerToggle, settings, "NewsTicker");
			ToggleGroup difficulty = w.Group(w["gameSettings"], "Difficulty");
			w.Toggle(settings.difficultyEasy, settings, "AISettingEasy", difficulty);
			w.Toggle(settings.difficultyNormal, settings, "AISettingNormal", difficulty);
			w.Toggle(settings.difficultyHard, settings, "AISettingHard", difficulty);
			// The four difficulty toggles share one group. The handler names are passed as strings
			// and must match the method names on GameSettings.
			w.Toggle(settings.difficultyLegendary, settings, "AISettingsLegendary", difficulty);
			// Both values are set before any listener is added, so setting them at build time
			// calls neither MusicVolume nor SoundVolume.
			settings.musicSlider.value = 1; // full volume until the player sets it
			settings.soundsSlider.value = 1;
			settings.musicSlider.onValueChanged.AddListener(v => settings.MusicVolume());
			settings.soundsSlider.onValueChanged.AddListener(v => settings.SoundVolume());
			// Only the combat controller's object is listed as a sound source.
			settings.soundSources = new[] { w["combatControl"] };
			w.Button(settings, "OKButtonPress");
		}

		// The home screen's news badge, more-games and logo buttons; the settings' immediate-mode fields.
		static void Links()
		{
			GameObject home = w["homeScreen"];
			// The news badge, the more-games panel and the main feed share one SKU value.
			NewsFeed news = b.Add<NewsFeed>(Obj("NewsFeed"));
			news.SKU = "Arnhem";
			// The button is made with no callback; the badge's OnClick is added once the badge
			// exists.
			Button newsButton = b.Button(home, "NewsButton", null);
			NewsFeedBt badge = b.Add<NewsFeedBt>(newsButton.gameObject);
			newsButton.onClick.AddListener(badge.OnClick);
			badge.SKU = news.SKU;
			badge.newsFeed = news;
			badge.bLatestNewsRed = Obj("LatestNewsRed", false, newsButton.gameObject);
			// The unread count text sits under the red marker, which starts inactive.
			badge.lUnreadCount = b.Text(badge.bLatestNewsRed, "UnreadCount");

			GameObject moreGames = Obj("MoreGames", true, home);
			MoreGamesController games = b.Add<MoreGamesController>(moreGames);
			games.SKU = news.SKU;
			games.moreGamesPanel = moreGames;
			games.connectionProb = Obj("ConnectionProblem", false, moreGames);
			b.Text(games.connectionProb, "ConnectionProblemText", "No internet connection.");
			b.Button(moreGames, "MoreGamesBack", games.OnBack);
			Button moreButton = b.Button(home, "MoreGamesButton", null);
			moreButton.onClick.AddListener(b.Add<MoreGamesBt>(moreButton.gameObject).OnPress);
			Button logoButton = b.Button(home, "LogoButton", null);
			logoButton.onClick.AddListener(b.Add<LorreDorLogo>(logoButton.gameObject).OpenLorreDorWebsite);

			// Added with b.Add, so it is not filled.
			b.Add<GameSettingsGUI>(Obj("GameSettingsGUI", true, w["gameSettings"]));
		}

		// The online panels (scene-notes.md "Online"): under "LorreDorMP", each hidden by its
		// CanvasGroup until shown, with row prefabs for the game lists.
		static T OnlinePanel<T>(GameObject top, string name) where T : Component, new()
		{
			// The panel stays active but is invisible and takes no input until its CanvasGroup
			// changes. It is filled at once because Online runs after the fill pass.
			GameObject go = Obj(name, true, top);
			CanvasGroup group = go.AddComponent<CanvasGroup>();
			group.alpha = 0; group.interactable = false; group.blocksRaycasts = false;
			go.AddComponent<Visible>();
			T c = go.AddComponent<T>();
			w.Fill(c);
			return c;
		}

		// A list row prefab: its texts, and a button whose click goes to the row's own script.
		static Button RowButton(GameObject parent, string name, bool active, Component data, string method)
		{
			// The click is bound by method name to the row's data component, so each copy of the
			// row calls its own script.
			GameObject go = Obj(name, active, parent);
			b.Add<Image>(go);
			Button button = b.Add<Button>(go);
			button.onClick.AddCall(data, method);
			return button;
		}

		static void Online()
		{
			GameObject top = Obj("LorreDorMP");
			HWMultiplayerManager mp = top.AddComponent<HWMultiplayerManager>();
			// Seven panels under one top object. The manager is given the login, modal error and
			// game list panels.
			HWLoginPanelController login = OnlinePanel<HWLoginPanelController>(top, "HWLoginPanel");
			HWCreateAccountPanelController account = OnlinePanel<HWCreateAccountPanelController>(top, "HWCreateAccountPanel");
			HWForgotPasswordController forgot = OnlinePanel<HWForgotPasswordController>(top, "HWForgotPasswordPanel");
			HWGameListPanelController games = OnlinePanel<HWGameListPanelController>(top, "HWGameListPanel");
			HWCreateGamePanelController create = OnlinePanel<HWCreateGamePanelController>(top, "HWCreateGamePanel");
			HWJoinGamePanelController join = OnlinePanel<HWJoinGamePanelController>(top, "HWJoinGamePanel");
			HWModalErrorController modal = OnlinePanel<HWModalErrorController>(top, "HWModalError");
			mp.loginPanel = login; mp.modalError = modal; mp.gameListPanel = games;
			login.rememberToggle.isOn = true;
			create.scenarioGrave.isOn = true;
			create.sideAllies.isOn = true;
			// The scenario toggles and side toggles get their own groups, with Grave and Allies on
			// at the start.
			ToggleGroup scenarios = w.Group(create.gameObject, "ScenarioGroup"), sides = w.Group(create.gameObject, "SideGroup");
			foreach (Toggle t in new[] { create.scenarioGrave, create.scenarioNijmegen, create.scenarioArnhem, create.scenarioMarketGarden }) t.group = scenarios;
			create.sideAllies.group = sides; create.sideAxis.group = sides;

			GameObject row = Obj("ActiveGameRow");
			HWActiveGameData rowData = row.AddComponent<HWActiveGameData>();
			foreach (string t in new[] { "Scenario", "Opponent", "Round", "Status" }) b.Text(row, t);
			GameObject rowButtons = Obj("ButtonContainer", true, row);
			RowButton(rowButtons, "PlayButton", true, rowData, "PlayGame");
			// The cancel button starts inactive in the row.
			RowButton(rowButtons, "CancelButton", false, rowData, "CancelGame");
			// The row templates are made into prefabs at once, and the returned objects become the
			// prefab fields.
			games.activeGameRowPrefab = Engine.MakePrefab(row);
			GameObject joinRow = Obj("JoinGameRow");
			HWJoinGameData joinData = joinRow.AddComponent<HWJoinGameData>();
			foreach (string t in new[] { "Scenario", "Opponent" }) b.Text(joinRow, t);
			RowButton(joinRow, "JoinButton", true, joinData, "JoinGame");
			join.joinGameRowPrefab = Engine.MakePrefab(joinRow);
			games.gameList = Obj("GameList", true, games.gameObject);
			join.gameList = Obj("GameList", true, join.gameObject);
			games.spinner = Obj("Spinner", false, games.gameObject);
			join.spinner = Obj("Spinner", false, join.gameObject);

			// The buttons as the scene's editor set them up; the home screen's opens the login.
			GameObject home = w["homeScreen"];
			// The online button starts the manager and hides the home screen. Each Back button on
			// the online panels hides its own panel and shows the one before it, or shows the home
			// screen again.
			b.Button(home, "OnlineButton", () => { mp.Init(); home.SetActive(false); });
			b.Button(login.gameObject, "Login", login.Login);
			b.Button(login.gameObject, "CreateAccountButton", () => { login.Hide(); account.Show(); });
			b.Button(login.gameObject, "ForgotPasswordButton", () => { login.Hide(); forgot.Show(); });
			b.Button(login.gameObject, "BackButton", () => { login.Hide(); home.SetActive(true); });
			b.Button(account.gameObject, "CreateAccount", account.CreateAccount);
			b.Button(account.gameObject, "BackButton", () => { account.Hide(); login.Show(); });
			b.Button(forgot.gameObject, "ForgotPassword", forgot.ForgotPassword);
			b.Button(forgot.gameObject, "BackButton", () => { forgot.Hide(); login.Show(); });
			b.Button(games.gameObject, "CreateGameButton", () => { games.Hide(); create.Show(); });
			b.Button(games.gameObject, "JoinGameButton", () => { games.Hide(); join.Show(); });
			b.Button(games.gameObject, "RefreshButton", games.FetchActiveGameList);
			b.Button(games.gameObject, "BackButton", () => { games.Hide(); home.SetActive(true); });
			b.Button(create.gameObject, "CreateGame", create.CreateGame);
			b.Button(create.gameObject, "BackButton", () => { create.Hide(); games.Show(); });
			b.Button(join.gameObject, "BackButton", () => { join.Hide(); games.Show(); });
			b.Button(modal.gameObject, "OKButton", modal.Hide);

			// The game goes back to the list at a turn's end or by the home button.
			C<SaveGameScreen>("saveGame").lorreDorMP = top;
			C<Settings>("settings").topLorreDorMP = top;
			C<Settings>("settings").lorreDorMP = games.gameObject;
			C<SetCommandBar>("setCommandBar").topLorreDorMP = top;
			C<SetCommandBar>("setCommandBar").lorreDorMP = games.gameObject;
		}

		static void InitialState()
		{
			// The turn-start box starts disabled and the help button starts enabled.
			C<MissionControl>("missionControl").turnStartBox.enabled = false;
			C<GameHelp>("gameHelp").helpButton.enabled = true;
			// Runs last, so the templates become prefabs only after all references to them are in
			// place.
			MakePrefabs();
		}

		// The host's view of the map ------------------------------------------------------------------

		static bool Busy()
		{
			// Before Build, or without a mission controller, the scene counts as idle.
			if (w == null || w["missionControl"] == null) return false;
			MissionControl m = C<MissionControl>("missionControl");
			// Busy is true while any drop, supply drop, drop check, unit move or computer turn is
			// running, or while the main camera is moving.
			return m.dropRunning || m.supplyDropRunning || m.checkDrop || m.unitMoving || m.cpuActive
				|| Camera.main.GetComponent<CameraControl>().moveActive;
		}

		/// <summary>The units on the map with their hexes, the highlighted hexes and the camera.</summary>
		static IEnumerable<string> MapScreen()
		{
			// An iterator, so it reads the scene when enumerated, not when the hook is set.
			if (w == null || w["missionControl"] == null || Hexes == null) yield break;
			MissionControl m = C<MissionControl>("missionControl");
			Texture clear = w["clearHex"].GetComponent<Renderer>().material.mainTexture;
			foreach (GameObject unit in GameObject.FindGameObjectsWithTag("Unit"))
			{
				Infantry inf = unit.GetComponent<Infantry>();
				// A unit is listed only when it has a sector, its renderer is enabled and its
				// unitStatus is 1.
				if (inf.sector1 == null || !unit.GetComponent<Renderer>().enabled || inf.unitStatus != 1) continue;
				Sector s = inf.sector1.GetComponent<Sector>();
				yield return "unit " + inf.unitName2 + " (" + (inf.allied ? "Allies" : "Axis") + ") at " + s.sectorX + " " + s.sectorY;
				// Each visible marker is reported by its texture name.
				foreach (GameObject marker in new[] { inf.unitDigInIndicator, inf.unitDefendIndicator, inf.unitRestIndicator, inf.unitMovementTag, inf.unitSupplyTag, inf.unitEliteTag })
					if (marker != null && marker.GetComponent<Renderer>().enabled) yield return "marker " + marker.GetComponent<Renderer>().material.mainTexture.name + " on " + inf.unitName2;
			}
			// Hexes are grouped by texture name in sorted order. A hex is skipped when it is
			// hidden, has no texture or shows the clear texture.
			var marks = new SortedDictionary<string, List<string>>();
			// foreach over a 2D array goes row-major on the first index, so x is the outer order.
			// For example, blue hexes at (4,40), (3,41) and (3,40) report as "3 40, 3 41, 4 40".
			foreach (GameObject hex in Hexes)
			{
				Renderer r = hex.GetComponent<Renderer>();
				Texture t = r.material.mainTexture;
				if (!r.enabled || t == clear || t == null) continue;
				Sector s = hex.GetComponent<Sector>();
				if (!marks.TryGetValue(t.name, out var list)) marks[t.name] = list = new List<string>();
				list.Add(s.sectorX + " " + s.sectorY);
			}
			foreach (var mark in marks) yield return mark.Key + ": " + string.Join(", ", mark.Value);
			foreach (GameObject hex in Hexes)
				if (hex.GetComponent<Sector>().supplyPrefab != null) yield return "supply crate at " + hex.GetComponent<Sector>().sectorX + " " + hex.GetComponent<Sector>().sectorY;
			// Flags are reported only for objectives whose object exists and is visible, at their
			// objective sector.
			for (int i = 0; m.objectives != null && i < m.objectives.Length; i++)
			{
				GameObject flag = m.objectives[i];
				if (flag == null || !flag.GetComponent<Renderer>().enabled) continue;
				Sector s = m.objectiveSector[i].GetComponent<Sector>();
				yield return "flag " + flag.GetComponent<Renderer>().material.mainTexture?.name + " at " + s.sectorX + " " + s.sectorY;
			}
			if (m.selectedUnit != null) yield return "selected: " + m.selectedUnit.GetComponent<Infantry>().unitName2;
			Camera cam = Camera.main;
			// The tilt is the camera rotation's tiltX, printed with no decimals.
			yield return "camera at " + cam.transform.position + " fov " + cam.fieldOfView.ToString("0") + " tilt " + cam.transform.rotation.tiltX.ToString("0");
		}

		/// <summary>The map hex at column x, row y.</summary>
		public static GameObject HexAt(int x, int y)
		{
			// Out-of-range or unset positions return null instead of throwing. For example,
			// HexAt(17, 0) is null because columns run 0 to 16.
			if (Hexes == null || x < 0 || y < 0 || x >= Columns || y >= Rows || Hexes[x, y] == null) return null;
			return Hexes[x, y];
		}
	}
}
