// Stand-in for Unity's attributes, SendMessageOptions, UnityException and the UnityEngine.Rendering namespace (its ShadowCastingMode) (Unity does not run here): only the ones the game uses.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public class UnityException : Exception
	{
	}
}

namespace UnityEngine.Rendering
{
	// Placeholder so "using UnityEngine.Rendering;" compiles (nothing from it is used).
	public enum ShadowCastingMode
	{
		Off = 0
	}
}
