// Stand-in for the Unity engine: the console log, printed and kept for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static readonly List<string> Logs = new List<string>();
		public static bool Quiet = Environment.GetEnvironmentVariable("GAME_QUIET_LOG") == "1";

		static void Write(string level, object message)
		{
			string line = level + (message == null ? "Null" : message.ToString());
			Logs.Add(line);
			if(!Quiet)
				Console.WriteLine(line);
		}

		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context argument is ignored here; in Unity it names the object the editor highlights
		/// when the message is selected.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
	}
}
