// Stands in for the Unity engine: PlayerPrefs kept in memory and saved to one file, and the
// Resources folder read from disk beside the running assembly (.txt text, .png texture or sprite,
// .wav sound, .prefab a list of component type names), with the assets those give.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		/// <summary>The file the prefs are read from and saved to: the PLAYERPREFS_FILE environment
		/// variable, else playerprefs.txt beside the running assembly.</summary>
		internal static string path
		{
			get
			{
				string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(file) ? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt") : file;
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					Load();
				}
				return values;
			}
		}

		internal static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(path))
			{
				return;
			}
			// Each line holds a kind, a key and a value separated by tabs, with the key and value
			// percent-escaped. A line of any other shape is skipped, and a later line wins for a
			// repeated key. Unity keeps prefs in a platform store rather than in a file.
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Uri.UnescapeDataString(parts[1]);
				string value = Uri.UnescapeDataString(parts[2]);
				switch (parts[0])
				{
				case "i":
					values[key] = int.Parse(value, CultureInfo.InvariantCulture);
					break;
				case "f":
					values[key] = float.Parse(value, CultureInfo.InvariantCulture);
					break;
				default:
					values[key] = value;
					break;
				}
			}
		}

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string kind = pair.Value is int ? "i" : (pair.Value is float ? "f" : "s");
				string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
			}
			File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
		}

		internal static void Clear()
		{
			values = new Dictionary<string, object>();
		}

		/// <summary>A key of another type reads as the default, as in Unity.</summary>
		public static int GetInt(string key)
		{
			return Values.TryGetValue(key, out object v) && v is int i ? i : 0;
		}

		public static float GetFloat(string key)
		{
			return Values.TryGetValue(key, out object v) && v is float f ? f : 0f;
		}

		public static string GetString(string key)
		{
			return Values.TryGetValue(key, out object v) && v is string s ? s : string.Empty;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

		internal static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Null when nothing is at the path, as in Unity. The same path gives the same
		/// object.</summary>
		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out Object found) && found)
			{
				return found;
			}
			Object asset = Read(path);
			if (asset != null)
			{
				asset.name = Path.GetFileName(path);
				loaded[path] = asset;
			}
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			// A picture loaded as a Sprite gives its sprite (the same one each time), as in Unity.
			if (typeof(T) == typeof(Sprite) && Load(path) is Texture2D texture)
			{
				if (!sprites.TryGetValue(path, out Sprite sprite))
				{
					sprite = new Sprite();
					sprite.name = texture.name;
					sprites[path] = sprite;
				}
				return sprite as T;
			}
			return Load(path) as T;
		}

		static Object Read(string path)
		{
			string file = Path.Combine(root, path);
			if (File.Exists(file + ".txt"))
			{
				return new TextAsset(File.ReadAllText(file + ".txt", Encoding.UTF8));
			}
			if (File.Exists(file + ".png"))
			{
				// Only the width and height are taken, from the PNG header. The texture holds no
				// pixels, unlike Unity, which imports the whole image.
				byte[] png = File.ReadAllBytes(file + ".png");
				return new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
			}
			if (File.Exists(file + ".wav"))
			{
				byte[] wav = File.ReadAllBytes(file + ".wav");
				// The clip gets only a length, the data size divided by the byte rate; for
				// example, 88200 bytes at 44100 bytes a second give 2 s. It holds no samples,
				// unlike Unity's imported clips.
				int byteRate = BitConverter.ToInt32(wav, 28);
				int dataSize = BitConverter.ToInt32(wav, 40);
				return new AudioClip { length = byteRate > 0 ? (float)dataSize / byteRate : 0f };
			}
			if (File.Exists(file + ".prefab"))
			{
				GameObject prefab = new GameObject(Path.GetFileName(path));
				prefab.prefabRoot = true;
				foreach (string line in File.ReadAllLines(file + ".prefab"))
				{
					if (line.Trim().Length > 0)
					{
						prefab.AddComponent(FindType(line.Trim()));
					}
				}
				return prefab;
			}
			return null;
		}

		static int BigEndian(byte[] data, int at)
		{
			return data.Length < at + 4 ? 0 : (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
		}

		internal static Type FindType(string name)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t))
				{
					return t;
				}
			}
			throw new TypeLoadException("No component type " + name);
		}

		internal static void Reset()
		{
			loaded.Clear();
			sprites.Clear();
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text)
		{
			content = text;
		}

		public string text
		{
			get { return content; }
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}
}
