// Stand-in for the Unity engine (plain code, not Unity's): Object with Unity's null rules, Instantiate, Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		internal int instanceId = nextId++;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get => objName; set => objName = value ?? ""; }
		public int GetInstanceID() => instanceId;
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
		public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

		/// <summary>Destroys at the end of the frame (or after t seconds).</summary>
		public static void Destroy(Object obj, float t = 0f) => Engine.QueueDestroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var o in Engine.AllLiveComponentsAndObjects(typeof(T), false)) return (T)o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var o in Engine.AllLiveComponentsAndObjects(typeof(T), false)) list.Add((T)o);
			return list.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
}
