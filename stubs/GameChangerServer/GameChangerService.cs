// Stand-in for the GameChanger web service: answers the calls GCManager makes (under /v1), the
// status check (/uptime) and the images it hands out (/img/..., a blank PNG), on 127.0.0.1 and a
// port from the command line, from state kept in memory: users with their secrets and tokens,
// submitted scores, currency, points and power-ups. Image URLs name cdn.example, the host the
// game's host map points back at this server.
// Run: dotnet run --project stubs/GameChangerServer -- 5055
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GameChangerServer
{
	public class GameChangerService
	{
		public class User
		{
			public string Login, Email, Secret, Token;
			public int Currency, Points, HighScore;
			public Dictionary<string, string> Powerups = new Dictionary<string, string>();
		}

		public const string ImageBase = "http://cdn.example/img/";
		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAYAAACqaXHeAAAAJ0lEQVR42u3BAQ0AAADCoPdPbQ43oAAAAAAAAAAAAAAAAAAAAIB3A0BAAAGveg7oAAAAAElFTkSuQmCC");

		// Users by login name; lock it to read it while the server runs.
		public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
		readonly List<(string game, string login, int score, DateTime at)> scores = new List<(string, string, int, DateTime)>();
		public TextWriter Log;
		HttpListener listener;
		Task loop;

		public void Start(int port)
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			loop = Task.Run(Serve);
		}

		public void Stop()
		{
			listener.Close();
			loop.Wait(2000);
		}

		void Serve()
		{
			while(true)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch(Exception) { return; }
				// A request still in flight when Stop closes the listener fails here, and the next GetContext ends the loop.
				try
				{
					string form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
					int status = 200;
					object answer;
					lock(Users)
						answer = Answer(ctx.Request.RawUrl, form, ref status);
					Log?.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.RawUrl + " -> " + status);
					byte[] body = answer as byte[] ?? Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
					ctx.Response.StatusCode = status;
					ctx.Response.ContentType = answer is byte[] ? "image/png" : "application/json";
					ctx.Response.ContentLength64 = body.Length;
					ctx.Response.OutputStream.Write(body, 0, body.Length);
					ctx.Response.Close();
				}
				catch(Exception) { }
			}
		}

		static Dictionary<string, string> Fields(string text)
		{
			var d = new Dictionary<string, string>();
			foreach(string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=', 2);
				d[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
			}
			return d;
		}

		static int Int(Dictionary<string, string> d, string key)
		{
			int.TryParse(d.GetValueOrDefault(key), out int v);
			return v;
		}

		static double Num(Dictionary<string, string> d, string key)
		{
			double.TryParse(d.GetValueOrDefault(key), NumberStyles.Float, CultureInfo.InvariantCulture, out double v);
			return v;
		}

		object Answer(string rawUrl, string body, ref int status)
		{
			string[] parts = rawUrl.Split('?', 2);
			var query = Fields(parts.Length > 1 ? parts[1] : "");
			var form = Fields(body);
			string[] s = parts[0].Substring(1).Split('/');
			if(s[0] == "uptime")
				return new { status = "OK" };
			if(s[0] == "img")
				return BlankPng;
			string[] r = s.Skip(1).ToArray();
			if(s[0] != "v1" || r.Length == 0 || r[0] != "terms_of_service" && r[0] != "forgot" && r[0] != "games")
				return NotFound(ref status);
			if(r.Length == 1 && r[0] == "terms_of_service")
				return new { terms_of_service = "Play fair. Points are kept by the GameChanger service and may be redeemed for rewards." };
			if(r.Length == 1 && r[0] == "forgot")
			{
				if(Users.Values.Any(u => u.Email == form.GetValueOrDefault("email")))
					return new { authOK = true };
				return new { authOK = false, authRequires = "Email not found" };
			}
			if(r.Length == 1)
				return new { gameList = Enumerable.Range(1, 4).Select(i => new { name = "Game " + i, storeLinkApple = "https://apps.example/ios/" + i,
					storeLinkGoogle = "https://apps.example/android/" + i, icon = ImageBase + "game" + i + ".png" }) };
			string game = r[1];
			if(r.Length == 3)
				switch(r[2])
				{
				case "login":
					Users.TryGetValue(form.GetValueOrDefault("user[gc_login]", ""), out User user);
					if(user == null || user.Secret != form.GetValueOrDefault("user[gc_secret]"))
						return new { authOK = false, authRequires = "Wrong user name or password" };
					return Details(user, game);
				case "register":
					string login = form.GetValueOrDefault("user[gc_login]", "");
					if(Users.ContainsKey(login))
						return new { authOK = false, authRequires = "User name already taken" };
					if(form.GetValueOrDefault("user[gc_secret]") != form.GetValueOrDefault("user[gc_secret_confirmation]"))
						return new { authOK = false, authRequires = "Password confirmation does not match" };
					user = new User { Login = login, Email = form.GetValueOrDefault("user[email]", ""),
						Secret = form.GetValueOrDefault("user[gc_secret]", ""), Token = Guid.NewGuid().ToString("N") };
					Users[login] = user;
					return Details(user, game);
				case "rewards":
					return new { rewardList = new[] { 250, 500, 1000 }.Select(p => new { name = "Reward " + p, reward_points_required = p,
						gc_store_link = "https://store.example/rewards/" + p, icon = ImageBase + "reward" + p + ".png" }) };
				case "high_scores":
					DateTime since = query.ContainsKey("days") ? DateTime.UtcNow.AddDays(-Int(query, "days")) : DateTime.MinValue;
					return new { high_scores = scores.Where(e => e.game == game && e.at >= since).GroupBy(e => e.login)
						.Select(g => new { gc_login = g.Key, gc_score = g.Max(e => e.score), avatar = ImageBase + "avatar.png" })
						.OrderByDescending(e => e.gc_score).Take(25) };
				case "promotions":
					return new { name = "Featured game", portrait_small = ImageBase + "promo_ps.png", portrait_medium = ImageBase + "promo_pm.png",
						square_large = ImageBase + "promo_sl.png", landscape_small = ImageBase + "promo_ls.png",
						landscape_medium = ImageBase + "promo_lm.png", storeLinkGoogle = "https://apps.example/android/featured" };
				}
			if(r.Length != 5 || r[2] != "users")
				return NotFound(ref status);
			User u = Users.Values.FirstOrDefault(x => x.Token == r[3]);
			if(u == null)
			{
				status = 401;
				return new { authOK = false, authRequires = "Session expired" };
			}
			switch(r[4])
			{
			case "":
				return Details(u, game);
			case "submit_score":
				int score = Int(form, "gc_score");
				scores.Add((game, u.Login, score, DateTime.UtcNow));
				u.HighScore = Math.Max(u.HighScore, score);
				return new { authOK = true, gc_score = score, high_score = u.HighScore };
			case "add_currency":
				u.Currency += Int(form, "currency");
				return new { authOK = true, total = u.Currency };
			case "spend_currency":
				u.Currency -= Int(form, "currency");
				return new { authOK = true, total = u.Currency };
			case "tally":
				// A point per 100 score, ten per minute played and a hundred per dollar spent.
				int points = Int(form, "tally[gc_score]") / 100 + (int)(Num(form, "tally[minutesPlayed]") * 10)
					+ (int)(Num(form, "tally[dollarsSpent]") * 100);
				u.Points += points;
				return new { authOK = true, gc_points = u.Points, new_points = points };
			case "powerups":
				return new { authOK = true, powerups = u.Powerups };
			case "powerup_update":
				foreach(var f in form.Where(f => f.Key.StartsWith("powerups[") && f.Key.EndsWith("]")))
					u.Powerups[f.Key.Substring(9, f.Key.Length - 10)] = f.Value;
				return new { authOK = true, powerups = u.Powerups };
			}
			return NotFound(ref status);
		}

		static object NotFound(ref int status)
		{
			status = 404;
			return new { error = "Not found" };
		}

		static object Details(User u, string game)
		{
			return new
			{
				authOK = true,
				user = new { gc_token = u.Token, gc_login = u.Login, name = u.Login, email = u.Email, avatar = ImageBase + "avatar.png",
					gc_points = u.Points, high_score = u.HighScore, currency = u.Currency },
				game = new { name = "Game " + game, storeLinkApple = "https://apps.example/ios/" + game,
					storeLinkGoogle = "https://apps.example/android/" + game, icon = ImageBase + "icon.png" }
			};
		}

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 5055;
			var service = new GameChangerService { Log = Console.Out };
			service.Start(port);
			Console.WriteLine("GameChanger stand-in on http://127.0.0.1:" + port + "/ (Ctrl+C stops)");
			var stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (o, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			service.Stop();
		}
	}
}
