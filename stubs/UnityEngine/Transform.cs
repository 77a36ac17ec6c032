// Stand-in for the Unity engine (plain code, not Unity's): Transform with parent/children and local/world placement.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => parentT is not null ? parentT.TransformPoint(lp) : lp;
			set => lp = parentT is not null ? parentT.InverseTransformPoint(value) : value;
		}
		public Quaternion rotation
		{
			get => parentT is not null ? parentT.rotation * lr : lr;
			set => lr = parentT is not null ? Quaternion.Inverse(parentT.rotation) * value : value;
		}
		/// <summary>
		/// Scale is multiplied per axis from the parents and rotation is ignored; Unity derives
		/// lossyScale from the world matrix, so the two differ under a rotated parent with
		/// non-uniform scale.
		/// </summary>
		public Vector3 lossyScale => parentT is not null ? Vector3.Scale(parentT.lossyScale, ls) : ls;

		/// <summary>Local point of this transform to world space.</summary>
		public Vector3 TransformPoint(Vector3 p)
		{
			for (var t = this; t is not null; t = t.parentT) p = t.lp + t.lr * Vector3.Scale(t.ls, p);
			return p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT is not null) p = parentT.InverseTransformPoint(p);
			p = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		// ---- hierarchy
		public Transform parent { get => parentT; set => SetParent(value, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT)) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("Can't make a transform a child of itself or of its own child"); return; }
			Vector3 wp = position, wsc = lossyScale;
			Quaternion wr = rotation;
			var old = parentT;
			if (old is not null) old.children.Remove(this);
			parentT = p;
			if (p is not null) p.children.Add(this);
			Engine.OnParentChanged(go, old, p);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				var ps = p is not null ? p.lossyScale : Vector3.one;
				ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z));
			}
			Engine.Refresh(go);
		}
		public Transform root { get { var t = this; while (t.parentT is not null) t = t.parentT; return t; } }
		public int childCount => children.Count;
		/// <summary>
		/// An index out of range throws the List's ArgumentOutOfRangeException here, where Unity
		/// throws its own out-of-bounds exception.
		/// </summary>
		public Transform GetChild(int index) => children[index];
		public bool IsChildOf(Transform p)
		{
			for (var t = this; t is not null; t = t.parentT) if (t == p) return true;
			return false;
		}
		/// <summary>A child by name, or by a path of names separated by '/'; inactive children too.</summary>
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.children) if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		internal void CopyLocal(Transform o) { lp = o.lp; lr = o.lr; ls = o.ls; }
	}
}
