// The game server's stand-in: not the game's server, a plain stand-in that lets the client run.
// HTTP on 127.0.0.1 (System.Net.HttpListener), answering the client's API calls from one player's
// state (Player.cs), seeded from player.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	/// <summary>
	/// A call that ends with a status: an error answers result_code (the client's OnError and its recover
	/// action), a business status (Business) answers data_status with result_code 0 (OnDataStatus, then OnLoad).
	/// </summary>
	public class ApiStatus : Exception
	{
		public int Code;
		public bool Business;
		/// <summary>Rows answered with a business status (null: none).</summary>
		public JsonData Result;
		public ApiStatus(int code, bool business = false) : base("status " + code) { Code = code; Business = business; }
	}

	/// <summary>One call: API name, posted fields (query and form merged) and the player.</summary>
	public class Request
	{
		public string Api;
		public Dictionary<string, string> Fields = new Dictionary<string, string>();
		public Player Player;

		public string this[string key] { get { string v; return Fields.TryGetValue(key, out v) ? v : null; } }
		public int Int(string key, int def = 0) { int v; return int.TryParse(this[key], out v) ? v : def; }
		public bool Has(string key) { return !string.IsNullOrEmpty(this[key]); }
		/// <summary>A posted id list, however joined ("1,2", "[1,2]", "1*2").</summary>
		public int[] Ints(string key) { return System.Text.RegularExpressions.Regex.Matches(this[key] ?? string.Empty, @"\d+").Select(m => int.Parse(m.Value)).ToArray(); }
	}

	public static class Server
	{
		static HttpListener listener;
		static Thread thread;
		static readonly object sync = new object();

		/// <summary>The base URL while running ("http://127.0.0.1:port/"), else null.</summary>
		public static string BaseUrl { get; private set; }
		/// <summary>While true every API answers the maintenance status (Player.MAINTENANCE).</summary>
		public static bool Maintenance { get; set; }
		/// <summary>The player's state; fresh from player.json at each Start.</summary>
		public static Player State { get; private set; }
		/// <summary>Each call as "ApiName field=value&amp;...", newest last (for logs and checks).</summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>Starts listening on 127.0.0.1 (port 0 = a free port) and returns the base URL; a running server is returned as is.</summary>
		public static string Start(int port = 0, string playerFile = null)
		{
			lock (sync) {
				if (listener != null) {
					return BaseUrl;
				}
				State = Player.Load(playerFile);
				lock (Log) { Log.Clear(); }
				if (port <= 0) {
					var probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					port = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
				}
				BaseUrl = string.Format("http://127.0.0.1:{0}/", port);
				listener = new HttpListener();
				listener.Prefixes.Add(BaseUrl);
				listener.Start();
				var l = listener;
				thread = new Thread(() => Loop(l)) { IsBackground = true, Name = "GameServer" };
				thread.Start();
				return BaseUrl;
			}
		}

		/// <summary>Writes the player's state as it is now (same form as player.json), so a later Start can go on from it.</summary>
		public static void Save(string playerFile)
		{
			lock (sync) {
				File.WriteAllText(playerFile, State.Data.ToJson());
			}
		}

		public static void Stop()
		{
			HttpListener l;
			Thread t;
			lock (sync) {
				l = listener;
				t = thread;
				listener = null;
				thread = null;
				BaseUrl = null;
			}
			if (l != null) {
				try { l.Close(); } catch (ObjectDisposedException) { }
				t.Join(2000);
			}
		}

		/// <summary>Standalone: GameServer [--port N] [--maintenance] [--player file.json]; runs until Ctrl+C (or Enter on a console).</summary>
		public static void Main(string[] args)
		{
			int port = 0;
			string file = null;
			for (int i = 0; i < args.Length; i++) {
				switch (args[i]) {
				case "--port": port = int.Parse(args[++i]); break;
				case "--maintenance": Maintenance = true; break;
				case "--player": file = args[++i]; break;
				}
			}
			Console.WriteLine("Game server stand-in listening at {0}{1}", Start(port, file), Maintenance ? " (maintenance)" : "");
			var done = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			if (!Console.IsInputRedirected) {
				new Thread(() => { Console.ReadLine(); done.Set(); }) { IsBackground = true }.Start();
			}
			done.WaitOne();
			Stop();
		}

		static void Loop(HttpListener l)
		{
			while (true) {
				HttpListenerContext ctx;
				try {
					ctx = l.GetContext();
				} catch (Exception) {
					return; // closed
				}
				try {
					Serve(ctx);
				} catch (ObjectDisposedException) {
					// answered by the listener itself (e.g. 411 for a POST without a body)
				} catch (Exception e) {
					Console.Error.WriteLine("GameServer: {0}", e);
					try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
				}
			}
		}

		static void Serve(HttpListenerContext ctx)
		{
			string text, type = "application/json; charset=utf-8";
			var path = ctx.Request.Url.AbsolutePath;
			if (path.StartsWith("/assets/webview/", StringComparison.Ordinal)) {
				text = Page(path.Substring(16));
				type = "text/html; charset=utf-8";
			} else {
				var req = ReadRequest(ctx.Request);
				lock (sync) {
					req.Player = State;
					lock (Log) { Log.Add(req.Api + " " + string.Join("&", req.Fields.Select(f => f.Key + "=" + f.Value))); }
					text = Answer(req);
				}
			}
			var bytes = Encoding.UTF8.GetBytes(text);
			// The listener drops a kept-alive connection after 15 s idle, while the client keeps it for reuse longer: a call
			// sent on it as it is dropped failed (connection reset, broken pipe). Each answer closes its connection.
			ctx.Response.KeepAlive = false;
			ctx.Response.StatusCode = 200;
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		/// <summary>The web view pages (UrlTarget.Webview + "/assets/webview/&lt;page&gt;"): maintenance.html tells the maintenance flag, the others name their page.</summary>
		static string Page(string page)
		{
			var body = page == "maintenance.html"
				? (Maintenance ? "The server is under maintenance." : "The server is not under maintenance.")
				: WebUtility.HtmlEncode(page);
			return "<!DOCTYPE html><html><body><p>" + body + "</p></body></html>";
		}

		/// <summary>The response envelope: {"result_code":n,"data_status":n,"data":"<the rows' JSON text>"}.</summary>
		public static string Answer(Request req)
		{
			int code = 0, status = 0;
			JsonData data = null;
			try {
				if (Maintenance) {
					throw new ApiStatus(Player.MAINTENANCE);
				}
				Func<Request, JsonData> handler;
				if (string.IsNullOrEmpty(req.Api) || !Player.Handlers.TryGetValue(req.Api, out handler)) {
					Console.Error.WriteLine("GameServer: no API '{0}'", req.Api);
					throw new ApiStatus(Player.NO_API);
				}
				data = handler(req);
			} catch (ApiStatus s) {
				if (s.Business) {
					status = s.Code;
					data = s.Result;
				} else {
					code = s.Code;
				}
			} catch (Exception e) {
				// a request the handler cannot read (missing or malformed field)
				Console.Error.WriteLine("GameServer: {0} failed: {1}", req.Api, e.Message);
				code = Player.BAD_PARAM;
			}
			var rows = new JsonData();
			rows.SetJsonType(JsonType.Array);
			if (data != null && data.IsArray) {
				rows = data;
			} else if (data != null) {
				rows.Add(data);
			}
			var env = new JsonData();
			env["result_code"] = code;
			env["data_status"] = status;
			env["data"] = rows.ToJson();
			return env.ToJson();
		}

		static Request ReadRequest(HttpListenerRequest r)
		{
			var req = new Request();
			var q = r.Url.Query.TrimStart('?');
			Parse(q, req.Fields);
			byte[] body;
			using (var ms = new MemoryStream()) {
				r.InputStream.CopyTo(ms);
				body = ms.ToArray();
			}
			var text = Encoding.UTF8.GetString(body);
			var type = r.ContentType ?? string.Empty;
			if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) {
				ParseMultipart(text, type, req.Fields);
			} else {
				Parse(text.Trim(), req.Fields);
			}
			// the client's loaders name the API in the query: index.php?api=<Name>
			req.Api = req["api"];
			return req;
		}

		static void Parse(string s, Dictionary<string, string> into)
		{
			foreach (var pair in s.Split('&')) {
				if (pair.Length == 0) {
					continue;
				}
				int eq = pair.IndexOf('=');
				var k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				into[k] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}

		static void ParseMultipart(string text, string type, Dictionary<string, string> into)
		{
			var boundary = "--" + type.Substring(type.IndexOf("boundary=", StringComparison.Ordinal) + 9).Trim('"');
			foreach (var part in text.Split(new[] { boundary }, StringSplitOptions.None)) {
				int head = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				int n = part.IndexOf("name=\"", StringComparison.Ordinal);
				if (head < 0 || n < 0 || n > head) {
					continue;
				}
				var name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
				var value = part.Substring(head + 4);
				into[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
			}
		}
	}
}
