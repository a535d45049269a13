/*
 * Each frame, feeds MonControl three flags: player inside the attack range, player inside the
 * detection range, and player hiding. Range answers come from child RangeCheck components, looked
 * up by child name when not assigned in the inspector. SetStair switches detection to the stair
 * range. Every check first looks up the Player-tagged object and reports false if none exists.
 */
using UnityEngine;

[RequireComponent(typeof(MonControl))]
public class MonCollision : MonoBehaviour
{
	const float maxRunDelay = 2;
	const float warningModeDelayLimit = 7; // 플레이어를 못찾을 경우 

	MonControl			_mon_con;

	Vector2 _random_pos;
	float _random_speed;

	[SerializeField]
	private RangeCheck	attackRangeCheck = null;
	[SerializeField]
	private RangeCheck	searchRangeCheck = null;
	[SerializeField]
	private RangeCheck	searchRangeCheckStair = null;

	private bool		onStair = false;

	public EventNavigator.eEventNaviType eventNaviType = EventNavigator.eEventNaviType.NONE; // NPC다니는 길

	// Use this for initialization
	void Start ()
	{
		_mon_con = GetComponent<MonControl>();

		if(null == attackRangeCheck)
		{
			// With nothing assigned, a child named AttackRange must exist, since GetComponent is
			// called directly on the lookup result.
			attackRangeCheck = transform.FindChild("AttackRange").GetComponent<RangeCheck>();
		}

		if(null == searchRangeCheck)
		{
			searchRangeCheck = transform.FindChild("DetectionRange").GetComponent<RangeCheck>();
		}
		

		BoxCollider naviTriggerCollider = gameObject.AddComponent<BoxCollider>();

		naviTriggerCollider.size = new Vector3(1f, 1f, 150f);
		// The center is pulled back by half of NaviLocalPositionZ, so a value of 10 puts the
		// 150-deep trigger box's center at z = -5.
		naviTriggerCollider.center = new Vector3(0, 0, -SettingManager.EtcObjectInstance().NaviLocalPositionZ * 0.5f);
		naviTriggerCollider.isTrigger = true;
	}

	void Update()
	{
		_mon_con.SetIsAttackRange(AttackRangeCheck());
		_mon_con.SetIsFindRange(FindRangeCheck());
		_mon_con.SetIsPlayerHideMode(IsPlayerHideMode());
	}

	public void SetStair(bool onStair)
	{
		this.onStair = onStair;
	}

	private bool FindRangeCheckForStair()
	{
		GameObject player_go = GameObject.FindGameObjectWithTag("Player");
		if(null == player_go)
		{
			return false;
		}

		if(null == searchRangeCheckStair)
		{
			return false;
		}

		return searchRangeCheckStair.CheckOnSearch();
	}
	public bool FindRangeCheck()
	{
		GameObject player_go = GameObject.FindGameObjectWithTag("Player");
		if(null == player_go)
		{
			return false;
		}

		// While on a stair only the stair range is consulted, and an unassigned stair range means
		// the player is not detected.
		if(true == onStair)
		{
			return FindRangeCheckForStair();
		}
		else
		{
			if(null == searchRangeCheck)
			{
				return false;
			}

			return searchRangeCheck.CheckOnSearch();
		}
	}

	/// <summary>
	/// 일반 공격 범위에 감지했으면 후방에 있든 뭐든 공격.
	/// </summary>
	private bool AttackRangeCheck()
	{
		GameObject player_go = GameObject.FindGameObjectWithTag("Player");
		if(null == player_go)
		{
			return false;
		}

		if(null == attackRangeCheck)
		{
			return false;
		}

		return attackRangeCheck.CheckOnDamage();
	}

	private bool IsPlayerHideMode()
	{
		GameObject player_go = GameObject.FindGameObjectWithTag("Player");
		if(null == player_go)
		{
			return false;
		}

		MoveChar player_char = player_go.GetComponent<MoveChar>();
		if(null == player_char)
		{
			return false;
		}

		return player_char.IsHide();
	}

	private MonControl.EMonsterMode GetCurrentMode()
	{
		return _mon_con.GetCurrentMode();
	}
}
