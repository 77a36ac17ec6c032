// Stand-in for the Unity engine (plain code, not Unity's): Object with Unity's null rules, Instantiate, Destroy.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		internal int instanceId = nextId++;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get => objName; set => objName = value ?? ""; }
		/// <summary>Copy of a plain asset (not a GameObject or Component) for Instantiate.</summary>
		internal virtual Object CloneObject() { var o = (Object)MemberwiseClone(); o.instanceId = nextId++; return o; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : (o == null && destroyed);
		public override int GetHashCode() => instanceId;
		public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

		// Instantiate: copies what Unity serializes (see Cloner).
		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

		/// <summary>Destroys at the end of the frame (or after t seconds).</summary>
		public static void Destroy(Object obj, float t = 0f) => Engine.QueueDestroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			// The flag is set on the hierarchy's root, so a child object keeps its whole tree.
			// Unity instead warns and ignores DontDestroyOnLoad for objects that are not roots.
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var o in Engine.AllLiveComponentsAndObjects(typeof(T), false)) return (T)o;
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
