// Stand-in for the Unity engine's WWW and WWWForm: real HTTP in the background (GET, or POST of the
// form's fields as application/x-www-form-urlencoded); a coroutine that yields the WWW waits until
// it is done. The hosts the scripts name are reached only through the host map (the GAME_HOST_MAP
// setting, "api.example=127.0.0.1:5055,cdn.example=127.0.0.1:5055", or WWW.HostMap set in
// process), over plain HTTP to the mapped address; a request to any other host fails at once with
// an error text, as on a phone without network. A response that is a PNG gives a Texture2D of its size.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		public static readonly Dictionary<string, string> HostMap = ReadHostMap(Environment.GetEnvironmentVariable("GAME_HOST_MAP"));
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });

		readonly string url;
		volatile bool done;
		string failure;
		byte[] body = new byte[0];
		Texture2D tex;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Uri uri;
			string target;
			if(!Uri.TryCreate(url, UriKind.Absolute, out uri))
				Finish("Invalid URL: " + url);
			else if(!HostMap.TryGetValue(uri.Host, out target))
				Finish("Cannot resolve destination host: " + uri.Host);
			else
				Task.Run(() => Fetch("http://" + target + uri.PathAndQuery, form));
		}

		public static Dictionary<string, string> ReadHostMap(string setting)
		{
			var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach(string pair in (setting ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				string[] kv = pair.Split('=', 2, StringSplitOptions.TrimEntries);
				if(kv.Length == 2)
					map[kv[0]] = kv[1];
			}
			return map;
		}

		async Task Fetch(string address, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null ? await client.GetAsync(address)
					: await client.PostAsync(address, new FormUrlEncodedContent(form.fields));
				body = await response.Content.ReadAsByteArrayAsync();
				Finish(response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
			}
			catch(Exception e)
			{
				Finish(e.Message);
			}
		}

		void Finish(string error)
		{
			failure = error;
			done = true;
		}

		public override bool keepWaiting { get { return !done; } }
		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }
		// 1 once an answer has arrived; a request that got no answer stays at 0.
		public float progress { get { return done && (failure == null || body.Length > 0) ? 1f : 0f; } }

		// A PNG answer gives a texture of the size in its header; any other answer an 8x8 one.
		public Texture2D texture
		{
			get
			{
				if(!done)
					return null;
				if(tex == null)
				{
					bool png = body.Length >= 24 && body[1] == 'P' && body[2] == 'N' && body[3] == 'G';
					tex = png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
					tex.name = url;
				}
				return tex;
			}
		}

		int BigEndian(int at)
		{
			return body[at] << 24 | body[at + 1] << 16 | body[at + 2] << 8 | body[at + 3];
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}
}
