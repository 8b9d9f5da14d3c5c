// Settings of the stand-ins: the data folder (PlayerPrefs, persistentDataPath, the Parse store, the
// Steam stand-in) and the address of the stand-in server that every server the code names is
// pointed at. Both come from the environment, with plain defaults; a test may set them directly.
using System;
using System.IO;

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
}
