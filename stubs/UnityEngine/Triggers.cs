// Stand-in engine internals (Unity does not run here): trigger messages from box overlaps, in place of Unity's physics.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Triggers
	{
		private static List<(Collider, Collider)> previous = new List<(Collider, Collider)>();

		internal static void Clear()
		{
			previous.Clear();
		}

		private static bool IsLive(Collider collider)
		{
			return !collider.isDestroyed && collider.enabled && collider.owner.activeInHierarchy;
		}

		// Enabled colliders on active objects; a pair counts when one of the two is a trigger and the boxes overlap.
		// Exit is sent only while both stay live: like Unity, disabling or destroying a collider sends no OnTriggerExit.
		internal static void RunFrame(List<Component> components)
		{
			List<Collider> live = new List<Collider>();
			foreach (Component component in components)
			{
				Collider collider = component as Collider;
				if (collider != null && IsLive(collider))
				{
					live.Add(collider);
				}
			}
			List<(Collider, Collider)> current = new List<(Collider, Collider)>();
			HashSet<(Collider, Collider)> currentSet = new HashSet<(Collider, Collider)>();
			Bounds[] bounds = new Bounds[live.Count];
			for (int i = 0; i < live.Count; i++)
			{
				bounds[i] = live[i].bounds;
			}
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider first = live[i];
					Collider second = live[j];
					if (first.owner == (object)second.owner || !(first.isTrigger || second.isTrigger) || !bounds[i].Intersects(bounds[j]))
					{
						continue;
					}
					(Collider, Collider) pair = (first, second);
					current.Add(pair);
					currentSet.Add(pair);
				}
			}
			HashSet<(Collider, Collider)> previousSet = new HashSet<(Collider, Collider)>(previous);
			foreach ((Collider, Collider) pair in previous)
			{
				if (!currentSet.Contains(pair) && IsLive(pair.Item1) && IsLive(pair.Item2))
				{
					Send("OnTriggerExit", pair);
				}
			}
			foreach ((Collider, Collider) pair in current)
			{
				if (!previousSet.Contains(pair))
				{
					Send("OnTriggerEnter", pair);
				}
			}
			foreach ((Collider, Collider) pair in current)
			{
				if (previousSet.Contains(pair))
				{
					Send("OnTriggerStay", pair);
				}
			}
			previous = current;
		}

		private static void Send(string message, (Collider, Collider) pair)
		{
			SendTo(pair.Item1, message, pair.Item2);
			SendTo(pair.Item2, message, pair.Item1);
		}

		// Trigger messages reach every script of the object, disabled ones too (as in Unity).
		private static void SendTo(Collider target, string message, Collider other)
		{
			if (target.isDestroyed || other.isDestroyed)
			{
				return;
			}
			foreach (Component component in target.owner.components.ToArray())
			{
				if (!component.isDestroyed && component.awoken)
				{
					Messages.Send(component, message, other);
				}
			}
		}
	}
}
