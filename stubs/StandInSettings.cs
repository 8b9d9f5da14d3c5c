// Settings of the stand-ins: the data folder (PlayerPrefs, persistentDataPath, the Parse store, the
// Steam stand-in) and the address of the stand-in server that every server the code names is
// pointed at. Both come from the environment, with plain defaults; a test may set them directly.
using System;
using System.IO;
using LitJson;

namespace StandIn
{
	public static class Settings
	{
		static string dataFolder;
		static string serverUrl;

		/// <summary>GAME_DATA, else ./data.</summary>
		public static string DataFolder
		{
			get
			{
				string d = dataFolder ?? Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(d)) d = "data";
				d = Path.GetFullPath(d);
				Directory.CreateDirectory(d);
				return d;
			}
			set { dataFolder = value; }
		}

		/// <summary>GAME_SERVER, else http://127.0.0.1:8750.</summary>
		public static string ServerUrl
		{
			get
			{
				string s = serverUrl ?? Environment.GetEnvironmentVariable("GAME_SERVER");
				return string.IsNullOrEmpty(s) ? "http://127.0.0.1:8750" : s.TrimEnd('/');
			}
			set { serverUrl = value; }
		}
	}

	/// <summary>A JSON object kept in a file of the data folder (the Parse and Steam stand-ins' stores).</summary>
	public static class DataFile
	{
		/// <summary>The file's object, or a new empty one when the file is missing, empty or not an object.</summary>
		public static JsonData Load(string name)
		{
			string path = Path.Combine(Settings.DataFolder, name);
			if (File.Exists(path))
			{
				string text = File.ReadAllText(path);
				if (text.Trim().Length > 0)
				{
					JsonData root = JsonMapper.ToObject(text);
					if (root != null && root.IsObject)
						return root;
				}
			}
			return NewObject();
		}

		/// <summary>Writes the object through a temporary file, so a reader never sees half of it.</summary>
		public static void Save(string name, JsonData root)
		{
			string path = Path.Combine(Settings.DataFolder, name);
			var writer = new JsonWriter { PrettyPrint = true };
			root.ToJson(writer);
			string temp = path + ".tmp";
			File.WriteAllText(temp, writer.ToString());
			File.Move(temp, path, true);
		}

		public static JsonData NewObject()
		{
			var data = new JsonData();
			data.SetJsonType(JsonType.Object);
			return data;
		}
	}
}
