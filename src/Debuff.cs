/*
 * Timed status effects on a character. A factory adds the matching Debuff component to a new child
 * object and binds it to a CharStatus, an icon and a data row. DebuffStart shows the icon, runs
 * the subclass start hook, switches on the row's extra effect and starts a coroutine. The
 * coroutine applies HP or stamina changes at each interval and asks CharStatus to remove the
 * debuff when it runs out. End stops the coroutine, switches the extra effect off and runs the
 * cure or non-cure hook before removing the icon.
 */
using UnityEngine;
using System.Collections;
using GoogleFu;

public class Debuff : MonoBehaviour
{
	[System.Serializable]
	public enum E_Debuff : int
	{
		None,
			Bleeding,					//출혈
			Blighted,					//병듬
			Dehydrated,					//탈수
			Focused,					//집중
			Hidden,						//숨기
			Scared,						//겁먹음
			Stabled,					//찔림
			Terrified,					//겁에 질림
			Thirsty,					//갈증
			Tired,						//피로
			CanX,							//통조림 릴리즈
	}
	
	public E_Debuff debuffType = E_Debuff.None;
	
	public DebuffIcon debuffIcon = null;
	
	protected CharStatus charStatus = null;
	
	protected DebuffListRow debuffRow = null;
	
	/// <summary>
	/// Types without a case here (Scared, Terrified, Tired, None) get the base Debuff, whose hooks
	/// only log an error. The row comes from DBRoader.Instance, which creates the loader if needed.
	/// </summary>
	public static Debuff GetDebuffInstance(CharStatus _charStatus, GameObject parentTarget, E_Debuff eDebuff, DebuffIcon debuffIcon)
	{
		Debuff debuff = null;
		GameObject debuffObject = NGUITools.AddChild(parentTarget);
		debuffObject.name = eDebuff.ToString();
		
		switch(eDebuff)
		{
		case E_Debuff.Bleeding:
			debuff = debuffObject.AddComponent<DebuffBleeding>(); 
			break;
		case E_Debuff.Blighted:
			debuff = debuffObject.AddComponent<DebuffBlighted>();
			break;
		case E_Debuff.Dehydrated:
			debuff = debuffObject.AddComponent<DebuffDehydrated>();
			break;
		case E_Debuff.Thirsty:
			debuff = debuffObject.AddComponent<DebuffThirsty>();
			break;
		case E_Debuff.Hidden:
			debuff = debuffObject.AddComponent<DebuffHidden>();
			break;
		case E_Debuff.Stabled:
			debuff = debuffObject.AddComponent<DebuffStabled>();
			break;
		case E_Debuff.Focused:
			debuff = debuffObject.AddComponent<DebuffFocused>();
			break;
		case E_Debuff.CanX:
			debuff = debuffObject.AddComponent<DebuffCanX>();
			break;
		default:
			debuff = debuffObject.AddComponent<Debuff>();
			break;
		}
		
		if(debuff != null)
		{
			debuff.debuffType = eDebuff;
			debuff.debuffIcon = debuffIcon;
			debuff.charStatus = _charStatus;
			debuff.debuffRow = DBRoader.Instance.GetDebuffListDB_Row(eDebuff);
		}
		else
		{
			Utility.LogError("Not Use this Debuff" + eDebuff.ToString());
		}
		
		return debuff;
	}
	
	/// <summary>
	/// Reads the row's _overlapuse flag. With no row, the debuff counts as non-overlapping.
	/// </summary>
	public bool IsDebuffOverLap()
	{
		if(debuffRow == null)
			return false;
		
		return debuffRow._overlapuse;
	}
	
	public void DebuffStart()
	{
		if(debuffIcon != null)
		{
			debuffIcon.SetActive(debuffType, debuffRow);
		}
		
		StartEvent();
		SetEtcEffect(true);
		
		if(this.gameObject == null)
			return;
		
		// Unity cannot run a coroutine on an inactive object or a disabled component, so then
		// there are no ticks and no automatic removal. It is started by name so that End can stop
		// it by the same name.
		if(this.gameObject.activeSelf == true && this.enabled == true)
		{
			StartCoroutine("DebuffCoroutine");            
		}
	}
	
	/// <summary>
	/// Maps the row's _etceffecttype to a CharStatus flag. DebuffStart sets it true and End sets it
	/// false, so the flag lasts as long as the debuff. Unknown names do nothing. The row must be
	/// set, since it is read without a null check.
	/// </summary>
	private void SetEtcEffect(bool isActive)
	{
		switch(debuffRow._etceffecttype)
		{
		case "StaminaNotDecrease":
			charStatus.SetNotMinusStaminaState(isActive);
			break;
		case "MaxLifeMinus":
			charStatus.SetMaxLifeMinusState(isActive);
			break;
		case "NotRun":
			charStatus.SetNotRunMode(isActive);
			break;
		case "None":
		default: 
			
			break;
		}
	}
	
	protected IEnumerator DebuffCoroutine()
	{
		int repeatCount = 0;
		bool isLoop = false;
		bool isStart = true;
		
		// Count runs repeatCount ticks: a negative count loops until death or End, and zero skips
		// straight to removal. Time runs one tick. None or any other value gives no ticks and no
		// removal. For example, Count 3 with _durationtime 2 adds _addvalue at 2, 4 and 6 seconds,
		// then removes the debuff.
		switch(debuffRow._endtype)
		{
		case "Count":
			repeatCount = debuffRow._repeatcount;
			
			if(repeatCount < 0)
			{
				isLoop = true;
			}
			
			break;
		case "Time":
			repeatCount = 1;
			isLoop = false;
			break;
		case "None":
		default:
			isStart = false;
			isLoop = false;
			break;
		}

		while(isStart == true && (repeatCount > 0 || isLoop == true))
		{
			yield return new WaitForSeconds(debuffRow._durationtime);
			
			if(debuffRow._addtype.Equals("Hp"))
			{
				charStatus.SetAddLife(debuffRow._addvalue);
			}
			else if(debuffRow._addtype.Equals("Stamina"))
			{
				charStatus.AddStamina(debuffRow._addvalue);
			}
			
			// Death ends the loop early, but the removal request below still runs because isStart
			// is true.
			if(charStatus.GetCurLife() <= 0)
			{
				//charstatus's dead coroutine run
				break;
			}
			
			if(repeatCount > 0)
			{
				repeatCount = repeatCount - 1;
				
				if(repeatCount == 0)
				{
					break;
				}
			}
		}
		
		if(isStart == true)
		{
			charStatus.SetRemoveDebuff(debuffType, false);

		}
		
		yield return 0;
	}
	
	protected virtual void StartEvent()
	{
		Utility.LogError("Not Use Default Debuff");
	}
	
	/// <summary>
	/// isCure chooses both the hook and how the icon leaves: EndCureEvent with a fade-out, or
	/// EndNotCureEvent with immediate removal.
	/// </summary>
	public void End(bool isCure)
	{
		StopCoroutine("DebuffCoroutine");
		SetEtcEffect(false);

		if(isCure == true)
		{
			EndCureEvent();
			if(debuffIcon != null)
				debuffIcon.FadeOutRemove();
		}
		else
		{
			EndNotCureEvent();
			if(debuffIcon != null)
				debuffIcon.RemoveObject();
		}
	}

	protected virtual void EndNotCureEvent()
	{
		Utility.LogError("Not Use Default Debuff");
	}
	
	protected virtual void EndCureEvent()
	{
		Utility.LogError("Not Use Default Debuff");
	}
}

/// <summary>
/// Empty overrides stop the base hooks from logging errors. This type's effects come only from its
/// data row.
/// </summary>
public class DebuffCanX : Debuff
{
	protected override void StartEvent()
	{
	}
	
	protected override void EndNotCureEvent()
	{
	}
	
	protected override void EndCureEvent()
	{
	}
}

public class DebuffFocused : Debuff
{
	protected override void StartEvent()
	{		
	}
	
	protected override void EndNotCureEvent()
	{
	}
	
	protected override void EndCureEvent()
	{
	}
}

public class DebuffBleeding : Debuff
{
	protected override void StartEvent()
	{
		//검붉은 표시 on
		charStatus.SetBleedingShow(true,  true);
	}
	
	protected override void EndNotCureEvent()
	{
		//검붉은 표시 off
		charStatus.SetBleedingShow(false, false);
	}
	
	protected override void EndCureEvent()
	{
		//검붉은표시 fadeout
		charStatus.SetBleedingShow(false, true);
	}
}

public class DebuffBlighted : Debuff
{
	protected override void StartEvent()
	{
		//녹색 표시 on 
		charStatus.SetBlightedShow(true, true);
	}
	
	protected override void EndNotCureEvent()
	{
		//녹색 표시 off
		charStatus.SetBlightedShow(false, false);
	}
	
	protected override void EndCureEvent()
	{
		//녹색표시 fadeout
		charStatus.SetBlightedShow(false, true);
	}
}

/// <summary>
/// The MoveChar found at start is cached so both end hooks undo HiddenOn on the same object. If no
/// Player-tagged object existed at start, the end hooks do nothing.
/// </summary>
public class DebuffHidden : Debuff
{
	private MoveChar playerScript = null;
	
	protected override void StartEvent()
	{
		GameObject playerObject = GameObject.FindWithTag("Player");

		if(playerObject != null)
		{
			playerScript = playerObject.GetComponent<MoveChar>();

			if(playerScript != null)
			{
				playerScript.HiddenOn(true);
			}
		}
	}
	
	protected override void EndNotCureEvent()
	{


		if(playerScript != null)
		{
			playerScript.HiddenOn(false);
		}
	}
	
	protected override void EndCureEvent()
	{


		if(playerScript != null)
		{
			playerScript.HiddenOn(false);
		}
	}
}

public class DebuffStabled : Debuff
{
	protected override void StartEvent()
	{
	}
	
	protected override void EndNotCureEvent()
	{
	}
	
	protected override void EndCureEvent()
	{
	}
}

public class DebuffDehydrated : Debuff
{
	protected override void StartEvent()
	{
	}
	
	protected override void EndNotCureEvent()
	{
	}
	
	protected override void EndCureEvent()
	{
	}
}

public class DebuffThirsty : Debuff
{	
	protected override void StartEvent()
	{
	}
	
	protected override void EndNotCureEvent()
	{
	}
	
	protected override void EndCureEvent()
	{
	}
}
