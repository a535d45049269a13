/*
 * Holds a character's Status and runs its life, stamina and debuff rules, driving the player's
 * heart and stamina displays, sounds and game-over flow. The Init overloads chain down to the
 * parameterless one, which builds a fresh Status and finds or adds the DebuffStatus; only the
 * player form wires the display managers, which the display paths then rely on. Life changes keep
 * hpDebuffList, one ailment slot per heart, in step with nCurLife. Stamina is moved by one
 * string-named coroutine at a time, draining while running and refilling otherwise. Crossing
 * nRunStaminaValue switches run permission, the looping warning sounds and the CanX debuff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CharStatus : MonoBehaviour
{
	/// <summary>
	/// Replaced by a new Status in Init(), so values set in the Inspector do not survive
	/// initialisation; the two-argument Init then fills it from the given status.
	/// </summary>
	[SerializeField] Status	_status;
	/// <summary>
	/// Offset applied by GetCurLife and GetCurMaxLife while the max-life-minus state is on; with
	/// nCurLife 1 this gives 0, which CheckGameOver treats as death.
	/// </summary>
	private const int BlightedAddValue = -1;

	public float fBaseSpeed;

	/// <summary>
	/// Found or added by SetDebuffComponent; SetAddDebuff and SetRemoveDebuff return false while it
	/// is null.
	/// </summary>
	DebuffStatus debuffStatus;

	LifeManager lifeDisplayManager;
	SteminaManager steminaDisplayManager;

	/// <summary>
	/// Set only by the four-argument Init; when false, stamina events, life animations and
	/// game-over checks are skipped.
	/// </summary>
	bool isPlayer;

	bool isStaminaNotDecrease;
	bool isMaxLifeMinusState;
	bool isNotRunMode;

	/// <summary>
	/// Serialized for the Inspector but reset to false by Init(); while true, SetAddLife ignores
	/// damage.
	/// </summary>
	[SerializeField] bool isUnbeatableMode;

	/// <summary>
	/// Seconds between stamina ticks, used by both the drain and the refill coroutine.
	/// </summary>
	[SerializeField] float staminaAddSecond = 0.5f;

	[SerializeField] float playerDeadSoundDelay = 0.8f;
	[SerializeField] float playerGameOverUiDelay = 0.4f;

	/// <summary>
	/// Passed to AddStamina by OnReduceStairStamina; while negative, the stamina-not-decrease state
	/// blocks it.
	/// </summary>
	[SerializeField] int reduceStairStamina = -20;

	/// <summary>
	/// Base of the Init chain: a fresh Status, the DebuffStatus component, and every mode and sound
	/// flag back to its default, with running allowed.
	/// </summary>
	public void Init()
	{
		_status = new Status();

		SetDebuffComponent();

		isHeartBeatSound = false;
		isHeavyBreathingSound = false;

		isRunPossible = true;

		isStaminaNotDecrease = false;
		isMaxLifeMinusState = false;
		isNotRunMode = false;
		isUnbeatableMode = false;
	}

	public bool GetUnbeatableMode()
	{
		return isUnbeatableMode;
	}

	/// <summary>
	/// A null status leaves the freshly built default Status in place.
	/// </summary>
	public void Init(Status status)
	{
		Init ();

		if (status != null)
			_status.InitStatus (status);
	}

	/// <summary>
	/// For the player, status must be non-null, because nCurLife and the stamina values are read
	/// from the argument rather than from _status; the heart slots are then redrawn.
	/// </summary>
	public void Init(Status status, bool isPlayer, LifeManager lifeManager, SteminaManager steminaManager)
	{
		Init (status);

		this.isPlayer = isPlayer;

		if(isPlayer == true)
		{
			lifeDisplayManager = lifeManager;
			lifeDisplayManager.SetLife(status.nCurLife);

			steminaDisplayManager = steminaManager;
			steminaDisplayManager.Init(status.nCurStamina, status.nMaxStamina, 0.0f, status.nRunStaminaValue);

			ResetHpDebuffDisplay();
		}
	}

	/// <summary>
	/// Recomputes run permission and, if stamina is under the run threshold, starts one looping
	/// warning sound: heavy breathing when the CanX debuff is present, otherwise the heartbeat.
	/// Each sound flag keeps its sound from being added twice.
	/// </summary>
	public void ResetStaminaState()
	{
		isRunPossible = CheckRunPossibleStamina();

		if(_status.nCurStamina < _status.nRunStaminaValue)
		{
			if(debuffStatus.HasDebuff(Debuff.E_Debuff.CanX) && isHeavyBreathingSound == false)
			{
				isHeavyBreathingSound = true;
				AudioManager.Instance.AddEffectBgmAndPlay(AudioManager.E_FxSound.HEAVY_BREATHING);
			}
			else if(isHeartBeatSound == false)
			{
				isHeartBeatSound = true;
				AudioManager.Instance.AddEffectBgmAndPlay(AudioManager.E_FxSound.HEARTBEAT);
			}
		}
	}

	public Status GetStatus()
	{
		return _status;
	}

	// Debuff
	void SetDebuffComponent()
	{
		// An existing DebuffStatus is reused as it is; Init runs only on one added here.
		debuffStatus = gameObject.GetComponent<DebuffStatus>();
		if (debuffStatus == null)
		{
			debuffStatus = gameObject.AddComponent<DebuffStatus>();
			debuffStatus.Init(StatusManager.Instance.GetDebuffUiTransform(), this);
		}
	}

	/// <summary>
	/// Not-run mode overrides the stamina-based flag without changing it, so running resumes once
	/// the mode is cleared.
	/// </summary>
	public bool IsRunPossible()
	{
		if(IsNotRunMode() == true)
		{
			return false;
		}

		return isRunPossible;
	}

	/// <summary>
	/// Marks one heart slot with an ailment; a null or empty list, or an ailment already listed,
	/// leaves it unchanged.
	/// </summary>
	void SetAddHpDebuffList(Debuff.E_Debuff eDebuff)
	{
		if(_status.hpDebuffList == null)
			return;

		if(_status.hpDebuffList.Count == 0)
			return;

		if(_status.hpDebuffList.Contains(eDebuff) == true)
			return;

		int index = 0;

		// A free first slot is reused. Otherwise one None slot (with none free, the last slot) is
		// dropped and the new ailment is inserted, keeping the count equal to the heart count.
		if(_status.hpDebuffList[index] == Debuff.E_Debuff.None)
		{
			_status.hpDebuffList[index] = eDebuff;
		}
		else
		{
			if(_status.hpDebuffList.Count > 0)
			{
				for(int i = 0; i < _status.hpDebuffList.Count; i++)
				{
					if(_status.hpDebuffList[i] == Debuff.E_Debuff.None)
					{
						_status.hpDebuffList.RemoveAt(i);
						break;
					}
				}
			}

			// Worked case: [Bleeding, None, None] plus Blighted drops the None at 1, giving
			// [Bleeding, None], then inserts at 0: [Blighted, Bleeding, None]. When slot 0 is
			// Blighted the new ailment goes to slot 1, so Blighted stays first.
			if(_status.hpDebuffList[index] == Debuff.E_Debuff.Blighted)
				_status.hpDebuffList.Insert(index + 1, eDebuff);
			else
				_status.hpDebuffList.Insert(0, eDebuff);

			// Trims the tail when the list outgrows the current life, for example after an insert
			// with no None slot to drop.
			if(_status.hpDebuffList.Count > _status.nCurLife)
				_status.hpDebuffList.RemoveAt(_status.hpDebuffList.Count - 1);
		}
	}

	/// <summary>
	/// Removes the first slot holding the ailment and appends None, so the count stays the same and
	/// later ailments move one heart forward.
	/// </summary>
	void SetRemoveHpDebuffList(Debuff.E_Debuff eDebuff, bool isHpRemove)
	{
		if(_status.hpDebuffList == null)
			return;

		if(_status.hpDebuffList.Count == 0)
			return;

		if(_status.hpDebuffList.Contains(eDebuff) == false)
			return;

		try
		{
			int index = _status.hpDebuffList.IndexOf(eDebuff);

			if(_status.hpDebuffList.Count > index && index >= 0)
			{
				_status.hpDebuffList.RemoveAt(index);
				_status.hpDebuffList.Add(Debuff.E_Debuff.None);
			}
		}
		catch(UnityException e)
		{
			Utility.LogError(e.ToString());
		}
	}

	public DebuffStatus GetDebuffState()
	{
		return debuffStatus;
	}

	/// <summary>
	/// Redraws every heart from its slot, treating None and any other value as an ordinary heart,
	/// and logs the slot contents; it needs lifeDisplayManager, which only the player Init sets.
	/// </summary>
	public void ResetHpDebuffDisplay()
	{
		if(_status.hpDebuffList == null)
			return;

		string str = "hpDebuffListCount : " + _status.hpDebuffList.Count;

		for(int i = 0; i < _status.hpDebuffList.Count; i++)
		{
			switch(_status.hpDebuffList[i])
			{
			case Debuff.E_Debuff.Bleeding:
				lifeDisplayManager.SetLifeBleed(i);
				break;
			case Debuff.E_Debuff.Blighted:
				lifeDisplayManager.SetLifeBlighted(i);
				break;
			case Debuff.E_Debuff.None:
			default:
				lifeDisplayManager.SetLifeOriginal(i);
				break;
			}

			str += (string.Format(" [{0} / {1}]",
				i.ToString(),
				_status.hpDebuffList[i].ToString()));
		}

		Utility.Log (str);
	}

	/// <summary>
	/// For the player a successful add is followed by the game-over check, which reads GetCurLife
	/// and so also the max-life-minus state.
	/// </summary>
	public bool SetAddDebuff(Debuff.E_Debuff eDebuff)
	{
		if(debuffStatus == null)
			return false;

		bool isDebuffSetReuslt = debuffStatus.AddDebuff(eDebuff);
		if(isDebuffSetReuslt == true && isPlayer == true)
		{
			CheckGameOver ();
		}

		return isDebuffSetReuslt;
	}

	public bool SetRemoveDebuff(Debuff.E_Debuff eDebuff, bool isCure)
	{
		if(debuffStatus == null)
			return false;

		return debuffStatus.RemoveDebuff(eDebuff, isCure);
	}

	/// <summary>
	/// isInActiveCure is passed inverted to the removal; either way the heart display is redrawn
	/// afterwards.
	/// </summary>
	public void SetBlightedShow(bool active, bool isInActiveCure)
	{
		if(active == true)
			SetAddHpDebuffList(Debuff.E_Debuff.Blighted);
		else
			SetRemoveHpDebuffList(Debuff.E_Debuff.Blighted, !isInActiveCure);

		ResetHpDebuffDisplay();
	}

	public void SetBleedingShow(bool active, bool isInActiveCure)
	{
		if(active == true)
			SetAddHpDebuffList(Debuff.E_Debuff.Bleeding);
		else
			SetRemoveHpDebuffList(Debuff.E_Debuff.Bleeding, !isInActiveCure);

		ResetHpDebuffDisplay();
	}

	// RunMode
	bool IsNotRunMode()
	{
		return isNotRunMode;
	}

	public void SetNotRunMode(bool isActive)
	{
		isNotRunMode = isActive;
	}

	// Life
	public void SetMaxLifeMinusState(bool isValue)
	{
		isMaxLifeMinusState = isValue;
	}

	bool IsLifeMinusState()
	{
		return isMaxLifeMinusState;
	}

	// StaminaNotMInusState
	public void SetNotMinusStaminaState(bool isValue)
	{
		isStaminaNotDecrease = isValue;
	}

	bool IsNotMinusStaminaState()
	{
		return isStaminaNotDecrease;
	}

	public int GetCurLife()
	{
		if(IsLifeMinusState() == true)
		{
			return _status.nCurLife + BlightedAddValue;
		}

		return _status.nCurLife;
	}

	public int GetCurMaxLife()
	{
		if(IsLifeMinusState() == true)
		{
			return _status.nMaxLife + BlightedAddValue;
		}

		return _status.nMaxLife;
	}

	public void SetUnbeatableMode(bool isUnbeatableMode)
	{
		this.isUnbeatableMode = isUnbeatableMode;
	}

	/// <summary>
	/// Applies a life change clamped to 0..nMaxLife and keeps hpDebuffList length in step: each
	/// healed heart appends a None slot and each lost heart drops the last slot, but only while the
	/// list is non-empty.
	/// </summary>
	public void SetAddLife(int addValue)
	{
		if(addValue == 0)
		{
			Utility.LogError("Not Use AddValue 0");
			return;
		}

		bool isAdd = (addValue > 0 ? true : false);
		int showValue = 0;
		int curLife = _status.nCurLife;

		if(isAdd == true)
		{
			if(curLife >= _status.nMaxLife)
				return;

			showValue = addValue;			
			// Example: life 2, max 3, add 5 gives showValue and addValue 1.
			if (curLife + addValue > _status.nMaxLife)
			{
				showValue = _status.nMaxLife - curLife;
				addValue = showValue;
			}			

			for(int i = 0; i < showValue; i++)
			{
				if(_status.hpDebuffList.Count > 0)
				{
					_status.hpDebuffList.Add(Debuff.E_Debuff.None);
				}
			}
		}
		else
		{
			if(isUnbeatableMode == true)
				return;

			if(curLife <= 0)
				return;

			showValue = -addValue;			

			// Example: life 2, add -5 gives showValue 2 and addValue -2, so life lands on 0.
			if (curLife + addValue < 0)
			{
				showValue = curLife;
				addValue = -showValue;
			}

			for(int i = 0; i < showValue; i++)
			{
				if(_status.hpDebuffList.Count > 0)
				{
					_status.hpDebuffList.RemoveAt(_status.hpDebuffList.Count - 1);
				}
			}
		}

		_status.nCurLife += addValue;

		// On player damage, saved UI is hidden, and once quest Q_15 is cleared the vision icon and
		// dialogue are hidden too; the game-over check then runs for both heals and hits.
		if(isPlayer == true)
		{
			if(isAdd == false)
			{
				if(UiManager.Instance != null)
				{
					UiManager.Instance.SaveUiHide();

					if(QuestManager.Instance.IsClearQuest("Q_15") == true)
					{
						MoveChar moveChar = GetComponent<MoveChar>();
						if(moveChar != null)
						{
							moveChar.SetVisionIconActive(false);
						}

						DialogueManager.Instance.ForceHide();
					}
				}
			}

			CheckGameOver();
		}

		// curLife is the value before the change, so a hit from 0 life has no animation; healing
		// from 0 (no-death mode) shows its hearts.
		if(isPlayer == true && lifeDisplayManager != null && (curLife > 0 || isAdd == true))
		{
			StartCoroutine(LifeShowCoroutine(isAdd, showValue) );
		}
	}

	/// <summary>
	/// Death uses GetCurLife, so the max-life-minus state counts, and is skipped in no-death mode
	/// or without a CharControl; IsCheckDead stops a second call from repeating the UI lockdown and
	/// the game-over coroutine.
	/// </summary>
	void CheckGameOver()
	{
		if (GetCurLife () <= 0 && ApplicationManager.isNotDeadMode == false) {
			Utility.Log ("Game Over!!!!!!");

			CharControl ct = gameObject.GetComponent<CharControl>();
			if(ct != null)
			{
				if(ct.IsCheckDead() == true)
					return;

				UiManager.Instance.SetUiNotOpenMode(true);
				UiManager.Instance.SetMiddleBottomActive(false);
				UiManager.Instance.CurrentUiHide();
				UiManager.Instance.PlayerUIShowMode(true);

				ct.OnDead();
				StartCoroutine(GameOverCoroutine());
			}
		}
	}

	/// <summary>
	/// Plays the game-over sound after playerDeadSoundDelay, then opens the game-over UI
	/// playerGameOverUiDelay later, 1.2 seconds in all with the defaults.
	/// </summary>
	IEnumerator GameOverCoroutine()
	{
		yield return new WaitForSeconds(playerDeadSoundDelay);
		AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.GAME_OVER);
		yield return new WaitForSeconds(playerGameOverUiDelay);
		UiManager.Instance.GameOverOn();
	}

	/// <summary>
	/// Sets life straight to max and animates the difference; unlike SetAddLife it leaves
	/// hpDebuffList alone and runs no game-over check.
	/// </summary>
	public void SetFullLife()
	{
		int showLife = _status.nMaxLife - _status.nCurLife;

		_status.nCurLife = _status.nMaxLife;

		if(isPlayer == true && lifeDisplayManager != null)
		{
			StartCoroutine(LifeShowCoroutine(true, showLife) );
		}
	}

	/// <summary>
	/// Sets life to 0 and animates every lost heart; it neither trims hpDebuffList nor runs the
	/// game-over check.
	/// </summary>
	public void SetZeroLife()
	{
		int showLife = _status.nCurLife;

		_status.nCurLife = 0;

		if(isPlayer == true && lifeDisplayManager != null)
		{
			StartCoroutine(LifeShowCoroutine(false, showLife) );
		}
	}

	/// <summary>
	/// All heart steps and the slot redraw happen before the first yield, so they finish within the
	/// StartCoroutine call.
	/// </summary>
	IEnumerator LifeShowCoroutine(bool isPlus, int loopCount)
	{
		for(int i = 0; i < loopCount; i++)
		{
			if(isPlus == true)
			{
				lifeDisplayManager.AddLife();
			}
			else
			{
				lifeDisplayManager.RemoveLife();
			}
		}

		ResetHpDebuffDisplay();
		yield return 0;
	}

	// Stamina
	bool isStaminaDecreaseCoroutine = false;
	bool isStaminaCureCoroutine = false;

	bool isHeartBeatSound = false;
	bool isHeavyBreathingSound = false;

	/// <summary>
	/// Name of the running stamina coroutine, kept so OnEnable can restart it; empty or null means
	/// none.
	/// </summary>
	string playingCoroutine = string.Empty;

	/// <summary>
	/// Starting the drain stops the refill, and a second call while draining does nothing. Both
	/// coroutines are started by name because StopCoroutine with a string only stops coroutines
	/// started that way.
	/// </summary>
	public void StartRun()
	{
		if(isStaminaDecreaseCoroutine == true)
			return;

		isStaminaDecreaseCoroutine = true;
		isStaminaCureCoroutine = false;

		StopCoroutine("StaminaIncreaseCoroutine");
		StartCoroutine("StaminaDecreaseCoroutine");

		playingCoroutine = "StaminaDecreaseCoroutine";
	}

	public void StopStaminaCoroutine()
	{
		StopCoroutine("StaminaIncreaseCoroutine");
		StopCoroutine("StaminaDecreaseCoroutine");

		isStaminaDecreaseCoroutine = false;
		isStaminaCureCoroutine = false;
		playingCoroutine = null;
	}

	/// <summary>
	/// Exits at once without a tick when running is already impossible. Otherwise each tick applies
	/// nMinusCureStamina, and the loop ends when stamina reaches 0, which also disables running
	/// until the refill brings it back to nRunStaminaValue.
	/// </summary>
	IEnumerator StaminaDecreaseCoroutine()
	{
		bool isExit = false;

		if(isRunPossible == false)
		{
			isExit = true;
		}

		while(isExit == false)
		{
			yield return new WaitForSeconds(staminaAddSecond);
			SetDecreaseStamina();
			isExit = (_status.nCurStamina <= 0 ? true : false);

			if(isExit == true)
			{
				isRunPossible = false;
			}
		}

		isStaminaDecreaseCoroutine = false;

		playingCoroutine = string.Empty;

		yield return 0;
	}

	/// <summary>
	/// Always false, so StaminaCure is held back only by its other two checks.
	/// </summary>
	bool IsNotCureState()
	{
		return false;
	}

	/// <summary>
	/// Switches from draining to refilling unless a refill is already running or stamina is full.
	/// </summary>
	public void StaminaCure()
	{
		if(isStaminaCureCoroutine == true)
			return;

		if(_status.nCurStamina >= _status.nMaxStamina)
			return;

		if(IsNotCureState() == true)
			return;

		isStaminaDecreaseCoroutine = false;
		isStaminaCureCoroutine = true;

		StopCoroutine("StaminaDecreaseCoroutine");
		StartCoroutine("StaminaIncreaseCoroutine");

		playingCoroutine = "StaminaIncreaseCoroutine";
	}

	/// <summary>
	/// Unity stops a component's coroutines when its GameObject is deactivated, so the one recorded
	/// in playingCoroutine is restarted here.
	/// </summary>
	void OnEnable()
	{
		if(string.IsNullOrEmpty(playingCoroutine) == false)
		{
			Utility.Log("RestartCoroutin : " + playingCoroutine);
			StartCoroutine(playingCoroutine);
		}
	}

	/// <summary>
	/// Each tick applies nPlusCureStamina until stamina reaches nMaxStamina, re-enabling running
	/// once stamina is back at nRunStaminaValue.
	/// </summary>
	IEnumerator StaminaIncreaseCoroutine()
	{
		bool isExit = false;

		while(isExit == false)
		{
			yield return new WaitForSeconds(staminaAddSecond);
			SetIncreaseStamina();
			isExit = (_status.nCurStamina >= _status.nMaxStamina ? true : false);

			if(isRunPossible == false && CheckRunPossibleStamina() == true)
			{
				isRunPossible = true;
			}
		}

		isStaminaCureCoroutine = false;

		playingCoroutine = string.Empty;

		yield return 0;
	}

	bool CheckRunPossibleStamina()
	{
		if(_status == null)
			return false;

		return (_status.nCurStamina >= _status.nRunStaminaValue);
	}

	/// <summary>
	/// Sets stamina outright, clamping only in the direction it moved and firing the matching
	/// event; an unchanged value fires none.
	/// </summary>
	public void SetStamina(int staminaValue)
	{
		int curStamina = _status.nCurStamina;
		_status.nCurStamina = staminaValue;

		if (curStamina < staminaValue) 
		{
			if (_status.nCurStamina > _status.nMaxStamina) 
			{
				_status.nCurStamina = _status.nMaxStamina;
			}

			PlusStaminaEvent();
		} 
		else if (curStamina > staminaValue) 
		{
			if (_status.nCurStamina < 0) 
			{
				_status.nCurStamina = 0;
			}

			MinusStaminaEvent();
		}
	}

	public void OnReduceStairStamina()
	{
		AddStamina(reduceStairStamina);
	}

	/// <summary>
	/// Ignores losses while the no-decrease state is on, clamps to 0..nMaxStamina, then picks the
	/// event by the sign of the requested change, not the applied one: at 0, adding -20 still fires
	/// MinusStaminaEvent.
	/// </summary>
	public void AddStamina(int addValue)
	{
		if(addValue < 0 && IsNotMinusStaminaState() == true)
			return;

		_status.nCurStamina += addValue;
		if(_status.nCurStamina > _status.nMaxStamina)
		{
			_status.nCurStamina = _status.nMaxStamina;
		}

		if(_status.nCurStamina < 0)
		{
			_status.nCurStamina = 0;
		}

		if(addValue > 0)
		{
			PlusStaminaEvent();
		}
		else if(addValue < 0)
		{
			MinusStaminaEvent();
		}
	}

	// 스태미나 회복
	public void SetIncreaseStamina()
	{
		AddStamina(_status.nPlusCureStamina);
	}

	// 스탭미나 감소
	public void SetDecreaseStamina()
	{
		AddStamina(_status.nMinusCureStamina);
	}

	void MinusStaminaEvent()
	{
		if(isPlayer == false)
		{
			return;
		}

		steminaDisplayManager.UpdateValue(_status.nCurStamina);

		SteminaEffectSoundOn();
	}

	bool isRunPossible = true;

	/// <summary>
	/// Below the run threshold the heartbeat starts; at 0 it is swapped for heavy breathing, the
	/// player gets the CanX debuff and the bar turns red, while 1 up to threshold-1 shows the
	/// switching bar.
	/// </summary>
	void SteminaEffectSoundOn()
	{
		if(_status.nCurStamina < _status.nRunStaminaValue)
		{
			// Once heavy breathing has replaced it, the heartbeat is not added again.
			if(isHeartBeatSound == false && isHeavyBreathingSound == false)
			{
				isHeartBeatSound = true;
				AudioManager.Instance.AddEffectBgmAndPlay(AudioManager.E_FxSound.HEARTBEAT);
			}

			if(_status.nCurStamina <= 0)
			{
				if(isHeavyBreathingSound == false)
				{
					isHeavyBreathingSound = true;
					AudioManager.Instance.AddEffectBgmAndPlay(AudioManager.E_FxSound.HEAVY_BREATHING);

					StatusManager.Instance.SetPlayerAddDebuff(Debuff.E_Debuff.CanX);

					HeartBeatSoundOff();
				}

				steminaDisplayManager.SetBarRed();
			}
			else
			{
				steminaDisplayManager.SetBarSwitching();
			}
		}
	}

	void HeartBeatSoundOff()
	{
		if(isHeartBeatSound == true)
		{
			isHeartBeatSound = false;
			AudioManager.Instance.RemoveEffectBgmAndStop(AudioManager.E_FxSound.HEARTBEAT);
		}
	}

	/// <summary>
	/// Back at or above the run threshold, both warning sounds stop, CanX is removed if heavy
	/// breathing had added it, and the bar returns to normal; below it only the value updates.
	/// </summary>
	void PlusStaminaEvent()
	{
		if(isPlayer == false)
		{
			return;
		}

		steminaDisplayManager.UpdateValue(_status.nCurStamina);
		if(_status.nCurStamina >= _status.nRunStaminaValue)
		{
			HeartBeatSoundOff();

			if(isHeavyBreathingSound == true)
			{
				isHeavyBreathingSound = false;
				AudioManager.Instance.RemoveEffectBgmAndStop(AudioManager.E_FxSound.HEAVY_BREATHING);

				StatusManager.Instance.SetPlayerRemoveDebuff(Debuff.E_Debuff.CanX);
			}

			steminaDisplayManager.SetBarNormal();
		}
	}

	/// <summary>
	/// Writes to the stamina display directly, so it expects the player setup.
	/// </summary>
	public void SetFullStamina()
	{
		_status.nCurStamina = _status.nMaxStamina;
		steminaDisplayManager.UpdateValue(_status.nCurStamina);
		steminaDisplayManager.SetBarNormal();
	}

	/// <summary>
	/// Changes the value only, with no display update, sound or event.
	/// </summary>
	public void SetZeroStamina()
	{
		_status.nCurStamina = 0;
	}

	public int GetCurStamina()
	{
		return _status.nCurStamina;
	}

	public int GetMaxStamina()
	{
		return _status.nMaxStamina;
	}

	public int GetRunPossibleStamina()
	{
		return _status.nRunStaminaValue;
	}
}
