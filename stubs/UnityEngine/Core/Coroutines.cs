// Stand-in for the Unity engine (UnityEngine): coroutines, yield instructions and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			Frame,
			Seconds,
			EndOfFrame,
			Fixed,
			Routine
		}

		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		internal readonly List<IEnumerator> stack = new List<IEnumerator>();
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal Wait wait;
		internal float until;
		internal int yieldFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Add(routine);
		}
	}

	internal static class Scheduler
	{
		sealed class InvokeEntry
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due;
		}

		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

		internal static void Clear()
		{
			running.Clear();
			invokes.Clear();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			running.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack[co.stack.Count - 1];
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					EngineHost.ReportException(e);
					Finish(co);
					return;
				}
				if (co.done)
				{
					return;
				}
				if (!moved)
				{
					co.stack.RemoveAt(co.stack.Count - 1);
					if (co.stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				co.yieldFrame = Time.frames;
				if (y is WaitForSeconds w)
				{
					co.wait = Coroutine.Wait.Seconds;
					co.until = Time.time + w.seconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					co.wait = Coroutine.Wait.EndOfFrame;
				}
				else if (y is WaitForFixedUpdate)
				{
					co.wait = Coroutine.Wait.Fixed;
				}
				else if (y is Coroutine other)
				{
					if (other.done)
					{
						co.wait = Coroutine.Wait.Frame;
					}
					else
					{
						co.wait = Coroutine.Wait.Routine;
						other.waiters.Add(co);
					}
				}
				else if (y is IEnumerator nested)
				{
					co.stack.Add(nested);
					continue;
				}
				else
				{
					co.wait = Coroutine.Wait.Frame;
				}
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			running.Remove(co);
			foreach (Coroutine w in co.waiters.ToArray())
			{
				if (!w.done && w.wait == Coroutine.Wait.Routine)
				{
					Step(w);
				}
			}
			co.waiters.Clear();
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (ReferenceEquals(co.owner, owner) && match(co))
				{
					co.done = true;
					running.Remove(co);
				}
			}
		}

		// Deactivation or destruction: the object's coroutines and Invokes end.
		internal static void StopAll(MonoBehaviour owner)
		{
			if (owner is null)
			{
				return;
			}
			Stop(owner, c => true);
			invokes.RemoveAll(e => ReferenceEquals(e.owner, owner));
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (!co.done && ready(co))
				{
					Step(co);
				}
			}
		}

		internal static void ResumeFixed()
		{
			Resume(co => co.wait == Coroutine.Wait.Fixed);
		}

		internal static void ResumeFrame()
		{
			int frame = Time.frames;
			Resume(co => co.yieldFrame < frame && (co.wait == Coroutine.Wait.Frame || (co.wait == Coroutine.Wait.Seconds && Time.time >= co.until)));
		}

		internal static void ResumeEndOfFrame()
		{
			Resume(co => co.wait == Coroutine.Wait.EndOfFrame);
		}

		// Invoke

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			// A method taking one parameter passes this check here and is later called with null;
			// Unity's Invoke calls only methods without parameters and logs an error for others.
			if (MessageCache.Find(owner.GetType(), method) is null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time });
		}

		internal static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.due > Time.time || !invokes.Remove(e))
				{
					continue;
				}
				if (!e.owner.destroyed)
				{
					EngineHost.Call(e.owner, e.method);
				}
			}
		}
	}
}
