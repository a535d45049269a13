/*
 * Drives one monster or NPC through a state machine of idle, patrol, find, chase, attack and scout
 * modes. Each frame, Update first runs a per-mode check that reads the find-range, attack-range
 * and player-hide flags set through the public setters, and may switch mode. It then moves the
 * character for the current mode and mirrors its X scale to face the move direction. SetBehavior
 * only stores the mode and plays its animation and sound; the On* methods add the coroutines,
 * camera shakes and waypoint loading each mode needs. Patrol walks a waypoint list built from a
 * waypoint group, while doors and stairs the player uses during a chase are queued so the monster
 * can follow them across maps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Unity adds these components when the script is attached, and Init reads both through
/// GetComponent without a null check.
/// </summary>
[RequireComponent(typeof(GroupAnimator))]
[RequireComponent(typeof(CharacterController))]

public class MonControl : ObjectEventNavi
{
    /// <summary>
    /// Seconds the monster idles at a reached waypoint before patrolling again; ChaseMove also uses
    /// it as the wait after reaching a queued door.
    /// </summary>
    private const float defaultNextWayPointMoveDelay = 4.0f;
    private const float defaultChaseMoveDelay = 4.0f;
	
	public enum EMonsterMode
	{
		/// <summary>
		/// eMonNone marks "no return mode" for OnIdle; SetBehavior and SetBehaviorOnInit treat it
		/// like idle.
		/// </summary>
		eMonNone = 0
		, eMonIdle
		, eMonPatrol
		, eMonChase
		, eMonAttack
		, eMonFind
		, eMonScout
		, eMonScoutRun
	}
	
	private const float monsterZPozition = -5f;
	private const float monsterYPozition = -10f;
	
	/// <summary>
	/// Current per-waypoint idle wait, reset to the default in Init and replaced by the OnPatrol
	/// overload.
	/// </summary>
	private float nextWayPointMoveDelay;
	
	private GroupAnimator _animator ;
	private CharacterController _char_con;
	private MonAttack _mon_attack;
	/// <summary>
	/// Absolute X scale captured once in Init; SetDirection applies it with a sign so mirroring
	/// never compounds.
	/// </summary>
	private float monsterScaleX = 0;
	
	public AudioClip audioClipIdle;
	public AudioClip audioClipWalk;
	public AudioClip audioClipRun;
	public AudioClip audioClipAttack;
	public AudioClip audioClipReady;
	public AudioClip audioClipScout;
	public AudioClip audioClipAttackSuccess;
	
	//순찰
	public float PatrolSpeed;
	public float PatrolRotationDelay;
	
	/// <summary>
	/// Index into m_WayPointList of the waypoint being walked to.
	/// </summary>
	private int m_nWayPointIdx;
	/// <summary>
	/// Set when the target waypoint is reached, so the next WayPointMove call advances the index
	/// before moving.
	/// </summary>
	private bool m_bIsNextWayPoint;
	
	public float IdleToPatrolDelay;
	
	/// <summary>
	/// True while OnIdle has scheduled a timed return through SetReturnMode.
	/// </summary>
	private bool m_IsWait;
	
	
	//대기 후 행동을 체크하는 ENUM
	private EMonsterMode m_ReturnMode;
	
	/// <summary>
	/// Read by the per-mode checks and refreshed from MonCollision whenever SetIsStairMode runs.
	/// </summary>
	bool m_IsInFindRange;
	
	
	// Chase
	public float ChaseSpeed;
	public float ChaseDelay;
	
	/// <summary>
	/// Keeps AttackCheckBehavior from scheduling more than one delayed chase per missed attack;
	/// OnChase clears it.
	/// </summary>
	private bool m_bIsOnChaseStandBy;
	
	
	
	//공격
	private bool m_bIsMinusCount;
	/// <summary>
	/// Seconds between repeated attacks in OnAttackAfterTime, and the wait before chasing once the
	/// player leaves attack range.
	/// </summary>
	public float AttackDelay;
	private bool m_IsInAttackRange;
	
	//스카웃
	public float ScoutRunSpeed;
	public float ScoutRotationDelay;
	
    private EMonsterMode currentMonsterMode;
	/// <summary>
	/// Last normalized move direction; SetDirection reads only the sign of its x, so a zero x keeps
	/// the current facing.
	/// </summary>
	Vector3 m_vDestDir = Vector3.zero;
	
	
	private bool m_bIsPlayerHideMode;
	
	//행동 관련 테이블 인덱스
	bool m_bCurWayIsReverse = false;
	/// <summary>
	/// When the total is above zero, the count drops on each waypoint advance and the group ends
	/// once it goes below zero. Example: total 3 gives counts 2, 1, 0, -1, so the fourth advance
	/// ends the group. A total of zero or less never ends the group.
	/// </summary>
	public int m_nCurWayMoveTotalCount;
	public int m_nCurWayMoveCount;
	
	/// <summary>
	/// Group to load when the count runs out; GetPlayerWayPointGroup also returns it when no group
	/// matches the player's map.
	/// </summary>
	GameObject m_CurWayPointNextGroup = null;
	
	// 배회 좌표 게임오브젝트
	GameObject m_CurWayPointGroup = null;
	/// <summary>
	/// MonWayPoint components of the current group, in child order.
	/// </summary>
	ArrayList m_WayPointList = null;	
	/// <summary>
	/// Set by PatrolMove or ScoutRunMove just before WayPointMove runs.
	/// </summary>
	float m_WayPointMoveSpeed = 0f;
	/// <summary>
	/// WayPointMove holds still while this is non-zero, and ScoutRunCheckBehavior switches to
	/// scouting when it is positive at an arrival.
	/// </summary>
	float m_fWayPointCurRotationDelay = 0;
	/// <summary>
	/// Arrival radius in world units for waypoints and queued chase doors.
	/// </summary>
	const float m_fMoveErrorScope = 5f;
	/// <summary>
	/// Seconds ChaseMoveMapToPlayer waits before hopping maps; OnIdle also subtracts it from the
	/// wait to time IdleRotate.
	/// </summary>
	const float m_fMoveMapDelay = 2f;
	
	//NPC설정
	public bool IsNPC;
	/// <summary>
	/// Waypoint group walked by an NPC; WayPointMove loads it when the list is empty.
	/// </summary>
	public GameObject NPCWayPointGroup;
	
	//어떤 몬스터인지
	public int m_nSpawnType = 0;
	
	//유령 등장 시 효과음 재생을 위한 오디오소스 및 클립
	[SerializeField] private AudioSource playAudioSource;
	/// <summary>
	/// PlaySound uses the first source for clips that replace each other or loop; PlayOneShotSound
	/// uses this one so short clips can overlap.
	/// </summary>
	[SerializeField] private AudioSource playOneShotAudioSource;
	
	//플레이어와 같은 맵으로 의심되어 이동할 경우 일정 시간 후 다시 패트롤 모드로 전환 될수있도록
	private IEnumerator m_ReturnModeCoroutine = null;
	
	/// <summary>
	/// FIFO of EventNavigator objects the player used while the monster chased. ChaseMove walks
	/// toward the front entry, and ChaseMoveMapToPlayer dequeues it and teleports there.
	/// </summary>
	private Queue ChasePosQueue = null;
	
	private void Start() 
	{
		Init();
	}	
	
	/// <summary>
	/// Does nothing when no source is assigned, so a monster without the sound group stays silent.
	/// </summary>
	private void PlaySound( AudioClip audioClip, bool loop=false ) 
	{
		if( playAudioSource == null ) return;
		
		AudioSourceUtil.PlayFx( ref playAudioSource, ref audioClip, loop );
	}
	
	private void PlayOneShotSound( AudioClip audioClip, bool loop=false ) 
	{
		if( playOneShotAudioSource == null ) return;
		
		AudioSourceUtil.PlayFxOneShot( ref playOneShotAudioSource, ref audioClip, loop );
	}
	
	/// <summary>
	/// The _animator check makes repeat calls a no-op; InitMoveNpcEvent uses the same check to tell
	/// whether Init has already run.
	/// </summary>
	public void Init()
	{
		if(_animator != null)
			return;
		
		//유령의 효과음 재생을 위한 사운드 그룹 생성 및 오디오 소스 참조
		if( playAudioSource == null || playOneShotAudioSource == null ) {
			// When either source is missing, a SoundGroup prefab is added as a child and both
			// references are replaced with its "PlaySound" and "PlayOneShotSound" children.
			GameObject go = NGUITools.AddChild(gameObject, Resources.Load( "Prefab/Object/SoundGroup" ) as GameObject);
			go.name = "SoundGroup";
			
			playAudioSource 		= go.transform.FindChild( "PlaySound" ).GetComponent<AudioSource>();
			playOneShotAudioSource 	= go.transform.FindChild( "PlayOneShotSound" ).GetComponent<AudioSource>();
		}
		
		_animator = GetComponent<GroupAnimator>();
		_char_con = GetComponent<CharacterController>();
		_mon_attack = GetComponent<MonAttack>();
		
		// Abs keeps the base scale positive even when the object starts mirrored.
		monsterScaleX = Mathf.Abs(transform.localScale.x);
		
		m_WayPointList = new ArrayList();
		
		ChasePosQueue = new Queue();
		
		nextWayPointMoveDelay = defaultNextWayPointMoveDelay;
		
		// An NPC starts idle with no timed return and fires its spawn callback; anything else
		// starts patrolling right away.
		if(IsNPC)
		{
			OnIdle(false, false, EMonsterMode.eMonNone, 0);
			OnNPCSpawn();
		}
		else
		{
			OnPatrol();
		}
		
		// The spawn type comes from the nearest MonSpawn among the parents and stays 0 without
		// one; OnFind picks the appear sound from it.
		m_nSpawnType = 0;
		MonSpawn parentSpawn = GetComponentInParent<MonSpawn>();
		
		if(null != parentSpawn)
		{
			m_nSpawnType = parentSpawn.MonsterType;
		}
	}
	
	/// <summary>
	/// The check runs before the move, so a mode switch takes effect on movement in the same frame.
	/// </summary>
	private void Update()
	{
		AutoSwitchBehavior();
		SetMoveAndAction();
	}
	
	/// <summary>
	/// Sets only mode, animation and sound; the On* methods wrap it with coroutines and shakes.
	/// </summary>
	private void SetBehavior(EMonsterMode mode)
	{
		currentMonsterMode = mode;
		
		switch(mode)
		{
			// Attack forces the animation to restart, deals damage after 0.1 s and restarts
			// OnAttackAfterTime by name. That coroutine calls SetBehavior again, so attacks repeat
			// every AttackDelay while the player stays in range.
			case EMonsterMode.eMonAttack:
				_animator.SetAnimationForce("attack");
				PlaySound( audioClipAttack );
				StartCoroutine(SetDamage(-1, 0.1f));
				StopCoroutine("OnAttackAfterTime");
				StartCoroutine("OnAttackAfterTime");
				break;
			case EMonsterMode.eMonChase:
				_animator.SetAnimation("run");
				PlaySound( audioClipRun, true );
				break;
			case EMonsterMode.eMonFind:
				_animator.SetAnimation("ready");
				PlayOneShotSound( audioClipReady );
				break;
			case EMonsterMode.eMonPatrol:
				_animator.SetAnimation("walk");
				PlaySound( audioClipWalk, true );
				break;
			case EMonsterMode.eMonScout:
				_animator.SetAnimation("scout");
				PlaySound( audioClipScout );
				break;
			case EMonsterMode.eMonScoutRun:
				_animator.SetAnimation("run");
				PlaySound( audioClipRun, true );
				break;
		
			case EMonsterMode.eMonIdle:
			default:
				_animator.SetAnimation("idle");
				PlaySound( audioClipIdle );
				break;
		}
	}
	
	//일단 주어진 액션에 따라 반응하도록만 구현한것
	private void SetMoveAndAction()
	{
		// Attack and scout modes issue no move here, but SetDirection still runs below.
		switch(currentMonsterMode)
		{
			case EMonsterMode.eMonAttack:
				break;
			case EMonsterMode.eMonChase:
				ChaseMove();
				break;
			case EMonsterMode.eMonFind:
				FindAction();
				break;
			case EMonsterMode.eMonPatrol:
				PatrolMove();
				break;
			case EMonsterMode.eMonIdle:
				IdleMove();
				break;
			case EMonsterMode.eMonScout:
				break;
			case EMonsterMode.eMonScoutRun:
				ScoutRunMove();
				break;
			default:
				break;
		}
		
		SetDirection();
	}
	
	/// <summary>
	/// A negative x direction mirrors the object on X, a positive one restores the base scale, and
	/// zero leaves it unchanged.
	/// </summary>
	private void SetDirection()
	{
		if(m_vDestDir.x < 0)
		{
			transform.localScale = new Vector3(-1f * monsterScaleX , transform.localScale.y, transform.localScale.z);
		}
		else if(m_vDestDir.x > 0)
		{
			transform.localScale = new Vector3(1f * monsterScaleX, transform.localScale.y, transform.localScale.z);
		}
	}
	
	/// <summary>
	/// After the delay, a zero-speed MoveToX only sets m_vDestDir, turning the monster toward the
	/// next waypoint before its idle wait ends.
	/// </summary>
	IEnumerator IdleRotate(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		int nNextWayPointIndex = GetNextWayPointIndex(m_bCurWayIsReverse);
		MonWayPoint next_way_point = (MonWayPoint) m_WayPointList[nNextWayPointIndex];
		
		MoveToX(next_way_point.GetPosition(), 0);
	}
	
	/// <summary>
	/// The direction's z is zeroed so movement stays in the x-y plane. Callers pass speed 0 just to
	/// face a point, or the remaining distance when a full step would be larger.
	/// </summary>
	public void MoveToX(Vector3 dest, float speed)
	{
		Vector3 myPos = this.transform.position;
		m_vDestDir = dest - myPos;
		
		m_vDestDir.z = 0;
		m_vDestDir.Normalize();
		Vector3 amount = m_vDestDir * speed * Time.deltaTime;
		_char_con.Move(amount);
	}
	
	/// <summary>
	/// Unlike MoveToX, the move keeps the z difference.
	/// </summary>
	public void MoveTo(Vector3 dest, float speed)
	{
		Vector3 myPos = this.transform.position;
		m_vDestDir = dest - myPos;
		m_vDestDir.Normalize();
		Vector3 amount = m_vDestDir * speed * Time.deltaTime;
		_char_con.Move(amount);
	}
	
	/// <summary>
	/// Started by name so IdleCheckBehavior can stop it. After m_fMoveMapDelay, if the monster is
	/// still on another map, it consumes one queued door and teleports beside that door's
	/// moveTarget. It falls back to patrol when there is no player, the player's map bans monsters,
	/// or the queue is empty.
	/// </summary>
	IEnumerator ChaseMoveMapToPlayer()
	{
		yield return new WaitForSeconds(m_fMoveMapDelay);
		
		if(IsSameMapWithPlayer() == true) 
		{
			yield return null;
		}
		else
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if(null == player)
			{
				ReturnPatrol();
				yield break;
			}
			
			MapCheckManager PlayerMapCheck = player.GetComponentInChildren<MapCheckManager>();
			if(null == PlayerMapCheck)
			{
				ReturnPatrol();
				yield break;
			}
			
			if(PlayerMapCheck.IsMonsterAccessBan() == true) 
			{
				ReturnPatrol();
			}
			else
			{
				EventNavigator chaseNavi = (EventNavigator)DequeueChaseObj();
				if(null != chaseNavi)
				{
					GameObject chaseObject = null;
					if(null != chaseNavi)
					{
						chaseObject = chaseNavi.moveTarget;
					}
					
					if(null != chaseObject)
					{
						Vector3 MovePos = Vector3.zero;
						// Only x comes straight from the target; y and z add the SettingManager
						// offsets described below.
						MovePos.x = chaseObject.transform.position.x;
						
						//몬스터 이동 시의 z출을 하드코딩 한 것이 아니라 오브젝트에서 Navi로 이동 시킬 때
						//몬스터가 나오는 문에서 조금떨어진 수치만큼 올라간 수치를 세팅 해 놓은 부분이 있는데
						//그 만큼 뺴주는 부분이다.
						MovePos.y = chaseObject.transform.position.y + SettingManager.EtcObjectInstance().monsterPositionBaseY;
						MovePos.z = chaseObject.transform.position.z + SettingManager.EtcObjectInstance().monsterPositionBaseZ;
						
						this.transform.position = MovePos;
					}
					else
					{
						ReturnPatrol();
					}
				}
				else
				{
					ReturnPatrol();
				}
			}
		}
	}
	
	/// <summary>
	/// Stops any pending timed return first so it cannot switch the mode after patrol resumes.
	/// </summary>
	private void ReturnPatrol()
	{
		if(m_ReturnModeCoroutine != null)
		{
			StopCoroutine(m_ReturnModeCoroutine);
		}
			
		OnPatrol();
	}
	
	/// <summary>
	/// After waitTime, a chase return is re-evaluated against the player: if the player is hidden
	/// on the same map, the monster scouts that map's groups; if on the same map but out of find
	/// range, it patrols; if on another map, it hops and chases. Otherwise the requested mode is
	/// used. IsInit selects the full On* entry over SetBehavior.
	/// </summary>
	IEnumerator SetReturnMode(EMonsterMode mode, float waitTime, bool IsInit = false)
	{
		yield return new WaitForSeconds(waitTime);
		
		if(m_ReturnMode == MonControl.EMonsterMode.eMonChase)
		{
				// Each SetIsStairMode toggle also refreshes m_IsInFindRange from MonCollision, so
				// the conditions below read a current value.
				SetIsStairMode(true);
				GameObject player = GameObject.FindGameObjectWithTag("Player");
				if(null != player)
				{
					MapCheckManager PlayerMapCheck = player.GetComponentInChildren<MapCheckManager>();
					if(null != PlayerMapCheck)
					{
						if(PlayerMapCheck.currentMapName == GetCurrentMapName() && m_bIsPlayerHideMode)
						{
							SetWayPointGroup(GetPlayerWayPointGroup(false));
							SetBehaviorOnInit( EMonsterMode.eMonScout );
						}
						else if(PlayerMapCheck.currentMapName == GetCurrentMapName() && !m_IsInFindRange)
						{
							SetWayPointGroup(GetPlayerWayPointGroup(true));
							SetBehaviorOnInit( EMonsterMode.eMonPatrol );
						}
						else if(PlayerMapCheck.currentMapName != GetCurrentMapName())
						{
							StartCoroutine("ChaseMoveMapToPlayer");							
							SetBehaviorOnInit( EMonsterMode.eMonChase );
						}
						else
						{
							if(true == IsInit)
								SetBehaviorOnInit( mode );
							else
								SetBehavior(mode);
						}
						
					}
				}
				else
				{
					Utility.LogError("Error Not Character");
				}
				
				SetIsStairMode(false);
				
		//기본 리턴모드 처리
			}
			else if(true == IsInit)
				SetBehaviorOnInit( mode );
			else 
				SetBehavior(mode);
			
		
		// Cleared so EnqueueChaseObj no longer treats the idle monster as waiting to chase.
		m_ReturnMode = EMonsterMode.eMonNone;

	}
	
	IEnumerator OnScoutRunAfterTime(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		OnScoutRun();
	}

	
	/// <summary>
	/// Started by name with an argument so other methods can cancel it with
	/// StopCoroutine("OnChaseAfterTime").
	/// </summary>
	IEnumerator OnChaseAfterTime(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		OnChase();
	}
	
	/// <summary>
	/// Repeats the attack only while still in attack range; otherwise the loop ends and
	/// AttackCheckBehavior schedules the chase.
	/// </summary>
	IEnumerator OnAttackAfterTime()
	{
		yield return new WaitForSeconds(AttackDelay);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		
		if(null !=player)
		{
			if(m_IsInAttackRange == true)
			{
				MoveToX(player.transform.position, 0);
				SetBehavior(EMonsterMode.eMonAttack);
			}
		}
	}
	
	/// <summary>
	/// Damage lands only when the player is not unbeatable. The hit sound, AttackDamage and shake
	/// need a MonAttack, but the player's damage effects play without one.
	/// </summary>
	IEnumerator SetDamage(int damage, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		
		if(null != player)
		{
			MoveChar playerMove = player.GetComponent<MoveChar>();
			if(playerMove.GetUnbeatableMode() == false)
			{
				if(null != _mon_attack)
				{
					PlayOneShotSound( audioClipAttackSuccess );
					_mon_attack.AttackDamage();
					
					JCameraShake cameraShake = GetComponent<JCameraShake>();
	                if (null != cameraShake)
					{
						cameraShake.SetShake(JCameraShake.ShakeState.eAttackShake);
					}
				}
				
				DamagedEffectFullScreen effectAllScreen = player.GetComponentInChildren<DamagedEffectFullScreen>();
				if(null != effectAllScreen)
					effectAllScreen.StartDamagedEffect();
				
				DamagedEffectParts effectPart = player.GetComponentInChildren<DamagedEffectParts>();
				if(null != effectPart)
					effectPart.StartDamagedEffect();
			}
		}
	}
	
	void IdleMove()
	{
		StopMove();
	}
	
	/// <summary>
	/// On another map the monster walks along x toward the front queued door, with y and z held at
	/// its own values. Within m_fMoveErrorScope it starts the map hop and idles 4 s with a chase
	/// return, so the hop fires at 2 s and the re-evaluation at 4 s. An empty queue returns it to
	/// patrol.
	/// </summary>
	void ChaseMove()
	{
		if(!IsSameMapWithPlayer()) 
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if(null == player)
			{
				return;
			}
			
			MapCheckManager PlayerMapCheck = player.GetComponentInChildren<MapCheckManager>();
			if(null == PlayerMapCheck)
			{
				return;
			}
			
			EventNavigator chaseNavi = (EventNavigator)GetChaseQueueIndex(0);
			if(null == chaseNavi || null == chaseNavi.gameObject)
			{
				OnPatrol();
				return;
			}
			
			//네비 y축 값으로 거리를 측정할 경우 몇몇 슬라이드 문등에서 y값이 다른 경우가 있음
			Vector3 ChasePosition = chaseNavi.gameObject.transform.position;
			ChasePosition.y = 0f;
			ChasePosition.z = 0f;
			Vector3 zeroPosition = this.transform.position;
			zeroPosition.y = 0f;
			zeroPosition.z = 0f;
			
			float distance = Vector3.Distance(ChasePosition, zeroPosition);
			
			// The target keeps the monster's own y and z so MoveToX moves purely along x.
			Vector3 chase_navi_pos = chaseNavi.gameObject.transform.position;
			chase_navi_pos.y = this.gameObject.transform.position.y;
			chase_navi_pos.z = this.gameObject.transform.position.z;
			
			// Example: 4.9 units away starts the hop; 5.5 units away with ChaseSpeed 300 and
			// deltaTime 0.02 gives a 6-unit step, so the remaining distance is passed as the speed
			// instead.
			if(distance<m_fMoveErrorScope)
			{
				StartCoroutine("ChaseMoveMapToPlayer");
				OnIdle(true, true, EMonsterMode.eMonChase, defaultNextWayPointMoveDelay);
			}
			else if(ChaseSpeed * Time.deltaTime > distance)
			{	
				MoveToX(chase_navi_pos, distance);
			}
			else
			{
			MoveToX(chase_navi_pos, ChaseSpeed);
			}
		}
		else
		{
			// On the same map the monster runs straight at the player; any stop comes from
			// ChaseCheckBehavior switching modes.
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			
			if(null != player)
			{
				 MoveToX(player.transform.position, ChaseSpeed);
			}
		}
	}
	
	/// <summary>
	/// Patrol idles at each reached waypoint.
	/// </summary>
	void PatrolMove()
	{
		m_WayPointMoveSpeed = PatrolSpeed;
		
		WayPointMove(EMonsterMode.eMonIdle);
	}
	
	/// <summary>
	/// Scout-run stops to scout at each reached waypoint, then runs on after OnScout's 2 s.
	/// </summary>
	void ScoutRunMove()
	{
		m_WayPointMoveSpeed = ScoutRunSpeed;
		WayPointMove(EMonsterMode.eMonScout);
	}
	
	/// <summary>
	/// Advances the index after an arrival flagged on the previous call, counts the advance against
	/// the group total, then steps toward the current waypoint or teleports to it when it lies on
	/// another map.
	/// </summary>
	void WayPointMove(EMonsterMode stopMode)
	{
		// 이동값을 설정하지 않은경우.
		if(m_WayPointList.Count == 0)
		{
			// An empty list loads the NPC group, or the patrol group on the player's map.
			m_nWayPointIdx = 0;
			if(IsNPC)
			{
				SetWayPointGroup(NPCWayPointGroup);
			}
			else
			{
				SetWayPointGroup(GetPlayerWayPointGroup(true));
			}
		}
		
		// Still empty means no usable group was found, so the monster stands still.
		if(m_fWayPointCurRotationDelay != 0 || m_WayPointList.Count == 0)
		{
			return;
		}
		
		if(m_bIsNextWayPoint == true)
		{
			m_nWayPointIdx = GetNextWayPointIndex(m_bCurWayIsReverse);
			m_bIsNextWayPoint = false;
			
			if(m_nCurWayMoveTotalCount > 0)
			{	
				--m_nCurWayMoveCount;
				
				if(m_nCurWayMoveCount < 0)
				{
					// An NPC that finishes its group goes idle and fires the end callback without
					// moving this frame.
					if(IsNPC == true)
					{
						OnIdle(false, false, EMonsterMode.eMonNone, 0);
						OnNPCWayPointMoveEnd();
						return;
					}
					else
					{		
						// A monster switches to the next group, or to the player's map patrol
						// group, then idles with a patrol return. SetWayPointGroup resets the
						// index to 0 whenever the group actually changes.
						if(null != m_CurWayPointNextGroup)
						{
							GoNextWayPointGroup();
						}
						else
						{
							SetWayPointGroup(GetPlayerWayPointGroup(true));	
						}
						
						OnIdle(true, true, EMonsterMode.eMonPatrol, nextWayPointMoveDelay);
						
						
					}
				}
			}
		}
		
		MonWayPoint next_way_point = (MonWayPoint)m_WayPointList[m_nWayPointIdx];
		// Copying the waypoint's z makes the distance ignore depth.
		Vector3 myPosAtWayPointZ = new Vector3(transform.position.x, transform.position.y, next_way_point.GetPosition().z);	// z 좌표무시한 이동을 위한 계산 
		float distance = Vector3.Distance( next_way_point.GetPosition(), myPosAtWayPointZ );
		
		if(distance < m_fMoveErrorScope)
		{
			m_bIsNextWayPoint = true;
			
			switch(stopMode)
			{
			case EMonsterMode.eMonIdle:
				OnIdle(true, false, EMonsterMode.eMonPatrol, nextWayPointMoveDelay);
				break;
			case EMonsterMode.eMonScout:
				OnScout();
				break;
			}
		}
		else
		{
			// Each side's map name comes from its MapCheckManager child; a waypoint on another map
			// is reached by teleporting.
			if(GetCurrentMapName() == next_way_point.GetCurrentMapName())
			{
				if(m_WayPointMoveSpeed * Time.deltaTime > distance)
					MoveToX(next_way_point.GetPosition(), distance);
				else
					MoveToX(next_way_point.GetPosition(), m_WayPointMoveSpeed);
			}
			else
			{
				transform.position = next_way_point.GetPosition();
			}
		}
	}
	
	// 일단 순차만 구현.
	int GetNextWayPointIndex(bool bIsReverse)
	{
		int nNextIndex = m_nWayPointIdx;
		int nWayPointCount = m_WayPointList.Count;
		
		if(nWayPointCount < 2)
			return 0;
		
		// 찍은 순서로 갔다. 왔다.
		if(true == m_bIsMinusCount)
		{
			nNextIndex--;
		}
		else
		{
			nNextIndex++;
		}
		
		if(bIsReverse == true)
		{
			if(nNextIndex >= nWayPointCount)
			{
				m_bIsMinusCount = true;
				nNextIndex = nWayPointCount - 2;
			}
			else if(nNextIndex < 0)
			{
				m_bIsMinusCount = false;
				nNextIndex = 1;
			}
		}
		else
		{
			if(nNextIndex >= m_WayPointList.Count || 0 > nNextIndex)
			{
				nNextIndex = 0;
			}
		}
		
		return nNextIndex;
	}
	
	/// <summary>
	/// Navigator entry events have no effect on this class.
	/// </summary>
	public override void EnterObjectEventNavi(EventNavigator eventNavi)
	{
	}
	
	/// <summary>
	/// Issues a zero-length move.
	/// </summary>
	public void StopMove()
	{
		Vector3 amount = m_vDestDir * 0 * Time.deltaTime;
		_char_con.Move(amount);
	}
	
	//어택 관련 함수
	public void OnAttack()
	{
		// Cancels the pending re-attack, delayed chase and timed return before the mode check.
		// When already attacking, it returns after those cancellations without restarting the
		// attack.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if(null == player)
		{
			return;
		}
		
		StopCoroutine("OnAttackAfterTime");
		StopCoroutine("OnChaseAfterTime");
		
		if(m_ReturnModeCoroutine != null)
		{
			StopCoroutine(m_ReturnModeCoroutine);
		}
		
		if(GetCurrentMode() == EMonsterMode.eMonAttack)
		{
			return;
		}
		MoveToX(player.transform.position, 0);
		SetBehavior(EMonsterMode.eMonAttack);
	}
	
	public void SetChaseCameraShake()
	{
		if(GetCurrentMode() == EMonsterMode.eMonChase)
		{
			CameraStartShake(JCameraShake.ShakeState.eChaseShake);
		}
	}
	
	public void OnChase()
	{
		// Clearing the standby flag lets a later missed attack schedule another delayed chase.
		m_bIsOnChaseStandBy = false;
		SetBehavior(EMonsterMode.eMonChase);
		
		JCameraShake monsterCameraShake = GetComponent<JCameraShake>();
	    if (null == monsterCameraShake)
		{
			return;
		}
		monsterCameraShake.SetShake(JCameraShake.ShakeState.eChaseShake);
	}
	
	//현재는 몬스터가 체이스 상태로 들어가면 
	//주인공이 문에 닿을때까지 강제적으로 체이스 상태 유지 후
	//주인공이 맵을 벗어나면 정찰로 갔다가 순찰로 감
	//이 상황에서 플레이어가 아예 몬스터 시야를 벗어나도 일정시간 정찰을 한 후 순찰로 돌아감.
	public void OnFind()
	{
			// A player on another map sends the monster back to patrol, and no sound or shake
			// starts.
			if(!IsSameMapWithPlayer()) 
			{
				OnPatrol();
				return;
			}
		
		SetBehavior(EMonsterMode.eMonFind);
		StartCoroutine("OnChaseAfterTime", ChaseDelay);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		MoveToX(player.transform.position, 0);
		
		AudioManager.Instance.BgmMuteOn(true);
		
		AudioManager.E_FxSound soundType = AudioManager.E_FxSound.NONE;
		
		// Spawn types 0 and 1 pick the first appear sound, 2 and 3 the second; any other value
		// keeps NONE.
		switch(m_nSpawnType)
		{
			case 0:
			case 1:
				soundType = AudioManager.E_FxSound.MONSTER_APPEAR1;
				break;
			case 2:
			case 3:
				soundType = AudioManager.E_FxSound.MONSTER_APPEAR2;
				break;
		};
		
		//나타나면 효과음 B단조
		AudioManager.Instance.StopMonsterAppearSoundFadeOut();
		AudioManager.Instance.AddEffectBgmAndPlay(soundType , AudioManager.E_SoundType.BGM);
		
		//상자에 숨어 있는 상태에서 다시 그 맵으로 올라오면 몬스터와 위치가 겹쳐서 바로 잡히는 경우 발생
		if(null != player)
		{
			MoveChar playerMove = player.GetComponent<MoveChar>();
			if(playerMove.GetUnbeatableMode() == true)
			{
				return;
			}
			MoveToX(player.transform.position, 0);
		}
		
		JCameraShake monsterCameraShake = GetComponent<JCameraShake>();
	    if (null == monsterCameraShake)
		{
			return;
		}
		monsterCameraShake.SetShake(JCameraShake.ShakeState.eFindShake);
	}
	
	/// <summary>
	/// Always shows idle. With bIsWait and a patrol return, it loads the patrol group and turns
	/// toward the next waypoint m_fMoveMapDelay before the wait ends; for example, a 4 s wait turns
	/// at 2 s, and a 1 s wait turns at once. Without bIsWait nothing is scheduled, so only a
	/// per-frame check leaves idle.
	/// </summary>
	public void OnIdle(bool bIsWait = false, bool bIsInit = false, EMonsterMode returnMode = EMonsterMode.eMonNone, float fWaitTime = 0)
	{
		StopCoroutine("OnAttackAfterTime");
		
		JCameraShake monsterCameraShake = GetComponent<JCameraShake>();
	    if (null != monsterCameraShake)
		{
			monsterCameraShake.StopShakeLoop();
		}
		
		m_IsWait = bIsWait;
		
		m_ReturnMode = returnMode;
		
		SetBehavior(EMonsterMode.eMonIdle);
		
		if(m_IsWait == true)
		{
			if(m_ReturnMode == EMonsterMode.eMonPatrol)
			{
				SetWayPointGroup(GetPlayerWayPointGroup(true));
				
				float fIdleRotateDelay = fWaitTime - m_fMoveMapDelay;
				if(fIdleRotateDelay < 0)
				{
					fIdleRotateDelay = 0;
				}
				
				StartCoroutine(IdleRotate(fIdleRotateDelay));
			}
			
			// Stored so ReturnPatrol, OnAttack and IdleCheckBehavior can stop this exact instance.
			m_ReturnModeCoroutine = SetReturnMode(returnMode, fWaitTime, bIsInit);
			
			if(m_ReturnModeCoroutine !=  null)
			{
				StartCoroutine(m_ReturnModeCoroutine);
			}
		}
	}
	
	public void OnPatrol()
	{
		OnPatrol(defaultNextWayPointMoveDelay);
	}
	
	/// <summary>
	/// SetWayPointGroup ignores the group it already has, so re-entering patrol on the same map
	/// keeps the route position.
	/// </summary>
	public void OnPatrol(float _nextWayPointMoveDelay)
	{
		nextWayPointMoveDelay = _nextWayPointMoveDelay;
					
		SetWayPointGroup(GetPlayerWayPointGroup(true));	// WayPoint List 셋팅	
		SetBehavior(EMonsterMode.eMonPatrol);
		
		JCameraShake monsterCameraShake = GetComponent<JCameraShake>();
	    if (null != monsterCameraShake)
		{
			monsterCameraShake.StopShakeLoop();
		}
		
		//맵으로 되돌아와서 2초뒤에 순찰 모드로 돌입하므로 Cabinet에서 나와서 바로 들어가도 2초안에 몬스터 연출 끝남
		MonsterEffectSoundOff(2);
	}
	/// <summary>
	/// Scouting lasts 2 s and then becomes a scout run.
	/// </summary>
	public void OnScout()
	{
		SetBehavior(EMonsterMode.eMonScout);
		StartCoroutine(OnScoutRunAfterTime(2));
	}
	
	public void OnScoutRun()
	{
		SetBehavior(EMonsterMode.eMonScoutRun);
	}
	
	//이 조건 걸지 않으면 IDLE <-> Attack 으로 오가며 레디모드에서만 동작 가능한(확인용으로)조작들이 오도가못해져서
	//최종 적으로 몬스터 등장 컷씬이 깨짐
	public bool CheckReadyMode()
	{
		// True only in idle and patrol modes.
		if(currentMonsterMode == EMonsterMode.eMonIdle || currentMonsterMode == EMonsterMode.eMonPatrol)
		{
			return true;
		}
		
		return false;
	}
	
	private void FindAction()
	{
	}
	
	//강제 라인트리거 이동시 or  FindRange에 의해 몬스터 Find모드 전환 이후 주인공 위치에 따라 몬스터 모드 전환
	private void AutoSwitchBehavior()
	{
		// Each check may call an On* method that changes currentMonsterMode before
		// SetMoveAndAction runs in the same frame.
		switch(currentMonsterMode)
		{
			case EMonsterMode.eMonAttack:
				AttackCheckBehavior();
				break;
			case EMonsterMode.eMonChase:
				ChaseCheckBehavior();
				break;
			case EMonsterMode.eMonFind:
				FindCheckBehavior();
				break;
			case EMonsterMode.eMonPatrol:
				PatrolCheckBehavior();
				break;
			case EMonsterMode.eMonIdle:
				IdleCheckBehavior();
				break;
			case EMonsterMode.eMonScout:
				ScoutCheckBehavior();
				break;
			case EMonsterMode.eMonScoutRun:
				ScoutRunCheckBehavior();
				break;
			default:
				break;
		}
	}
	
	public void AttackCheckBehavior()
	{
		// Leaving attack range stops the re-attack loop and chases after AttackDelay; the standby
		// flag blocks rescheduling on later frames until OnChase runs.
		if(m_IsInAttackRange == false && m_bIsOnChaseStandBy == false)
		{
			//몬스터 공격이 빗나가서 바로 체이스 하는걸 방지하기 위해 강제로 AttackDelay 만큼 기다렸다가 체이스하도록 세팅
			StopCoroutine("OnAttackAfterTime");
			StartCoroutine("OnChaseAfterTime", AttackDelay);
			m_bIsOnChaseStandBy = true;
			return;
		}
	}
	
	public void ChaseCheckBehavior()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if(null == player)
		{
			return;
		}
		
		MapCheckManager PlayerMapCheck = player.GetComponentInChildren<MapCheckManager>();
		if(null == PlayerMapCheck)
		{
			return;
		}
		
		// The chase shake loop stops when the player hides, comes into attack range, or stands on
		// a map that bans monsters.
		if(m_bIsPlayerHideMode == true || m_IsInAttackRange == true || (PlayerMapCheck.IsMonsterAccessBan() == true) )
		{
			JCameraShake monsterCameraShake = GetComponent<JCameraShake>();
	        if (null != monsterCameraShake)
			{
				monsterCameraShake.StopShakeLoop();
			}
		}
		
		// A hidden player on the same map is scouted for when out of find range, using any group
		// on that map rather than only patrol groups. In find and attack range, the player is
		// forced out of hiding and attacked.
		if(m_bIsPlayerHideMode == true && PlayerMapCheck.currentMapName == GetCurrentMapName())
		{
			if(m_IsInFindRange == false)
			{
				SetWayPointGroup(GetPlayerWayPointGroup(false));	// WayPoint List 셋팅
				OnScout();
			}
			else
			{
				if(m_IsInAttackRange == true)
				{
					MoveChar playerMove = player.GetComponent<MoveChar>();
					if(null != playerMove)
					{
						playerMove.ForceHideModeOff();
					}
					
					OnAttack();
				}
			}
		}
		else if(m_IsInAttackRange == true)
		{
			OnAttack();
		}
	}
	
	public void FindCheckBehavior()
	{
	}
	
	public void PatrolCheckBehavior() 
	{
		// NPCs never enter find mode from patrol.
		if(m_IsInFindRange == true && m_bIsPlayerHideMode == false && IsNPC == false)
		{
			OnFind();
			
			return;
		}
	}
	
	public void IdleCheckBehavior()
	{
		// Pending hops, re-attacks and timed returns are cancelled so none overrides the find.
		if( m_IsInFindRange == true && m_bIsPlayerHideMode == false && IsNPC == false || (m_IsWait == true && currentMonsterMode == EMonsterMode.eMonPatrol))
		{
			StopCoroutine("ChaseMoveMapToPlayer");
			StopCoroutine("OnAttackAfterTime");
			
			if(m_ReturnModeCoroutine !=  null)
			{
				StopCoroutine(m_ReturnModeCoroutine);
			}
			
			OnFind();	
			
			return;
		}
	}
	
	public void ScoutCheckBehavior()
	{
		// Unlike the patrol and idle checks, this one does not exclude NPCs.
		if(m_IsInFindRange == true && m_bIsPlayerHideMode == false)
		{
			OnFind();
			
			return;
		}
	}
	
	public void ScoutRunCheckBehavior()
	{
		if(m_IsInFindRange == true && m_bIsPlayerHideMode == false)
		{
			OnFind();
			
			return;
		}
		
		if(m_bIsNextWayPoint == true && m_fWayPointCurRotationDelay > 0)
		{
			OnScout();
			return;
		}
	}
		
	public EMonsterMode GetCurrentMode()
	{
		return currentMonsterMode;
	}
	
	public void SetIsFindRange(bool bIsRange)
	{
		// This and the two setters below store the flags that the per-mode checks read each frame.
		m_IsInFindRange = bIsRange;
	}
	
	public void SetIsAttackRange(bool bIsRange)
	{
		m_IsInAttackRange = bIsRange;
	}
	
	public void SetIsPlayerHideMode(bool bIsHide)
	{
		m_bIsPlayerHideMode = bIsHide;
	}
	
	public void SetIsStairMode(bool bIsStair)
	{
		// Without a MonCollision nothing changes, including the find-range flag.
		MonCollision monCollision = GetComponent<MonCollision>();
		if(null != monCollision)
		{
			monCollision.SetStair(bIsStair);
			
			SetIsFindRange(monCollision.FindRangeCheck());
		}
	}
	
	public bool IsSameMapWithPlayer()
	{
		// False when there is no player or no MapCheckManager under the player.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		
		if(null == player)
		{
			return false;
		}
		
		MapCheckManager PlayerMapCheck = player.GetComponentInChildren<MapCheckManager>();
		
		if(null == PlayerMapCheck)
		{
			return false;
		}
		
		if(GetCurrentMapName() == PlayerMapCheck.currentMapName)
		{
			return true;
		}
		
		return false;
	}
	
	public string GetCurrentMapName()
	{
		// Returns string.Empty when the monster has no MapCheckManager child.
		MapCheckManager mapCheckManager = GetComponentInChildren<MapCheckManager>();
		
		if(null != mapCheckManager)
		{
			return mapCheckManager.currentMapName;
		}
		
		return string.Empty;
	}
	
	private void SetWayPointGroup(GameObject wayPointGroup)
	{
		// A null group or the current group is ignored, so the list and route progress stay as
		// they are.
		if(m_CurWayPointGroup == wayPointGroup || null == wayPointGroup)
		{
			return; 
		}
		
		if(null != m_WayPointList)
		{
			m_WayPointList.Clear();
		}
		else
		{
			m_WayPointList = new ArrayList();
		}
		
		m_nWayPointIdx = 0;
		m_bIsNextWayPoint = false;
		
		m_CurWayPointGroup = wayPointGroup;
		
		// The group must carry MonWayPointGroup, which supplies the reverse flag, move count and
		// next group.
		MonWayPointGroup curMonWayPointGroup = m_CurWayPointGroup.GetComponent<MonWayPointGroup>();
		
		m_bCurWayIsReverse = curMonWayPointGroup.GetIsReverse();
		m_nCurWayMoveTotalCount = curMonWayPointGroup.GetMoveTotalCount();
		m_nCurWayMoveCount = m_nCurWayMoveTotalCount;	
		m_CurWayPointNextGroup = curMonWayPointGroup.GetNextWayPointGroup();
		
		for (int nChildIndex = 0; nChildIndex < m_CurWayPointGroup.transform.childCount; ++nChildIndex)
		{
			Transform child = m_CurWayPointGroup.transform.GetChild(nChildIndex);
			MonWayPoint child_way_point = null;
			if(null != child)
			{
				child_way_point = child.GetComponent<MonWayPoint>();
			}
			
			// Only children tagged "WayPoint" that have a MonWayPoint are kept, in child order.
			if("WayPoint" == child.tag && null != child_way_point)
			{
				m_WayPointList.Add(child_way_point);
			}
		}
	}
	
	private int GetWayPointListCount()
	{
		return m_WayPointList.Count;
	}
	
	/// <summary>
	/// Returns the first WayPointGroup-tagged group that has any waypoint on the player's map; with
	/// the flag set, it must also be a patrol group. A single group, or a player without
	/// MapCheckManager, returns the first group found. No match returns m_CurWayPointNextGroup.
	/// </summary>
	private GameObject GetPlayerWayPointGroup(bool bIsCheckPatrolWayPoint)
	{
		GameObject[] AllWayPointGroups = GameObject.FindGameObjectsWithTag("WayPointGroup");
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		
		if(null == AllWayPointGroups || null == player)
		{
			return null;
		}
		
		MapCheckManager PlayerMapCheck = player.GetComponentInChildren<MapCheckManager>();
		
		int nArrayLength = AllWayPointGroups.Length;
		
		if(0 == nArrayLength)
		{
			return null;
		}
		
		if(1 == nArrayLength || null == PlayerMapCheck)
		{
			return AllWayPointGroups[0];
		}
	
		for(int nGroupIndex = 0; nGroupIndex < nArrayLength; ++nGroupIndex) 
		{
			MonWayPointGroup curWayPtGroup = AllWayPointGroups[nGroupIndex].GetComponent<MonWayPointGroup>();
			
			if(null == curWayPtGroup)
			{
				continue;
			}
			
			for(int nWayPtIndex = 0; nWayPtIndex < curWayPtGroup.GetWayPointTotalCount(); nWayPtIndex++)
			{
				bool bIsPatrolCheck = true;
				
				if(bIsCheckPatrolWayPoint == true)
				{
					bIsPatrolCheck = curWayPtGroup.IsPatrolWayPointGroup();
				}
				
				if(PlayerMapCheck.currentMapName == curWayPtGroup.GetWayPointCurrentMapName(nWayPtIndex) && bIsPatrolCheck == true)
				{
					return AllWayPointGroups[nGroupIndex];
				}
			}
		}
		
		return m_CurWayPointNextGroup;
	}
	
	private void GoNextWayPointGroup()
	{
		if(null != m_CurWayPointNextGroup)
		{
			SetWayPointGroup(m_CurWayPointNextGroup);
		}
	}
	
	Utility.EventFunc npcSpawnFunc = null;
	public void InitMoveNpcEvent( Utility.EventFunc StartFunc,Utility.EventFunc EndFunc )
	{
		// The end callback fires from WayPointMove when an NPC's group count runs out.
		npcSpawnFunc	= StartFunc;
		npcMoveEndFunc	= EndFunc;
		// Init (from Start) may already have reported the spawn, before these were given.
		if(_animator != null)
		{
			OnNPCSpawn();
		}
	}
	
	void OnNPCSpawn()
	{
		if(npcSpawnFunc != null)
			npcSpawnFunc();
	}
	
	Utility.EventFunc npcMoveEndFunc = null;
	void OnNPCWayPointMoveEnd()
	{
		if(npcMoveEndFunc != null)
			npcMoveEndFunc();
	}
	
	private void SetNPCWayPointGroup(GameObject wayPointGroup)
	{
		NPCWayPointGroup = wayPointGroup;
		SetWayPointGroup(NPCWayPointGroup);
	}
	
	private void MonsterEffectSoundOff(float delay = 0)
	{
		// NPCs leave the monster appear sound alone.
		if(IsNPC == true)
			return;
		
		AudioManager.Instance.SetMonsterAppearSoundFadeOut(delay);
	}
	
	private void SetBehaviorOnInit( EMonsterMode mode )
	{
		// Uses the full On* entries, so the mode gets its coroutines and shakes, unlike a plain
		// SetBehavior.
		switch(mode)
		{
			case EMonsterMode.eMonAttack:
				OnAttack();
				break;
			case EMonsterMode.eMonChase:
				OnChase();
				break;
			case EMonsterMode.eMonFind:
				OnFind();
				break;
			case EMonsterMode.eMonPatrol:
				OnPatrol();
				break;
			case EMonsterMode.eMonScout:
				OnScout();
				break;
			case EMonsterMode.eMonScoutRun:
				OnScoutRun();
				break;		
			case EMonsterMode.eMonIdle:
			default:
				OnIdle(false, false, EMonsterMode.eMonNone, 0);
				break;
		}
	}
	
	public void CameraStopAllShake()
	{
		JCameraShake monsterCameraShake = GetComponent<JCameraShake>();
        if (null == monsterCameraShake)
		{
			return;
		}
		
		monsterCameraShake.AllStopJCameraShake();
	}
	
	public void CameraStartShake( JCameraShake.ShakeState eState )
	{
		JCameraShake monsterCameraShake = GetComponent<JCameraShake>();
        if (null == monsterCameraShake)
		{
			return;
		}
		
		monsterCameraShake.SetShake(eState);
	}

	
	public void PushPlayerUseNaviEvent(EventNavigator eventNavigator, GameObject goPlayer) 
	{
		// Doors and stairs are recorded as chase hops, and cabinet moves are ignored.
		switch(eventNavigator.eventNaviType)
		{
			case EventNavigator.eEventNaviType.ENTER_DOOR:
			case EventNavigator.eEventNaviType.EXIT_DOOR:
				EnqueueChaseObj(eventNavigator);
				break;
			case EventNavigator.eEventNaviType.HIDE_MOVE_CABINET:
				break;
			case EventNavigator.eEventNaviType.STAIRS_UP:
			case EventNavigator.eEventNaviType.STAIRS_DOWN:
				EnqueueChaseObj(eventNavigator);
				break;
		}
	}
	
	private void EnqueueChaseObj(System.Object NaviObj)
	{
		// If the player is on the monster's map when using a door, earlier hops are dropped, so
		// the route restarts from here. Example: during a chase the player takes door A and then
		// stairs B; the queue becomes [A, B], and the monster walks to A, hops, then walks to B.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		
		if(null != player)
		{
			MapCheckManager PlayerMapCheck = player.GetComponentInChildren<MapCheckManager>();
			if(PlayerMapCheck.currentMapName == GetCurrentMapName())
			{
				ClearChaseQueue();
			}
		}
		
		// Hops are kept only while the monster chases, idles before a chase return, attacks or
		// finds.
		if(currentMonsterMode == EMonsterMode.eMonChase 
			|| 
			(currentMonsterMode == EMonsterMode.eMonIdle
				&& m_ReturnMode == EMonsterMode.eMonChase)
			|| 
			(currentMonsterMode == EMonsterMode.eMonAttack ||
				currentMonsterMode == EMonsterMode.eMonFind))
		{
			ChasePosQueue.Enqueue(NaviObj);
		}
	}
	
	private System.Object DequeueChaseObj()
	{
		// Null on an empty queue; the caller falls back to patrol.
		if(ChasePosQueue.Count <= 0)
		{
			return null;
		}
		
		return ChasePosQueue.Dequeue();
	}
	
	private System.Object GetChaseQueueIndex(int index)
	{
		if(index < 0 || index >= ChasePosQueue.Count || ChasePosQueue.Count == 0)
		{
			return null;
		}
		
		// ToArray copies in FIFO order, so index 0 is the entry the next dequeue would return.
		return ChasePosQueue.ToArray()[index];
	}
	
	private void ClearChaseQueue()
	{
		ChasePosQueue.Clear();
	}
}
