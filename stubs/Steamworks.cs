// Stand-in for Steamworks.NET (SteamUserStats: achievements and stats) and for the game's
// SteamManager, which reports whether the Steam client started. There is no Steam client here, so
// SteamManager.Initialized is false. Achievements and stats are kept in the JSON file "steam.json" in
// the data folder (StandIn.Settings.DataFolder): loaded into memory at each call and written back at
// once, so a test can seed or read them, for example
//   { "achievements": { "WIN_ARNHEM_AS_ALLIES": true }, "stats": { "COMPLETED_MULTIPLAYER_SCENARIOS": 3 } }.
using System;
using System.IO;
using LitJson;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly object Gate = new object();

        /// <summary>A stat never set reads as 0.</summary>
        public static bool GetStat(string name, out int data)
        {
            data = 0;
            try
            {
                lock (Gate)
                {
                    JsonData stats = Section(StandIn.DataFile.Load(FileName), "stats");
                    if (stats.ContainsKey(name) && stats[name] != null && stats[name].IsInt)
                        data = (int)stats[name];
                }
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                return false;
            }
        }

        public static bool SetAchievement(string name)
        {
            return Set("achievements", name, new JsonData(true));
        }

        public static bool SetStat(string name, int data)
        {
            return Set("stats", name, new JsonData(data));
        }

        private static bool Set(string section, string name, JsonData value)
        {
            try
            {
                lock (Gate)
                {
                    JsonData root = StandIn.DataFile.Load(FileName);
                    Section(root, section)[name] = value;
                    StandIn.DataFile.Save(FileName, root);
                }
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                return false;
            }
        }

        private const string FileName = "steam.json";

        private static JsonData Section(JsonData root, string name)
        {
            if (!root.ContainsKey(name) || root[name] == null || !root[name].IsObject)
                root[name] = StandIn.DataFile.NewObject();
            return root[name];
        }
    }
}

/// <summary>The game's Steam start-up helper; the callers only ask whether Steam started.</summary>
public static class SteamManager
{
    public static bool Initialized
    {
        get { return false; }
    }
}
