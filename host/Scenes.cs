// The scenes in build order, built in code as the editor's scene files would build them: blank art,
// each object's fields set while it is inactive, then the objects activated in creation order.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static class Scenes
	{
		public static void Register()
		{
			Engine.Scenes.Clear();
			Engine.Scenes.Add(Scene("Authentication", LicenceScreen));
			Engine.Scenes.Add(Scene("StartMovie", StartMovie));
			Engine.Scenes.Add(Scene("TitlePage", TitleScreen));
			Engine.Scenes.Add(Scene("ArnhemGame", () => GameScene.Build(B)));
			Engine.Scenes.Add(Scene("Menus", MenusScene));
		}

		static KeyValuePair<string, Action> Scene(string name, Action build)
		{
			return new KeyValuePair<string, Action>(name, () =>
			{
				SceneBuilder b = new SceneBuilder();
				b.Add<EventSystem>(b.Obj("EventSystem"));
				current = b;
				build();
				b.Activate();
			});
		}

		static SceneBuilder current;
		static SceneBuilder B { get { return current; } }

		/// <summary>The map hex at column x, row y of the open scene, or null.</summary>
		public static GameObject HexAt(int x, int y) { return Engine.LoadedLevelName == "ArnhemGame" ? GameScene.HexAt(x, y) : null; }

		// Scene 0: the licence screen -------------------------------------------------------------

		static void LicenceScreen()
		{
			GameObject root = B.Obj("Authentication");
			Authentication auth = B.Add<Authentication>(root);
			auth.productID = "1775";
			auth.PRODUCT_KEY = "ARNHEM";
			GameObject canvas = B.Obj("Canvas", null, false);
			auth.canvas = canvas;
			B.Text(canvas, "Title", "Product activation");
			auth.errorMessage = B.Text(canvas, "ErrorMessage", "");
			auth.UnityInput = B.Input(canvas, "UnityInput");
			B.Add<KeyValidator>(auth.UnityInput.gameObject);
			B.Button(canvas, "SubmitButton", auth.OnSubmit);
			B.Button(canvas, "SupportButton", auth.ClickSupport);
			B.Button(canvas, "ExitButton", auth.ClickExit);
		}

		// Scene 1: the start movie ---------------------------------------------------------------

		static void StartMovie()
		{
			GameObject root = B.Obj("StartMovie");
			BelsaNexStartMovie movie = B.Add<BelsaNexStartMovie>(root);
			movie.DesktopVideoPlayerObject = Video("DesktopVideo", root);
			movie.HandheldVideoPlayerObject = Video("HandheldVideo", root);
		}

		static GameObject Video(string name, GameObject movie)
		{
			GameObject video = B.Obj(name, null, false);
			StandInVideo player = B.Add<StandInVideo>(video);
			player.movie = movie;
			B.Text(video, name + "Caption", "(start movie playing)");
			return video;
		}

		// Scene 2: the title page ------------------------------------------------------------------

		static void TitleScreen()
		{
			GameObject root = B.Obj("TitlePage");
			TitlePage title = B.Add<TitlePage>(root);
			B.Add<AudioSource>(root);
			title.themeTune = new AudioClip("themeTune");
			title.startText = B.GuiText(null, "StartText", 0.5f, 0.3f);
			B.Add<PushBehaviour>(B.Obj("PushBehaviour"));
			B.Add<FrameRateManager>(B.Obj("FrameRateManager"));
			B.Add<FPSDisplay>(B.Obj("FPSDisplay"));
		}

		// The menus scene (MoreGamesController.OnBack loads it): a way back to the game -------------

		static void MenusScene()
		{
			GameObject play = B.Obj("PlayButton");
			B.Add<LoadSceneOnClick>(play).levelName = "ArnhemGame";
			B.Add<Text>(play).text = "Play";
		}
	}

	/// <summary>The host's stand-in for a video player: it plays for a few simulated seconds, then
	/// sends the movie's end message (PlayDesktop on a desktop platform).</summary>
	public class StandInVideo : MonoBehaviour
	{
		public GameObject movie;
		public float length = 3.0f;
		float endAt;

		void Start() { endAt = Time.time + length; }

		void Update()
		{
			if (Time.time < endAt) return;
			enabled = false;
			bool handheld = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
			Engine.SendMessage(movie, handheld ? "PlayHandheld" : "PlayDesktop");
		}
	}

	/// <summary>Builds a scene's objects inactive, then activates them in creation order.</summary>
	public class SceneBuilder
	{
		readonly List<KeyValuePair<GameObject, bool>> made = new List<KeyValuePair<GameObject, bool>>();

		public GameObject Obj(string name, GameObject parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			if (parent != null) go.transform.SetParent(parent.transform);
			made.Add(new KeyValuePair<GameObject, bool>(go, active));
			return go;
		}

		public T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

		public Text Text(GameObject parent, string name, string text = "")
		{
			Text t = Add<Text>(Obj(name, parent));
			t.text = text;
			return t;
		}

		public Button Button(GameObject parent, string name, Action onClick)
		{
			GameObject go = Obj(name, parent);
			Add<Image>(go);
			Button b = Add<Button>(go);
			if (onClick != null) b.onClick.AddListener(onClick);
			return b;
		}

		public InputField Input(GameObject parent, string name)
		{
			return Add<InputField>(Obj(name, parent));
		}

		public GUIText GuiText(GameObject parent, string name, float x, float y)
		{
			GameObject go = Obj(name, parent);
			go.transform.position = new Vector3(x, y, 0);
			return Add<GUIText>(go);
		}

		public void Activate()
		{
			foreach (var pair in made)
				if (pair.Value) pair.Key.SetActive(true);
		}
	}
}
