/*
 * Front end for the player's life, stamina and debuff state, kept as a scene singleton. Init
 * registers this component as the static Instance, then looks up the object tagged Player and
 * hands its CharStatus a Status built from the serialized limits plus the life and stamina display
 * managers. Most public methods forward to that CharStatus and report through their return value
 * whether a player is bound: false for commands, -1 for getters. PlayerDebuffStop and
 * PlayerDebuffStart form a pair that lifts the current debuffs and later puts the same set back.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatusManager : MonoBehaviour {

	/// <summary>
	/// Copied into the Status that SetPlayer(GameObject) builds, so inspector changes affect only
	/// players bound afterwards.
	/// </summary>
	[SerializeField] private int playerMaxLife = 5;
	[SerializeField] private int playerMaxStamina = 50;
	[SerializeField] private int playerRunStaminaValue = 50;
	[SerializeField] private int playerPlusCureStamina = 1;
	[SerializeField] private int playerMinusCureStamina = -2;

	[SerializeField] private LifeManager playerLifeManager;
	[SerializeField] private SteminaManager playerSteminaManager;
	[SerializeField] private Transform playerDebuffUiParentTm;

	/// <summary>
	/// Null until a player is bound; most forwarding methods check it first so calls made before
	/// binding are ignored.
	/// </summary>
	private CharStatus playerCharStatusScript;

    /// <summary>
    /// Snapshot filled by PlayerDebuffStop and read by PlayerDebuffStart; it stays null until the
    /// first stop, so a start without a prior stop does nothing.
    /// </summary>
    private List<Debuff.E_Debuff> listDebuff;

    /// <summary>
    /// Saves the current debuff list, then removes each entry with isCure true, so the saved list
    /// is exactly what PlayerDebuffStart later re-adds.
    /// </summary>
    public void PlayerDebuffStop()
    {
        listDebuff = GetPlayerDebuffEnumList();
        for (int i = 0; i < listDebuff.Count; i++)
        {
            SetPlayerRemoveDebuff(listDebuff[i]);
        }
    }

    // ====
    // dust effect가 적용되는 에리어에 플레이어가 들어갈 때 실행하는 메서드
    // ====
    public void PlayerDebuffStart()
    {

        // Without a prior PlayerDebuffStop there is nothing to restore.
        if (listDebuff == null) return;

        if(listDebuff.Count == 0) return;

        for (int i = 0; i < listDebuff.Count; i++)
        {
            SetPlayerAddDebuff(listDebuff[i]);
        }
   
    }

    //플레이어 상태 초기화
    public void Init()
    {
        // Load runs first so StatusManager.Instance is set before other code asks for player
        // values.
        Load(this.gameObject);

        // Clears any earlier binding, so if no object is tagged Player the getters return -1 until
        // SetPlayer is called.
        playerCharStatusScript = null;
        GameObject goPlayer = GameObject.FindGameObjectWithTag("Player");
        if (goPlayer != null)
        {
            SetPlayer(goPlayer);
        }
    }

	public Transform GetDebuffUiTransform(){
		return this.playerDebuffUiParentTm;
	}


	/// <summary>
	/// Binds with a caller-supplied Status instead of the serialized limits; the true flag and the
	/// display managers are the same as in the other overload.
	/// </summary>
	public void SetPlayer(GameObject goPlayer, Status status){
		if (goPlayer == null) {
            Utility.LogError ("SetPlayer Error goPlayer == Empty");
			return;
		}
        playerCharStatusScript = goPlayer.GetComponent<CharStatus>();
		playerCharStatusScript.Init (status, true, playerLifeManager, playerSteminaManager);
	}

    /// <summary>
    /// Player하나만 있어야 한다.
    /// </summary>
    /// <param name="goPlayer">Go player.</param>
    public void SetPlayer(GameObject goPlayer)
    {
        if (goPlayer == null)
        {
            Utility.LogError("SetPlayer Error goPlayer == Empty");
            return;
        }

        playerCharStatusScript = goPlayer.GetComponent<CharStatus>();
		// With the serialized defaults InitStatus receives 5, 50, 50, 1 and -2, in the order
		// playerMaxLife, playerMaxStamina, playerRunStaminaValue, playerPlusCureStamina,
		// playerMinusCureStamina.
		Status tmpSatus = new Status ();
		tmpSatus.InitStatus (
							playerMaxLife,playerMaxStamina,
						 	playerRunStaminaValue,playerPlusCureStamina,playerMinusCureStamina);
		playerCharStatusScript.Init ( tmpSatus
									, true
									, playerLifeManager
									, playerSteminaManager );
    }

    /// <summary>
    /// Returns false when no player is bound so the caller can tell the change was not applied; the
    /// life and stamina setters below follow the same rule.
    /// </summary>
    public bool AddPlayerLife(int addValue)
    {
		if (playerCharStatusScript == null)
			return false;

        playerCharStatusScript.SetAddLife(addValue);
		return true;
    }
	public bool SetZeroPlayerLife()
	{
		if (playerCharStatusScript == null)
			return false;

		playerCharStatusScript.SetZeroLife ();
		return true;
	}
	public bool SetFullPlayerLife(){
		if (playerCharStatusScript == null)
			return false;

		playerCharStatusScript.SetFullLife ();
		return true;
	}

    public bool SetIncreasePlayerStamina()
    {
        if (playerCharStatusScript == null)
            return false;

		playerCharStatusScript.SetIncreaseStamina ();
		return true;
    }
	public bool AddPlayerStamina(int addValue)
	{
		if (playerCharStatusScript == null)
			return false;

		playerCharStatusScript.AddStamina (addValue);
		return true;
	}
	public bool SetDecreasePlayerStamina()
	{
		if (playerCharStatusScript == null)
			return false;

		playerCharStatusScript.SetDecreaseStamina ();
		return true;
	}
	public bool SetFullPlayerStamina(){
		if (playerCharStatusScript == null)
			return false;

        playerCharStatusScript.SetFullStamina ();
		return true;
	}
	public bool SetZeroPlayerStamina()
	{
		if (playerCharStatusScript == null)
			return false;

		playerCharStatusScript.SetZeroStamina ();
		return true;
	}

	public bool SetPlayerRun()
	{
		if (playerCharStatusScript == null)
			return false;

        playerCharStatusScript.StartRun();
		return true;
	}

	public bool SetPlayerStaminaCure()
	{
		if (playerCharStatusScript == null)
			return false;

		playerCharStatusScript.StaminaCure ();
		return true;
	}

	/// <summary>
	/// -1 marks no bound player; UiManager.IsUiOpenPossible treats it like zero life and so keeps
	/// the player windows closed.
	/// </summary>
	public int GetPlayerCurLife()
	{
		if (playerCharStatusScript == null)
			return -1;
		return playerCharStatusScript.GetCurLife();
	}
	public int GetPlayerCurStamina()
	{
		if (playerCharStatusScript == null)
			return -1;
		return playerCharStatusScript.GetCurStamina();
	}
    public int GetPlayerMaxStamina()
    {
        if (playerCharStatusScript == null)
            return -1;
        return playerCharStatusScript.GetMaxStamina();
    }

	public int GetPlayerRunPossibleStamina()
	{
		if (playerCharStatusScript == null)
			return -1;
        return playerCharStatusScript.GetRunPossibleStamina();
	}

	/// <summary>
	/// ApplicationManager.forceUnlimitRun overrides the stamina check, but only once a player is
	/// bound; without one the answer is still false.
	/// </summary>
	public bool IsPlayerRunPossible(){
		if (playerCharStatusScript == null) {
			return false;
		}
        if (ApplicationManager.forceUnlimitRun)
        {   // 열화스테이지용 Run 모드 강제 해제
            return true;    
        }
		return playerCharStatusScript.IsRunPossible();
	}

    /// <summary>
    /// Reads through the bound CharStatus's DebuffStatus; PlayerDebuffStop takes its snapshot here.
    /// </summary>
    public List<Debuff.E_Debuff> GetPlayerDebuffEnumList()
    {
       DebuffStatus debuffState = playerCharStatusScript.GetDebuffState();
       return debuffState.GetDebuffEnumList();
   }

    /// <summary>
    /// Replaces rather than merges: the list is cleared before the given entries are added, and the
    /// HP debuff display is reset afterwards to match the new set.
    /// </summary>
    public void SetPlayerDebuffEnumList(List<Debuff.E_Debuff> eDebuffList)
    {
       DebuffStatus debuffState = playerCharStatusScript.GetDebuffState();
       debuffState.DebuffListClear();
       debuffState.AddListDebuff(eDebuffList);
       playerCharStatusScript.ResetHpDebuffDisplay();
     }


    public bool SetPlayerAddDebuff(Debuff.E_Debuff eDebuff)
    {
		if (playerCharStatusScript == null) {
			return false;
		}
		return playerCharStatusScript.SetAddDebuff (eDebuff);
	}


    /// <summary>
    /// The single-argument form removes with isCure true, the form PlayerDebuffStop uses.
    /// </summary>
    public bool SetPlayerRemoveDebuff(Debuff.E_Debuff eDebuff)
    {
        return SetPlayerRemoveDebuff(eDebuff, true);
    }

    /// <summary>
    /// 해독제의 유무로 해제를 한다.
    /// </summary>
    /// <returns><c>true</c>, if player remove debuff was set, <c>false</c> otherwise.</returns>
    /// <param name="eDebuff">E debuff.</param>
    public bool SetPlayerRemoveDebuff(Debuff.E_Debuff eDebuff,
		bool isCure)
    {
		if (playerCharStatusScript == null)
			return false;

        return playerCharStatusScript.SetRemoveDebuff(eDebuff, isCure);
	}

    /// <summary>
    /// 플레이어 턱 상태값 직접 설정 isInActiveCure 0%일때 치료 할것에 대한 여부.
    /// </summary>
    /// <param name="isActive">If set to <c>true</c> is active.</param>
    /// <param name="isInActiveCure">If set to <c>true</c> is in active cure.</param>
    public void SetPlayerBlighted(bool isActive, bool isInActiveCure)
    {
        // Both flags are forwarded unchanged; with no player bound this returns silently since
        // there is no result to report.
        if (playerCharStatusScript == null)
            return;
        playerCharStatusScript.SetBlightedShow(isActive, isInActiveCure);
    }

    /// <summary>
    /// 플레이어 출혈 상태값 직접 설정
    /// </summary>
    /// <param name="isActive">If set to <c>true</c> is active.</param>
    /// <param name="isInActiveCure">If set to <c>true</c> is in active cure.</param>
    public void SetPlayerBleed(bool isActive, bool isInActiveCure)
    {
        if (playerCharStatusScript == null)
            return;
        playerCharStatusScript.SetBleedingShow(isActive, isInActiveCure);
    }

	public static StatusManager Instance{
		get {
			return instance_;
		}
	}

	// =========================================
	// For Init
	// =========================================
	// self
	private static StatusManager instance_;
	/// <summary>
	/// Stores the StatusManager found on the given object; Init passes its own gameObject, so
	/// Instance stays null until some instance's Init has run.
	/// </summary>
	private static void Load(GameObject go)
	{
		instance_ = go.GetComponent<StatusManager>();
	}


}
