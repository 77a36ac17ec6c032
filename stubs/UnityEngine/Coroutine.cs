// Stand-in for the Unity engine (plain code, not Unity's): coroutines, yield instructions, async operations.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		bool done;
		internal int readyFrame = -1;
		internal AsyncOperation() { }
		internal AsyncOperation(bool nextFrame) { readyFrame = Engine.frame + 1; }
		internal void MarkDone() => done = true;
		public bool isDone => done || (readyFrame >= 0 && Engine.frame >= readyFrame);
		/// <summary>
		/// Until done, progress is fixed at 0.9 in this stub, whereas Unity's value rises from 0 as
		/// the operation loads.
		/// </summary>
		public float progress => isDone ? 1f : 0.9f;
	}

	public class ResourceRequest : AsyncOperation
	{
		readonly Object loaded;
		internal ResourceRequest(Object asset) : base(true) { loaded = asset; }
		public Object asset => loaded;
	}

	public sealed class Coroutine : YieldInstruction
	{
		enum Wait { NextFrame, Seconds, EndOfFrame, Async, Nested }
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool finished;
		Wait wait;
		int waitFrame;
		bool waitedInEndPhase;
		double until;
		AsyncOperation op;
		readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool Ready(bool endPhase)
		{
			switch (wait)
			{
				case Wait.NextFrame: return !endPhase && Engine.frame > waitFrame;
				case Wait.Seconds: return !endPhase && Engine.frame > waitFrame && Engine.time >= until - 1e-5;
				case Wait.EndOfFrame: return endPhase && (!waitedInEndPhase || Engine.frame > waitFrame);
				case Wait.Async: return !endPhase && Engine.frame > waitFrame && op.isDone;
				default: return false;
			}
		}

		/// <summary>Runs the routine to its next yield and records what it waits for.</summary>
		internal void Resume()
		{
			while (!finished)
			{
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, owner); more = false; }
				if (finished) return;
				if (!more) { Finish(); return; }
				object y = routine.Current;
				waitFrame = Engine.frame;
				waitedInEndPhase = Engine.endOfFrame;
				switch (y)
				{
					case WaitForSeconds w: wait = Wait.Seconds; until = Engine.time + w.seconds; return;
					case WaitForEndOfFrame _: wait = Wait.EndOfFrame; return;
					case AsyncOperation a: wait = Wait.Async; op = a; return;
					case Coroutine c:
						if (c.finished) continue;
						wait = Wait.Nested; c.waiters.Add(this); return;
					case IEnumerator e:
						var n = owner.StartCoroutine(e);
						if (n == null || n.finished) continue;
						wait = Wait.Nested; n.waiters.Add(this); return;
					default: wait = Wait.NextFrame; return;
				}
			}
		}

		void Finish()
		{
			finished = true;
			owner.coroutines.Remove(this);
			foreach (var w in waiters.ToArray())
				if (!w.finished && !w.owner.destroyed) w.Resume();
			waiters.Clear();
		}

		internal void Stop()
		{
			finished = true;
			owner.coroutines.Remove(this);
		}
	}
}
