// Stand-in for DOTween (Demigiant): a small working tween engine, only the members this game calls.
// This file: the chained settings, the control calls and the Transform/SpriteRenderer shortcuts.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.delayElapsed == 0 && t.elapsed == 0) t.delay = Math.Max(0f, delay);
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null) t.ease = ease;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t != null && !t.isSequenced) t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null && !t.isSequenced) { t.SetLoops(loops); t.loopType = loopType; }
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onComplete = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onUpdate = action;
			return t;
		}

		/// <summary>Plays from the given value to the current one; the target jumps to the given value at once, as in DOTween.</summary>
		public static T From<T>(this T t) where T : Tweener
		{
			if (t != null) t.SetFrom();
			return t;
		}

		/// <summary>Adds a tween at the end of the sequence; from then on the sequence drives it.</summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null && s.isActive && !s.isStartedUp) s.DoAppend(t);
			return s;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>Jumps to the end value and fires OnComplete; no effect on infinite loops.</summary>
		public static void Complete(this Tween t) { if (t != null) t.DoComplete(); }

		public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null && t.isActive) t.isPlaying = false;
			return t;
		}

		/// <summary>Goes back to the start value (and the delay, by default) and plays.</summary>
		public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1) { if (t != null) t.DoRestart(includeDelay, changeDelayTo); }

		public static bool IsPlaying(this Tween t) { return t != null && t.isActive && t.isPlaying; }
	}

	public static class ShortcutExtensions
	{
		static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

		static Tweener Vector3Tween(Transform target, Core.DOGetter<Vector3> getter, Core.DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return ValueTweener<Vector3>.Create(getter, setter, endValue, duration, Lerp, target);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector3Tween(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return ValueTweener<float>.Create(() => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, Lerp, target);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector3Tween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return ValueTweener<float>.Create(() => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, Lerp, target);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Vector3Tween(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		/// <summary>RotateMode.Fast: each Euler angle turns the short way round.</summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return ValueTweener<Vector3>.Create(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration,
				(a, b, t) => new Vector3(a.x + ShortAngle(a.x, b.x) * t, a.y + ShortAngle(a.y, b.y) * t, a.z + ShortAngle(a.z, b.z) * t), target);
		}

		static float ShortAngle(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f) d -= 360f;
			if (d < -180f) d += 360f;
			return d;
		}

		/// <summary>Moves the local position from where it is through the waypoints.</summary>
		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
		{
			return PathTweener.Create(() => target.localPosition, v => target.localPosition = v, path, duration, pathType, target);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return ValueTweener<float>.Create(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerp, target);
		}
	}
}
