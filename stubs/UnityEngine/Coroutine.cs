// Stand-in for Unity's Coroutine and WaitForSeconds (Unity does not run here), and the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine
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
			Coroutine coroutine = new Coroutine();
			coroutine.owner = owner;
			coroutine.routine = routine;
			coroutine.methodName = methodName;
			running.Add(coroutine);
			Advance(coroutine);
			return coroutine;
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
			foreach (Coroutine coroutine in running.ToArray())
			{
				if (coroutine.owner == (object)owner && !coroutine.finished && match(coroutine))
				{
					coroutine.finished = true;
					running.Remove(coroutine);
				}
			}
		}

		internal static void StopAllOn(MonoBehaviour owner)
		{
			Stop(owner, coroutine => true);
		}

		// Runs the routine up to its next yield and records what it waits for.
		internal static void Advance(Coroutine coroutine)
		{
			while (true)
			{
				bool more;
				coroutine.lastRunFrame = EngineLoop.frameCount;
				try
				{
					more = coroutine.routine.MoveNext();
				}
				catch (Exception exception)
				{
					EngineLoop.ReportException(exception);
					more = false;
				}
				if (coroutine.finished)
				{
					return;
				}
				if (!more)
				{
					Finish(coroutine);
					return;
				}
				object current = coroutine.routine.Current;
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null)
				{
					coroutine.resumeTime = EngineLoop.time + wait.seconds;
					return;
				}
				Coroutine child = current as Coroutine;
				if (child != null)
				{
					if (child.finished)
					{
						continue;
					}
					coroutine.waitingFor = child;
					child.waiters.Add(coroutine);
				}
				// Any other yielded value, null included, resumes on the next frame; Unity waits
				// for a yielded AsyncOperation to finish, which here costs only one frame.
				return;
			}
		}

		private static void Finish(Coroutine coroutine)
		{
			coroutine.finished = true;
			running.Remove(coroutine);
			foreach (Coroutine waiter in coroutine.waiters)
			{
				if (!waiter.finished && waiter.waitingFor == coroutine)
				{
					waiter.waitingFor = null;
					Advance(waiter);
				}
			}
		}

		// One resume for every coroutine whose wait is over (not the ones already run this frame).
		internal static void RunFrame()
		{
			foreach (Coroutine coroutine in running.ToArray())
			{
				if (coroutine.finished || coroutine.waitingFor != null || coroutine.lastRunFrame == EngineLoop.frameCount)
				{
					continue;
				}
				if (coroutine.resumeTime >= 0 && EngineLoop.time + 1e-6 < coroutine.resumeTime)
				{
					continue;
				}
				coroutine.resumeTime = -1;
				Advance(coroutine);
			}
		}
	}
}
