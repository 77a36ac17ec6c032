// Stand-in for the Unity engine (plain code, not Unity's): the host's side. Scenes, prefabs, frames, lifecycle, destruction.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		// ---- host API
		public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string PersistentDataPath
		{
			get => persistentDataPath;
			set { persistentDataPath = value; PlayerPrefs.Unload(); }
		}
		static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		public static bool LogToConsole = true;
		/// <summary>GUI.Label texts drawn in the last frame.</summary>
		public static List<string> GuiLabels { get; } = new List<string>();
		/// <summary>Exceptions thrown by scripts (logged and swallowed, as Unity does), since the last Reset.</summary>
		public static List<Exception> Exceptions { get; } = new List<Exception>();
		/// <summary>Live root objects in creation order.</summary>
		public static IEnumerable<GameObject> Roots => roots.FindAll(g => !g.destroyed);

		public const float FrameTime = 1f / 60f;

		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, GameObject> prefabAssets = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

		public static void RegisterScene(int buildIndex, Action builder) => scenes[buildIndex] = builder;
		public static void RegisterPrefab(string resourcesPath, Func<GameObject> builder) => prefabs[NormPath(resourcesPath)] = builder;

		// ---- state
		internal static int deferDepth, assetDepth;
		internal static bool AssetMode => assetDepth > 0;
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Component> behaviours = new List<Component>();
		static readonly HashSet<Component> behaviourSet = new HashSet<Component>(ReferenceEqualityComparer.Instance);
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
		static int? pendingLoad;
		static AsyncOperation pendingLoadOp;
		internal static int frame, loadedLevel;
		internal static double time, unscaledTime;
		internal static float deltaTime, unscaledDeltaTime, timeScale = 1f;
		internal static bool endOfFrame;

		internal static string NormPath(string p) => (p ?? "").Replace('\\', '/').Trim().Trim('/');

		// ---- scenes
		/// <summary>Loads now: destroys objects not kept by DontDestroyOnLoad, then builds the scene (lifecycle deferred until built).</summary>
		public static void LoadScene(int buildIndex)
		{
			if (!scenes.TryGetValue(buildIndex, out var builder))
			{
				Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been registered.");
				return;
			}
			pendingLoad = null;
			foreach (var r in roots.ToArray()) if (!r.destroyed && !r.dontDestroyOnLoad) DestroyNow(r);
			loadedLevel = buildIndex;
			deferDepth++;
			try { builder(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { deferDepth--; }
			if (deferDepth == 0) foreach (var r in roots.ToArray()) Refresh(r);
		}
		internal static void RequestLoad(int buildIndex, AsyncOperation op)
		{
			if (!scenes.ContainsKey(buildIndex))
			{
				Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been registered.");
				return;
			}
			pendingLoad = buildIndex;
			pendingLoadOp = op;
		}

		// ---- prefabs (assets: no lifecycle, not in any scene)
		internal static GameObject LoadPrefab(string path)
		{
			path = NormPath(path);
			if (prefabAssets.TryGetValue(path, out var g) && !g.destroyed) return g;
			if (!prefabs.TryGetValue(path, out var builder)) return null;
			assetDepth++;
			try { g = builder(); }
			catch (Exception e) { Debug.LogException(e); g = null; }
			finally { assetDepth--; }
			if (g != null) prefabAssets[path] = g;
			return g;
		}

		// ---- frames
		/// <summary>One 1/60 s frame.</summary>
		public static void Step()
		{
			// Every Step advances exactly FrameTime (scaled by timeScale), so deltaTime never
			// varies with load as it does in Unity. No FixedUpdate phase runs here, whereas Unity
			// runs one before Update.
			frame++;
			unscaledDeltaTime = FrameTime;
			unscaledTime += FrameTime;
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			endOfFrame = false;

			foreach (var c in behaviours.ToArray())
				if (c is MonoBehaviour mb && mb.live && !mb.started && !mb.destroyed) { mb.started = true; mb.CallStart(); }
			foreach (var c in behaviours.ToArray())
			{
				if (!(c is MonoBehaviour mb) || !mb.live || mb.destroyed) continue;
				if (!mb.started) { mb.started = true; mb.CallStart(); if (!mb.live || mb.destroyed) continue; }
				mb.CallUpdate();
			}
			RunCoroutines(false);
			foreach (var c in behaviours.ToArray())
				if (!(c is MonoBehaviour) && c.live && !c.destroyed) Guard(() => c.EngineTick(deltaTime), c);
			foreach (var c in behaviours.ToArray())
				if (c is MonoBehaviour mb && mb.live && mb.started && !mb.destroyed) mb.CallLateUpdate();
			GuiLabels.Clear();
			// Each live, started script gets one OnGUI call per frame here. Unity calls OnGUI at
			// least twice per frame, for its layout and repaint events, and again for each input
			// event.
			foreach (var c in behaviours.ToArray())
				if (c is MonoBehaviour mb && mb.live && mb.started && !mb.destroyed) mb.CallOnGUI();

			// End-of-frame coroutines run here before queued destroys are carried out. So they
			// still see objects passed to Destroy during this frame. In Unity those objects are
			// already gone by then, because Unity destroys them before rendering and
			// WaitForEndOfFrame resumes after it.
			endOfFrame = true;
			RunCoroutines(true);
			ProcessDestroys();
			ApplyPendingLoad();
			endOfFrame = false;
			behaviours.RemoveAll(c => { if (!c.destroyed) return false; behaviourSet.Remove(c); return true; });
		}

		/// <summary>A load asked for during the frame (or between frames, by the host) happens at the frame's end.</summary>
		static void ApplyPendingLoad()
		{
			if (!pendingLoad.HasValue) return;
			int idx = pendingLoad.Value;
			var op = pendingLoadOp;
			pendingLoad = null;
			pendingLoadOp = null;
			LoadScene(idx);
			op?.MarkDone();
		}

		/// <summary>Runs frames for the given game seconds; when paced, frames follow the wall clock.</summary>
		public static void Run(float seconds, bool paced)
		{
			int n = (int)Math.Round(seconds / FrameTime);
			var sw = Stopwatch.StartNew();
			for (int i = 0; i < n; i++)
			{
				Step();
				if (paced)
				{
					double wait = (i + 1) * (double)FrameTime - sw.Elapsed.TotalSeconds;
					if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
				}
			}
		}

		/// <summary>Destroys every live object (DontDestroyOnLoad ones too), clears pending work, time and asset caches. Keeps registrations.</summary>
		public static void Reset()
		{
			pendingLoad = null;
			pendingLoadOp = null;
			destroyQueue.Clear();
			deferDepth = 0;
			assetDepth = 0;
			for (int i = 0; i < 5 && roots.Exists(r => !r.destroyed); i++)
				foreach (var r in roots.ToArray()) DestroyNow(r);
			roots.Clear();
			behaviours.Clear();
			behaviourSet.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			frame = 0;
			loadedLevel = 0;
			time = unscaledTime = 0;
			deltaTime = unscaledDeltaTime = 0;
			timeScale = 1;
			endOfFrame = false;
			GuiLabels.Clear();
			Exceptions.Clear();
			prefabAssets.Clear();
			Resources.ClearCache();
			PlayerPrefs.Unload();
			RenderTexture.active = null;
			Application.targetFrameRate = -1;
		}

		// ---- object registry
		internal static void OnGameObjectCreated(GameObject g) { if (!g.isAsset) roots.Add(g); }
		internal static void OnParentChanged(GameObject g, Transform oldParent, Transform newParent)
		{
			if (g.isAsset) return;
			if (ReferenceEquals(oldParent, null)) roots.Remove(g);
			if (ReferenceEquals(newParent, null) && !g.destroyed) roots.Add(g);
		}
		internal static IEnumerable<GameObject> AllLiveGameObjects()
		{
			var stack = new List<GameObject>();
			foreach (var r in roots.ToArray())
			{
				if (r.destroyed) continue;
				stack.Add(r);
				while (stack.Count > 0)
				{
					var g = stack[stack.Count - 1];
					stack.RemoveAt(stack.Count - 1);
					if (g.destroyed) continue;
					yield return g;
					var ch = g.transform.children;
					for (int i = ch.Count - 1; i >= 0; i--) stack.Add(ch[i].gameObject);
				}
			}
		}
		internal static IEnumerable<Object> AllLiveComponentsAndObjects(Type type, bool includeInactive)
		{
			foreach (var g in AllLiveGameObjects())
			{
				if (!includeInactive && !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (var c in g.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled || includeInactive)) yield return c;
			}
		}

		// ---- lifecycle
		internal static void Refresh(GameObject g)
		{
			if (deferDepth > 0 || ReferenceEquals(g, null) || g.isAsset || g.destroyed || g.dying) return;
			// the engine's components come up before the scripts and go down after them
			bool up = g.activeInHierarchy;
			var comps = g.components.ToArray();
			foreach (var c in comps) if ((c is MonoBehaviour) != up) RefreshComponent(c);
			foreach (var c in comps) if ((c is MonoBehaviour) == up) RefreshComponent(c);
			foreach (var ch in g.transform.children.ToArray()) Refresh(ch.gameObject);
		}
		internal static void RefreshComponent(Component c)
		{
			if (deferDepth > 0 || c.destroyed || !c.HasLifecycle || c.go is null || c.go.isAsset || c.go.destroyed || c.go.dying) return;
			bool active = c.go.activeInHierarchy;
			if (active && !c.awoken)
			{
				c.awoken = true;
				if (behaviourSet.Add(c)) behaviours.Add(c);
				c.EngineAwake();
				if (c.destroyed || c.go.destroyed) return;
				active = c.go.activeInHierarchy;
			}
			bool should = active && c.awoken && c.EnabledFlag;
			if (should && !c.live)
			{
				c.live = true;
				c.EngineEnable();
			}
			else if (!should && c.live)
			{
				c.live = false;
				c.EngineDisable();
			}
			// coroutines end with the object's activity (not with the script's enabled flag)
			if (c is MonoBehaviour mb && mb.coroutines.Count > 0 && !c.go.activeInHierarchy) mb.StopAllCoroutines();
		}

		/// <summary>Runs a script call; an exception is logged and the frame goes on, as in Unity.</summary>
		internal static void Guard(Action a, Object context)
		{
			try { a(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Debug.LogException(e, context);
			}
		}

		// ---- coroutines
		internal static void AddCoroutine(Coroutine c) => coroutines.Add(c);
		static void RunCoroutines(bool endPhase)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.finished) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
				if (c.Ready(endPhase)) c.Resume();
			}
			coroutines.RemoveAll(c => c.finished);
		}

		// ---- destruction
		internal static void QueueDestroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if ((obj is GameObject g && g.isAsset) || (obj is Component c && c.go != null && c.go.isAsset))
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (destroyQueue.Exists(d => ReferenceEquals(d.obj, obj) && d.at <= time + t)) return;
			destroyQueue.Add((obj, time + t));
		}
		static void ProcessDestroys()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				var due = destroyQueue.FindAll(d => d.at <= time + 1e-6);
				if (due.Count == 0) return;
				destroyQueue.RemoveAll(d => d.at <= time + 1e-6);
				foreach (var d in due) DestroyNow(d.obj);
			}
		}
		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject g) DestroyGameObject(g);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
			else if (obj is Component c) DestroyComponent(c);
			else obj.destroyed = true;
		}
		static void DestroyGameObject(GameObject g)
		{
			var all = new List<GameObject>();
			void Collect(GameObject x) { all.Add(x); foreach (var ch in x.transform.children.ToArray()) Collect(ch.gameObject); }
			Collect(g);
			foreach (var x in all) x.dying = true;
			foreach (var x in all)
				foreach (var c in x.components.ToArray())
					if (c.live && !c.destroyed) { c.live = false; c.EngineDisable(); }
			foreach (var x in all)
				foreach (var c in x.components.ToArray())
					if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			foreach (var x in all)
				foreach (var c in x.components.ToArray())
					if (c.awoken && !c.destroyed) { c.awoken = false; c.EngineDestroy(); }
			foreach (var x in all)
			{
				x.destroyed = true;
				foreach (var c in x.components) c.destroyed = true;
			}
			var p = g.transform.parentT;
			if (p is not null) { p.children.Remove(g.transform); g.transform.parentT = null; }
			else roots.Remove(g);
		}
		static void DestroyComponent(Component c)
		{
			if (c.live) { c.live = false; c.EngineDisable(); }
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			if (c.awoken) { c.awoken = false; c.EngineDestroy(); }
			c.destroyed = true;
			c.go?.components.Remove(c);
		}
	}
}
