using UnityEngine;

/// <summary>
/// Turns the camera's screen effects (CameraEffect objects under it, named after their type) on
/// and off as the player enters and leaves a map that names one. Optional: a scene without it
/// shows no effect.
/// </summary>
public class CameraEffectManager : MonoBehaviour
{
	static CameraEffectManager instance_;
	public static CameraEffectManager Instance
	{
		get { return instance_; }
	}

	void Awake()
	{
		instance_ = this;
	}

	public void OnEffect(CameraEffect.E_CameraEffectType eCameraEffectType, bool isOn)
	{
		if (eCameraEffectType == CameraEffect.E_CameraEffectType.NONE)
		{
			return;
		}

		Transform effect = transform.Find(eCameraEffectType.ToString());
		if (effect != null)
		{
			effect.gameObject.SetActive(isOn);
		}
	}
}
