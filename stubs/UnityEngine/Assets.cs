// Stand-in for the Unity engine: assets (Texture, Texture2D, TextAsset, Font, Material, ScriptableObject)
// keeping their state only, and Resources.Load reading placeholder files from a Resources folder:
// <path>.png gives a Texture2D of the PNG's size, <path>.txt a TextAsset, anything else null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text) { content = text; }

		public string text { get { return content; } }
	}

	public class Font : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
			return type == null ? null : CreateInstance(type);
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// The folder: the GAME_RESOURCES_PATH setting, else the first folder named Resources on the way
		// up from the program's folder.
		static string Root()
		{
			string root = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
			for(DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); string.IsNullOrEmpty(root) && dir != null; dir = dir.Parent)
				if(Directory.Exists(Path.Combine(dir.FullName, "Resources")))
					root = Path.Combine(dir.FullName, "Resources");
			return root ?? "Resources";
		}

		public static Object Load(string path)
		{
			string file = Path.Combine(Root(), path);
			Object asset;
			if(loaded.TryGetValue(file, out asset) && asset)
				return asset;
			if(File.Exists(file + ".png"))
			{
				byte[] png = File.ReadAllBytes(file + ".png");
				asset = new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
			}
			else if(File.Exists(file + ".txt"))
				asset = new TextAsset(File.ReadAllText(file + ".txt"));
			else
				return null;
			asset.name = Path.GetFileName(path);
			loaded[file] = asset;
			return asset;
		}

		// PNG: signature (8 bytes), IHDR length and type (8), then width and height, big-endian.
		static int BigEndian(byte[] b, int i)
		{
			return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
		}
	}
}
