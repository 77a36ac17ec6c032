// Stand-in for DOTween (Demigiant): a small working tween engine, only the members this game calls.
// This file: the DOTween entry point, its enums and delegates, and the component that advances the tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>The component DOTween puts on its own DontDestroyOnLoad object; it advances every tween once a frame.</summary>
	public sealed class DOTweenComponent : MonoBehaviour
	{
		void Update() { TweenManager.Update(Time.deltaTime); }
	}

	/// <summary>The list of playing top-level tweens (tweens inside a sequence are driven by the sequence).</summary>
	internal static class TweenManager
	{
		static readonly List<Tween> active = new List<Tween>();
		static DOTweenComponent component;

		internal static void EnsureComponent()
		{
			if (component != null) return;
			// A lost component means the engine was reset: the old tweens belong to a world that is gone.
			active.Clear();
			GameObject go = new GameObject("[DOTween]");
			UnityEngine.Object.DontDestroyOnLoad(go);
			component = go.AddComponent<DOTweenComponent>();
		}

		internal static void Add(Tween t)
		{
			EnsureComponent();
			t.createdFrame = Time.frameCount;
			active.Add(t);
		}

		internal static void Update(float dt)
		{
			int frame = Time.frameCount;
			Tween[] snapshot = active.ToArray();
			foreach (Tween t in snapshot) {
				// A tween starts advancing on the frame after the one that made it.
				if (!t.isActive || t.isSequenced || !t.isPlaying || t.createdFrame == frame) continue;
				t.Tick(dt);
			}
			active.RemoveAll(t => !t.isActive || t.isSequenced);
		}

		internal static int KillByTarget(object target, bool complete)
		{
			int n = 0;
			foreach (Tween t in active.ToArray()) {
				if (!t.isActive || t.isSequenced || !SameTarget(t.target, target)) continue;
				t.DoKill(complete);
				n++;
			}
			active.RemoveAll(t => !t.isActive);
			return n;
		}

		static bool SameTarget(object a, object b)
		{
			if (ReferenceEquals(a, null)) return false;
			return a is UnityEngine.Object ? ReferenceEquals(a, b) : a.Equals(b);
		}
	}
}

namespace DG.Tweening
{
	using DG.Tweening.Core;

	public delegate void TweenCallback();

	public enum Ease { Unset, Linear, OutQuad, InOutQuad, InBack, OutBack }
	public enum LoopType { Restart, Yoyo }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Full3D }
	public enum RotateMode { Fast }
	public enum LogBehaviour { ErrorsOnly }

	public static class DOTween
	{
		/// <summary>Creates DOTween's updater object; tweens made before Init create it themselves.</summary>
		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			TweenManager.EnsureComponent();
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return ValueTweener<float>.Create(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, null);
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return ValueTweener<int>.Create(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t, MidpointRounding.AwayFromZero), null);
		}

		/// <summary>An empty sequence; tweens appended to it play one after another.</summary>
		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			TweenManager.Add(s);
			return s;
		}

		/// <summary>Kills every playing tween whose target is the given object; returns how many.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			if (targetOrId == null) return 0;
			return TweenManager.KillByTarget(targetOrId, complete);
		}
	}
}
