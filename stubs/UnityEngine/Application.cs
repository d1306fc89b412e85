// Stand-in for the Unity engine: Application, with the persistent data path from a setting
// (GAME_DATA_PATH), URLs opened recorded and printed, Quit recorded, and LoadLevel building the
// scene the host registered under that name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { Android, IPhonePlayer, WindowsPlayer, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string dataPath;

		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitCalled;

		public static string persistentDataPath
		{
			get
			{
				if(dataPath == null)
					dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-data");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			internal set { dataPath = value; }
		}

		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) { Host.pendingLevel = name; }

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			QuitCalled = true;
			Host.SendToAll("OnApplicationQuit", null, false);
		}
	}
}
