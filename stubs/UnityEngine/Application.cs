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
		public static float time => (float)Engine.time;
		public static float deltaTime => Engine.deltaTime;
		public static float unscaledTime => (float)Engine.unscaledTime;
		public static float unscaledDeltaTime => Engine.unscaledDeltaTime;
		public static float realtimeSinceStartup => (float)Engine.unscaledTime;
		public static int frameCount => Engine.frame;
		public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = Math.Max(0f, value); }
	}

	public static class Screen
	{
		static int w = 1080, h = 1920;
		public static int width => w;
		public static int height => h;
		public static void SetResolution(int width, int height, bool fullscreen) { w = Math.Max(1, width); h = Math.Max(1, height); }
	}

	public static class Debug
	{
		public static void Log(object message) { if (Engine.LogToConsole) Console.WriteLine(Text(message)); }
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) { if (Engine.LogToConsole) Console.WriteLine("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) { if (Engine.LogToConsole) Console.Error.WriteLine("Error: " + Text(message)); }
		public static void LogError(object message, Object context) => LogError(message);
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
		public static void SetInt(string key, int value) => Put(key, value);
		public static void SetFloat(string key, float value) => Put(key, (double)value);
		public static string GetString(string key, string defaultValue = "") =>
			Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) =>
			Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) =>
			Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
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

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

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
		public static void Label(Rect position, string text) => Engine.GuiLabels.Add(text ?? "");
		public static void Label(Rect position, string text, GUIStyle style) => Engine.GuiLabels.Add(text ?? "");
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public bool isLoaded => true;
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Application.LoadLevelAsync(sceneBuildIndex);
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.loadedLevel };
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Color m_Color = Color.white;
		public string text { get => m_Text; set => m_Text = value ?? ""; }
		public Color color { get => m_Color; set => m_Color = value; }
	}
}
