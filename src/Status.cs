using System.Collections.Generic;

/// <summary>
/// Life and stamina values of one character; also the player's part of a save file.
/// </summary>
[System.Serializable]
public class Status
{
	public int nCurLife;
	public int nMaxLife;
	public int nCurStamina;
	public int nMaxStamina;
	public int nRunStaminaValue;
	public int nPlusCureStamina;
	public int nMinusCureStamina;

	// One entry per heart: the ailment shown on that heart, None when it is plain.
	public List<Debuff.E_Debuff> hpDebuffList = new List<Debuff.E_Debuff>();

	/// <summary>
	/// A fresh status: life and stamina full, every heart plain.
	/// </summary>
	public void InitStatus(int maxLife, int maxStamina, int runStaminaValue, int plusCureStamina, int minusCureStamina)
	{
		nMaxLife = maxLife;
		nCurLife = maxLife;
		nMaxStamina = maxStamina;
		nCurStamina = maxStamina;
		nRunStaminaValue = runStaminaValue;
		nPlusCureStamina = plusCureStamina;
		nMinusCureStamina = minusCureStamina;

		hpDebuffList = new List<Debuff.E_Debuff>();
		for (int i = 0; i < maxLife; i++)
		{
			hpDebuffList.Add(Debuff.E_Debuff.None);
		}
	}

	/// <summary>
	/// Copies every value of status, the heart list included (as a new list).
	/// </summary>
	public void InitStatus(Status status)
	{
		nCurLife = status.nCurLife;
		nMaxLife = status.nMaxLife;
		nCurStamina = status.nCurStamina;
		nMaxStamina = status.nMaxStamina;
		nRunStaminaValue = status.nRunStaminaValue;
		nPlusCureStamina = status.nPlusCureStamina;
		nMinusCureStamina = status.nMinusCureStamina;

		hpDebuffList = new List<Debuff.E_Debuff>();
		if (status.hpDebuffList != null)
		{
			hpDebuffList.AddRange(status.hpDebuffList);
		}
	}
}
