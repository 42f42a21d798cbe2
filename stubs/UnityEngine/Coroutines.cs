// Part of the stand-in for the Unity engine: coroutines and the yield instructions they wait on.
// StartCoroutine runs a routine to its first yield at once; then it resumes after Update on a later
// frame (null, WaitForSecondsRealtime in unscaled time), or when a yielded Coroutine ends. A yielded
// IEnumerator runs nested in the same coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSecondsRealtime
	{
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
	}

	public sealed class Coroutine
	{
		internal enum Wait { NextFrame, Realtime, Coroutine }

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;   // the enumerator it was started with
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal bool done;
		internal Wait wait;
		internal double until;      // for Realtime
		internal int frame;         // frame in which it yielded

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new System.NullReferenceException("routine is null");
			if (owner.owner == null || !owner.owner.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine);
			running.Add(c);
			Advance(c);
			return c;
		}

		// Only the coroutine started with this very enumerator object stops.
		internal static void Stop(MonoBehaviour owner, IEnumerator routine) =>
			End(running.FindAll(c => c.owner == owner && ReferenceEquals(c.routine, routine)));

		internal static void StopAll(MonoBehaviour owner) => End(running.FindAll(c => c.owner == owner));

		internal static void StopAllOn(GameObject go) => End(running.FindAll(c => c.owner.owner == go));

		internal static void Clear() => running.Clear();

		// Ends the coroutines; those that waited on them go on.
		static void End(List<Coroutine> list)
		{
			foreach (Coroutine c in list)
			{
				c.done = true;
				running.Remove(c);
			}
			foreach (Coroutine c in list) WakeWaiters(c);
		}

		static void WakeWaiters(Coroutine c)
		{
			foreach (Coroutine w in c.waiters.ToArray())
				if (!w.done) Advance(w);
			c.waiters.Clear();
		}

		// Called after Update: resumes what waits no longer.
		internal static void Resume()
		{
			foreach (Coroutine c in running.ToArray())
				if (!c.done && Ready(c)) Advance(c);
		}

		static bool Ready(Coroutine c)
		{
			if (Time.frameCount <= c.frame) return false;
			switch (c.wait)
			{
				case Coroutine.Wait.NextFrame: return true;
				case Coroutine.Wait.Realtime: return Time.unscaledTimeExact >= c.until - 1e-6;
				default: return false;
			}
		}

		// Runs the coroutine up to its next yield (through nested enumerators).
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Engine.ReportError(e);
					End(new List<Coroutine> { c });
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						End(new List<Coroutine> { c });
						return;
					}
					continue;
				}
				c.frame = Time.frameCount;
				switch (top.Current)
				{
					case Coroutine other:
						if (other.done) continue;
						c.wait = Coroutine.Wait.Coroutine;
						other.waiters.Add(c);
						return;
					case IEnumerator nested:
						c.stack.Push(nested);
						continue;
					case WaitForSecondsRealtime w:
						c.wait = Coroutine.Wait.Realtime;
						c.until = Time.unscaledTimeExact + w.waitTime;
						return;
					default:
						c.wait = Coroutine.Wait.NextFrame;
						return;
				}
			}
		}
	}
}
