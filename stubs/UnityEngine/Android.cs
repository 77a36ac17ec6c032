// Stand-in for the Unity engine (plain code, not Unity's): AndroidJavaClass/AndroidJavaObject, the phone's share intent.
// Knows the few Java classes the share code uses: android.content.Intent, android.net.Uri, java.io.File and
// com.unity3d.player.UnityPlayer (currentActivity.startActivity prints the intent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates a few Java classes in plain C#: each object keeps its class name and some fields,
	/// static fields come from a fixed table, and calls are matched by class and method name in one
	/// switch.
	/// </summary>
	public class AndroidJavaObject
	{
		internal readonly string className;
		// instance state of the simulated Java object
		internal string action, type, path;
		internal readonly List<KeyValuePair<string, object>> extras = new List<KeyValuePair<string, object>>();
		internal AndroidJavaObject wrapped;

		static readonly Dictionary<string, Dictionary<string, object>> statics = new Dictionary<string, Dictionary<string, object>>
		{
			["android.content.Intent"] = new Dictionary<string, object>
			{
				["ACTION_SEND"] = "android.intent.action.SEND",
				["EXTRA_SUBJECT"] = "android.intent.extra.SUBJECT",
				["EXTRA_TITLE"] = "android.intent.extra.TITLE",
				["EXTRA_TEXT"] = "android.intent.extra.TEXT",
				["EXTRA_STREAM"] = "android.intent.extra.STREAM",
			},
			["com.unity3d.player.UnityPlayer"] = new Dictionary<string, object>
			{
				["currentActivity"] = new AndroidJavaObject("android.app.Activity", true),
			},
			["android.net.Uri"] = new Dictionary<string, object>(),
			["java.io.File"] = new Dictionary<string, object>(),
			["android.app.Activity"] = new Dictionary<string, object>(),
		};

		AndroidJavaObject(string className, bool _) { this.className = className; }
		protected AndroidJavaObject(string className, bool isClass, int _) { this.className = className; Known(className); }
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Known(className);
			if (className == "java.io.File") path = args.Length > 0 ? args[0]?.ToString() : null;
			else if (className == "android.content.Intent" && args.Length > 0) action = args[0]?.ToString();
		}
		static void Known(string className)
		{
			// Any class missing from the table throws here, even one that exists on Android, such
			// as java.lang.String.
			if (!statics.ContainsKey(className)) throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (statics[className].TryGetValue(fieldName, out var v)) return (T)v;
			throw NoField(fieldName);
		}
		public T CallStatic<T>(string methodName, params object[] args) => (T)Invoke(methodName, true, args);
		public T Call<T>(string methodName, params object[] args) => (T)Invoke(methodName, false, args);
		public void Call(string methodName, params object[] args) => Invoke(methodName, false, args);

		Exception NoField(string name) => new Exception("java.lang.NoSuchFieldError: " + className + "." + name);

		object Invoke(string method, bool isStatic, object[] args)
		{
			switch (className + (isStatic ? "::" : ".") + method)
			{
				case "android.content.Intent.setAction": action = args[0]?.ToString(); return this;
				case "android.content.Intent.setType": type = args[0]?.ToString(); return this;
				case "android.content.Intent.putExtra": extras.Add(new KeyValuePair<string, object>(args[0]?.ToString(), args[1])); return this;
				case "android.content.Intent.getAction": return action;
				case "android.content.Intent.getType": return type;
				case "android.net.Uri::fromFile":
					var file = (AndroidJavaObject)args[0];
					return new AndroidJavaObject("android.net.Uri", true) { path = "file://" + file.path, wrapped = file };
				case "android.net.Uri.toString": return path;
				case "java.io.File.exists": return File.Exists(path) || Directory.Exists(path);
				case "java.io.File.getPath":
				case "java.io.File.getAbsolutePath": return path;
				case "java.io.File.length": return File.Exists(path) ? new FileInfo(path).Length : 0L;
				// Unlike Android, no activity is started: the intent is only written to the
				// console.
				case "android.app.Activity.startActivity":
					Console.WriteLine("[Android] startActivity " + args[0]);
					return null;
			}
			// Every method not listed throws, even one the Java class has, such as
			// Intent.addFlags.
			throw new Exception("java.lang.NoSuchMethodError: " + className + "." + method);
		}

		public override string ToString()
		{
			switch (className)
			{
				case "android.content.Intent":
					return "Intent { act=" + action + " typ=" + type + " extras={" +
						string.Join(", ", extras.Select(e => e.Key + "=" + e.Value)) + "} }";
				case "android.net.Uri":
				case "java.io.File": return path;
				default: return className;
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true, 0) { }
	}
}
