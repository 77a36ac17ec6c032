// Stand-in for the Unity engine (plain code, not Unity's): Application, Time, Screen, Debug, PlayerPrefs, SceneManager, GUI, UI.Text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel => Engine.loadedLevel;
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>The save folder (set by the host through Engine.PersistentDataPath); it exists once asked for.</summary>
		public static string persistentDataPath { get { var p = Engine.PersistentDataPath; Directory.CreateDirectory(p); return p; } }
		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(int index) => Engine.RequestLoad(index, null);
		/// <summary>Loads the scene at the end of the frame; the operation is done from the next frame.</summary>
		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation();
			Engine.RequestLoad(index, op);
			return op;
		}
	}

	public static class Time
	{
		public static float deltaTime => Engine.deltaTime;
		public static int frameCount => Engine.frame;
	}

	public static class Screen
	{
		static int w = 1080, h = 1920;
		public static int width => w;
		public static int height => h;
	}

	public static class Debug
	{
		public static void Log(object message) { if (Engine.LogToConsole) Console.WriteLine(Text(message)); }
		public static void LogWarning(object message) { if (Engine.LogToConsole) Console.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { if (Engine.LogToConsole) Console.Error.WriteLine("Error: " + Text(message)); }
		/// <summary>Always printed to standard error, and kept in Engine.Exceptions.</summary>
		public static void LogException(Exception exception)
		{
			Engine.Exceptions.Add(exception);
			Console.Error.WriteLine("Exception: " + exception);
		}
		public static void LogException(Exception exception, Object context) => LogException(exception);
		static string Text(object m) => m == null ? "Null" : m.ToString();
	}

	/// <summary>Kept as JSON in Application.persistentDataPath/PlayerPrefs.json, written at each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string loadedFrom;
		static string FilePath => Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.json");

		internal static void Unload() { values = null; loadedFrom = null; }
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				loadedFrom = FilePath;
				values = new Dictionary<string, JsonElement>();
				try
				{
					if (File.Exists(loadedFrom))
						values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom)) ?? values;
				}
				catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable file " + loadedFrom + ": " + e.Message); }
				return values;
			}
		}
		static void Put(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}
		public static void SetString(string key, string value) => Put(key, value ?? "");
		public static string GetString(string key, string defaultValue = "") =>
			Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			var file = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			var tmp = file + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
			File.Move(tmp, file, true);
		}
	}

	public enum TextAnchor { UpperLeft }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		/// <summary>Records the text in Engine.GuiLabels (the labels of this frame).</summary>
		public static void Label(Rect position, string text, GUIStyle style) => Engine.GuiLabels.Add(text ?? "");
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Nothing of it is called; src names the namespace in a using directive.</summary>
	public static class SceneManager { }
}

namespace UnityEngine.UI
{
	/// <summary>Only held in a field (PreloadController.tempText); nothing reads or sets it.</summary>
	public class Text : MonoBehaviour { }
}
