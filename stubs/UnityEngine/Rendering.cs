// Stand-in for Unity's Material, Renderer, MeshRenderer, Texture, Texture2D and Camera (Unity does not run here): no renderer, values only.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material m_Material;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// Unity gives each renderer its own copy of the material on first use.
		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material();
				}
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public sealed class Camera : Behaviour
	{
		// No projection here: the point comes back as it is.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}
}
