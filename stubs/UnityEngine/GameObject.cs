// Stand-in for the Unity engine (plain code, not Unity's): GameObject with components, activity, tags, messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad, dying;
		internal readonly bool isAsset;
		bool activeFlag = true;
		readonly Transform trans;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.AssetMode;
			trans = new Transform();
			trans.go = this;
			this.components.Add(trans);
			Engine.OnGameObjectCreated(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform => trans;
		/// <summary>
		/// This stub accepts any int, whereas Unity allows only layers 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any non-empty string is taken as a tag, and null or empty becomes "Untagged". Unity
		/// throws for a tag that is not defined in its tag list, both here and in
		/// FindGameObjectWithTag.
		/// </summary>
		public string tag { get => tagName; set => tagName = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		public bool CompareTag(string tag) => tagName == tag;

		public bool activeSelf => activeFlag;
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (var t = trans; t != null; t = t.parent) if (!t.gameObject.activeFlag) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Engine.Refresh(this);
		}

		// ---- components
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			// Unity throws a MissingReferenceException in this case rather than an
			// InvalidOperationException.
			if (destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			Engine.RefreshComponent(c);
			return c;
		}
		internal void AttachCopy(Component c) { c.go = this; components.Add(c); }

		public T GetComponent<T>() { var c = GetComponent(typeof(T)); return c == null ? default : (T)(object)c; }
		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() => Collect<T>(this, false, true, false).ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(this, true, includeInactive, false).ToArray();

		static List<T> Collect<T>(GameObject root, bool deep, bool includeInactive, bool firstOnly, Type type = null)
		{
			type ??= typeof(T);
			var result = new List<T>();
			void Walk(GameObject g)
			{
				if (firstOnly && result.Count > 0) return;
				if (includeInactive || g.activeInHierarchy)
					foreach (var c in g.components)
						if (!c.destroyed && type.IsInstanceOfType(c)) { result.Add((T)(object)c); if (firstOnly) return; }
				if (deep) foreach (var ch in g.trans.children.ToArray()) Walk(ch.gameObject);
			}
			Walk(root);
			return result;
		}

		// ---- messages (delivered to every MonoBehaviour of an active object, also disabled ones)
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(this, methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static bool Deliver(GameObject g, string methodName, object value)
		{
			if (!g.activeInHierarchy) return false;
			bool any = false;
			foreach (var c in g.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				var m = ScriptInfo.FindMessage(c.GetType(), methodName, value);
				if (m == null) continue;
				any = true;
				var ps = m.GetParameters();
				Engine.Guard(() => m.Invoke(c, ps.Length == 0 ? null : new[] { value }), c);
			}
			return any;
		}

		// ---- finding live scene objects
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var g in Engine.AllLiveGameObjects()) if (g.activeInHierarchy && g.tagName == tag) return g;
			return null;
		}
	}
}
