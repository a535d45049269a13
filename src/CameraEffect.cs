using UnityEngine;

/// <summary>
/// One screen effect on the game camera (an object under CameraEffectManager named after its type,
/// inactive while off). A map names the effect it shows with E_CameraEffectType; the maps here name
/// none.
/// </summary>
public class CameraEffect : MonoBehaviour
{
	public enum E_CameraEffectType
	{
		NONE,
	}
}
