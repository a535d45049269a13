// Stand-in for Unity's Coroutine, YieldInstruction and WaitForSeconds (Unity does not run here), and the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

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

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool finished;
		internal double resumeTime = -1;
		internal Coroutine waitingFor;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal int lastRunFrame = -1;
	}

	// Runs coroutines the way Unity does: started at once up to the first yield, resumed once a frame after Update.
	internal static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (!owner.gameObject.activeInHierarchy || owner.isDestroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.methodName = methodName;
			running.Add(c);
			Advance(c);
			return c;
		}

		internal static Coroutine StartByName(MonoBehaviour owner, string methodName, object value)
		{
			MethodInfo method = Messages.FindMethod(owner.GetType(), methodName, value != null ? 1 : 0);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
			IEnumerator routine = (IEnumerator)method.Invoke(owner, args);
			return Start(owner, routine, methodName);
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.owner == (object)owner && !c.finished && match(c))
				{
					c.finished = true;
					running.Remove(c);
				}
			}
		}

		internal static void StopAllOn(MonoBehaviour owner)
		{
			Stop(owner, c => true);
		}

		// Runs the routine up to its next yield and records what it waits for.
		internal static void Advance(Coroutine c)
		{
			while (true)
			{
				bool more;
				c.lastRunFrame = EngineLoop.frameCount;
				try
				{
					more = c.routine.MoveNext();
				}
				catch (Exception e)
				{
					EngineLoop.ReportException(e);
					more = false;
				}
				if (c.finished)
				{
					return;
				}
				if (!more)
				{
					Finish(c);
					return;
				}
				object current = c.routine.Current;
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null)
				{
					c.resumeTime = EngineLoop.time + wait.seconds;
					return;
				}
				Coroutine child = current as Coroutine;
				IEnumerator nested = current as IEnumerator;
				if (nested != null)
				{
					child = Start(c.owner, nested, null);
				}
				if (child != null)
				{
					if (child.finished)
					{
						continue;
					}
					c.waitingFor = child;
					child.waiters.Add(c);
				}
				return;
			}
		}

		private static void Finish(Coroutine c)
		{
			c.finished = true;
			running.Remove(c);
			foreach (Coroutine waiter in c.waiters)
			{
				if (!waiter.finished && waiter.waitingFor == c)
				{
					waiter.waitingFor = null;
					Advance(waiter);
				}
			}
		}

		// One resume for every coroutine whose wait is over (not the ones already run this frame).
		internal static void RunFrame()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.finished || c.waitingFor != null || c.lastRunFrame == EngineLoop.frameCount)
				{
					continue;
				}
				if (c.resumeTime >= 0 && EngineLoop.time + 1e-6 < c.resumeTime)
				{
					continue;
				}
				c.resumeTime = -1;
				Advance(c);
			}
		}
	}
}
