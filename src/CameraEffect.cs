using UnityEngine;

/// <summary>
/// One screen effect on the game camera (an object under CameraEffectManager, inactive while off).
/// A map names the effect it shows with E_CameraEffectType.
/// </summary>
public class CameraEffect : MonoBehaviour
{
	public enum E_CameraEffectType
	{
		NONE,
		DUST,
	}

	[SerializeField]
	private E_CameraEffectType eCameraEffectType = E_CameraEffectType.NONE;

	public E_CameraEffectType GetEffectType()
	{
		return eCameraEffectType;
	}
}
