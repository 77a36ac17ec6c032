// Stand-in for the Unity engine (plain code, not Unity's): Component, Behaviour, MonoBehaviour and the script method lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		// lifecycle state, driven by Engine
		internal bool awoken, live, started;

		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }

		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();

		// hooks for the engine's own components and for scripts
		internal virtual bool EnabledFlag => true;
		internal virtual bool HasLifecycle => false;
		internal virtual void EngineAwake() { }
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
		internal virtual void EngineDestroy() { }
		internal virtual void EngineTick(float dt) { }
		internal virtual void EngineCopyFrom(Component original) { }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set { if (m_Enabled == value) return; m_Enabled = value; Engine.RefreshComponent(this); }
		}
		internal override bool EnabledFlag => m_Enabled;
		internal override bool HasLifecycle => true;
	}

	public class MonoBehaviour : Behaviour
	{
		ScriptInfo info;
		internal ScriptInfo Info => info ??= ScriptInfo.Get(GetType());
		Action update, lateUpdate, onGUI;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal override void EngineAwake() => Call(Info.Awake);
		internal override void EngineEnable() => Call(Info.OnEnable);
		internal override void EngineDisable() => Call(Info.OnDisable);
		internal override void EngineDestroy() => Call(Info.OnDestroy);
		internal void CallStart()
		{
			var m = Info.Start;
			if (m == null) return;
			if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
				Engine.Guard(() => { var e = (IEnumerator)m.Invoke(this, null); if (e != null) StartCoroutine(e); }, this);
			else Call(m);
		}
		internal void CallUpdate() { if (Info.Update != null) Engine.Guard(update ??= Bind(Info.Update), this); }
		internal void CallLateUpdate() { if (Info.LateUpdate != null) Engine.Guard(lateUpdate ??= Bind(Info.LateUpdate), this); }
		internal void CallOnGUI() { if (Info.OnGUI != null) Engine.Guard(onGUI ??= Bind(Info.OnGUI), this); }
		void Call(MethodInfo m) { if (m != null) Engine.Guard(() => m.Invoke(this, null), this); }
		Action Bind(MethodInfo m) => m.ReturnType == typeof(void) ? (Action)Delegate.CreateDelegate(typeof(Action), this, m) : () => m.Invoke(this, null);

		// ---- coroutines
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (destroyed || go is null || go.isAsset || go.dying || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			coroutines.Add(c);
			Engine.AddCoroutine(c);
			c.Resume();
			return c;
		}
		public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }

		public static void print(object message) => Debug.Log(message);
	}

	/// <summary>The script methods the engine calls, found by name on the class and its bases (any visibility).</summary>
	internal sealed class ScriptInfo
	{
		public MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, OnGUI, OnDestroy;
		static readonly Dictionary<Type, ScriptInfo> cache = new Dictionary<Type, ScriptInfo>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> messages = new Dictionary<(Type, string, Type), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static ScriptInfo Get(Type t)
		{
			if (cache.TryGetValue(t, out var i)) return i;
			i = new ScriptInfo
			{
				Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), OnDisable = Find(t, "OnDisable"), Start = Find(t, "Start"),
				Update = Find(t, "Update"), LateUpdate = Find(t, "LateUpdate"), OnGUI = Find(t, "OnGUI"), OnDestroy = Find(t, "OnDestroy"),
			};
			cache[t] = i;
			return i;
		}
		static MethodInfo Find(Type t, string name)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) return m;
			return null;
		}
		/// <summary>A method for SendMessage: one parameter that takes the value, or none.</summary>
		public static MethodInfo FindMessage(Type t, string name, object value)
		{
			var key = (t, name, value?.GetType());
			if (messages.TryGetValue(key, out var found)) return found;
			MethodInfo none = null, one = null;
			for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
			{
				foreach (var m in bt.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					var ps = m.GetParameters();
					if (ps.Length == 1 && one == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
					if (ps.Length == 0 && none == null) none = m;
				}
			}
			found = value == null ? none ?? one : one ?? none;
			messages[key] = found;
			return found;
		}
	}
}
