// Stand-in for the Unity engine (plain code, not Unity's): Instantiate, copying what Unity serializes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null) return CloneAsset(original);
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			Engine.deferDepth++;
			try
			{
				copy = CopyTree(src, null, map);
				copy.name = src.name + "(Clone)";
				foreach (var pair in map)
					if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
				Transform t = copy.transform, st = src.transform;
				if (parent is not null)
				{
					t.SetParent(parent, false);
					if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
					else if (worldSpace) { t.position = st.position; t.rotation = st.rotation; }
				}
				else
				{
					t.localPosition = pos ?? st.position;
					t.localRotation = rot ?? st.rotation;
				}
			}
			finally { Engine.deferDepth--; }
			Engine.Refresh(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name);
			g.SetActive(src.activeSelf);
			g.tag = src.tag;
			g.layer = src.layer;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.CopyLocal(src.transform);
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.AttachCopy(n);
				map[c] = n;
			}
			if (parent is not null) g.transform.SetParent(parent, false);
			foreach (var ch in src.transform.children.ToArray()) CopyTree(ch.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Transform) return;
			for (var t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
					if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			dst.EngineCopyFrom(src);
		}

		static Object CloneAsset(Object original)
		{
			var o = original.CloneObject();
			o.name = original.name + "(Clone)";
			return o;
		}

		internal static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
			&& IsSerializableType(f.FieldType);

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsPointer) return false;
			if (t.Assembly == typeof(object).Assembly) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}
		static bool IsElement(Type e) => !e.IsArray && !IsList(e) && IsSerializableType(e);
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
			var t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (IsList(t))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
				return n;
			}
			if (depth > 10) return null;
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (var f in bt.GetFields(Fields))
					if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			return copy;
		}
	}
}
