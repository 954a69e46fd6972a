// Stands in for the game's server, which is not in the repository; written from the client's calls
// (HTTPClientManager, Command and its subclasses, the static-data loaders and their callers).
// An HttpListener on http://127.0.0.1:<port>/ that serves the static files from the game's Resources/staticData and
// answers every General/<action> (anywhere in the path, params from the query or a form body) from an in-memory state.
//
// Usage: GameServer <port> [--resources <dir>] [--app <n>] [--new-tables] [--time <hh:mm>]
//   --resources <dir>  the game's Resources folder. Default: the first folder named Resources that holds staticData,
//                      looking in the current directory and then in each parent.
//   --app <n>          the app version serverVersion.txt announces (default: "app" of Resources/staticData/version.txt).
//   --new-tables       announce table versions unlike the package's ("server-" + its version), so the client loads them
//                      from here (def/<Key>_<app>.txt).
//   --time <hh:mm>     the server's clock starts at that time of today (UTC) and runs on from there.
global using Obj = System.Collections.Generic.Dictionary<string, object>;
global using Arr = System.Collections.Generic.List<object>;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Web;

public static class Program
{
	static int port;
	static string staticDir;
	static string app;
	static bool newTables;
	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public static int Main (string[] args)
	{
		if (args.Length == 0 || !int.TryParse (args [0], out port)) return Usage ("no port");
		string resources = null;
		for (int i = 1; i < args.Length; i++) {
			if (args [i] == "--new-tables") newTables = true;
			else if (args [i] == "--resources" && i + 1 < args.Length) resources = args [++i];
			else if (args [i] == "--app" && i + 1 < args.Length) app = args [++i];
			else if (args [i] == "--time" && i + 1 < args.Length) State.Shift = State.Today + (long)TimeSpan.Parse (args [++i]).TotalSeconds - State.Now;
			else return Usage ("unknown option " + args [i]);
		}
		for (DirectoryInfo d = new DirectoryInfo (Directory.GetCurrentDirectory ()); resources == null && d != null; d = d.Parent)
			if (Directory.Exists (Path.Combine (d.FullName, "Resources", "staticData"))) resources = Path.Combine (d.FullName, "Resources");
		if (resources == null) return Usage ("no Resources/staticData here or above; give --resources <dir>");
		staticDir = Path.Combine (resources, "staticData");
		Tables.Load (staticDir);
		State.Seed ();
		// A client that connects while Start runs can make it throw (HttpEndPointListener.ProcessAccept before that
		// listener is set up); its half-made socket holds the port until collected, then Start goes again.
		HttpListener listener = null;
		while (listener == null) {
			listener = new HttpListener ();
			listener.Prefixes.Add ("http://127.0.0.1:" + port + "/");
			try {
				listener.Start ();
			} catch (ArgumentNullException e) {
				Console.Error.WriteLine ("GameServer: start failed, starting again: " + e.Message);
				listener = null;
				GC.Collect ();
				GC.WaitForPendingFinalizers ();
			}
		}
		Console.Error.WriteLine ("GameServer: listening on http://127.0.0.1:" + port + "/ with tables from " + staticDir);
		while (true) {
			HttpListenerContext context = listener.GetContext ();
			try {
				Handle (context);
			} catch (Exception e) {
				Console.Error.WriteLine ("GameServer: " + e);
				Reply (context, 200, "application/json", Json (new Obj { { "err_code", "500" }, { "err_msg", e.Message } }));
			}
		}
	}

	static int Usage (string problem)
	{
		Console.Error.WriteLine ("GameServer: " + problem + "\nusage: GameServer <port> [--resources <dir>] [--app <n>] [--new-tables] [--time <hh:mm>]");
		return 2;
	}

	static void Handle (HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		Dictionary<string, string> param = new Dictionary<string, string> ();
		AddParams (param, request.Url.Query);
		string body = string.Empty;
		if (request.HasEntityBody && !(request.ContentType ?? string.Empty).Contains ("multipart"))
			using (StreamReader reader = new StreamReader (request.InputStream, Encoding.UTF8))
				AddParams (param, body = reader.ReadToEnd ());
		Console.Error.WriteLine ("GameServer: " + request.HttpMethod + " " + request.RawUrl + (body.Length > 0 ? " " + body : string.Empty));
		string path = request.Url.AbsolutePath;
		Match action = Regex.Match (Uri.UnescapeDataString (path), @"General/(\w+)");
		if (!action.Success) action = Regex.Match (Uri.UnescapeDataString (request.Url.Query), @"General/(\w+)");
		if (action.Success) {
			string remote = request.RemoteEndPoint == null ? "127.0.0.1" : request.RemoteEndPoint.Address.ToString ();
			Reply (context, 200, "application/json", Json (Actions.Run (action.Groups [1].Value, param, remote)));
			return;
		}
		if (path.EndsWith ("def/serverVersion.txt")) {
			Reply (context, 200, "text/plain", Encoding.UTF8.GetBytes (ServerVersion ()));
			return;
		}
		Match file = Regex.Match (path, @"def/([A-Za-z]+)_\w+\.txt$");
		if (file.Success && Array.IndexOf (Tables.Keys, file.Groups [1].Value) >= 0) {
			Reply (context, 200, "text/plain", File.ReadAllBytes (Tables.FilePath (file.Groups [1].Value)));
			return;
		}
		Console.Error.WriteLine ("GameServer: nothing at " + path);
		Reply (context, 404, "text/plain", Encoding.UTF8.GetBytes ("not found"));
	}

	static void AddParams (Dictionary<string, string> param, string query)
	{
		NameValueCollection values = HttpUtility.ParseQueryString (query, Encoding.UTF8);
		foreach (string key in values.AllKeys) if (key != null) param [key] = values [key];
	}

	// Every value a string: app, appurl, and for each table its version and the md5 of the bytes served for it.
	static string ServerVersion ()
	{
		JsonNode package = JsonNode.Parse (File.ReadAllText (Path.Combine (staticDir, "version.txt")));
		string version = app ?? package ["app"].ToString ();
		Dictionary<string, string> answer = new Dictionary<string, string> ();
		answer ["app"] = version;
		answer ["appurl"] = "http://127.0.0.1:" + port + "/def/game_" + version + ".apk";
		foreach (string key in Tables.Keys) {
			answer [key] = (newTables ? "server-" : string.Empty) + package [key];
			answer [key + "Md5"] = Md5 (File.ReadAllBytes (Tables.FilePath (key)));
		}
		return JsonSerializer.Serialize (answer, jsonOptions);
	}

	public static string Md5 (byte[] bytes) { return Convert.ToHexString (MD5.HashData (bytes)).ToLowerInvariant (); }

	static byte[] Json (object o) { return Encoding.UTF8.GetBytes (JsonSerializer.Serialize (o, jsonOptions)); }

	static void Reply (HttpListenerContext context, int status, string type, byte[] body)
	{
		context.Response.StatusCode = status;
		context.Response.ContentType = type + "; charset=utf-8";
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write (body, 0, body.Length);
		context.Response.Close ();
	}
}
