using UnityEngine;

/// <summary>
/// The player's body (on the "Player" object, next to MoveChar): walking and running, facing, the flashlight,
/// idle animations, the cabinet view and death. MoveChar reads the keys and calls it.
/// </summary>
public class CharControl : MonoBehaviour
{
	// Units per second.
	[SerializeField]
	private float walkSpeed = 25f;
	[SerializeField]
	private float runSpeed = 50f;
	// Seconds the flashlight takes to switch on or off; moving waits for it.
	[SerializeField]
	private float flashOnOffTime = 0.3f;
	// Seconds of standing still before a random idle animation plays once, and how long it plays.
	[SerializeField]
	private float randomIdleDelay = 8f;
	[SerializeField]
	private float onceAniTime = 2f;
	[SerializeField]
	private string[] randomIdleAnimations = new string[] { "idle_look", "idle_yawn" };

	// The drawn body (hidden inside a cabinet).
	[SerializeField]
	private GameObject goBody;
	// The light of the flashlight.
	[SerializeField]
	private GameObject goFlashLight;
	// The view tilts of the normal animation (e.g. ViewGroup/ViewFlash, ViewGroup/ViewFlash_X).
	[SerializeField]
	private GameObject[] goTilts;
	// The view from inside a cabinet.
	[SerializeField]
	private GameObject goCabinetTilt;
	// The darkness around the player at night.
	[SerializeField]
	private GameObject goNightView;

	private CharacterController characterController;
	private GroupAnimator groupAnimator;
	private MapCheckManager mapCheckManager;

	private bool isMove = false;
	private bool isRunMode = false;
	private bool isFlashOn = false;
	private float flashOnOffTimer = 0f;
	private bool isRandomIdle = true;
	private float standTime = 0f;
	private bool isOnceAniPlaying = false;
	private float onceAniTimer = 0f;
	private bool isDead = false;

	public void Init()
	{
		characterController = GetComponent<CharacterController>();
		groupAnimator = GetComponent<GroupAnimator>();
		GetMapCheckManager();

		isMove = false;
		isRunMode = false;
		isDead = false;
		isOnceAniPlaying = false;
		standTime = 0f;
		flashOnOffTimer = 0f;
		isFlashOn = false;
		SetActiveObject(goFlashLight, false);
		SetCabinetTiltActive(false);
		ActiveBody(true);
		PlayAnimation("idle", true);
	}

	/// <summary>
	/// The MapCheckManager of the player's children (it may be switched off).
	/// </summary>
	public MapCheckManager GetMapCheckManager()
	{
		if (mapCheckManager == null)
		{
			mapCheckManager = GetComponentInChildren<MapCheckManager>(true);
		}

		return mapCheckManager;
	}

	public void SetNight(bool isNight)
	{
		SetActiveObject(goNightView, isNight);
	}

	/// <summary>
	/// dialogueOnlyIdle: only the plain idle (while talking), no random idle animations.
	/// </summary>
	public void SetRandomIdleAni(bool dialogueOnlyIdle)
	{
		isRandomIdle = !dialogueOnlyIdle;
		standTime = 0f;

		if (dialogueOnlyIdle && isOnceAniPlaying)
		{
			OnceAniEnd();
		}
	}

	public void StopMove()
	{
		isMove = false;

		if (isDead || isOnceAniPlaying || CheckFlashOnOffState())
		{
			return;
		}

		PlayAnimation("idle", false);
	}

	/// <summary>
	/// One step of walking (or running in run mode) toward direction (-1 left, 1 right); called each physics step.
	/// </summary>
	public void MoveWalk(int direction)
	{
		if (isDead)
		{
			return;
		}

		isMove = true;
		standTime = 0f;

		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(Mathf.Abs(scale.x) * (direction < 0 ? -1f : 1f), scale.y, scale.z);

		float speed = isRunMode ? runSpeed : walkSpeed;
		Vector3 amount = new Vector3(direction * speed * Time.deltaTime, 0f, 0f);
		if (characterController != null)
		{
			characterController.Move(amount);
		}
		else
		{
			transform.position += amount;
		}

		if (isOnceAniPlaying == false)
		{
			PlayAnimation(isRunMode ? "run" : "walk", false);
		}
	}

	public void RunMode(bool isRun)
	{
		isRunMode = isRun;
	}

	public bool CheckMoveState()
	{
		return isMove;
	}

	/// <summary>
	/// The flashlight is owned once the note-and-flashlight quest is clear.
	/// </summary>
	public bool CheckFlashGet()
	{
		if (QuestManager.Instance == null)
		{
			return false;
		}

		return QuestManager.Instance.IsClearQuest(SettingManager.QuestDefineInstance.GetNoteNFlash);
	}

	/// <summary>
	/// Switches the flashlight and returns its new state.
	/// </summary>
	public bool OnOffFlashLight()
	{
		isFlashOn = !isFlashOn;
		SetActiveObject(goFlashLight, isFlashOn);

		flashOnOffTimer = flashOnOffTime;
		isOnceAniPlaying = false;
		PlayAnimation(isFlashOn ? "flash_on" : "flash_off", true);

		return isFlashOn;
	}

	/// <summary>
	/// The flashlight is being switched on or off.
	/// </summary>
	public bool CheckFlashOnOffState()
	{
		return flashOnOffTimer > 0f;
	}

	public void OffFlashLight()
	{
		isFlashOn = false;
		flashOnOffTimer = 0f;
		SetActiveObject(goFlashLight, false);
	}

	public bool CheckOnceAniPlaying()
	{
		return isOnceAniPlaying;
	}

	/// <summary>
	/// Ends the animation that plays once (a random idle) and goes back to the plain idle.
	/// </summary>
	public void OnceAniEnd()
	{
		isOnceAniPlaying = false;
		onceAniTimer = 0f;
		standTime = 0f;

		if (isDead == false)
		{
			PlayAnimation(isMove ? (isRunMode ? "run" : "walk") : "idle", true);
		}
	}

	public void SetAllTiltOff()
	{
		if (goTilts == null)
		{
			return;
		}

		for (int i = 0; i < goTilts.Length; ++i)
		{
			SetActiveObject(goTilts[i], false);
		}
	}

	public void SetCabinetTiltActive(bool isActive)
	{
		SetActiveObject(goCabinetTilt, isActive);
	}

	public void ActiveBody(bool isActive)
	{
		SetActiveObject(goBody, isActive);
	}

	public bool IsCheckDead()
	{
		return isDead;
	}

	public void OnDead()
	{
		isDead = true;
		isMove = false;
		isOnceAniPlaying = false;
		OffFlashLight();
		PlayAnimation("dead", true);
	}

	void Update()
	{
		if (flashOnOffTimer > 0f)
		{
			flashOnOffTimer -= Time.deltaTime;
			if (flashOnOffTimer <= 0f)
			{
				flashOnOffTimer = 0f;
				PlayAnimation(isMove ? (isRunMode ? "run" : "walk") : "idle", true);
			}
			return;
		}

		if (isOnceAniPlaying)
		{
			onceAniTimer -= Time.deltaTime;
			if (onceAniTimer <= 0f)
			{
				OnceAniEnd();
			}
			return;
		}

		if (isDead || isMove || isRandomIdle == false || randomIdleAnimations == null || randomIdleAnimations.Length == 0)
		{
			return;
		}

		// Standing still long enough plays one of the random idle animations once.
		standTime += Time.deltaTime;
		if (standTime >= randomIdleDelay)
		{
			standTime = 0f;
			isOnceAniPlaying = true;
			onceAniTimer = onceAniTime;
			PlayAnimation(randomIdleAnimations[Random.Range(0, randomIdleAnimations.Length)], true);
		}
	}

	private void PlayAnimation(string animationName, bool isForce)
	{
		if (groupAnimator == null)
		{
			return;
		}

		if (isForce)
		{
			groupAnimator.SetAnimationForce(animationName);
		}
		else
		{
			groupAnimator.SetAnimation(animationName);
		}
	}

	private void SetActiveObject(GameObject target, bool isActive)
	{
		if (target != null)
		{
			target.SetActive(isActive);
		}
	}
}
