// Stand-in for the game's multiplayer server, the licence server and the news feed; none of the
// real servers exists here. The engine's WWW stand-in rewrites every URL the game names,
// http(s)://HOST/PATH?QUERY, to http://127.0.0.1:PORT/HOST/PATH?QUERY, and this program answers:
//   license.lorredor.example/activate.php  - always refuses the activation (never a valid one);
//   www.lorredor.example/news-feed/         - the news from news.json, read at each request;
//   multiplayer.example/...                  - real accounts and games, kept in memory while it runs.
// It listens on 127.0.0.1 only. Port: the first command-line argument, else the environment
// variable GAME_SERVER_PORT, else 8750. The news file: GAME_NEWS_FILE, else the news.json found
// beside this program or in a folder above it (stubs/server/news.json).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using LitJson;

namespace StandInServer
{
	class Account
	{
		public int Id;
		public string UserName, Password, DisplayName, Email, Key;
		public bool JoinList;
	}

	class Game
	{
		public int Id, GameTypeID, Player1ID, Player2ID, Player1Side, CurrentPlayerID, Turn;
		// 0 waiting for an opponent, 1 in play, 2 finished. A cancelled game is removed.
		public int State;
		public bool Private, Ranked;
		public string Password = "", GameData = "";
		// The account that sent "completing" 1 (its side has ended the game); 0 if none.
		public int CompletedBy;
	}

	public static class Program
	{
		// The licence server's only answer. Authentication.CheckResponse needs all three fields;
		// an error_code from 1 to 6 shows "<error> error code N", so no activation ever passes.
		public const string LicenceRefusal =
			"{\"error_code\":2,\"error\":\"Activation refused by the licence server\",\"activation_str\":\"\"}";

		static readonly Dictionary<int, Account> accounts = new Dictionary<int, Account>();
		static readonly SortedDictionary<int, Game> games = new SortedDictionary<int, Game>();
		static int nextAccountId = 1, nextGameId = 1;

		static bool logRequests;

		static int Main(string[] args)
		{
			string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			int port = 8750;
			if (!string.IsNullOrEmpty(portText) && (!int.TryParse(portText, out port) || port < 1 || port > 65535))
			{
				Console.Error.WriteLine("Bad port: " + portText);
				return 2;
			}
			logRequests = true;
			try { Start(port); }
			catch (Exception e)
			{
				Console.Error.WriteLine("Cannot listen on 127.0.0.1:" + port + ": " + e.Message);
				return 1;
			}
			Console.WriteLine("Stand-in server listening on http://127.0.0.1:" + port + "/");
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			return 0;
		}

		/// <summary>Starts listening on 127.0.0.1:port and serves on a background thread (the host
		/// and the tests run it in their own process this way).</summary>
		public static HttpListener Start(int port)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			System.Threading.Thread serve = new System.Threading.Thread(() =>
			{
				// One request at a time, so the in-memory state needs no locks.
				while (listener.IsListening)
				{
					HttpListenerContext ctx;
					try { ctx = listener.GetContext(); }
					catch (Exception) { return; }
					try { Handle(ctx); }
					catch (Exception e)
					{
						Console.Error.WriteLine(e);
						try { Reply(ctx, 500, "text/plain", "Server error"); } catch (Exception) { }
					}
				}
			});
			serve.IsBackground = true;
			serve.Start();
			return listener;
		}

		static void Handle(HttpListenerContext ctx)
		{
			HttpListenerRequest req = ctx.Request;
			string[] segs = req.Url.AbsolutePath.Trim('/').Split('/', 2);
			string host = segs[0].ToLowerInvariant();
			string path = segs.Length > 1 ? segs[1].Trim('/') : "";

			NameValueCollection f = HttpUtility.ParseQueryString(req.Url.Query);
			if (req.HasEntityBody)
			{
				string body;
				using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
				NameValueCollection form = HttpUtility.ParseQueryString(body, Encoding.UTF8);
				foreach (string k in form.AllKeys) if (k != null) f.Set(k, form[k]);
			}

			int status = 200;
			string type = "application/json; charset=utf-8", text;
			if (host == "license.lorredor.example" && path == "activate.php")
				text = LicenceRefusal;
			else if (host == "www.lorredor.example" && path == "news-feed")
				text = News(f["json"] == "1", ref status, ref type);
			else if (host == "multiplayer.example" && Multiplayer(path, f) is JsonData reply)
				text = reply.ToJson();
			else
			{
				status = 404; type = "text/plain"; text = "Not found";
			}
			if (logRequests) Console.WriteLine(req.HttpMethod + " " + req.Url.PathAndQuery + " -> " + status);
			Reply(ctx, status, type, text);
		}

		static void Reply(HttpListenerContext ctx, int status, string type, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		// ---- news feed ----

		static string NewsFile()
		{
			string file = Environment.GetEnvironmentVariable("GAME_NEWS_FILE");
			if (!string.IsNullOrEmpty(file)) return file;
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string candidate = Path.Combine(d.FullName, "news.json");
				if (File.Exists(candidate)) return candidate;
			}
			return Path.Combine(AppContext.BaseDirectory, "news.json");
		}

		static string News(bool json, ref int status, ref string type)
		{
			JsonData news;
			string text;
			try
			{
				text = File.ReadAllText(NewsFile());
				news = JsonMapper.ToObject(text);
			}
			catch (Exception e)
			{
				status = 500; type = "text/plain";
				return "News feed unavailable: " + e.Message;
			}
			if (json) return text;
			// The page a browser would show (NewsFeed.LaunchNews opens it with OpenURL).
			type = "text/html; charset=utf-8";
			StringBuilder html = new StringBuilder("<html><body><h1>News</h1>\n");
			if (news.IsObject && news.ContainsKey("items") && news["items"].IsArray)
				foreach (JsonData item in news["items"])
					html.Append("<h2>" + WebUtility.HtmlEncode(Str(item, "title")) + "</h2><p><i>" +
						WebUtility.HtmlEncode(Str(item, "date")) + "</i></p><p>" + WebUtility.HtmlEncode(Str(item, "text")) + "</p>\n");
			return html.Append("</body></html>\n").ToString();
		}

		static string Str(JsonData obj, string name)
		{
			return obj.IsObject && obj.ContainsKey(name) && obj[name] != null ? obj[name].ToString() : "";
		}

		// ---- multiplayer server ----

		// Returns null for an unknown path (404).
		static JsonData Multiplayer(string path, NameValueCollection f)
		{
			switch (path)
			{
				case "login": return Login(f);
				case "login/register": return Register(f);
				case "login/forgotten": return Forgotten(f);
				case "games/create": case "games/open": case "games/current": case "games/info":
				case "games/join": case "games/update": case "games/cancel": break;
				default: return null;
			}
			Account me = null;
			int id;
			if (int.TryParse(f["id"], out id)) accounts.TryGetValue(id, out me);
			if (me == null || string.IsNullOrEmpty(f["key"]) || f["key"] != me.Key)
				return Fail("You are not logged in. Please log in again.");
			if (path == "games/create") return Create(me, f);
			if (path == "games/open") return Open(me);
			if (path == "games/current") return Current(me);

			int gameId;
			Game g;
			if (!int.TryParse(f["gameid"], out gameId)) return Fail("Missing or invalid gameid");
			if (!games.TryGetValue(gameId, out g)) return Fail("No such game");
			if (path == "games/join") return Join(me, g, f);
			if (g.Player1ID != me.Id && g.Player2ID != me.Id) return Fail("You are not a player in this game");
			if (path == "games/info") return Info(me, g);
			if (path == "games/update") return Update(me, g, f);
			return Cancel(me, g);
		}

		static JsonData Ok()
		{
			JsonData d = new JsonData();
			d["success"] = 1;
			return d;
		}

		static JsonData Fail(string error)
		{
			JsonData d = new JsonData();
			d["success"] = 0;
			d["error"] = error;
			return d;
		}

		static Account FindUser(string userName)
		{
			foreach (Account a in accounts.Values)
				if (string.Equals(a.UserName, userName, StringComparison.OrdinalIgnoreCase)) return a;
			return null;
		}

		static string DisplayName(int accountId)
		{
			Account a;
			return accounts.TryGetValue(accountId, out a) ? a.DisplayName : "";
		}

		static JsonData Session(Account a)
		{
			JsonData d = Ok();
			d["id"] = a.Id;
			d["key"] = a.Key;
			d["displayname"] = a.DisplayName;
			return d;
		}

		// login/register: username, password, displayname, email, joinlist -> id, key.
		static JsonData Register(NameValueCollection f)
		{
			string user = (f["username"] ?? "").Trim();
			string pass = f["password"] ?? "";
			string display = (f["displayname"] ?? "").Trim();
			if (user.Length == 0) return Fail("Please enter a user name");
			if (pass.Length == 0) return Fail("Please enter a password");
			if (FindUser(user) != null) return Fail("That user name is already taken");
			Account a = new Account
			{
				Id = nextAccountId++, UserName = user, Password = pass,
				DisplayName = display.Length > 0 ? display : user,
				Email = (f["email"] ?? "").Trim(), JoinList = f["joinlist"] == "1",
				Key = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant()
			};
			accounts[a.Id] = a;
			return Session(a);
		}

		// login: username, password (installationid is ignored) -> id, key.
		static JsonData Login(NameValueCollection f)
		{
			Account a = FindUser((f["username"] ?? "").Trim());
			if (a == null || a.Password != (f["password"] ?? "")) return Fail("Incorrect user name or password");
			return Session(a);
		}

		// login/forgotten: username -> msg.
		static JsonData Forgotten(NameValueCollection f)
		{
			string user = (f["username"] ?? "").Trim();
			if (user.Length == 0) return Fail("Please enter your user name");
			Account a = FindUser(user);
			if (a == null) return Fail("No account has that user name");
			JsonData d = Ok();
			d["msg"] = "A password reset has been requested for " + a.UserName + ". (This local stand-in server sends no e-mail.)";
			return d;
		}

		// games/create: gametypeid (0-3), side (0 allies, 1 axis), private, password, ranked -> gameid.
		static JsonData Create(Account me, NameValueCollection f)
		{
			int type, side;
			if (!int.TryParse(f["gametypeid"], out type) || type < 0 || type > 3) return Fail("Missing or invalid gametypeid");
			if (!int.TryParse(f["side"], out side) || (side != 0 && side != 1)) return Fail("Missing or invalid side");
			Game g = new Game
			{
				Id = nextGameId++, GameTypeID = type, Player1ID = me.Id, Player1Side = side, State = 0,
				Password = f["password"] ?? "", Ranked = f["ranked"] == "1"
			};
			g.Private = f["private"] == "1" || g.Password.Length > 0;
			games[g.Id] = g;
			JsonData d = Ok();
			d["gameid"] = g.Id;
			return d;
		}

		static JsonData List()
		{
			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			return list;
		}

		// games/open: the waiting games of other players -> gamelist of ID, Player1Side, GameTypeID,
		// Player1DisplayName, Private.
		static JsonData Open(Account me)
		{
			JsonData list = List();
			foreach (Game g in games.Values)
			{
				if (g.State != 0 || g.Player1ID == me.Id) continue;
				JsonData row = new JsonData();
				row["ID"] = g.Id;
				row["Player1Side"] = g.Player1Side;
				row["GameTypeID"] = g.GameTypeID;
				row["Player1DisplayName"] = DisplayName(g.Player1ID);
				row["Private"] = g.Private ? 1 : 0;
				list.Add(row);
			}
			JsonData d = Ok();
			d["gamelist"] = list;
			return d;
		}

		// games/join: gameid, side, startside (the side that moves first, default 0), password
		// (needed when the game has one) -> gameid.
		static JsonData Join(Account me, Game g, NameValueCollection f)
		{
			if (g.Player1ID == me.Id) return Fail("You cannot join your own game");
			if (g.State != 0) return Fail("This game already has an opponent");
			if (g.Password.Length > 0 && (f["password"] ?? "") != g.Password)
				return Fail(string.IsNullOrEmpty(f["password"]) ? "This game needs its join password" : "Wrong join password");
			int side, start;
			if (int.TryParse(f["side"], out side) && side == g.Player1Side) return Fail("That side is already taken");
			if (!int.TryParse(f["startside"], out start) || (start != 0 && start != 1)) start = 0;
			g.Player2ID = me.Id;
			g.State = 1;
			g.CurrentPlayerID = g.Player1Side == start ? g.Player1ID : g.Player2ID;
			JsonData d = Ok();
			d["gameid"] = g.Id;
			return d;
		}

		// games/current: the player's waiting and running games -> gamelist of ID, CurrentPlayerID,
		// State, GameTypeID, Player1ID, Player2ID, Player1Side, Player1DisplayName,
		// Player2DisplayName, Turn. Finished games are left out.
		static JsonData Current(Account me)
		{
			JsonData list = List();
			foreach (Game g in games.Values)
			{
				if (g.State == 2 || (g.Player1ID != me.Id && g.Player2ID != me.Id)) continue;
				JsonData row = new JsonData();
				row["ID"] = g.Id;
				row["CurrentPlayerID"] = g.CurrentPlayerID;
				row["State"] = g.State;
				row["GameTypeID"] = g.GameTypeID;
				row["Player1ID"] = g.Player1ID;
				row["Player2ID"] = g.Player2ID;
				row["Player1Side"] = g.Player1Side;
				row["Player1DisplayName"] = DisplayName(g.Player1ID);
				row["Player2DisplayName"] = DisplayName(g.Player2ID);
				row["Turn"] = g.Turn;
				list.Add(row);
			}
			JsonData d = Ok();
			d["gamelist"] = list;
			return d;
		}

		// games/info: gameid -> gameid, turn, Completing ("1" when the other side has ended the
		// game, else "0"), gamedata ("" before the first turn), GameTypeID, State, CurrentPlayerID.
		static JsonData Info(Account me, Game g)
		{
			JsonData d = Ok();
			d["gameid"] = g.Id;
			d["turn"] = g.Turn;
			d["Completing"] = g.CompletedBy != 0 && g.CompletedBy != me.Id ? "1" : "0";
			d["gamedata"] = g.GameData;
			d["GameTypeID"] = g.GameTypeID;
			d["State"] = g.State;
			d["CurrentPlayerID"] = g.CurrentPlayerID;
			return d;
		}

		// games/update: gameid, turn (the game's turn + 1), gamedata, completing (optional, 1 when
		// this side has ended the game) -> gameid, turn, State. The turn passes to the other player;
		// a turn sent after the other side completed finishes the game (State 2).
		static JsonData Update(Account me, Game g, NameValueCollection f)
		{
			if (g.State != 1) return Fail(g.State == 0 ? "No opponent has joined this game yet" : "This game is over");
			if (g.CurrentPlayerID != me.Id) return Fail("It is not your turn");
			int turn;
			if (!int.TryParse(f["turn"], out turn)) return Fail("Missing or invalid turn");
			if (turn != g.Turn + 1) return Fail("Turn " + turn + " is out of sequence; the game is at turn " + g.Turn);
			if (f["gamedata"] == null) return Fail("Missing gamedata");
			g.Turn = turn;
			g.GameData = f["gamedata"];
			if (g.CompletedBy != 0 && g.CompletedBy != me.Id)
			{
				g.State = 2;
				g.CurrentPlayerID = 0;
			}
			else
			{
				if (f["completing"] == "1") g.CompletedBy = me.Id;
				g.CurrentPlayerID = g.Player1ID == me.Id ? g.Player2ID : g.Player1ID;
			}
			JsonData d = Ok();
			d["gameid"] = g.Id;
			d["turn"] = g.Turn;
			d["State"] = g.State;
			return d;
		}

		// games/cancel: gameid -> success. Only the creator, and only while no one has joined.
		static JsonData Cancel(Account me, Game g)
		{
			if (g.Player1ID != me.Id) return Fail("Only the player who created a game can cancel it");
			if (g.State != 0) return Fail("Only a game still waiting for an opponent can be cancelled");
			games.Remove(g.Id);
			return Ok();
		}
	}
}
