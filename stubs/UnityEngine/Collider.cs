// Stand-in for Unity's Collider, BoxCollider, CharacterController and Bounds (Unity does not run here): boxes without rotation.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 min
		{
			get { return center - size * 0.5f; }
		}

		public Vector3 max
		{
			get { return center + size * 0.5f; }
		}

		// Touching faces do not count.
		public bool Intersects(Bounds other)
		{
			Vector3 aMin = min, aMax = max, bMin = other.min, bMax = other.max;
			// The comparisons are strict, so boxes that only touch miss; Unity's Bounds.Intersects
			// uses <= and >=, so touching boxes count.
			return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
		}
	}

	public class Collider : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private bool m_IsTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		internal virtual Vector3 LocalCenter
		{
			get { return Vector3.zero; }
		}

		internal virtual Vector3 LocalSize
		{
			get { return Vector3.zero; }
		}

		// World box: position + center * lossy scale, size * |lossy scale|.
		public Bounds bounds
		{
			get
			{
				// The box is computed even when the collider is disabled; Unity gives an empty box
				// for a disabled collider or an inactive object.
				Vector3 scale = transform.lossyScale;
				Vector3 absoluteScale = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
				return new Bounds(transform.TransformPoint(LocalCenter), Vector3.Scale(absoluteScale, LocalSize));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override Vector3 LocalSize
		{
			get { return size; }
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override Vector3 LocalSize
		{
			get { return new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f); }
		}

		// No obstacles here: the move is applied as it is.
		public void Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
		}
	}
}
