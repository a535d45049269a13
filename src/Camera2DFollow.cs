using UnityEngine;

/// <summary>
/// The game camera (one per game scene): follows its target's x/y each LateUpdate, keeps its own
/// z, adds the shake offset of JCameraShake, and owns the full-screen black window used for fades.
/// </summary>
public class Camera2DFollow : MonoBehaviour
{
	[SerializeField]
	private Transform target;
	// Full-screen black quad in front of the camera; its material's alpha is faded.
	[SerializeField]
	private MeshRenderer blackWindow;

	private Vector3 shakeOffset = Vector3.zero;
	// The shake offset in the current position, taken off before the next follow step.
	private Vector3 shakeOffsetApplied = Vector3.zero;

	static Camera2DFollow instance_;
	public static Camera2DFollow Instance
	{
		get { return instance_; }
	}

	void Awake()
	{
		instance_ = this;
	}

	/// <summary>
	/// null stops the camera where it is.
	/// </summary>
	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	public void SetActiveBlackWindow(bool isActive)
	{
		blackWindow.gameObject.SetActive(isActive);
	}

	public Material GetBlackWindowMaterial()
	{
		return blackWindow.material;
	}

	/// <summary>
	/// Offset of the camera shake, added on top of the follow position.
	/// </summary>
	public void SetShakeOffset(Vector3 offset)
	{
		shakeOffset = offset;
	}

	void LateUpdate()
	{
		Vector3 position = transform.position - shakeOffsetApplied;

		if (target != null)
		{
			position = new Vector3(target.position.x, target.position.y, position.z);
		}

		transform.position = position + shakeOffset;
		shakeOffsetApplied = shakeOffset;
	}
}
