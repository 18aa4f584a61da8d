// Stand-in for the game's server (a game's server is not rebuilt): one program on 127.0.0.1 that
// answers the project manager and the game API at Api/abs_api with the game's own envelope and
// encryption, and serves the resource files from res/. It keeps each user's state in a JSON file
// under its data folder. Switches let a test make it answer maintenance, another package version
// or a given result code.
//
//   GameServer --port N --data DIR [--res DIR] [--maintenance project_url|check_version]
//              [--pkgver V] [--fail MODEL/METHOD=CODE[xCOUNT]] [--msg JSON] [--hack 8000|1002]
//              [--enemy-lv N] (every enemy at level N) [--summon-update S] (the summon list's seconds)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

public static partial class Server
{
	static string data_, res_, maintenance_, pkgver_ = Garrimex.Define.VERSION, msg_;
	static int port_;
	static readonly Dictionary<string, int[]> fail_ = new Dictionary<string, int[]>();
	static readonly Dictionary<string, string> replies_ = new Dictionary<string, string>();
	static readonly Dictionary<string, Func<JsonNode, JsonObject, JsonObject>> api_ = new Dictionary<string, Func<JsonNode, JsonObject, JsonObject>>();

	public static int Main(string[] args)
	{
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--port": port_ = int.Parse(args[++i]); break;
				case "--data": data_ = args[++i]; break;
				case "--res": res_ = args[++i]; break;
				case "--maintenance": maintenance_ = args[++i]; break;
				case "--pkgver": pkgver_ = args[++i]; break;
				case "--msg": msg_ = args[++i]; break;
				case "--hack": hack_ = args[++i]; break;
				case "--enemy-lv": enemy_lv_ = int.Parse(args[++i]); break;
				case "--summon-update": summon_update_ = int.Parse(args[++i]); break;
				case "--fail":
					var kv = args[++i].Split('=');
					var code = kv[1].Split('x');
					fail_[kv[0]] = new[] { int.Parse(code[0]), code.Length > 1 ? int.Parse(code[1]) : 1 };
					break;
			}
		}
		Directory.CreateDirectory(data_);
		res_ = res_ ?? FindRes();
		Register();
		RegisterGame();
		LoadGameData();
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port_ + "/");
		listener.Start();
		Console.WriteLine("listening on " + port_);
		while (true)
		{
			var ctx = listener.GetContext();
			try { Handle(ctx); }
			catch (Exception e)
			{
				// The client reads every answer as JSON: a failure is an API error with its reason.
				Console.WriteLine("error " + e);
				byte[] body = Encoding.UTF8.GetBytes(new JsonObject { ["result"] = (int)Web.ResultCode.ERROR_API, ["bodys"] = "", ["error"] = e.Message }.ToJsonString());
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
		}
	}

	static string FindRes()
	{
		for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
		{
			if (Directory.Exists(Path.Combine(d.FullName, "res"))) { return Path.Combine(d.FullName, "res"); }
		}
		return "res";
	}

	static string Base { get { return "http://127.0.0.1:" + port_ + "/"; } }
	static System.Collections.Specialized.NameValueCollection ctx_query_;

	/// <summary>The web pages (ServerUrl.WEB): what each answers the web view.</summary>
	static byte[] WebPage(string[] p, System.Collections.Specialized.NameValueCollection query)
	{
		string page = string.Join("/", p, 1, p.Length - 1);
		switch (page)
		{
			case "inquiry": return Encoding.UTF8.GetBytes("<html><body>Inquiry from " + query["user_id"] + "</body></html>");
			case "payment": return Encoding.UTF8.GetBytes("<html><body>Payment methods: in-app purchase.</body></html>");
			case "tokusho": return Encoding.UTF8.GetBytes("<html><body>Seller notice.</body></html>");
			// The rate pages answer their callback, read (result 0), with the draw's weights.
			case "Gacha/hero_rate":
			case "Gacha/weapon_rate":
				var pool = p[2] == "hero_rate" ? GachaHeroes().Select(h => h[0]) : Table("DATWEAPONLIST").Select(w => w[0]);
				return Encoding.UTF8.GetBytes(new JsonObject { ["result"] = 0, ["label"] = query["label"], ["rates"] = new JsonArray(pool.Select(l => (JsonNode)l).ToArray()) }.ToJsonString());
			default: return null;
		}
	}

	static void Handle(HttpListenerContext ctx)
	{
		string path = ctx.Request.Url.AbsolutePath;
		byte[] body;
		if (ctx.Request.HttpMethod == "POST" && path == "/Api/abs_api")
		{
			string form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
			body = Encoding.UTF8.GetBytes(Api(FormField(form, "post")));
			ctx.Response.ContentType = "application/json";
		}
		else
		{
			ctx_query_ = ctx.Request.QueryString;
			body = Get(path);
			if (body == null) { ctx.Response.StatusCode = 404; body = new byte[0]; }
		}
		ctx.Response.OutputStream.Write(body, 0, body.Length);
		ctx.Response.Close();
	}

	static string FormField(string form, string name)
	{
		foreach (var pair in form.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0 && System.Net.WebUtility.UrlDecode(pair.Substring(0, eq)) == name) { return System.Net.WebUtility.UrlDecode(pair.Substring(eq + 1)); }
		}
		return null;
	}

	/// <summary>The resource packages: the folder of res/ and the Id enum that numbers its items.</summary>
	static readonly Dictionary<PkgType, KeyValuePair<string, Type>> packages_ = new Dictionary<PkgType, KeyValuePair<string, Type>>
	{
		{ PkgType.AE, new KeyValuePair<string, Type>("Ae", typeof(Id.Ae)) },
		{ PkgType.ATLAS, new KeyValuePair<string, Type>("Atlas", typeof(Id.Atlas)) },
		{ PkgType.BYTES, new KeyValuePair<string, Type>("Bytes", typeof(Id.Bytes)) },
		{ PkgType.PREFAB, new KeyValuePair<string, Type>("Prefab", typeof(Id.Prefab)) },
	};

	/// <summary>GET: under res/VERSION/Android/, the manifest and each package's items as bytes.</summary>
	static byte[] Get(string path)
	{
		Console.WriteLine("get " + path);
		string[] p = path.Trim('/').Split('/');
		if (p[0] == "web") { return WebPage(p, ctx_query_); }
		if (p.Length < 4 || p[0] != "res") { return null; }
		if (p[3] == "manifest")
		{
			var sb = new StringBuilder();
			// Each package with its item count and a digest of its items, so changed data is fetched again.
			foreach (var kv in packages_)
			{
				var sha = System.Security.Cryptography.SHA1.Create();
				var names = Enum.GetNames(kv.Value.Value);
				foreach (var n in names) { byte[] b = ResConv.Load(Path.Combine(res_, kv.Value.Key, n)) ?? new byte[0]; sha.TransformBlock(b, 0, b.Length, null, 0); }
				sha.TransformFinalBlock(new byte[0], 0, 0);
				sb.Append(kv.Key).Append(' ').Append(names.Length).Append(' ').Append(Convert.ToHexString(sha.Hash).Substring(0, 12)).Append('\n');
			}
			return Encoding.UTF8.GetBytes(sb.ToString());
		}
		if (p.Length != 5 || !Enum.TryParse(p[3], out PkgType type) || !packages_.ContainsKey(type) || !int.TryParse(p[4], out int id)) { return null; }
		string name = Enum.GetName(packages_[type].Value, id);
		return name == null ? null : ResConv.Load(Path.Combine(res_, packages_[type].Key, name));
	}

	/// <summary>One request: decrypt, dispatch on model/method, answer encrypted with the same iv.</summary>
	static string Api(string post)
	{
		var send = JsonNode.Parse(post);
		string hash = (string)send["hash"], iv = (string)send["iv"];
		int retry = (int)send["retry"];
		var bodys = JsonNode.Parse(AESManager.DecryptRJ256(iv, (string)send["bodys"]))[0];
		string key = (string)bodys["model"] + "/" + (string)bodys["method"];
		Console.WriteLine("api " + key + " retry=" + retry);
		string cache = hash + " " + iv;
		if (retry > 0 && replies_.TryGetValue(cache, out string again)) { return again; }

		var reply = new JsonObject { ["result"] = 0, ["bodys"] = "", ["error"] = "" };
		if (fail_.TryGetValue(key, out int[] fail) && fail[1] > 0)
		{
			fail[1]--;
			reply["result"] = fail[0];
			reply["error"] = msg_ ?? "(" + key + ")";
			return reply.ToJsonString();
		}
		if (!api_.TryGetValue(key, out var handler))
		{
			reply["result"] = (int)Web.ResultCode.ERROR_API;
			reply["error"] = "(no " + key + ")";
			return reply.ToJsonString();
		}
		string body_text = (string)bodys["body"];
		var user = Users.Get(hash);
		if (user == null && key != "api/project_url" && key != "system/check_version" && key != "user/create")
		{
			reply["result"] = (int)Web.ResultCode.USER_ERROR;
			return reply.ToJsonString();
		}
		var result = handler(string.IsNullOrEmpty(body_text) ? new JsonObject() : JsonNode.Parse(body_text), user);
		if (user != null) { Users.Save(hash, user); }
		var plain = new JsonArray(new JsonObject
		{
			["model"] = (string)bodys["model"],
			["method"] = (string)bodys["method"],
			["update_flag"] = "1",
			["body"] = result.ToJsonString(),
		});
		reply["bodys"] = AESManager.EncryptRJ256(iv, plain.ToJsonString());
		string text = reply.ToJsonString();
		replies_[cache] = text;
		return text;
	}

	static void Register()
	{
		api_["api/project_url"] = (b, u) => new JsonObject
		{
			["result"] = maintenance_ == "project_url" ? 1 : 0,
			["api_url"] = Base,
			["web_url"] = Base + "web/",
		};
		api_["system/check_version"] = (b, u) => new JsonObject
		{
			["check"] = maintenance_ == "check_version" ? 1 : 0,
			["resver"] = "1.2",
			["pkgver"] = pkgver_,
		};
	}

	/// <summary>The users' state, one JSON file each under the data folder.</summary>
	public static class Users
	{
		public static JsonObject Get(string hash)
		{
			if (string.IsNullOrEmpty(hash)) { return null; }
			string file = Path.Combine(data_, hash + ".json");
			return File.Exists(file) ? (JsonObject)JsonNode.Parse(File.ReadAllText(file)) : null;
		}

		public static void Save(string hash, JsonObject user)
		{
			File.WriteAllText(Path.Combine(data_, hash + ".json"), user.ToJsonString());
		}
	}
}
