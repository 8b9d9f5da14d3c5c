// One run of the game: the scene list, the typed commands of DESIGN.md and the screen they print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Each command runs in three steps: change the input, let the engine settle, then print only
	/// the screen lines that differ from the last print. Work started by the command is therefore
	/// finished, or cut off by the settle limit, before anything is printed.
	/// </summary>
	public class Session
	{
		/// <summary>Extra screen lines of the open scene (the game scene's map).</summary>
		public static Func<IEnumerable<string>> SceneScreen;
		/// <summary>True while the open scene has work running (a drop, a move, a computer turn).</summary>
		public static Func<bool> SceneBusy;

		/// <summary>
		/// This caps Settle at 600 seconds of game time, measured on Time.time. If a scene stays
		/// busy longer, Settle returns with the work still running instead of looping forever.
		/// </summary>
		const float MaxSettleSeconds = 600;
		/// <summary>
		/// shown holds the lines of the previous print. urlsShown and errorsShown count how many
		/// entries of Engine.OpenedUrls and Engine.Errors have already been printed, so each entry
		/// is printed once.
		/// </summary>
		HashSet<string> shown = new HashSet<string>();
		int urlsShown, errorsShown;

		public Session()
		{
			Engine.Reset();
			// The two hooks are static and outlive a Session, so they are cleared before Register;
			// otherwise an earlier session's hooks would still be called.
			SceneScreen = null;
			SceneBusy = null;
			Scenes.Register();
		}

		public bool Quit { get { return Engine.QuitRequested; } }

		/// <summary>Loads scene 0, the licence screen, and prints it.</summary>
		public List<string> Start() { return Load(0); }

		/// <summary>Loads a scene by the host's own code (tests begin behind the licence this way).</summary>
		public List<string> Load(int index)
		{
			// Load always does load, settle and report changes in that order, so the first print
			// shows the scene after its start-up work.
			Engine.LoadNow(index);
			Settle();
			return Changes();
		}

		/// <summary>
		/// An unknown name makes FindIndex return -1, and -1 is passed on to LoadNow as it is.
		/// </summary>
		public List<string> Load(string name) { return Load(Engine.Scenes.FindIndex(s => s.Key == name)); }

		public List<string> Execute(string line)
		{
			// Words are split on single spaces with empty entries dropped. Any command word that
			// is missing makes w[i] throw IndexOutOfRangeException, which is reported as "missing
			// argument".
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (w[0])
				{
					case "click": Click(w[1]); break;
					// The text is everything after the field name, spacing kept. IndexOf starts at
					// 5 to skip "type ". For "type UnityInput ABC 12", the search gives 5, then
					// 5+10+1 = 16, leaving "ABC 12". With no text after the name, Substring throws
					// ArgumentOutOfRangeException, an ArgumentException, so its message is
					// printed.
					case "type": Type(w[1], line.Trim().Substring(line.Trim().IndexOf(w[1], 5) + w[1].Length + 1)); break;
					case "hex": Hex(int.Parse(w[1]), int.Parse(w[2])); break;
					case "mouse": MouseClick(F(w[1]), F(w[2]), false); break;
					case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
					// The form is "hold name value seconds", and the name may contain spaces.
					// "hold Mouse ScrollWheel 0.5 1" joins w[1..2] into "Mouse ScrollWheel", with
					// value 0.5 held for 1 second. Math.Max(3, …) makes w[3] required, so a
					// command with fewer than four words counts as a missing argument.
					case "hold": float held = F(w[Math.Max(3, w.Length - 1)]); Hold(string.Join(" ", w, 1, w.Length - 3), F(w[w.Length - 2]), held); break;
					case "pinch": Pinch(F(w[1])); break;
					case "wait": Engine.RunSeconds(F(w[1])); break;
					// Clearing shown makes Changes print the whole screen, not just the
					// differences.
					case "show": Settle(); shown.Clear(); return Changes();
					case "quit": Engine.QuitRequested = true; return new List<string> { "quit" };
					default: return new List<string> { "unknown command: " + w[0] };
				}
			}
			catch (IndexOutOfRangeException) { return new List<string> { "missing argument: " + line }; }
			catch (FormatException) { return new List<string> { "bad number: " + line }; }
			catch (ArgumentException e) { return new List<string> { e.Message }; }
			Settle();
			return Changes();
		}

		/// <summary>
		/// The invariant culture makes "0.5" parse the same way under any system locale.
		/// </summary>
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Runs frames until no coroutine, request or scene work is running.</summary>
		public void Settle()
		{
			// Two frames always run, even when nothing reports busy, so whatever the command's
			// frame queued has run before the screen is read.
			Engine.RunFrames(2);
			float end = UnityEngine.Time.time + MaxSettleSeconds;
			while ((Engine.Busy || (SceneBusy != null && SceneBusy())) && UnityEngine.Time.time < end && !Quit) Engine.RunFrame();
		}

		// Finding things -----------------------------------------------------------------------

		static string PathOf(GameObject go)
		{
			// Builds the path from the root down, for example "Canvas/SubmitButton".
			return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		/// <summary>The active object with that name, or whose path ends with that path; one on a
		/// shown panel first (a panel hidden by its CanvasGroup keeps its objects active).</summary>
		public static GameObject FindActive(string name)
		{
			// Prefixing both sides with "/" makes matches fall on whole names. "SubmitButton"
			// matches "Canvas/SubmitButton", but "Button" does not.
			var found = Engine.AllObjects.Where(go => go.activeInHierarchy && ("/" + PathOf(go)).EndsWith("/" + name)).ToList();
			if (found.Count == 0) throw new ArgumentException("nothing on screen is called " + name);
			// A match on a hidden panel is returned only when every match is hidden.
			return found.FirstOrDefault(go => !Hidden(go)) ?? found[0];
		}

		static bool Hidden(GameObject go)
		{
			// Any ancestor whose CanvasGroup has alpha 0 hides the object, as
			// Visible.SetVisible(false) does.
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha == 0) return true;
			return false;
		}

		static bool Interactable(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && !g.interactable) return false;
			}
			return true;
		}

		// Input --------------------------------------------------------------------------------

		void Click(string name)
		{
			GameObject go = FindActive(name);
			Button button = go.GetComponent<Button>();
			Toggle toggle = go.GetComponent<Toggle>();
			GUIElement element = go.GetComponent<GUIText>() as GUIElement ?? go.GetComponent<GUITexture>();
			// Legacy GUI elements have no click handler, so they are clicked with the mouse at the
			// centre of their screen rectangle, and their own code sees the press.
			if (element != null && button == null && toggle == null)
			{
				Rect r = element.ScreenRect;
				MouseClick(r.x + r.width / 2, r.y + r.height / 2, false);
				return;
			}
			if ((button != null && (!button.interactable || !button.enabled)) || (toggle != null && !toggle.interactable) || !Interactable(go))
				throw new ArgumentException(name + " is not interactable");
			// Before the handler runs, the mouse is released off screen at (-100, -100) with the
			// pointer marked over UI. Code that polls the mouse then sees a release over the UI
			// and not over any legacy element.
			MouseUpFrame(new Vector3(-100, -100, 0), true);
			if (button != null) Engine.Run(button.onClick.Invoke);
			else if (toggle != null) Engine.Run(() => toggle.isOn = toggle.group != null || !toggle.isOn);
			else if (Engine.HasMethod(go, "OnClick")) Engine.SendMessage(go, "OnClick");
			else if (go.GetComponent<Text>() == null && go.GetComponent<Image>() == null) throw new ArgumentException(name + " takes no click");
		}

		static void MouseUpFrame(Vector3 at, bool overUI)
		{
			Input.mouse = at;
			EventSystem.pointerOverUI = overUI;
			Input.held[0] = false;
			Input.up[0] = true;
			Engine.RunFrame();
			EventSystem.pointerOverUI = false;
		}

		/// <summary>
		/// The press and the release fall on two separate frames, so code that checks for a press
		/// and code that checks for a release each see one.
		/// </summary>
		public static void MouseClick(float x, float y, bool overUI)
		{
			Input.mouse = new Vector3(x, y, 0);
			Input.held[0] = true;
			Input.down[0] = true;
			Engine.RunFrame();
			MouseUpFrame(new Vector3(x, y, 0), overUI);
		}

		void Type(string name, string text)
		{
			// Names containing "#" are not looked up as objects. The text is stored in GUI.typed
			// under that name.
			if (name.Contains("#")) { GUI.typed[name] = text; return; }
			Slider slider = FindActive(name).GetComponent<Slider>();
			// A slider takes the text as a number, so a non-number is reported as "bad number".
			if (slider != null) { Engine.Run(() => slider.value = F(text)); return; }
			InputField field = FindActive(name).GetComponent<InputField>();
			if (field == null) throw new ArgumentException(name + " is not an input field");
			Engine.Run(() => field.Type(text));
		}

		void Hex(int x, int y)
		{
			GameObject hex = Scenes.HexAt(x, y);
			if (hex == null) throw new ArgumentException("no hex " + x + " " + y + " in this scene");
			// Camera.main projects the hex's world position to a screen point, and that point is
			// then clicked.
			Vector3 p = Camera.main.WorldToScreenPoint(hex.transform.position);
			MouseClick(p.x, p.y, false);
		}

		void Drag(float x1, float y1, float x2, float y2)
		{
			Input.mouse = new Vector3(x1, y1, 0);
			Input.held[0] = true;
			Input.down[0] = true;
			Engine.RunFrame();
			// The drag takes twelve frames: press, ten moves, release. From (0,0) to (100,50), the
			// moves run (10,5), (20,10) and so on up to (100,50).
			const int steps = 10;
			for (int i = 1; i <= steps; i++)
			{
				Input.mouse = new Vector3(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, 0);
				Engine.RunFrame();
			}
			Input.held[0] = false;
			Input.up[0] = true;
			Engine.RunFrame();
		}

		void Hold(string axis, float value, float seconds)
		{
			// A name that parses as a KeyCode is held as a key, and the value is then ignored. Any
			// other name sets an axis.
			if (Enum.TryParse(axis, out KeyCode key)) Input.keys.Add(key);
			else Input.axes[axis] = value;
			Engine.RunSeconds(seconds);
			// Both removals run whichever one was set; removing something absent changes nothing.
			Input.keys.Remove(key);
			Input.axes.Remove(axis);
		}

		void Pinch(float pixels)
		{
			const int steps = 10;
			// Each finger moves pixels/2 in ten steps, so the gap between them changes by exactly
			// pixels. With 100, step is 5 and the gap grows from 80 to 180. With -200, step is -10
			// and the gap shrinks from 280 to 80.
			float step = pixels / 2 / steps;
			float gap = 80 + Math.Max(0, -pixels); // fingers that close by more than 80 pixels start further apart
			Vector2 a = new Vector2(640 - gap / 2, 360), b = new Vector2(640 + gap / 2, 360);
			for (int i = 0; i < steps; i++)
			{
				a = new Vector2(a.x - step, a.y);
				b = new Vector2(b.x + step, b.y);
				Input.touches = new[]
				{
					new Touch { position = a, deltaPosition = new Vector2(-step, 0) },
					new Touch { position = b, deltaPosition = new Vector2(step, 0) },
				};
				Engine.RunFrame();
			}
			// The touches are emptied afterwards so later frames see no fingers.
			Input.touches = new Touch[0];
		}

		// The screen ---------------------------------------------------------------------------

		/// <summary>Every line the screen shows now.</summary>
		public List<string> Screen()
		{
			var lines = new List<string>();
			foreach (GameObject go in Engine.AllObjects.ToList())
			{
				if (!go.activeInHierarchy || Hidden(go)) continue;
				Text text = go.GetComponent<Text>();
				// Lines follow the order of Engine.AllObjects. They read as "Name: text", "Name:
				// (image)", "Name: [input]", "Name: [x]" or "[ ]", "Name: 0.5 of 1", and "<Name>"
				// for a button that can be pressed.
				if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) lines.Add(go.name + ": " + text.text);
				GUIText gt = go.GetComponent<GUIText>();
				if (gt != null && gt.enabled && !string.IsNullOrEmpty(gt.text)) lines.Add(go.name + ": " + gt.text);
				GUITexture image = go.GetComponent<GUITexture>();
				if (image != null && image.enabled) lines.Add(go.name + ": (image)");
				InputField input = go.GetComponent<InputField>();
				if (input != null) lines.Add(go.name + ": [" + input.text + "]");
				Toggle toggle = go.GetComponent<Toggle>();
				if (toggle != null && toggle.interactable) lines.Add(go.name + ": " + (toggle.isOn ? "[x]" : "[ ]"));
				Slider slider = go.GetComponent<Slider>();
				if (slider != null) lines.Add(go.name + ": " + slider.value.ToString("0.#", CultureInfo.InvariantCulture) + " of " + slider.maxValue.ToString("0.#", CultureInfo.InvariantCulture));
				Button button = go.GetComponent<Button>();
				if (button != null && button.enabled && button.interactable && Interactable(go)) lines.Add("<" + go.name + ">");
			}
			// Legacy GUI labels come after the objects' lines, and the scene's own lines, such as
			// the map, come last.
			foreach (var label in Engine.GuiLabels) lines.Add(label.Key + ": " + label.Value);
			if (SceneScreen != null) lines.AddRange(SceneScreen());
			return lines;
		}

		/// <summary>The screen lines that changed since the last print, and what was opened.</summary>
		public List<string> Changes()
		{
			List<string> now = Screen();
			// A line that has vanished is not reported. A line that stays the same is printed only
			// once, when it first appears.
			var changed = now.Where(l => !shown.Contains(l)).ToList();
			shown = new HashSet<string>(now);
			while (errorsShown < Engine.Errors.Count) changed.Add("error: " + Engine.Errors[errorsShown++]);
			while (urlsShown < Engine.OpenedUrls.Count) changed.Add("open URL: " + Engine.OpenedUrls[urlsShown++]);
			// "quit" is added on every print while the quit flag is set.
			if (Quit) changed.Add("quit");
			return changed;
		}
	}
}
