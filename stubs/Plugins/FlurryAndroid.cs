// Stand-in for the Flurry analytics plug-in for Android (FlurryAndroid) and the Android display
// metrics plug-in (DisplayMetricsAndroid). There is no analytics service: each call is kept in
// FlurryAndroid.Records (the host may read or clear it) and printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	public class Record
	{
		public string Call;
		public string Name;
		public Dictionary<string, string> Parameters;
		public bool Timed;

		public override string ToString()
		{
			string ps = Parameters == null ? "" : " {" + string.Join(", ", Parameters.Select(p => p.Key + "=" + p.Value)) + "}";
			return "[Flurry] " + Call + (Name == null ? "" : " " + Name) + ps + (Timed ? " (timed)" : "");
		}
	}

	public static readonly List<Record> Records = new List<Record>();

	static void Add(string call, string name, Dictionary<string, string> parameters, bool timed)
	{
		Record r = new Record { Call = call, Name = name, Parameters = parameters == null ? null : new Dictionary<string, string>(parameters), Timed = timed };
		Records.Add(r);
		System.Console.WriteLine(r);
	}

	public static void onStartSession(string apiKey, bool enableLogging, bool enableTestMode)
	{
		Add("onStartSession", apiKey, null, false);
	}

	public static void onEndSession()
	{
		Add("onEndSession", null, null, false);
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Add("logEvent", eventName, null, isTimed);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Add("logEvent", eventName, parameters, isTimed);
	}

	public static void endTimedEvent(string eventName)
	{
		Add("endTimedEvent", eventName, null, false);
	}
}

public static class DisplayMetricsAndroid
{
	public static int WidthPixels { get { return Screen.width; } }
	public static int HeightPixels { get { return Screen.height; } }
}
