// Stand-in for the game engine's platform services (UnityEngine): Application, Time, Input, Screen,
// PlayerPrefs kept in a file of the data folder, SystemInfo, Debug, Resources, QualitySettings, and
// WWW/WWWForm doing real HTTP, with every server address pointed at the stand-in server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using LitJson;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static int loadedLevel { get { return StandIn.Engine.LoadedLevel; } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always LinuxPlayer in this stub, whatever the machine, where Unity reports the platform
		/// the player runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string persistentDataPath { get { return StandIn.Settings.DataFolder; } }
		public static void LoadLevel(int index) { StandIn.Engine.LoadLevel(index); }
		public static void LoadLevel(string name) { StandIn.Engine.LoadLevel(name); }
		public static void OpenURL(string url) { StandIn.Engine.OpenedUrls.Add(url); }
		public static void Quit() { StandIn.Engine.QuitRequested = true; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class Resources
	{
		/// <summary>
		/// Does nothing in this stub and returns nothing to wait on, unlike Unity, which unloads
		/// assets no longer referenced and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 in this stub, where Unity reports the current screen or window
		/// size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public struct Resolution { }

	public enum KeyCode { None, LeftShift }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
	}

	public static class Input
	{
		internal static Vector3 mouse;
		internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int b) { return held[b]; }
		public static bool GetMouseButtonDown(int b) { return down[b]; }
		public static bool GetMouseButtonUp(int b) { return up[b]; }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
		public static bool GetKey(KeyCode k) { return keys.Contains(k); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int i) { return touches[i]; }

		internal static void EndFrame()
		{
			Array.Clear(down, 0, 3);
			Array.Clear(up, 0, 3);
		}

		internal static void Clear()
		{
			EndFrame();
			Array.Clear(held, 0, 3);
			axes.Clear();
			keys.Clear();
			touches = new Touch[0];
			mouse = new Vector3(-1, -1, 0);
		}
	}

	public static class SystemInfo
	{
		static string id;

		/// <summary>Stable on one machine: a hash of its machine id (or host name).</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
				{
					string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
					id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
				}
				return id;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message); }
		public static void LogError(object message) { Write(message); }
		public static void LogWarning(object message) { Write(message); }

		static void Write(object message)
		{
			string s = message?.ToString() ?? "Null";
			lock (StandIn.Engine.Log) StandIn.Engine.Log.Add(s);
			if (Environment.GetEnvironmentVariable("GAME_LOG") == "1") Console.Error.WriteLine("log: " + s);
		}
	}

	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(StandIn.Settings.DataFolder, "playerprefs.json");
				if (file != loadedFrom)
				{
					loadedFrom = file;
					values = new Dictionary<string, string>();
					if (File.Exists(file))
					{
						JsonData data = JsonMapper.ToObject(File.ReadAllText(file));
						foreach (string k in data.Keys) values[k] = (string)data[k];
					}
				}
				return values;
			}
		}

		static void Save()
		{
			JsonData data = new JsonData();
			data.SetJsonType(JsonType.Object);
			foreach (var pair in values) data[pair.Key] = pair.Value;
			File.WriteAllText(loadedFrom, data.ToJson());
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		/// <summary>
		/// Each set, like DeleteKey, writes the whole file at once in this stub, while Unity keeps
		/// changes in memory until PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
	}

	/// <summary>Real HTTP; a request to any server the code names goes to the stand-in server, the
	/// original host becoming the first part of the path.</summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		string body, failure;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			string target = Redirect(url);
			task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage response = form == null
						? await client.GetAsync(target)
						: await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
					body = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e)
				{
					failure = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
					body = "";
				}
			});
			StandIn.Engine.pendingRequests.Add(this);
		}

		internal static string Redirect(string url)
		{
			Uri uri = new Uri(url);
			if (uri.IsLoopback) return url;
			return StandIn.Settings.ServerUrl + "/" + uri.Host + uri.PathAndQuery;
		}

		internal void Wait() { task.Wait(TimeSpan.FromSeconds(15)); }

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		public string text { get { return isDone ? body : ""; } }
		public void Dispose() { }
	}
}
