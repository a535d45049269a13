/*
 * Applies a monster hit to the player. It passes Damage to StatusManager's AddPlayerLife, picks
 * one of two debuffs by coin flip, then rolls whether that debuff lands.
 */
using UnityEngine;

public class MonAttack : MonoBehaviour {
    public int Damage;       // 데미지
    public int Debuff_Percent;

	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void BleedingDamage(int percent)
    {
        // Integer Random.Range excludes the max, so rand is 0 to 99. A percent of 30 gives a 30%
        // chance, 0 never applies the debuff and 100 or more always does.
        int rand = Random.Range(0, 100);

        if(rand < percent)
        {
            StatusManager.Instance.SetPlayerAddDebuff(Debuff.E_Debuff.Bleeding);
        }
    }

    public void BlightedDamage(int percent)
    {
        int rand = Random.Range(0, 100);

        if (rand < percent)
        {
            StatusManager.Instance.SetPlayerAddDebuff(Debuff.E_Debuff.Blighted);
        }
    }

    public void AttackDamage()
    {
        // Integer Range(0, 2) yields 0 or 1, so each debuff path is taken about half the time.
        bool isBleedingAttack = (Random.Range(0, 2) == 0) ? true : false;

        StatusManager.Instance.AddPlayerLife(Damage);
        
        if(isBleedingAttack)
        {
            BleedingDamage(Debuff_Percent);
        }
        else
        {
            BlightedDamage(Debuff_Percent);
        }
    }
}
