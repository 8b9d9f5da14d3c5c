// Stand-in for the Parse SDK of a backend service (objects, queries, users, the device's installation
// and push subscriptions). There is no backend here: objects are kept in the JSON file "parse.json" in
// the data folder (StandIn.Settings.DataFolder), read afresh on every call so several runs (and a
// test) share them. The file maps class name -> objectId -> fields, for example
//   { "ArnhemVersion": { "v1": { "CurrentVersion": "1.0" } } }.
// Users live in class "_User" (nothing here creates them; a test may write them into the file) and
// the installation in class "_Installation". Tasks complete before they are returned; a failure is a
// faulted task holding a ParseException, as the callers read it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using LitJson;

namespace Parse
{
    public class ParseException : Exception
    {
        /// <summary>
        /// This stub has only two codes, while the SDK's ErrorCode enum defines many more.
        /// </summary>
        public enum ErrorCode
        {
            OtherCause = -1,
            ObjectNotFound = 101
        }

        internal ParseException(ErrorCode code, string message, Exception inner = null)
            : base(message, inner)
        {
            Code = code;
        }

        public ErrorCode Code { get; }
    }

    public class ParseObject
    {
        private readonly string className;
        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        private readonly HashSet<string> changed = new HashSet<string>();
        private string objectId;

        public ParseObject(string className)
        {
            this.className = className;
        }

        public object this[string key]
        {
            get
            {
                lock (fields)
                {
                    if (!fields.TryGetValue(key, out object value))
                        throw new KeyNotFoundException("Key \"" + key + "\" is not on this " + className + ".");
                    return value;
                }
            }
            set
            {
                lock (fields)
                {
                    fields[key] = value;
                    changed.Add(key);
                }
            }
        }

        public T Get<T>(string key)
        {
            object value = this[key];
            if (value is T same)
                return same;
            if (value == null)
                return default(T);
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>Inserts the object (giving it an objectId) or writes its changed fields.</summary>
        public Task SaveAsync()
        {
            try
            {
                lock (ParseStore.Gate)
                {
                    JsonData root = ParseStore.Load();
                    JsonData table = ParseStore.Table(root, className, true);
                    // The id is made here from ten hex digits of a new GUID; with the service, the
                    // server assigns it.
                    string id = objectId ?? ParseStore.NewId(table);
                    if (objectId == null)
                        table[id] = ParseStore.NewObject();
                    else if (!table.ContainsKey(id))
                        return Task.FromException(NotFound());
                    JsonData row = table[id];
                    List<string> written;
                    lock (fields)
                    {
                        written = new List<string>(changed);
                        foreach (string key in written)
                            row[key] = ParseStore.ToJson(fields[key]);
                    }
                    ParseStore.Save(root);
                    objectId = id;
                    lock (fields)
                    {
                        foreach (string key in written)
                            changed.Remove(key);
                    }
                }
                return Task.CompletedTask;
            }
            catch (Exception e) when (ParseStore.IsStoreError(e))
            {
                return Task.FromException(ParseStore.Failure(e));
            }
        }

        public Task DeleteAsync()
        {
            // An object that was never saved completes here without touching the store.
            if (objectId == null)
                return Task.CompletedTask;
            try
            {
                lock (ParseStore.Gate)
                {
                    JsonData root = ParseStore.Load();
                    JsonData table = ParseStore.Table(root, className, false);
                    if (table == null || !table.ContainsKey(objectId))
                        return Task.FromException(NotFound());
                    ((IDictionary)table).Remove(objectId);
                    ParseStore.Save(root);
                }
                return Task.CompletedTask;
            }
            catch (Exception e) when (ParseStore.IsStoreError(e))
            {
                return Task.FromException(ParseStore.Failure(e));
            }
        }

        public static ParseQuery<ParseObject> GetQuery(string className)
        {
            return new ParseQuery<ParseObject>(className, () => new ParseObject(className), null);
        }

        internal void Fill(string id, JsonData row)
        {
            objectId = id;
            lock (fields)
            {
                foreach (string key in row.Keys)
                    fields[key] = ParseStore.FromJson(row[key]);
                changed.Clear();
            }
        }

        private ParseException NotFound()
        {
            return new ParseException(ParseException.ErrorCode.ObjectNotFound,
                "No " + className + " object with id " + objectId + ".");
        }
    }

    public class ParseQuery<T> where T : ParseObject
    {
        private readonly string className;
        private readonly Func<T> make;
        private readonly List<KeyValuePair<string, object>> conditions;

        internal ParseQuery(string className, Func<T> make, List<KeyValuePair<string, object>> conditions)
        {
            this.className = className;
            this.make = make;
            this.conditions = conditions ?? new List<KeyValuePair<string, object>>();
        }

        /// <summary>A new query that also needs the field to equal the value (compared as text).</summary>
        public ParseQuery<T> WhereEqualTo(string key, object value)
        {
            var more = new List<KeyValuePair<string, object>>(conditions);
            more.Add(new KeyValuePair<string, object>(key, value));
            return new ParseQuery<T>(className, make, more);
        }

        public Task<IEnumerable<T>> FindAsync()
        {
            try
            {
                var found = new List<T>();
                lock (ParseStore.Gate)
                {
                    JsonData table = ParseStore.Table(ParseStore.Load(), className, false);
                    if (table != null)
                    {
                        // No row limit is applied and the rows come in file order. The service, by
                        // contrast, returns at most 100 rows by default unless a limit is set.
                        foreach (string id in table.Keys)
                        {
                            JsonData row = table[id];
                            if (row == null || !row.IsObject || !Matches(row))
                                continue;
                            T obj = make();
                            obj.Fill(id, row);
                            found.Add(obj);
                        }
                    }
                }
                return Task.FromResult<IEnumerable<T>>(found);
            }
            catch (Exception e) when (ParseStore.IsStoreError(e))
            {
                return Task.FromException<IEnumerable<T>>(ParseStore.Failure(e));
            }
        }

        private bool Matches(JsonData row)
        {
            foreach (KeyValuePair<string, object> condition in conditions)
            {
                object stored = row.ContainsKey(condition.Key) ? ParseStore.FromJson(row[condition.Key]) : null;
                if (ParseStore.Text(stored) != ParseStore.Text(condition.Value))
                    return false;
            }
            return true;
        }
    }

    public class ParseUser : ParseObject
    {
        internal ParseUser() : base(ParseStore.UserClass)
        {
        }

        public static ParseQuery<ParseUser> Query
        {
            get { return new ParseQuery<ParseUser>(ParseStore.UserClass, () => new ParseUser(), null); }
        }
    }

    public class ParseInstallation
    {
        private ParseInstallation(Guid installationId, string deviceToken)
        {
            InstallationId = installationId;
            DeviceToken = deviceToken;
        }

        /// <summary>This device's installation; its id is made once and kept in the store.</summary>
        public static ParseInstallation CurrentInstallation
        {
            get
            {
                lock (ParseStore.Gate)
                {
                    JsonData root = ParseStore.Load();
                    JsonData row = ParseStore.Installation(root);
                    string token = row.ContainsKey("deviceToken") && row["deviceToken"] != null && row["deviceToken"].IsString
                        ? (string)row["deviceToken"] : null;
                    return new ParseInstallation(Guid.Parse((string)row["installationId"]), token);
                }
            }
        }

        public Guid InstallationId { get; }

        /// <summary>Null: a desktop has no push device token.</summary>
        public string DeviceToken { get; }
    }

    public class ParsePushNotificationEventArgs : EventArgs
    {
        private ParsePushNotificationEventArgs()
        {
        }
    }

    public static class ParsePush
    {
#pragma warning disable 0067 // no pushes arrive here
        public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived;
#pragma warning restore 0067

        /// <summary>Adds the channel to the installation's "channels" in the store.</summary>
        public static Task SubscribeAsync(string channel)
        {
            try
            {
                lock (ParseStore.Gate)
                {
                    JsonData root = ParseStore.Load();
                    JsonData row = ParseStore.Installation(root);
                    if (!row.ContainsKey("channels") || row["channels"] == null || !row["channels"].IsArray)
                    {
                        var list = new JsonData();
                        list.SetJsonType(JsonType.Array);
                        row["channels"] = list;
                    }
                    JsonData channels = row["channels"];
                    bool present = false;
                    for (int i = 0; i < channels.Count; i++)
                        present |= channels[i] != null && channels[i].IsString && (string)channels[i] == channel;
                    if (!present)
                        channels.Add(channel);
                    ParseStore.Save(root);
                }
                return Task.CompletedTask;
            }
            catch (Exception e) when (ParseStore.IsStoreError(e))
            {
                return Task.FromException(ParseStore.Failure(e));
            }
        }
    }

    /// <summary>The file "parse.json" in the data folder. Callers hold Gate while using it.</summary>
    internal static class ParseStore
    {
        internal const string UserClass = "_User";
        private const string InstallationClass = "_Installation";
        internal static readonly object Gate = new object();

        internal static JsonData Load()
        {
            return StandIn.DataFile.Load("parse.json");
        }

        internal static void Save(JsonData root)
        {
            StandIn.DataFile.Save("parse.json", root);
        }

        internal static JsonData NewObject()
        {
            return StandIn.DataFile.NewObject();
        }

        internal static JsonData Table(JsonData root, string className, bool create)
        {
            if (root.ContainsKey(className) && root[className] != null && root[className].IsObject)
                return root[className];
            if (!create)
                return null;
            root[className] = NewObject();
            return root[className];
        }

        internal static string NewId(JsonData table)
        {
            string id;
            do
                id = Guid.NewGuid().ToString("N").Substring(0, 10);
            while (table.ContainsKey(id));
            return id;
        }

        /// <summary>The installation's row, made (with a new installation id) and saved if missing.</summary>
        internal static JsonData Installation(JsonData root)
        {
            JsonData table = Table(root, InstallationClass, true);
            foreach (string id in table.Keys)
            {
                JsonData row = table[id];
                if (row != null && row.IsObject && row.ContainsKey("installationId") && row["installationId"] != null
                    && row["installationId"].IsString && Guid.TryParse((string)row["installationId"], out _))
                    return row;
            }
            JsonData made = NewObject();
            made["installationId"] = Guid.NewGuid().ToString();
            table[NewId(table)] = made;
            Save(root);
            return made;
        }

        internal static JsonData ToJson(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return new JsonData(s);
                case bool b: return new JsonData(b);
                case int i: return new JsonData(i);
                case long l: return new JsonData(l);
                case float f: return new JsonData((double)f);
                case double d: return new JsonData(d);
                // Any other type, such as a date or a list, is stored as its text. The SDK would
                // encode it as a JSON date or array.
                default: return new JsonData(Text(value));
            }
        }

        internal static object FromJson(JsonData data)
        {
            if (data == null) return null;
            if (data.IsString) return (string)data;
            if (data.IsBoolean) return (bool)data;
            if (data.IsInt) return (int)data;
            if (data.IsLong) return (long)data;
            if (data.IsDouble) return (double)data;
            // Arrays and nested objects come back as their JSON text, where the SDK gives lists
            // and dictionaries.
            return data.ToJson();
        }

        internal static string Text(object value)
        {
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal static bool IsStoreError(Exception e)
        {
            return e is IOException || e is UnauthorizedAccessException || e is JsonException;
        }

        internal static ParseException Failure(Exception e)
        {
            return new ParseException(ParseException.ErrorCode.OtherCause, "Parse store: " + e.Message, e);
        }
    }
}
