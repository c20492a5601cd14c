// Part of the engine stand-in (stands in for Unity's Application, AsyncOperation, Time, Screen,
// Debug, PlayerPrefs, Resources): scene loads by index or name, host-stepped time, a landscape
// screen, PlayerPrefs kept in memory and in Host.PrefsFile, and assets read from Host.ResourcesRoot.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Arabic = 1,
		English = 10
	}

	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		Android = 11
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Always WindowsPlayer in this stub, unlike Unity, which reports the platform the player
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		/// <summary>
		/// Comes from Host.SystemLanguage in this stub, not from the operating system as in Unity.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return Host.SystemLanguage; } }
		/// <summary>
		/// Only stored in this stub: frames advance by Host.FrameStep, whereas Unity paces its
		/// frames by this value.
		/// </summary>
		public static int targetFrameRate { get; set; }

		// Loads happen at the end of the current frame and destroy the old scene's objects.
		public static void LoadLevel(int index) { Host.RequestLoad(index); }
		public static void LoadLevel(string name) { Host.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return Host.RequestLoad(index); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Host.RequestLoad(levelName); }

		/// <summary>
		/// Only prints the URL in this stub; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("Application.OpenURL: " + url); }

		// Recorded; the application quits at the end of the frame.
		public static void Quit()
		{
			Host.Print("Application.Quit");
			Host.quitRequested = true;
		}

		internal static void Reset()
		{
			loadedLevel = -1;
			loadedLevelName = string.Empty;
			targetFrameRate = -1;
		}

		static Application() { Reset(); }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		static double unscaled, sinceLevel;

		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; }
		public static float fixedDeltaTime { get; set; }
		// Both advance by the host's step whatever timeScale is.
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		public static float timeSinceLevelLoad { get { return (float)sinceLevel; } }

		internal static void Advance(float step)
		{
			unscaled += step;
			sinceLevel += step;
			deltaTime = step * timeScale;
			Host.scaledTime += deltaTime;
		}

		internal static void LevelLoaded() { sinceLevel = 0; }

		static Time() { Reset(); }

		internal static void Reset()
		{
			unscaled = 0;
			sinceLevel = 0;
			Host.scaledTime = 0;
			deltaTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		/// <summary>
		/// A fixed 320 in this stub, unlike Unity, which reports the device's dpi.
		/// </summary>
		public static float dpi { get { return 320f; } }
		public static int sleepTimeout { get; set; }

		/// <summary>
		/// The fullscreen argument is ignored in this stub; Unity also switches the fullscreen
		/// mode.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}

		internal static void Reset()
		{
			SetResolution(1280, 720, true);
			sleepTimeout = -2;
		}

		static Screen() { Reset(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Host.Print("Error: " + (message == null ? "Null" : message.ToString())); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float f ? f : 0f; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }

		// File lines: key, type (i, f or s) and value, tab-separated, with \ escapes.
		public static void Save()
		{
			// With no PrefsFile this stub writes nothing, while Unity writes the prefs to the
			// platform's storage.
			if (Host.PrefsFile == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in All())
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				sb.Append(Escape(p.Key)).Append('\t').Append(type).Append('\t')
					.Append(Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			File.WriteAllText(Host.PrefsFile, sb.ToString());
		}

		internal static void Load()
		{
			values.Clear();
			if (Host.PrefsFile == null || !File.Exists(Host.PrefsFile)) return;
			foreach (string line in File.ReadAllLines(Host.PrefsFile))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[0]), value = Unescape(f[2]);
				if (f[1] == "i") values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (f[1] == "f") values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else values[key] = value;
			}
		}

		internal static SortedDictionary<string, object> All() { return new SortedDictionary<string, object>(values, StringComparer.Ordinal); }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// TextAsset from path.xml/.txt/.bytes, Texture2D from path.png (its size from the PNG header);
		// anything else, or a missing file, is null. The same asset comes back on each load.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string name = Path.GetFileName(path);
			string file;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && (file = Find(path, ".xml", ".txt", ".bytes")) != null)
				return Cached(file, () => new TextAsset(File.ReadAllText(file)) { name = name });
			if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) && (file = Find(path, ".png")) != null)
				return Cached(file, () => ReadPng(file, name));
			return null;
		}

		static Object Cached(string file, Func<Object> read)
		{
			Object asset;
			if (!loaded.TryGetValue(file, out asset)) loaded[file] = asset = read();
			return asset;
		}

		/// <summary>
		/// Returns a finished operation and frees nothing, unlike Unity, which unloads unused
		/// assets over the following frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		internal static void Reset() { loaded.Clear(); }

		// Asset paths match case-insensitively, as in the engine.
		static string Find(string path, params string[] extensions)
		{
			foreach (string ext in extensions)
			{
				string dir = Host.ResourcesRoot;
				string[] parts = (path + ext).Split('/');
				for (int i = 0; i < parts.Length && dir != null; i++)
				{
					bool last = i == parts.Length - 1;
					if (!Directory.Exists(dir)) { dir = null; break; }
					IEnumerable<string> entries = last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir);
					string exact = Path.Combine(dir, parts[i]);
					dir = entries.Contains(exact) ? exact : entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
				}
				if (dir != null) return dir;
			}
			return null;
		}

		static Texture2D ReadPng(string file, string name)
		{
			byte[] head = new byte[24];
			using (FileStream s = File.OpenRead(file)) s.ReadExactly(head, 0, 24);
			// Only the width and height are read from the file in this stub; Unity loads the
			// image's pixels as well.
			return new Texture2D(BigEndian(head, 16), BigEndian(head, 20)) { name = name };
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
	}
}
