/*
 * Sets a random camera offset each frame through Camera2DFollow.Instance.SetShakeOffset. SetShake
 * either arms a timed short shake or raises the loop flag. Update gives a running short shake
 * priority, using its power until its time runs out, then falls back to chaseShakePower while the
 * loop flag holds. isShaking records that an offset was applied, so the offset is put back to zero
 * when shaking ends, on StopShake, or when the component is disabled.
 */
using UnityEngine;

/// <summary>
/// Shakes the game camera (Camera2DFollow's shake offset). Find, attack and down shakes are short;
/// the chase shake loops until StopShakeLoop. A short shake during the chase loop plays over it.
/// </summary>
public class JCameraShake : MonoBehaviour
{
	public enum ShakeState
	{
		eFindShake,
		eChaseShake,
		eAttackShake,
		eDownShake,
	}

	[SerializeField]
	private float findShakeTime = 0.5f;
	[SerializeField]
	private float findShakePower = 0.5f;
	[SerializeField]
	private float chaseShakePower = 0.2f;
	[SerializeField]
	private float attackShakeTime = 0.3f;
	[SerializeField]
	private float attackShakePower = 1.0f;
	[SerializeField]
	private float downShakeTime = 0.5f;
	[SerializeField]
	private float downShakePower = 1.5f;

	private bool isLoopShake;
	private float shortShakeTime;
	private float shortShakePower;
	private bool isShaking;

	public void SetShake(ShakeState eShakeState)
	{
		switch (eShakeState)
		{
			case ShakeState.eChaseShake:
				isLoopShake = true;
				break;
			case ShakeState.eFindShake:
				StartShortShake(findShakeTime, findShakePower);
				break;
			case ShakeState.eAttackShake:
				StartShortShake(attackShakeTime, attackShakePower);
				break;
			case ShakeState.eDownShake:
				StartShortShake(downShakeTime, downShakePower);
				break;
		}
	}

	public void StopShakeLoop()
	{
		isLoopShake = false;
	}

	/// <summary>
	/// Stops every shake of every JCameraShake and puts the camera back.
	/// </summary>
	public void AllStopJCameraShake()
	{
		// Stops every active JCameraShake in the scene, not only this one.
		JCameraShake[] shakes = FindObjectsOfType<JCameraShake>();
		for (int i = 0; i < shakes.Length; i++)
		{
			shakes[i].StopShake();
		}
	}

	private void StopShake()
	{
		isLoopShake = false;
		shortShakeTime = 0f;

		if (isShaking)
		{
			isShaking = false;
			SetCameraOffset(Vector3.zero);
		}
	}

	private void StartShortShake(float time, float power)
	{
		// A new short shake replaces a running one's time and power rather than adding to them.
		shortShakeTime = time;
		shortShakePower = power;
	}

	void Update()
	{
		float power = 0f;

		if (shortShakeTime > 0f)
		{
			// Time is taken off after the check, so the shake runs until shortShakeTime reaches
			// zero or below: 0.3 seconds at 60 frames per second lasts about 18 frames.
			shortShakeTime -= Time.deltaTime;
			power = shortShakePower;
		}
		else if (isLoopShake)
		{
			power = chaseShakePower;
		}

		if (power > 0f)
		{
			isShaking = true;
			// Each axis gets a fresh value in [-power, power] every frame, so the camera jitters
			// instead of drifting.
			SetCameraOffset(new Vector3(Random.Range(-power, power), Random.Range(-power, power), 0f));
		}
		else if (isShaking)
		{
			isShaking = false;
			SetCameraOffset(Vector3.zero);
		}
	}

	void OnDisable()
	{
		StopShake();
	}

	private void SetCameraOffset(Vector3 offset)
	{
		if (Camera2DFollow.Instance == null)
		{
			return;
		}

		Camera2DFollow.Instance.SetShakeOffset(offset);
	}
}
