// Stand-in for DOTween (Demigiant): a small working tween engine, only the members this game calls.
// This file: Tween, Tweener, Sequence, the value and path tweeners behind them, and the eases.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
	/// <summary>
	/// A tween's clock: a delay, then `loops` passes of `duration` (-1 = forever). The start value is read when
	/// the delay ends (From() reads it at once instead). A tween whose target object is destroyed dies silently.
	/// </summary>
	public abstract class Tween
	{
		public object target;
		internal float duration, delay, delayElapsed, elapsed;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete, onUpdate;
		internal bool isActive = true, isPlaying = true, isStartedUp, isComplete, isSequenced, nestedCompleteFired;
		internal int createdFrame;

		internal Tween() { }

		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
		internal float NestedSpan { get { return delay + duration * Math.Max(loops, 1); } }

		internal abstract void Startup();
		internal abstract void Evaluate(float loopTime, int loopIndex);

		internal virtual bool TargetDestroyed()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return !ReferenceEquals(o, null) && o == null;
		}

		/// <summary>Puts the tween at `e` seconds after its delay; true when that is its very end.</summary>
		internal bool Goto(float e)
		{
			if (!isStartedUp) { isStartedUp = true; Startup(); }
			bool end = duration <= 0 || (loops >= 0 && e >= FullDuration);
			int loopIndex; float lt;
			if (end) { e = Math.Min(e, FullDuration); loopIndex = Math.Max(loops, 1) - 1; lt = duration; }
			else { loopIndex = (int)(e / duration); lt = Math.Min(e - loopIndex * duration, duration); }
			elapsed = e;
			if (loopType == LoopType.Yoyo && (loopIndex & 1) == 1) lt = duration - lt;
			Evaluate(lt, loopIndex);
			return end;
		}

		/// <summary>Runs an action that touches the tweened object; an error kills the tween (DOTween's safe mode) and is
		/// logged as a script exception, unless the target is gone.</summary>
		internal bool Guard(Action action)
		{
			try { action(); return true; }
			catch (Exception ex) {
				isActive = false;
				if (!TargetDestroyed()) Debug.LogException(ex);
				return false;
			}
		}

		/// <summary>An error in a callback is logged as a script exception; the other tweens go on.</summary>
		internal static void Fire(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception ex) { Debug.LogException(ex); }
		}

		/// <summary>One frame for a top-level tween.</summary>
		internal void Tick(float dt)
		{
			if (TargetDestroyed()) { isActive = false; return; }
			if (delayElapsed < delay) {
				delayElapsed += dt;
				if (delayElapsed < delay) return;
				dt = delayElapsed - delay;
				delayElapsed = delay;
			}
			bool end = false;
			if (!Guard(() => end = Goto(elapsed + dt))) return;
			Fire(onUpdate);
			if (end && isActive) { isComplete = true; isPlaying = false; Fire(onComplete); isActive = false; }
		}

		/// <summary>Drives a tween inside a sequence: `t` counts from the start of its slot (its own delay first).</summary>
		internal void GotoNested(float t)
		{
			if (!isActive) return;
			if (t < delay) {
				if (isStartedUp && elapsed != 0) Goto(0);
				nestedCompleteFired = false;
				return;
			}
			bool end = Goto(t - delay);
			Fire(onUpdate);
			if (!end) nestedCompleteFired = false;
			else if (!nestedCompleteFired) { nestedCompleteFired = true; Fire(onComplete); }
		}

		internal void DoComplete()
		{
			if (!isActive || loops < 0) return;
			delayElapsed = delay;
			if (!Guard(() => Goto(FullDuration))) return;
			isComplete = true; isPlaying = false;
			Fire(onComplete);
			isActive = false;
		}

		internal void DoKill(bool complete)
		{
			if (complete) DoComplete();
			isActive = false;
		}

		internal void DoRestart(bool includeDelay, float changeDelayTo)
		{
			if (!isActive) return;
			if (changeDelayTo >= 0) delay = changeDelayTo;
			delayElapsed = includeDelay ? 0 : delay;
			if (isStartedUp) Guard(() => Goto(0)); else elapsed = 0;
			isComplete = false; isPlaying = true;
		}
	}

	public abstract class Tweener : Tween
	{
		internal Tweener() { }
		/// <summary>Turns the tween around: the given end value becomes the start, the current value the end.</summary>
		internal abstract void SetFrom();
	}

	/// <summary>Tweens appended one after another, looped as a whole.</summary>
	public sealed class Sequence : Tween
	{
		readonly List<Tween> children = new List<Tween>();
		readonly List<float> starts = new List<float>();

		internal Sequence() { ease = Ease.Linear; }

		internal void DoAppend(Tween t)
		{
			if (t == null || !t.isActive || t.isSequenced || t == this) return;
			t.isSequenced = true;
			t.isPlaying = true;
			if (t.loops < 0) t.loops = 1;
			children.Add(t);
			starts.Add(duration);
			duration += t.NestedSpan;
		}

		internal override void Startup() { }

		internal override bool TargetDestroyed()
		{
			if (base.TargetDestroyed()) return true;
			foreach (Tween c in children) if (c.isActive && c.TargetDestroyed()) return true;
			return false;
		}

		internal override void Evaluate(float lt, int loopIndex)
		{
			if (duration > 0 && ease != Ease.Linear && ease != Ease.Unset) lt = EaseFunctions.Evaluate(ease, lt / duration) * duration;
			// Slots not reached yet go back to their start, last first; then the reached ones play in order.
			for (int i = children.Count - 1; i >= 0; i--) if (lt < starts[i]) children[i].GotoNested(lt - starts[i]);
			for (int i = 0; i < children.Count; i++) if (lt >= starts[i]) children[i].GotoNested(Math.Min(lt - starts[i], children[i].NestedSpan));
		}
	}

	/// <summary>A tween of one value of type T between its start and end, through a getter and a setter.</summary>
	internal sealed class ValueTweener<T> : Tweener
	{
		DOGetter<T> getter;
		DOSetter<T> setter;
		T startValue, endValue;
		Func<T, T, float, T> lerp;

		internal static ValueTweener<T> Create(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, object target)
		{
			ValueTweener<T> t = new ValueTweener<T>();
			t.getter = getter; t.setter = setter; t.endValue = endValue; t.lerp = lerp;
			t.duration = Math.Max(0f, duration);
			t.target = target;
			TweenManager.Add(t);
			return t;
		}

		internal override void Startup() { startValue = getter(); }

		internal override void SetFrom()
		{
			if (isStartedUp || !isActive) return;
			Guard(() => {
				isStartedUp = true;
				T current = getter();
				startValue = endValue;
				endValue = current;
				setter(startValue);
			});
		}

		internal override void Evaluate(float lt, int loopIndex)
		{
			float f = duration > 0 ? lt / duration : 1f;
			setter(lerp(startValue, endValue, EaseFunctions.Evaluate(ease, f)));
		}
	}

	/// <summary>A tween along waypoints, starting from the current value; CatmullRom bends through them, Linear goes straight.</summary>
	internal sealed class PathTweener : Tweener
	{
		DOGetter<Vector3> getter;
		DOSetter<Vector3> setter;
		Vector3[] waypoints, points;
		float[] cumulative;
		PathType pathType;

		internal static PathTweener Create(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] waypoints, float duration, PathType pathType, object target)
		{
			PathTweener t = new PathTweener();
			t.getter = getter; t.setter = setter; t.pathType = pathType;
			t.waypoints = waypoints == null ? new Vector3[0] : (Vector3[])waypoints.Clone();
			t.duration = Math.Max(0f, duration);
			t.target = target;
			TweenManager.Add(t);
			return t;
		}

		internal override void Startup()
		{
			points = new Vector3[waypoints.Length + 1];
			points[0] = getter();
			Array.Copy(waypoints, 0, points, 1, waypoints.Length);
			cumulative = new float[points.Length];
			for (int i = 1; i < points.Length; i++) cumulative[i] = cumulative[i - 1] + (points[i] - points[i - 1]).magnitude;
		}

		internal override void SetFrom() { }

		internal override void Evaluate(float lt, int loopIndex)
		{
			if (points.Length == 1) { setter(points[0]); return; }
			float f = EaseFunctions.Evaluate(ease, duration > 0 ? lt / duration : 1f);
			float total = cumulative[cumulative.Length - 1];
			float dist = f * total;
			int seg = 0;
			while (seg < points.Length - 2 && dist > cumulative[seg + 1]) seg++;
			float len = cumulative[seg + 1] - cumulative[seg];
			float u = len > 0 ? (dist - cumulative[seg]) / len : (f >= 1 ? 1 : 0);
			Vector3 p1 = points[seg], p2 = points[seg + 1];
			if (pathType == PathType.Linear) { setter(p1 + (p2 - p1) * u); return; }
			Vector3 p0 = points[Math.Max(seg - 1, 0)], p3 = points[Math.Min(seg + 2, points.Length - 1)];
			float u2 = u * u, u3 = u2 * u;
			setter((p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * u2 + (p1 * 3f - p0 - p2 * 3f + p3) * u3) * 0.5f);
		}
	}

	internal static class EaseFunctions
	{
		const float Overshoot = 1.70158f;

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease) {
				case Ease.Linear: return t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
				case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
				case Ease.OutBack: { float s = t - 1f; return s * s * ((Overshoot + 1f) * s + Overshoot) + 1f; }
				default: return -t * (t - 2f); // OutQuad, DOTween's default
			}
		}
	}
}
